/*
 * Builds per-employee vacation balance rows for an export. For one employee and reporting period,
 * seven private item checkers each read the employee's absence limits and return Result rows
 * tagged with a fixed code: 2042 or 1731 to 1736. Each checker walks the distinct employment
 * periods from the employee's history that overlap the period, and all but 2042 first clip that
 * employment period to the calendar year in which the period starts, using HelperItems.GetOkres.
 * The items differ in which limit they read (the regular or the additional holiday limit), whether
 * they take granted or remaining hours, and whether they report hours or days. Checkers share no
 * state, and Calculate concatenates their lists in item order.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using DorbeNor.Enova.Export.VALTARO.Reports.Base;

namespace DorbeNor.Enova.Export.VALTARO.VacationBalances
{
    public static class VacationBalancesCalculator
    {
        /// <summary>
        /// Rows come out grouped by item in the array's order, then by employment period within
        /// each item. An employee with no employment period overlapping period gives an empty
        /// sequence.
        /// </summary>
        public static IEnumerable<Result> Calculate(Pracownik pracownik, FromTo period)
        {
            IItem[] items = [new Item_2042(), new Item_1731(), new Item_1732(), new Item_1733(), new Item_1734(), new Item_1735(), new Item_1736()];

            List<Result> results = new();

            foreach (var item in items)
            {
                var result = item.Check(pracownik, period);
                // A null list from a checker is skipped, so a checker may return null instead of
                // an empty list.
                if (result is not null)
                    results.AddRange(result);
            }

            return results;
        }

        private class Item_2042 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                // Distinct collapses history entries that share one employment period, so 2042
                // adds exactly one row per distinct period.
                foreach (var okres in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    // Unlike the other items, a limit here must overlap both the unclipped
                    // employment period and the reporting period. Of the matches, the one with the
                    // greatest Okres is taken.
                    LimitNieobecnosci? urlop = pracownik.Limity.Where(s => s.Definicja.Nazwa == VALTAROConsts.HolidayLimitName && s.Okres.IsIntersected(okres) && s.Okres.IsIntersected(period))
                        .OrderBy(s => s.Okres)
                        .LastOrDefault();
                    LimitNieobecnosci? urlopDodatkowy = pracownik.Limity.Where(s => s.Definicja.Nazwa == VALTAROConsts.AdditionalHolidayLimitName && s.Okres.IsIntersected(okres) && s.Okres.IsIntersected(period))
                        .OrderBy(s => s.Okres)
                        .LastOrDefault();
                    // Remaining hours (PozostaloGodz) of both limits are summed, and their ranges
                    // are combined with OuterAdd so that the combined To can date the row.
                    Time time = Time.Zero;
                    FromTo okresLimitu = FromTo.Empty;
                    if (urlop is not null)
                    {
                        time += urlop.PozostaloGodz;
                        okresLimitu = okresLimitu.OuterAdd(urlop.Okres);
                    }
                    if (urlopDodatkowy is not null)
                    {
                        time += urlopDodatkowy.PozostaloGodz;
                        okresLimitu = okresLimitu.OuterAdd(urlopDodatkowy.Okres);
                    }
                    // A nonzero total, even a negative one, is dated at the end of the combined
                    // limit range and floored to 0. For example, 24h remaining plus -8h additional
                    // gives 16. A total of exactly zero, including the case with no limits, falls
                    // to the zero row below.
                    if (time != Time.Zero)
                    {
                        results.Add(new Result(pracownik.Kod, "2042", FromTo.Day(okresLimitu.To), Math.Max(time.TotalHours, 0), DaysHoursOption.Hours));
                    }
                    else
                    {
                        // The zero row is dated at the end of employment if that lies inside
                        // period, otherwise at the end of period.
                        var dateTo = period.Contains(okres.To) ? okres.To : period.To;
                        results.Add(new Result(pracownik.Kod, "2042", FromTo.Day(dateTo), 0, DaysHoursOption.Hours));
                    }
                }

                return results;
            }
        }

        private class Item_1731 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                foreach (var okresZatrudnienia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    // Clipping to the calendar year of period.From keeps limits from other years
                    // of a long employment out of the sum.
                    FromTo okres = HelperItems.GetOkres(okresZatrudnienia, period);
                    var limityNieobecnosci = pracownik.Limity
                        .Where(s => s.Definicja.Nazwa == VALTAROConsts.HolidayLimitName && s.Okres.IsIntersected(okres))
                        .OrderBy(s => s.Okres)
                        .ToArray();
                    // Sums the granted hours (LimitGodz) of every matching holiday limit, not only
                    // the last one.
                    var limity = limityNieobecnosci.Aggregate(Time.Zero, (time, limit) => time + limit.LimitGodz);
                    if (limity != Time.Zero)
                    {
                        FromTo okresLimitu = limityNieobecnosci.Aggregate(FromTo.Empty, (current, lim) => current.OuterAdd(lim.Okres));
                        results.Add(new Result(pracownik.Kod, "1731", FromTo.Day(okresLimitu.To), Math.Max(limity.TotalHours, 0), DaysHoursOption.Hours));
                    }
                }

                return results;
            }
        }

        private class Item_1734 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                foreach (var okresZatrudnienia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(okresZatrudnienia, period);
                    var limity = pracownik.Limity.Where(s => s.Definicja.Nazwa == VALTAROConsts.AdditionalHolidayLimitName && s.Okres.IsIntersected(okres))
                        .OrderBy(s => s.Okres).ToArray();
                    // Only the latest additional-holiday limit counts. Its granted hours are
                    // reported without flooring and dated at that limit's own end.
                    LimitNieobecnosci? limit = limity.LastOrDefault();

                    if (limit?.LimitGodz is Time time)
                    {
                        results.Add(new Result(pracownik.Kod, "1734", FromTo.Day(limit.Okres.To), time.TotalHours, DaysHoursOption.Hours));
                    }

                }

                return results;
            }
        }

        private class Item_1732 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                foreach (var okresZatrudnienia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(okresZatrudnienia, period);
                    (Time limitValue, FromTo okresLimitu) = VacationBalancesHelper.GetLimityValue(pracownik, okres, VALTAROConsts.HolidayLimitName);
                    // The holiday total and its range come from the helper, while only the latest
                    // additional-holiday limit is used for the adjustment below.
                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, VALTAROConsts.AdditionalHolidayLimitName);

                    // An additional limit that is exhausted or overdrawn (remaining at or below
                    // zero) lowers the holiday total by its shortfall, and a positive remainder is
                    // ignored. For example, 40h plus -8h gives 32h.
                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        limitValue += limit.PozostaloGodz;
                    }

                    if (limitValue > Time.Zero)
                    {
                        // Hours are turned into days with the daily norm of the calendar on the
                        // employee's record at okres.From. With an 8h norm, 32h gives 4 days. A
                        // row is added only for a positive total.
                        var days = Time.Max(limitValue, Time.Zero) / pracownik[okres.From].Etat.Kalendarz.NormaDobowa;
                        results.Add(new Result(pracownik.Kod, "1732", FromTo.Day(okresLimitu.To), days, DaysHoursOption.Days));
                    }

                }

                return results;
            }
        }

        private class Item_1735 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                foreach (var okresZatrudnienia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(okresZatrudnienia, period);
                    (Time limitValue, FromTo okresLimitu) = VacationBalancesHelper.GetLimityValue(pracownik, okres, VALTAROConsts.AdditionalHolidayLimitName);
                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, VALTAROConsts.HolidayLimitName);

                    // Mirror of 1732: the additional-holiday total is lowered by the shortfall of
                    // the latest regular holiday limit when that limit's remainder is at or below
                    // zero.
                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        limitValue += limit.PozostaloGodz;
                    }

                    if (limitValue > Time.Zero)
                    {
                        // Unlike 1732, the daily norm is taken from the employee's record at
                        // period.To rather than at okres.From.
                        var days = limitValue / pracownik[period.To].Etat.Kalendarz.NormaDobowa;
                        results.Add(new Result(pracownik.Kod, "1735", FromTo.Day(okresLimitu.To), days, DaysHoursOption.Days));
                    }
                }

                return results;
            }
        }

        private class Item_1733 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                foreach (var okresZatrudnienia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(okresZatrudnienia, period);
                    (Time limitValue, FromTo okresLimitu) = VacationBalancesHelper.GetLimityValue(pracownik, okres, VALTAROConsts.HolidayLimitName);
                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, VALTAROConsts.AdditionalHolidayLimitName);

                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        limitValue += limit.PozostaloGodz;
                    }

                    if (limitValue > Time.Zero)
                    {
                        // Same adjusted holiday total as 1732, reported in hours instead of days.
                        var hours = Math.Max(limitValue.TotalHours, 0);
                        results.Add(new Result(pracownik.Kod, "1733", FromTo.Day(okresLimitu.To), hours, DaysHoursOption.Hours));
                    }
                }

                return results;
            }
        }

        private class Item_1736 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> results = new();

                foreach (var okresZatrudnienia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {

                    FromTo okres = HelperItems.GetOkres(okresZatrudnienia, period);
                    (Time limitValue, FromTo okresLimitu) = VacationBalancesHelper.GetLimityValue(pracownik, okres, VALTAROConsts.AdditionalHolidayLimitName);

                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, VALTAROConsts.HolidayLimitName);

                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        limitValue += limit.PozostaloGodz;
                    }

                    // Same adjusted additional-holiday total as 1735, reported in hours instead of
                    // days.
                    if (limitValue > Time.Zero)
                        results.Add(new Result(pracownik.Kod, "1736", FromTo.Day(okresLimitu.To), limitValue.TotalHours, DaysHoursOption.Hours));
                }

                return results;
            }
        }

        public static class HelperItems
        {
            /// <summary>
            /// Clips the employment range to the calendar year that contains period.From: the start
            /// becomes the later of the employment start and the first day of that year, and the
            /// end becomes the earlier of the employment end and the last day of that year.
            /// Employment that began in an earlier year therefore starts on the first day of
            /// period's year. Only period.From is used, so a period spanning two years is clipped
            /// to the first one.
            /// </summary>
            public static FromTo GetOkres(FromTo okresZatrudnienia, FromTo period)
            {
                Date startDate = Date.Empty;
                Date endDate = Date.Empty;

                if (okresZatrudnienia.From < period.From.FirstDayYear())
                    startDate = new(period.From.FirstDayYear());
                else
                    startDate = okresZatrudnienia.From;

                if (okresZatrudnienia.To > period.From.LastDayYear())
                    endDate = new(period.From.LastDayYear());
                else
                    endDate = okresZatrudnienia.To;

                return new(startDate, endDate);
            }
        }

        /// <summary>
        /// Contract for one balance code. Check returns the rows for one employee and period, and
        /// Calculate accepts null as no rows.
        /// </summary>
        public interface IItem
        {
            List<Result> Check(Pracownik pracownik, FromTo period);
        }

        /// <summary>
        /// One export row: the employee's Kod, the balance code, a single-day period for its date,
        /// and an amount in days or hours.
        /// </summary>
        public class Result : IVacationBalanceItem, ISnapshotItem
        {
            public Result(string pracownik, string code, FromTo period, double units, DaysHoursOption unitType)
            {
                Pracownik = pracownik;
                Code = code;
                Period = period;
                // Units are rounded to two decimals, so 37.3333 hours is stored as 37.33.
                Units = Math.Round(units, 2);
                UnitType = unitType;
            }

            public string Pracownik { get; }
            public string Code { get; }
            public FromTo Period { get; }
            public double Units { get; }
            public DaysHoursOption UnitType { get; }

            /// <summary>
            /// Snapshot consumers get the unit type as the enum member's name rather than the enum
            /// value.
            /// </summary>
            string ISnapshotItem.UnitType
            {
                get { return UnitType.ToString(); }
            }
            /// <summary>
            /// The constructor does not set this, so it keeps its default until code in the same
            /// assembly assigns it through the internal setter.
            /// </summary>
            public ExporterTypeOption AcceptedExporters { get; internal set; }
        }
    }
}
