// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
using System.Collections;

namespace Soneta.Types
{
    /// <summary>
    /// A closed range of days From..To (From &lt;= To), enumerable over its days.
    /// default(FromTo) is FromTo.Empty: no days at all.
    /// </summary>
    public readonly struct FromTo : IEnumerable<Date>, IEquatable<FromTo>, IComparable<FromTo>, IComparable
    {
        private const string Separator = "..";
        private readonly Date from;
        private readonly Date to;

        public FromTo(Date from, Date to)
        {
            if (from > to)
            {
                throw new ArgumentException($"Range starts after it ends: {from}{Separator}{to}");
            }
            this.from = from;
            this.to = to;
        }

        public static readonly FromTo Empty = default;

        public static FromTo Day(Date date) => new FromTo(date, date);
        public static FromTo Month(Date date) => new FromTo(date.FirstDayMonth(), date.LastDayMonth());
        public static FromTo Year(Date date) => new FromTo(date.FirstDayYear(), date.LastDayYear());
        public static FromTo Year(int year) => Year(new Date(year, 1, 1));

        public Date From => from;
        public Date To => to;
        public bool IsEmpty => from == Date.Empty && to == Date.Empty;
        public int Days => IsEmpty ? 0 : to - from + 1;

        public bool Contains(Date date) => !IsEmpty && from <= date && date <= to;
        public bool Contains(FromTo other) => !IsEmpty && !other.IsEmpty && from <= other.from && other.to <= to;
        public bool IsIntersected(FromTo other) => !IsEmpty && !other.IsEmpty && from <= other.to && other.from <= to;

        /// <summary>The common days, Empty when there are none.</summary>
        public FromTo Intersection(FromTo other)
        {
            if (!IsIntersected(other))
            {
                return Empty;
            }
            return new FromTo(from > other.from ? from : other.from, to < other.to ? to : other.to);
        }

        /// <summary>The smallest range covering both (Empty adds nothing).</summary>
        public FromTo OuterAdd(FromTo other)
        {
            if (IsEmpty)
            {
                return other;
            }
            if (other.IsEmpty)
            {
                return this;
            }
            return new FromTo(from < other.from ? from : other.from, to > other.to ? to : other.to);
        }

        public Periods ToPeriods() => IsEmpty ? new Periods() : new Periods(this);

        public IEnumerator<Date> GetEnumerator()
        {
            if (IsEmpty)
            {
                yield break;
            }
            for (var day = from; ; day = day.AddDays(1))
            {
                yield return day;
                if (day == to)
                {
                    yield break;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public static FromTo Parse(string text)
        {
            text = text?.Trim();
            if (string.IsNullOrEmpty(text))
            {
                return Empty;
            }
            var at = text.IndexOf(Separator, StringComparison.Ordinal);
            return at < 0
                ? Day(Date.Parse(text))
                : new FromTo(Date.Parse(text.Substring(0, at)), Date.Parse(text.Substring(at + Separator.Length)));
        }

        public override string ToString() => IsEmpty ? string.Empty : from + Separator + to;

        public bool Equals(FromTo other) => from == other.from && to == other.to;
        public override bool Equals(object obj) => obj is FromTo other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(from, to);

        public int CompareTo(FromTo other)
        {
            var result = from.CompareTo(other.from);
            return result != 0 ? result : to.CompareTo(other.to);
        }

        public int CompareTo(object obj) => obj is FromTo other ? CompareTo(other) : throw new ArgumentException("Not a FromTo", nameof(obj));

        public static bool operator ==(FromTo a, FromTo b) => a.Equals(b);
        public static bool operator !=(FromTo a, FromTo b) => !a.Equals(b);
    }

    /// <summary>An ordered list of day ranges (e.g. employment periods).</summary>
    public sealed class Periods : IReadOnlyList<FromTo>
    {
        private readonly FromTo[] items;

        public Periods(params FromTo[] periods) : this((IEnumerable<FromTo>)periods)
        {
        }

        public Periods(IEnumerable<FromTo> periods)
        {
            items = periods.Where(p => !p.IsEmpty).OrderBy(p => p).ToArray();
        }

        public int Count => items.Length;
        public FromTo this[int index] => items[index];

        /// <summary>The smallest range covering all of them (Empty when there are none).</summary>
        public FromTo Outer => items.Aggregate(FromTo.Empty, (outer, p) => outer.OuterAdd(p));

        /// <summary>Overlapping or touching ranges merged into one.</summary>
        public Periods ToFlat()
        {
            var flat = new List<FromTo>();
            foreach (var p in items)
            {
                var last = flat.Count - 1;
                if (last >= 0 && p.From - flat[last].To <= 1)
                {
                    flat[last] = flat[last].OuterAdd(p);
                }
                else
                {
                    flat.Add(p);
                }
            }
            return new Periods(flat);
        }

        /// <summary>Each range cut at the ends of calendar years.</summary>
        public Periods BreakByYear()
        {
            var parts = new List<FromTo>();
            foreach (var p in items)
            {
                for (var start = p.From; ; start = start.LastDayYear().AddDays(1))
                {
                    var end = start.LastDayYear() < p.To ? start.LastDayYear() : p.To;
                    parts.Add(new FromTo(start, end));
                    if (end == p.To)
                    {
                        break;
                    }
                }
            }
            return new Periods(parts);
        }

        public IEnumerator<FromTo> GetEnumerator() => ((IEnumerable<FromTo>)items).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => string.Join("; ", items);
    }

    public static class PeriodsExtensions
    {
        /// <summary>Any list of day ranges, merged where they overlap or touch.</summary>
        public static Periods ToFlat(this IEnumerable<FromTo> periods) => new Periods(periods).ToFlat();
    }
}
