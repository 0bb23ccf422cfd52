/*
 * Calculates planned working hours per day for one employee. Calculate loads the plan for the
 * period and yields a Result for each day whose plan source is a DzienPlanu, with that day's norm
 * in hours and an empty code and tag. Result is the item type the exporter collects, and only
 * AcceptedExporters can change after construction.
 */
namespace DorbeNor.Enova.Export.VALTARO.PlannedWorkingTime
{
    using Soneta.Kadry;
    using Soneta.Kalend;
    using Soneta.Types;
    using System.Collections.Generic;

    public static class PlannedWorkingTimeCalculator
    {
        public static IEnumerable<Result> Calculate(Pracownik pracownik, FromTo period)
        {
            KalkulatorPlanu kalkulator = new KalkulatorPlanu(pracownik);
            kalkulator.LoadOkres(period);
            foreach (var dzien in period)
            {
                // Days whose source is not DzienPlanu yield nothing, so they never become items.
                if (kalkulator[dzien].Źródło is DzienPlanu)
                {
                    // The norm is asked for a single day, and TotalHours turns it into a fraction,
                    // so 7 h 30 min gives 7.5.
                    var czas = kalkulator.Norma(FromTo.Day(dzien));

                    yield return new Result(pracownik.Kod, string.Empty, FromTo.Day(dzien), czas.Czas.TotalHours, string.Empty);
                }
            }
        }

        public class Result : IPlannedWorkingTimeItem
        {
            public Result(string pracownikKod, string code, FromTo period, double units, string tag)
            {
                this.Pracownik = pracownikKod;
                this.Code = code;
                this.Period = period;
                this.Units = units;
                this.Tag = tag;
            }

            public string Pracownik { get; }

            public string Code { get; }

            public double Units { get; }

            public FromTo Period { get; }

            public string Tag { get; }

            string ISnapshotItem.UnitType => DaysHoursOption.Hours.ToString();

            public ExporterTypeOption AcceptedExporters { get; internal set; }
        }
    }
}
