/*
 * Reads one employee's absence limits by definition name over a period. GetLimityValue sums the
 * limit and used hours across all limits that intersect the period and turns them into a remaining
 * balance. It pairs that balance with the period of the last matching limit, which is the same
 * limit GetLastLimit returns.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Tools;
using Soneta.Types;
using System.Linq;

namespace DorbeNor.Enova.Export.VALTARO.VacationBalances
{
    public static class VacationBalancesHelper
    {
        public static (Time, FromTo) GetLimityValue(Pracownik pracownik, FromTo okres, string nazwaLimitu)
        {
            var firstLimit = pracownik.Limity
                .Where(s => s.Definicja.Nazwa == nazwaLimitu && s.Okres.IsIntersected(okres))
                .OrderBy(s => s.Okres).FirstOrDefault();

            var limity = pracownik.Limity
                .Where(s => s.Definicja.Nazwa == nazwaLimitu && s.Okres.IsIntersected(okres))
                .OrderBy(s => s.Okres).ToArray();

            Time value = Time.Zero;

            var lastLimit = pracownik.Limity
                .Where(s => s.Definicja.Nazwa == nazwaLimitu)
                .LastOrDefault(f => f.Okres.IsIntersected(okres));

            // If no limit matches, the result is zero hours with an empty period.
            if (firstLimit is null || lastLimit is null)
            {
                return (Time.Zero, FromTo.Empty);
            }

            var limitTimeValue = limity.Aggregate(Time.Zero, (time, limit) => time + limit.LimitGodz);
            var usedTimeValue = limity.Aggregate(Time.Zero, (time, limit) => time + limit.WykorzystaneGodz);

            // The carried-over hours come from the earliest limit. If they exceed the used hours,
            // the value is the total limit; otherwise it is carried minus used plus limit. For
            // example, 16 carried, 24 used and a 160 limit give 152.
            if (firstLimit.PrzeniesienieGodz > Time.Zero)
            {
                if (firstLimit.PrzeniesienieGodz > usedTimeValue)
                {
                    value = limitTimeValue;
                }
                else
                {
                    value = firstLimit.PrzeniesienieGodz - usedTimeValue + limitTimeValue;
                }
            }
            else
            {
                // Without a carry-over, a zero or negative remainder stays at Time.Zero.
                if (limitTimeValue - usedTimeValue > Time.Zero)
                {
                    value = (limitTimeValue - usedTimeValue);
                }
            }

            return (value, lastLimit.Okres);
        }

        public static Soneta.Kalend.LimitNieobecnosci GetLastLimit(Pracownik pracownik, FromTo okres, string nazwaLimitu)
        {
            // Takes the last match in the order of Limity itself, not sorted by period, and
            // returns null if no limit intersects the period.
            return pracownik.Limity.Where(s => s.Definicja.Nazwa == nazwaLimitu)
                .LastOrDefault(f => f.Okres.IsIntersected(okres));
        }
    }
}
