using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
    public interface IIdentifiable<TID>
    {
        TID ID { get; }
    }

    public interface IOrdered
    {
        int Order { get; set; }
    }

    public interface ICategorized<T>
    {
        IList<T> Categories { get; }
    }

    /// <summary>
    /// Makes an object of type T from its data.
    /// </summary>
    public interface IFactory<T, TData>
    {
        T Create(TData data);
    }

    public interface ICaching
    {
        void FlushCache(FlushOption option);
        void EnableCache();
        void DisableCache();
    }

    /// <summary>
    /// An object whose text comes from a replaceable FormatInfo.
    /// </summary>
    public interface IFormattableEx : IFormattable
    {
        string ToString();
        string ToString(string format);
        string ToString(IFormatProvider formatProvider);
        FormatInfo Formatter { get; set; }
    }

    /// <summary>
    /// A date that dates order by.
    /// </summary>
    public interface IDate : IComparable<IDate>
    {
    }

    /// <summary>
    /// A named place; places order by name.
    /// </summary>
    public interface IPlace : IComparable<IPlace>
    {
        string Name { get; }
    }

    public interface IStickyNote
    {
        int ID { get; }
        bool IsDeleted { get; }
        bool IsLiked { get; }
        int Status { get; }
    }

    public interface IStickyNoteContainer
    {
        int GetStickyNoteCount();
    }
}
