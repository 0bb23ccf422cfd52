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
            var limitNieobecnosciPrevious = pracownik.Limity
                .Where(s => s.Definicja.Nazwa == nazwaLimitu && s.Okres.IsIntersected(okres))
                .OrderBy(s => s.Okres).FirstOrDefault();

            var nieobecnosci = pracownik.Limity
                .Where(s => s.Definicja.Nazwa == nazwaLimitu && s.Okres.IsIntersected(okres))
                .OrderBy(s => s.Okres).ToArray();

            Time value = Time.Zero;

            var limitNieobecnosci = pracownik.Limity
                .Where(s => s.Definicja.Nazwa == nazwaLimitu)
                .LastOrDefault(f => f.Okres.IsIntersected(okres));

            if (limitNieobecnosciPrevious is null || limitNieobecnosci is null)
            {
                return (Time.Zero, FromTo.Empty);
            }

            var usedTimeValue = nieobecnosci.Aggregate(Time.Zero, (time, nieobecnosci) => time + nieobecnosci.LimitGodz);
            var plannedTimeValue = nieobecnosci.Aggregate(Time.Zero, (time, nieobecnosci) => time + nieobecnosci.WykorzystaneGodz);

            if (limitNieobecnosciPrevious.PrzeniesienieGodz > Time.Zero)
            {
                if (limitNieobecnosciPrevious.PrzeniesienieGodz > plannedTimeValue)
                {
                    value = usedTimeValue;
                }
                else
                {
                    value = limitNieobecnosciPrevious.PrzeniesienieGodz - plannedTimeValue + usedTimeValue;
                }
            }
            else
            {
                if (usedTimeValue - plannedTimeValue > Time.Zero)
                {
                    value = (usedTimeValue - plannedTimeValue);
                }
            }

            return (value, limitNieobecnosci.Okres);
        }

        public static Soneta.Kalend.LimitNieobecnosci GetLastLimit(Pracownik pracownik, FromTo okres, string nazwaLimitu)
        {
            return pracownik.Limity.Where(s => s.Definicja.Nazwa == nazwaLimitu)
                .LastOrDefault(f => f.Okres.IsIntersected(okres));
        }
    }
}
