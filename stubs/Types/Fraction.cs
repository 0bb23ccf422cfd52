// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
using System.Globalization;

namespace Soneta.Types
{
    /// <summary>A fraction such as an FTE "1/2", kept reduced. default(Fraction) is Fraction.Zero (0/1).</summary>
    public readonly struct Fraction : IEquatable<Fraction>, IComparable<Fraction>, IComparable
    {
        private readonly int num;
        private readonly int denom; // 0 only in default(Fraction), read as 1

        public Fraction(int num, int denom)
        {
            if (denom == 0)
            {
                throw new DivideByZeroException("Fraction with denominator 0");
            }
            var gcd = Gcd(Math.Abs(num), Math.Abs(denom));
            var sign = denom < 0 ? -1 : 1;
            this.num = sign * num / gcd;
            this.denom = sign * denom / gcd;
        }

        public static readonly Fraction Zero = default;
        public static readonly Fraction One = new Fraction(1, 1);

        public int Denom => denom == 0 ? 1 : denom;
        public double Value => (double)num / Denom;

        private static int Gcd(int a, int b) => b == 0 ? Math.Max(a, 1) : Gcd(b, a % b);

        /// <summary>"1/2" or a whole number such as "1".</summary>
        public static Fraction Parse(string text)
        {
            var parts = text.Split('/');
            return new Fraction(
                int.Parse(parts[0].Trim(), CultureInfo.InvariantCulture),
                parts.Length == 2 ? int.Parse(parts[1].Trim(), CultureInfo.InvariantCulture) : parts.Length == 1 ? 1 : throw new FormatException($"Not a fraction: '{text}'"));
        }

        public override string ToString() => num.ToString(CultureInfo.InvariantCulture) + "/" + Denom.ToString(CultureInfo.InvariantCulture);

        public bool Equals(Fraction other) => num == other.num && Denom == other.Denom;
        public override bool Equals(object obj) => obj is Fraction other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(num, Denom);
        public int CompareTo(Fraction other) => ((long)num * other.Denom).CompareTo((long)other.num * Denom);
        public int CompareTo(object obj) => obj is Fraction other ? CompareTo(other) : throw new ArgumentException("Not a Fraction", nameof(obj));

        public static bool operator ==(Fraction a, Fraction b) => a.Equals(b);
        public static bool operator !=(Fraction a, Fraction b) => !a.Equals(b);
        public static bool operator <(Fraction a, Fraction b) => a.CompareTo(b) < 0;
        public static bool operator >(Fraction a, Fraction b) => a.CompareTo(b) > 0;
        public static bool operator <=(Fraction a, Fraction b) => a.CompareTo(b) <= 0;
        public static bool operator >=(Fraction a, Fraction b) => a.CompareTo(b) >= 0;

        public static explicit operator double(Fraction f) => f.Value;
        public static explicit operator decimal(Fraction f) => (decimal)f.num / f.Denom;
    }
}
