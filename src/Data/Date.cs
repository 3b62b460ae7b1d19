using System;
using System.Globalization;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared.Data
{
    /// <summary>
    /// The day of a fact. Dates order by day and print as "1 Jan 1900".
    /// </summary>
    public class Date : IDate
    {
        private readonly DateTime _value;

        public Date(DateTime value)
        {
            _value = value.Date;
        }

        public int CompareTo(IDate other)
        {
            return _value.CompareTo(((Date)other)._value);
        }

        public override string ToString()
        {
            return _value.ToString("d MMM yyyy", CultureInfo.InvariantCulture);
        }
    }
}
