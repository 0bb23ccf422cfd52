// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
using System.Globalization;

namespace Soneta.Types
{
    /// <summary>A calendar month. default(YearMonth) is YearMonth.Empty (no month).</summary>
    public readonly struct YearMonth : IEquatable<YearMonth>, IComparable<YearMonth>, IComparable
    {
        private readonly int year;
        private readonly int month;

        public YearMonth(int year, int month)
        {
            var first = new Date(year, month, 1);
            this.year = first.Year;
            this.month = first.Month;
        }

        public YearMonth(Date date) : this(date.Year, date.Month)
        {
        }

        public static readonly YearMonth Empty = default;

        public bool IsEmpty => year == 0;
        public int Year => year;
        public int Month => month;
        public Date FirstDay => IsEmpty ? Date.Empty : new Date(year, month, 1);
        public Date LastDay => IsEmpty ? Date.Empty : FirstDay.LastDayMonth();

        public FromTo ToFromTo() => IsEmpty ? FromTo.Empty : new FromTo(FirstDay, LastDay);

        public override string ToString() => IsEmpty ? string.Empty : FirstDay.ToString("yyyy-MM", CultureInfo.InvariantCulture);

        public bool Equals(YearMonth other) => year == other.year && month == other.month;
        public override bool Equals(object obj) => obj is YearMonth other && Equals(other);
        public override int GetHashCode() => year * 12 + month;
        public int CompareTo(YearMonth other) => GetHashCode().CompareTo(other.GetHashCode());
        public int CompareTo(object obj) => obj is YearMonth other ? CompareTo(other) : throw new ArgumentException("Not a YearMonth", nameof(obj));

        public static bool operator ==(YearMonth a, YearMonth b) => a.Equals(b);
        public static bool operator !=(YearMonth a, YearMonth b) => !a.Equals(b);
        public static bool operator <(YearMonth a, YearMonth b) => a.CompareTo(b) < 0;
        public static bool operator >(YearMonth a, YearMonth b) => a.CompareTo(b) > 0;
        public static bool operator <=(YearMonth a, YearMonth b) => a.CompareTo(b) <= 0;
        public static bool operator >=(YearMonth a, YearMonth b) => a.CompareTo(b) >= 0;
    }
}
