// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
using System.Globalization;

namespace Soneta.Types
{
    /// <summary>A calendar day. default(Date) is Date.Empty, which is also Date.MinValue (0001-01-01).</summary>
    public readonly struct Date : IEquatable<Date>, IComparable<Date>, IComparable, IFormattable
    {
        private const string DefaultFormat = "yyyy-MM-dd";
        private readonly DateTime value;

        public Date(int year, int month, int day)
        {
            value = new DateTime(year, month, day);
        }

        public Date(DateTime dateTime)
        {
            value = dateTime.Date;
        }

        public Date(Date date)
        {
            value = date.value;
        }

        public static readonly Date Empty = default;
        public static readonly Date MinValue = default;
        public static readonly Date MaxValue = new Date(9999, 12, 31);

        public static Date Today => new Date(DateTime.Today);
        public static Date Now => Today;

        public bool IsEmpty => this == Empty;
        public int Year => value.Year;
        public int Month => value.Month;
        public int Day => value.Day;
        public DayOfWeek DayOfWeek => value.DayOfWeek;

        public Date AddDays(int days) => new Date(value.AddDays(days));
        public Date FirstDayMonth() => new Date(Year, Month, 1);
        public Date LastDayMonth() => new Date(Year, Month, DateTime.DaysInMonth(Year, Month));
        public Date FirstDayYear() => new Date(Year, 1, 1);
        public Date LastDayYear() => new Date(Year, 12, 31);

        public static Date Parse(string text)
        {
            return new Date(DateTime.ParseExact(text.Trim(), DefaultFormat, CultureInfo.InvariantCulture));
        }

        public bool Equals(Date other) => value == other.value;
        public override bool Equals(object obj) => obj is Date other && Equals(other);
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(Date other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is Date other ? CompareTo(other) : throw new ArgumentException("Not a Date", nameof(obj));

        public override string ToString() => ToString(DefaultFormat, CultureInfo.InvariantCulture);
        public string ToString(string format) => ToString(format, CultureInfo.CurrentCulture);
        public string ToString(string format, IFormatProvider formatProvider)
        {
            return value.ToString(string.IsNullOrEmpty(format) ? DefaultFormat : format, formatProvider ?? CultureInfo.InvariantCulture);
        }

        public static bool operator ==(Date a, Date b) => a.value == b.value;
        public static bool operator !=(Date a, Date b) => a.value != b.value;
        public static bool operator <(Date a, Date b) => a.value < b.value;
        public static bool operator >(Date a, Date b) => a.value > b.value;
        public static bool operator <=(Date a, Date b) => a.value <= b.value;
        public static bool operator >=(Date a, Date b) => a.value >= b.value;

        /// <summary>Number of days from b to a.</summary>
        public static int operator -(Date a, Date b) => (int)(a.value - b.value).TotalDays;

        public static implicit operator DateTime(Date date) => date.value;
        public static explicit operator Date(DateTime dateTime) => new Date(dateTime);
    }
}
