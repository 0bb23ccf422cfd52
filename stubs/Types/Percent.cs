// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
using System.Globalization;

namespace Soneta.Types
{
    /// <summary>A percentage kept as a fraction of one (50% = 0.5). default(Percent) is Percent.Zero.</summary>
    public readonly struct Percent : IEquatable<Percent>, IComparable<Percent>, IComparable
    {
        private readonly decimal value;

        public Percent(decimal value)
        {
            this.value = value;
        }

        public static readonly Percent Zero = default;

        /// <summary>The fraction of one (0.5 for 50%).</summary>
        public decimal Value => value;

        /// <summary>"50%" or a fraction of one such as "0.5".</summary>
        public static Percent Parse(string text)
        {
            text = text.Trim();
            return text.EndsWith('%')
                ? new Percent(decimal.Parse(text.TrimEnd('%').Trim(), NumberStyles.Number, CultureInfo.InvariantCulture) / 100m)
                : new Percent(decimal.Parse(text, NumberStyles.Number, CultureInfo.InvariantCulture));
        }

        public override string ToString() => (value * 100m).ToString("0.##", CultureInfo.InvariantCulture) + "%";

        public bool Equals(Percent other) => value == other.value;
        public override bool Equals(object obj) => obj is Percent other && Equals(other);
        public override int GetHashCode() => value.GetHashCode();
        public int CompareTo(Percent other) => value.CompareTo(other.value);
        public int CompareTo(object obj) => obj is Percent other ? CompareTo(other) : throw new ArgumentException("Not a Percent", nameof(obj));

        public static bool operator ==(Percent a, Percent b) => a.value == b.value;
        public static bool operator !=(Percent a, Percent b) => a.value != b.value;
        public static bool operator <(Percent a, Percent b) => a.value < b.value;
        public static bool operator >(Percent a, Percent b) => a.value > b.value;
        public static bool operator <=(Percent a, Percent b) => a.value <= b.value;
        public static bool operator >=(Percent a, Percent b) => a.value >= b.value;
    }
}
