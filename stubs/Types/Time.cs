// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
using System.Globalization;

namespace Soneta.Types
{
    /// <summary>
    /// A duration or an hour of the day, counted in whole minutes (may exceed 24:00 or be negative).
    /// default(Time) is Time.Zero. Time.Empty means "no time": arithmetic with it gives Empty again,
    /// and asking it for a number throws.
    /// </summary>
    public readonly struct Time : IEquatable<Time>, IComparable<Time>, IComparable
    {
        private const int EmptyMinutes = int.MinValue;
        private readonly int minutes;

        public Time(int minutes)
        {
            this.minutes = minutes;
        }

        public Time(int hours, int minutes)
        {
            this.minutes = checked(hours * 60 + minutes);
        }

        public static readonly Time Zero = default;
        public static readonly Time Empty = new Time(EmptyMinutes);
        public static readonly Time Midnight = new Time(24, 0);

        public bool IsEmpty => minutes == EmptyMinutes;
        public int TotalMinutes => IsEmpty ? throw new InvalidOperationException("Time.Empty has no value") : minutes;
        public double TotalHours => TotalMinutes / 60.0;

        public static Time Min(Time a, Time b) => a <= b ? a : b;
        public static Time Max(Time a, Time b) => a >= b ? a : b;

        public static Time Parse(string text)
        {
            text = text?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return Empty;
            }
            var negative = text.StartsWith('-');
            var parts = text.TrimStart('-').Split(':');
            if (parts.Length != 2)
            {
                throw new FormatException($"Not a time (H:mm): '{text}'");
            }
            var total = int.Parse(parts[0], CultureInfo.InvariantCulture) * 60 + int.Parse(parts[1], CultureInfo.InvariantCulture);
            return new Time(negative ? -total : total);
        }

        public override string ToString()
        {
            if (IsEmpty)
            {
                return string.Empty;
            }
            var abs = Math.Abs((long)minutes);
            return (minutes < 0 ? "-" : "") + (abs / 60).ToString(CultureInfo.InvariantCulture) + ":" + (abs % 60).ToString("00", CultureInfo.InvariantCulture);
        }

        public bool Equals(Time other) => minutes == other.minutes;
        public override bool Equals(object obj) => obj is Time other && Equals(other);
        public override int GetHashCode() => minutes;
        public int CompareTo(Time other) => minutes.CompareTo(other.minutes);
        public int CompareTo(object obj) => obj is Time other ? CompareTo(other) : throw new ArgumentException("Not a Time", nameof(obj));

        public static bool operator ==(Time a, Time b) => a.minutes == b.minutes;
        public static bool operator !=(Time a, Time b) => a.minutes != b.minutes;
        public static bool operator <(Time a, Time b) => a.minutes < b.minutes;
        public static bool operator >(Time a, Time b) => a.minutes > b.minutes;
        public static bool operator <=(Time a, Time b) => a.minutes <= b.minutes;
        public static bool operator >=(Time a, Time b) => a.minutes >= b.minutes;

        public static Time operator +(Time a, Time b) => a.IsEmpty || b.IsEmpty ? Empty : new Time(checked(a.minutes + b.minutes));
        public static Time operator -(Time a, Time b) => a.IsEmpty || b.IsEmpty ? Empty : new Time(checked(a.minutes - b.minutes));
        public static Time operator -(Time a) => a.IsEmpty ? Empty : new Time(-a.minutes);
        public static Time operator *(Time a, double factor) => a.IsEmpty ? Empty : new Time(checked((int)Math.Round(a.minutes * factor, MidpointRounding.AwayFromZero)));
        public static Time operator *(double factor, Time a) => a * factor;
        public static Time operator /(Time a, double divisor) => a.IsEmpty ? Empty : new Time(checked((int)Math.Round(a.minutes / divisor, MidpointRounding.AwayFromZero)));

        /// <summary>How many times b fits in a (e.g. hours left / daily norm = days).</summary>
        public static double operator /(Time a, Time b) => (double)a.TotalMinutes / b.TotalMinutes;
    }
}
