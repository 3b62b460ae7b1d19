/*
 * Wraps a RepositoryData record and exposes its name, address, phone, email and ID as properties
 * that read and write that record directly. Update swaps in a whole new record, and every property
 * then reflects it.
 */
using System;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
	public class Repository : IRepository, IIdentifiable<RepositoryID>, IEquatable<IRepository>
	{

		// fields

		RepositoryData _data;

		// constructors

		public Repository()
		{
      _data = new RepositoryData();
		}

		public Repository( RepositoryData data )
		{
      _data = data;
		}

    public string Name { get { return _data.Name; } set { _data.Name = value; } }
    public string Address { get { return _data.Address; } set { _data.Address = value; } }
    public string Phone { get { return _data.Phone; } set { _data.Phone = value; } }
    public string Email { get { return _data.Email; } set { _data.Email = value; } }

    public void Update( RepositoryData data )
    {
      this._data = data;
    }

    public RepositoryID ID { get { return _data.ID; } }

    public bool Equals( IRepository other )
    {
      // Only a concrete Repository can be equal, which also makes null unequal. The ID and all
      // four text fields must match.
      if( !(other is Repository )) return false;
      return _data.ID == other.ID 
        && _data.Name == other.Name 
        && _data.Address == other.Address 
        && _data.Email == other.Email 
        && _data.Phone == other.Phone;
    }

    public override string ToString()
    {
      if( this.Name != null )
        return this.Name;
      // Without a name, falls back to the default object text, which is the type name.
      return base.ToString();
    }
  }

}
