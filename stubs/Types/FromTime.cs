// Stand-in of enova365 (Soneta.Types) for running the add-on outside the host.
namespace Soneta.Types
{
    /// <summary>A zone of a day: starts at OdGodziny and lasts Czas (implemented by the calendar model's zones).</summary>
    public interface IStrefaCzasu
    {
        Time OdGodziny { get; }
        Time Czas { get; }
    }

    /// <summary>
    /// A range of hours of a day: starts at From and lasts Time, so it ends at To = From + Time
    /// (To may pass 24:00). A range of no length (or with an empty start) meets nothing.
    /// </summary>
    public readonly struct FromTime : IEquatable<FromTime>
    {
        private readonly Time from;
        private readonly Time time;

        public FromTime(Time from, Time time)
        {
            this.from = from;
            this.time = time;
        }

        public static FromTime OkresPracy(IStrefaCzasu strefa) => new FromTime(strefa.OdGodziny, strefa.Czas);

        public Time From => from;
        public Time Time => time;
        public Time To => from + time;
        internal bool HasLength => !from.IsEmpty && !time.IsEmpty && time > Time.Zero;

        /// <summary>Whether the hour lies in the range, both ends included.</summary>
        public bool Contain(Time hour) => !hour.IsEmpty && !from.IsEmpty && !time.IsEmpty && time >= Time.Zero && from <= hour && hour <= To;

        /// <summary>Whether the two ranges share some minutes (touching ends do not count).</summary>
        public bool IsIntersection(FromTime other) => HasLength && other.HasLength && from < other.To && other.from < To;

        /// <summary>The shared minutes; a range of no length at 0:00 when there are none.</summary>
        public FromTime Intersection(FromTime other)
        {
            if (!IsIntersection(other))
            {
                return default;
            }
            var start = Time.Max(from, other.from);
            return new FromTime(start, Time.Min(To, other.To) - start);
        }

        public override string ToString() => from + "-" + To;
        public bool Equals(FromTime other) => from == other.from && time == other.time;
        public override bool Equals(object obj) => obj is FromTime other && Equals(other);
        public override int GetHashCode() => HashCode.Combine(from, time);
        public static bool operator ==(FromTime a, FromTime b) => a.Equals(b);
        public static bool operator !=(FromTime a, FromTime b) => !a.Equals(b);
    }

    public static class StrefaCzasuExtensions
    {
        /// <summary>The hours the zone covers.</summary>
        public static FromTime OkresPracy(this IStrefaCzasu strefa) => FromTime.OkresPracy(strefa);
    }

    /// <summary>
    /// A set of hours of a day, kept flat: sorted ranges with no overlaps and no ranges of no length.
    /// default(FromTimes) is FromTimes.Empty. Equal when they cover the same minutes.
    /// </summary>
    public readonly struct FromTimes : IEquatable<FromTimes>
    {
        private readonly FromTime[] ranges;

        private FromTimes(IEnumerable<FromTime> source)
        {
            var flat = new List<FromTime>();
            foreach (var range in source.Where(r => r.HasLength).OrderBy(r => r.From))
            {
                var last = flat.Count - 1;
                if (last >= 0 && range.From <= flat[last].To)
                {
                    var start = flat[last].From;
                    flat[last] = new FromTime(start, Time.Max(flat[last].To, range.To) - start);
                }
                else
                {
                    flat.Add(range);
                }
            }
            ranges = flat.ToArray();
        }

        public static readonly FromTimes Empty = default;

        public static FromTimes New(params FromTime[] ranges) => new FromTimes(ranges);

        private IEnumerable<FromTime> Ranges => ranges ?? Array.Empty<FromTime>();

        /// <summary>The earliest hour of the set, Time.Empty when the set is empty.</summary>
        public Time From => ranges is { Length: > 0 } ? ranges[0].From : Time.Empty;

        /// <summary>The length of the set.</summary>
        public Time Time => Ranges.Aggregate(Time.Zero, (sum, r) => sum + r.Time);

        public FromTimes Add(FromTime range) => new FromTimes(Ranges.Append(range));

        public FromTimes Sub(FromTime range)
        {
            if (!range.HasLength)
            {
                return this;
            }
            var parts = new List<FromTime>();
            foreach (var r in Ranges)
            {
                if (!r.IsIntersection(range))
                {
                    parts.Add(r);
                    continue;
                }
                if (r.From < range.From)
                {
                    parts.Add(new FromTime(r.From, range.From - r.From));
                }
                if (range.To < r.To)
                {
                    parts.Add(new FromTime(range.To, r.To - range.To));
                }
            }
            return new FromTimes(parts);
        }

        public FromTimes Intersection(FromTime range) => new FromTimes(Ranges.Where(r => r.IsIntersection(range)).Select(r => r.Intersection(range)));

        /// <summary>The set is always kept flat: returns it as it is.</summary>
        public FromTimes ToFlat() => this;

        public override string ToString() => string.Join(", ", Ranges);
        public bool Equals(FromTimes other) => Ranges.SequenceEqual(other.Ranges);
        public override bool Equals(object obj) => obj is FromTimes other && Equals(other);
        public override int GetHashCode() => Ranges.Aggregate(0, (hash, r) => HashCode.Combine(hash, r));
        public static bool operator ==(FromTimes a, FromTimes b) => a.Equals(b);
        public static bool operator !=(FromTimes a, FromTimes b) => !a.Equals(b);
    }
}
