/*
 * Represents a source record backed by a TemplatizedSourceData object, exposing its bibliographic
 * fields, a repository, a name and lazily created media. Every constructor ends in Initialize,
 * which only stores the data object. The Name and Repository values live on the Source itself
 * rather than in that object. All ToString overloads hand this object to the current FormatInfo,
 * which is SourceFormatInfo.Default unless Formatter is replaced. Several members appear twice,
 * publicly and as explicit ISource or ITemplatized implementations, and both forms read and write
 * the same data.
 */
using System;

using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
  public class Source : IMasterSource, IIdentifiable<SourceID>, IFactory<IRepository, RepositoryData>, IEquatable<IMasterSource>, ISource, IEquatable<ISource>, IFormattableEx, IFormattable, ITemplatized, IMediaContainer
  {
    TemplatizedSourceData _data;
    Repository _repository;
    string _name;
    MediaManager _media;
    FormatInfo _formatter = SourceFormatInfo.Default;

    public Source( SourceID id )
    {
      TemplatizedSourceData data = new TemplatizedSourceData(null, null, null);
      data.ID = id;
      this.Initialize(data);
    }

    public Source( MasterSourceData data )
    {
      this.Initialize(new TemplatizedSourceData(null, null, data));
    }

    public Source(TemplatizedSourceData data)
    {
      // Stores the result of data.Clone() rather than the caller's object. A null data throws
      // before Initialize runs.
      this.Initialize((TemplatizedSourceData)data.Clone());
    }

    private void Initialize(TemplatizedSourceData data)
    {
      _data = data; 
    }

    public SourceID PID { get { return _data.PID; } }

    /// <summary>
    /// A Repository instance is stored as given. Any other IRepository is wrapped in a new
    /// Repository built from new RepositoryData(value), and null clears the link.
    /// </summary>
    public IRepository Repository { get { return _repository; } set { if (value != null) { if (!(value is Repository)) _repository = new Repository(new RepositoryData(value)); else _repository = (Repository)value; } else _repository = null; } }
    public string Name { get { return _name; } set { _name = value; } }
    public string Title { get { return _data.Title; } set { _data.Title = value; } }
    public string Author { get { return _data.Author; } set { _data.Author = value; } }
    public string PublisherName { get { return _data.PublisherName; } set { _data.PublisherName = value; } }
    public string PublisherLocation { get { return _data.PublisherLocation; } set { _data.PublisherLocation = value; } }
    public string PublishDate { get { return _data.PublishDate; } set { _data.PublishDate = value; } }
    public string CallNumber { get { return _data.CallNumber; } set { _data.CallNumber = value; } }
    public string Comment { get { return _data.Comments; } set { _data.Comments = value; } }

    public override string ToString()
    {
        return this._formatter.Format(null, this, null);
    }

    public SourceID ID
    {
      get { return _data.ID; }
    }

    public IRepository Create( RepositoryData data )
    {
      throw new Exception( "The method or operation is not implemented." );
    }

    public bool Equals( IMasterSource other )
    {
      // Only a concrete Source can be equal, which also makes null unequal. The ID, the PID and
      // all seven text fields must match, while Name and Repository are not compared.
      if( !(other is Source ) ) return false;
      return _data.ID == other.ID 
        && _data.PID == other.PID 
        && _data.Author == other.Author 
        && _data.CallNumber == other.CallNumber 
        && _data.Comments == other.Comment
        && _data.PublishDate == other.PublishDate
        && _data.PublisherLocation == other.PublisherLocation
        && _data.PublisherName == other.PublisherName
        && _data.Title == other.Title
      ;
    }

    /// <summary>
    /// Created on first access through IMediaContainer and reused after that.
    /// </summary>
    MediaManager IMediaContainer.Media { get { if( _media == null ) { _media = new GenericMediaManager(); } return _media; } }

    /* IFormattable */
    public string ToString(string format)
    {
        return this._formatter.Format(format, this, null);
    }

    public string ToString(IFormatProvider formatProvider)
    {
        return this._formatter.Format(null, this, formatProvider);
    }

    /// <summary>
    /// Replacing the formatter changes the output of every ToString overload on this source.
    /// </summary>
    public FormatInfo Formatter
    {
        get
        {
            return this._formatter;
        }
        set
        {
            this._formatter = value;
        }
    }

    public string ToString(string format, IFormatProvider formatProvider)
    {
        return this._formatter.Format(format, this, formatProvider);
    }

    /* ISource */
    SourceID ISource.PID { get { return _data.PID; } }
    /// <summary>
    /// Unlike the public Repository setter, this one casts directly, so the value must be a
    /// Repository or null. Any other IRepository throws InvalidCastException.
    /// </summary>
    IRepository ISource.Repository { get { return _repository; } set { _repository = (Repository)value; } }
    string ISource.Title { get { return _data.Title; } set { _data.Title = value; } }
    string ISource.CallNumber { get { return _data.CallNumber; } set { _data.CallNumber = value; } }
    string ISource.Comments { get { return _data.Comments; } set { _data.Comments = value; } }
    bool IEquatable<ISource>.Equals(ISource other)
    {
      // An ISource that is not an IMasterSource becomes null here and so is never equal.
      return Equals(other as IMasterSource);
    }
    /// <summary>
    /// Template ID and template values pass straight through to the data object.
    /// </summary>
    int ITemplatized.TemplateId { get { return _data.TemplateId; } set { _data.TemplateId = value; } }
    object[] ITemplatized.Data { get { return _data.Data; } set { _data.Data = value; } }
  }
}
