/*
 * Turns an employee's recorded and planned working time over a date range into coded hour totals
 * for export. Calculate walks each day of the range and passes it to a fixed list of rule objects.
 * The interface each rule implements decides when it runs: IDailyItem rules get the day's work and
 * plan days, IDaily2Item rules get the raw work-day record from a cutoff date on, monthly rules
 * run on the first day seen of each calendar month, and settlement-period rules run on the last
 * day of the employee's settlement period. The work and plan calculators are loaded once before
 * the loop and shared by every rule. Rules return null or Result rows, and only non-null rows are
 * yielded, with hours rounded to two decimals.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using dorbenor.timetracking;
using dorbenor.timetracking.Enums;
using dorbenor.timetracking.Helper;
using dorbenor.timetracking.Model;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public static class WorkingTimeCalculator
    {
        /// <summary>
        /// Iterator method, so nothing is computed until the caller enumerates it. Rows come out
        /// day by day, and within a day in the order of the items array.
        /// </summary>
        public static IEnumerable<Result> Calculate(Pracownik pracownik, FromTo period)
        {
            // Typed as object so the switch below can dispatch on whichever rule interface each
            // item implements. The array order fixes the output order within a day, and the
            // settlement items share the period state declared below.
            var items = new object[]
            {
                new Item_1727(), new Item_1728(), new Item_1729(), new Item_1725(), new Item_1723(), new Item_1722(), new Item_1721(),
                new Item_1702(), new Item_1704(), new Item_1707(), new Item_1737(), new Item_1738(), new Item_1705_1706(), new Item_1780()
            };

            // Both calculators are loaded for the requested period before the loop, so the per-day
            // indexers and the range lookups inside the rules read from the same loaded data.
            var kalkulator = new KalkulatorPracownika(pracownik);
            kalkulator.KalkPlanu.LoadOkres(period);
            kalkulator.KalkPracy.LoadOkres(period);

            // Shared by all settlement-period items. Empty means not yet computed; it is computed
            // on the first day a settlement item is reached and cleared after each settlement
            // check.
            var okresRozliczeniowy = FromTo.Empty;
            // Month in which the monthly item last ran. Starting at Empty makes it run on the
            // first day of the range.
            var lastMonth = YearMonth.Empty;

            foreach (Soneta.Types.Date day in period)
            {
                foreach (var item in items)
                {
                    switch (item)
                    {
                        case ISettlementPeriodItem settlementItem:
                            {
                                if (okresRozliczeniowy == FromTo.Empty)
                                {
                                    // The settlement period is computed from the current day, then
                                    // clipped to the outer bounds of the flattened employment
                                    // periods. For example, a January 1 to March 31 period with
                                    // employment starting February 10 becomes February 10 to March
                                    // 31, so the check fires on March 31.
                                    okresRozliczeniowy = OkresRozliczeniowyPracownika.WyliczOkresRozliczeniowy(pracownik, day);
                                    var zatrudnienie = pracownik.OkresZatrudnieniaEtatLubUmowa(okresRozliczeniowy).ToFlat();
                                    okresRozliczeniowy = zatrudnienie.Outer.Intersection(okresRozliczeniowy);
                                }

                                // Only the last day of the clipped period triggers the check. On
                                // other days the cached period is kept, so it is not recomputed
                                // day by day.
                                if (day != okresRozliczeniowy.To)
                                    break;

                                var periodResults = settlementItem.Check(pracownik, okresRozliczeniowy, kalkulator.KalkPracy, kalkulator.KalkPlanu);
                                // Cleared right after the check, so the next settlement item in
                                // the array, reached on this same day, computes the period again
                                // from this day. A later day then starts the following period.
                                okresRozliczeniowy = FromTo.Empty;
                                // Settlement rules may yield several rows, and null rows are
                                // dropped here.
                                foreach (var periodResult in periodResults.Where(res => res != null))
                                    yield return periodResult;
                                break;
                            }
                        case IDailyItem dailyItem:
                            {
                                // Both indexers return the day from the calculators loaded before
                                // the loop.
                                var dailyResult = dailyItem.Check(pracownik, kalkulator.KalkPracy[day], kalkulator.KalkPlanu[day]);
                                if (dailyResult != null)
                                    yield return dailyResult;
                                break;
                            }
                        case IDaily2Item daily2Item:
                            {
                                // Days before a fixed cutoff date are skipped for every
                                // IDaily2Item.
                                if (day < new Soneta.Types.Date(2023, 4, 7))
                                    break;

                                // The third argument is the raw work-day record from the
                                // employee's DniPracy, not a calculator day, and it can be null;
                                // Item_1780 returns null in that case.
                                var daily2Result = daily2Item.Check(pracownik, kalkulator.KalkPracy[day], pracownik.DniPracy[day]);
                                if (daily2Result != null)
                                    yield return daily2Result;
                                break;
                            }
                        case IMonthlyItem monthlyItem:
                            {
                                // lastMonth is updated before the check. A January 15 to February
                                // 10 range therefore runs the check on January 15 with all of
                                // January and on February 1 with all of February. Within one day,
                                // only the first monthly item in the array passes this test.
                                if (new YearMonth(day) != lastMonth)
                                {
                                    lastMonth = new YearMonth(day);
                                    var monthlyResult = monthlyItem.Check(pracownik, lastMonth.ToFromTo());
                                    if (monthlyResult != null)
                                        yield return monthlyResult;
                                }
                                break;
                            }
                    }
                }
            }
        }

        /// <summary>
        /// One export row: employee code, result code, covered period and units. UnitType reports
        /// hours whichever constructor is used.
        /// </summary>
        public class Result : IWorkingTimeItem, ISnapshotItem
        {
            /// <summary>
            /// Single-day form, which wraps the date in a one-day FromTo and delegates to the Time
            /// constructor, so the value is rounded the same way.
            /// </summary>
            public Result(string pracownikKod, string code, Soneta.Types.Date data, Time time)
                : this(pracownikKod, code, FromTo.Day(data), time)
            { }

            /// <summary>
            /// Units are stored as given, without rounding.
            /// </summary>
            public Result(string pracownikKod, string code, FromTo period, double units)
            {
                Pracownik = pracownikKod;
                Code = code;
                Period = period;
                Units = units;
            }

            public Result(string pracownikKod, string code, FromTo period, Time time)
            {
                Pracownik = pracownikKod;
                Code = code;
                Period = period;
                // Hours are rounded to two decimals. For example, 7 h 20 min is 7.333… hours and
                // is stored as 7.33.
                Units = Math.Round(time.TotalHours, 2);
            }

            public string Pracownik { get; }
            public string Code { get; }
            public double Units { get; }
            public FromTo Period { get; }
            public string UnitType { get => DaysHoursOption.Hours.ToString(); }
            /// <summary>
            /// None of the constructors set this, so it keeps its default unless internal code sets
            /// it afterwards.
            /// </summary>
            public ExporterTypeOption AcceptedExporters { get; internal set; }
        }

        /// <summary>
        /// Accumulator filled by Item_1705_1706.StrefyTime. Each property is only ever added to
        /// there.
        /// </summary>
        public class StrefyTime
        {
            public Time Nadgodziny { get; set; }
            public Time PrzeniesioneNadgodziny { get; set; }
            public Time Wyjscia { get; set; }
            public Time Odpracowania { get; set; }
        }

        /// <summary>
        /// Called for every day of the range with that day's work and plan days. Return null when
        /// the day yields nothing.
        /// </summary>
        interface IDailyItem
        {
            Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu);
        }

        /// <summary>
        /// Called per day from the cutoff date with the raw work-day record, which may be null.
        /// </summary>
        interface IDaily2Item
        {
            Result Check(Pracownik pracownik, Dzien dzienPracy, DzienPracy dp);
        }

        /// <summary>
        /// Called once per calendar month with the whole month, which can extend past the requested
        /// range.
        /// </summary>
        interface IMonthlyItem
        {
            Result Check(Pracownik pracownik, FromTo okres);
        }

        /// <summary>
        /// Called on the last day of the settlement period clipped to employment. It may yield
        /// zero, one or several rows.
        /// </summary>
        interface ISettlementPeriodItem
        {
            IEnumerable<Result> Check(Pracownik pracownik, FromTo okres
                , KalkulatorPracy kPracy, KalkulatorPlanu kPlanu);
        }

        /// <summary>
        /// On the three holiday day definitions, counts NP time that falls beyond the first 8 hours
        /// of combined NP, NDO and PND time. Zones are taken in order of start time.
        /// </summary>
        class Item_1727 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var result = Time.Zero;

                switch (dzienPracy.Definicja.Nazwa)
                {
                    case "Święto/Statutory Holiday":
                    case "Wolne za św./Day off.publ.hol.":
                    case "Day off for pub.hol.on Saturd":
                        var x = Time.Zero;
                        // Sorting by start time makes "the first 8 hours" mean the chronologically
                        // first hours of the day.
                        foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                        {
                            switch (item.Definicja.Kod)
                            {
                                case "NP":
                                case "NDO":
                                case "PND":
                                    if (x < new Time(8, 00))
                                    {
                                        x = x + item.Czas;
                                        // Only the part of the crossing zone above 8 hours counts,
                                        // and only when that zone is NP. For example, NDO 3 h
                                        // followed by NP 7 h gives x = 10 h, so 2 h are added; if
                                        // the crossing zone were NDO or PND, its overflow would
                                        // add nothing.
                                        if (x > new Time(8, 00) && item.Definicja.Kod == "NP")
                                        {
                                            result += (x - new Time(8, 00));
                                        }

                                    }
                                    else if (x >= new Time(8, 00) && item.Definicja.Kod == "NP")
                                    {
                                        result = result + item.Czas;
                                    }
                                    break;
                            }
                        }

                        if (result > Time.Zero)
                        {
                            return new Result(pracownik.Kod, "1727", dzienPracy.Data, result);
                        }
                        break;
                }
                return null;
            }
        }

        /// <summary>
        /// Night-time NP hours. On work days and weekday days off all night NP time counts; on
        /// Saturday days off only night time beyond the first 8 hours counts.
        /// </summary>
        class Item_1728 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var result = Time.Zero;
                
                // Night window taken from the calendar of the employee's job on that date, built
                // from its start and length.
                FromTime Noc()
                {
                    var noc = pracownik[dzienPracy.Data].Etat.Kalendarz.Nocne;
                    return new FromTime(noc.Od, noc.Limit);
                }

                // When the night window spans midnight, this gives the part after midnight,
                // starting at 00:00 with the remaining length. For example, a window starting
                // 22:00 and lasting 8 h has 2 h before midnight, so this returns 00:00 lasting 6 h
                // and catches early-morning zones on the same day's clock.
                FromTime Noc2()
                {
                    var noc = pracownik[dzienPracy.Data].Etat.Kalendarz.Nocne;
                    var res = new FromTime(noc.Od, noc.Limit);
                    if (res.Contain(Time.Midnight))
                        res = new FromTime(new Time(00, 00), noc.Limit - (Time.Midnight - noc.Od));

                    return res;
                }

                switch (dzienPracy.Definicja.Nazwa)
                {
                    case "Dzień pracy/Work day":
                    // The guard sends Saturday days off to the second case below, where the 8-hour
                    // threshold applies.
                    case "Dzień wolny/Day off" when dzienPracy.Data.DayOfWeek != DayOfWeek.Saturday:
                        {
                            Time czas = new Time(0, 0);

                            var okNoc = Noc();
                            var okNoc2 = Noc2();

                            foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                            {
                                if(item.Definicja.Kod == "NP")
                                {
                                    // A zone is checked against the second window only if it does
                                    // not touch the first at all, so a zone touching both counts
                                    // only its overlap with the first.
                                    if (FromTime.OkresPracy(item).IsIntersection(okNoc))
                                    {
                                        czas = czas + FromTime.OkresPracy(item).Intersection(okNoc).Time;
                                    }
                                    else if (FromTime.OkresPracy(item).IsIntersection(okNoc2))
                                    {
                                        czas = czas + FromTime.OkresPracy(item).Intersection(okNoc2).Time;
                                    }
                                }
                            }

                            if (czas > Time.Zero)
                                return new Result(pracownik.Kod, "1728", dzienPracy.Data, czas);
                            break;
                        }
                    case "Dzień wolny/Day off" when dzienPracy.Data.DayOfWeek == DayOfWeek.Saturday:
                    // Same 8-hour threshold as the holiday rules, with PNDW also filling it, but
                    // only the night part of the NP overflow is counted.
                    case "Wolne za sob/Day off for Sat":
                        {
                            var czasDnia = Time.Zero;
                            result = Time.Zero;

                            var okNoc = Noc();
                            var okNoc2 = Noc2();

                            foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                            {
                                switch (item.Definicja.Kod)
                                {
                                    case "NP":
                                    case "NDO":
                                    case "PND":
                                    case "PNDW":
                                        if (czasDnia < new Time(8, 00))
                                        {
                                            czasDnia = czasDnia + item.Czas;
                                            if (czasDnia > new Time(8, 00) && item.Definicja.Kod == "NP")
                                            {
                                                if (FromTime.OkresPracy(item).IsIntersection(okNoc))
                                                {
                                                    // Builds a span covering only the overflow tail of
                                                    // the zone, which starts at zone end minus the
                                                    // overflow. For example, an NP zone from 20:00
                                                    // lasting 4 h that takes the total from 6 h to 10 h
                                                    // gives a 2 h tail from 22:00, which is then
                                                    // intersected with the night window.
                                                    var czasNocny = new FromTime(item.OdGodziny + item.Czas - (czasDnia - new Time(8, 00)), czasDnia - new Time(8, 00)).Intersection(okNoc).Time;
                                                    result = result + czasNocny;
                                                }
                                                else if(FromTime.OkresPracy(item).IsIntersection(okNoc2))
                                                {
                                                    var czasNocny = new FromTime(item.OdGodziny + item.Czas - (czasDnia - new Time(8, 00)), czasDnia - new Time(8, 00)).Intersection(okNoc2).Time;
                                                    result = result + czasNocny;
                                                }
                                            }

                                        }
                                        else if (czasDnia >= new Time(8, 00) && item.Definicja.Kod == "NP")
                                        {
                                            // Past 8 hours, the whole NP zone's night overlap
                                            // counts, with the same
                                            // first-window-then-second-window order as above.
                                            if (FromTime.OkresPracy(item).IsIntersection(okNoc))
                                            {
                                                result = result + FromTime.OkresPracy(item).Intersection(okNoc).Time;
                                            }
                                            else if (FromTime.OkresPracy(item).IsIntersection(okNoc2))
                                            {
                                                result = result + FromTime.OkresPracy(item).Intersection(okNoc2).Time;
                                            }
                                        }
                                        break;
                                }
                            }


                            if (result > Time.Zero)
                                return new Result(pracownik.Kod, "1728", dzienPracy.Data, result);
                            break;
                        }
                }
                return null;
            }
        }

        /// <summary>
        /// Reports the day's total of the PNCH zone, but only on work-day definitions.
        /// </summary>
        class Item_1729 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var pnCodeDef = KalendModule.GetInstance(pracownik).DefinicjeStref.WgKodu["PNCH"].GetNext();
                if (dzienPracy.Definicja.Nazwa == "Dzień pracy/Work day")
                {
                    // The day's indexer by zone definition returns that zone's total time for the
                    // day.
                    var pn = dzienPracy[pnCodeDef];
                    if (pn > Time.Zero)
                        return new Result(pracownik.Kod, "1729", dzienPracy.Data, pn);
                }
                return null;
            }
        }

        /// <summary>
        /// Same rule as Item_1727 but for the Sunday day definitions: NP time beyond the first 8
        /// hours of NP, NDO and PND time.
        /// </summary>
        class Item_1725 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var result = Time.Zero;

                switch (dzienPracy.Definicja.Nazwa)
                {
                    case "Niedziela/Sunday":
                    case "Wolne za niedz/Day off for Sun":
                        var x = Time.Zero;
                        foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                        {
                            switch (item.Definicja.Kod)
                            {
                                case "NP":
                                case "NDO":
                                case "PND":
                                    if (x < new Time(8, 00))
                                    {
                                        x = x + item.Czas;
                                        if (x > new Time(8, 00) && item.Definicja.Kod == "NP")
                                        {
                                            result += (x - new Time(8, 00));
                                        }

                                    }
                                    else if (x >= new Time(8, 00) && item.Definicja.Kod == "NP")
                                    {
                                        result = result + item.Czas;
                                    }
                                    break;
                            }
                        }

                        if (result > Time.Zero)
                            return new Result(pracownik.Kod, "1725", dzienPracy.Data, result);
                        break;
                }
                return null;
            }
        }
        /// <summary>
        /// Settlement-period total made of several parts. First, NP time within the first 8 hours
        /// on holiday days. Second, all NP on weekday days off for full-time employees on
        /// equivalent-working-time calendars. Third, helper hours per day. Fourth, time for
        /// Saturday holidays without a matching planned day off. Last, any excess of the plan norm
        /// over the code norm. One row is produced, dated at the period end.
        /// </summary>
        class Item_1723 : ISettlementPeriodItem
        {
            public IEnumerable<Result> Check(Pracownik pracownik, FromTo okres
                , KalkulatorPracy kPracy, KalkulatorPlanu kPlanu)
            {
                var result = Time.Zero;

                // Materialized so the loop works on a fixed array of the period's days.
                foreach (Dzien dzien in kPracy[okres].Cast<Dzien>().ToArray())
                {
                    switch (dzien.Definicja.Nazwa)
                    {
                        case "Day off for pub.hol.on Saturd":
                        case "Wolne za św./Day off.publ.hol.":
                        case "Święto/Statutory Holiday":
                            var x = Time.Zero;
                            foreach (var item in dzien.OrderBy(s => s.OdGodziny))
                            {
                                switch (item.Definicja.Kod)
                                {
                                    case "NDO":
                                    case "PNDW":
                                        // NDO and PNDW fill the 8-hour allowance first but are not
                                        // counted themselves.
                                        x += item.Czas;
                                        break;
                                }
                                if (item.Definicja.Kod == "NP")
                                {
                                    // This break leaves the zone loop, not a switch, so once 8
                                    // hours are filled the rest of the day's zones are skipped.
                                    if (x >= new Time(8, 00))
                                        break;
                                    // Adds only the part of the NP zone that fits under 8 hours.
                                    // For example, NDO 3 h then NP 6 h adds min(6, 5) = 5 h, and x
                                    // becomes 9 h.
                                    result += Time.Min(Time.Min(item.Czas, new Time(8, 00)), new Time(8, 00) - x);
                                    x += item.Czas;
                                }
                            }
                            break;
                    }

                    #region 1723
                    if (dzien.Definicja.Nazwa == "Dzień wolny/Day off")
                    {
                        switch (dzien.Data.DayOfWeek)
                        {
                            case DayOfWeek.Saturday:
                                break;
                            default:
                                // Only full-time employees (Wymiar equal to one) whose calendar
                                // uses equivalent working time count their weekday day-off NP
                                // hours. Part-time employees and other calendars add nothing here.
                                switch (pracownik[dzien.Data].Etat.Zaszeregowanie.Wymiar)
                                {
                                    case Fraction wymiar when wymiar == Fraction.One:
                                        if (pracownik[dzien.Data].Etat.Kalendarz.RownowaznyCzasPracy)
                                        {
                                            foreach (var item in dzien.OrderBy(s => s.OdGodziny))
                                            {
                                                switch (item.Definicja.Kod)
                                                {
                                                    case "NP":
                                                        result = result + item.Czas;
                                                        break;
                                                    default:
                                                        break;
                                                }
                                            }

                                        }
                                        break;
                                    default:
                                        break;
                                }
                                break;
                        }
                    }
                    #endregion
                    #region 1723_2
                    // The helper's hours for each day are added unconditionally, and a trace line
                    // is written when they are positive.
                    var godzinyNiczyje = WorkTimeHelper.GetGodzinyNiczyje(dzien, pracownik, false);
                    if (godzinyNiczyje > Time.Zero)
                        Trace.WriteLine($"Dla {pracownik}, dodano na 1723 z dnia {dzien.Data} ilosc godzin: {godzinyNiczyje}");
                    result = result + godzinyNiczyje;
                    #endregion
                }
                // These counters run over every date in the period. One compares the employee's
                // calendar for that date with Saturday holidays, the other compares the plan with
                // planned Saturday-holiday days off.
                int countHolidayOnSaturday = 0;
                int countDayOff = 0;
                foreach (var dzien in okres)
                {
                    if (new KalkulatorKalendarza(pracownik[dzien].Etat.Kalendarz)[dzien].Definicja.Nazwa == "Święto/Statutory Holiday"
                    && dzien.DayOfWeek == DayOfWeek.Saturday)
                    {
                        countHolidayOnSaturday++;
                    }

                    if (kPlanu[dzien].Definicja.Nazwa == "Day off for pub.hol.on Saturd")
                    {
                        countDayOff++;
                    }
                   
                }

                var listaNieobecnosci = new List<string>() { "UB", "UB1", "UB350", "UM", "UMO", "UREH", "UR", "UW121", "UW122", "UWum", "UWur", "ZCH", "ZCHZUS" };
                // Only days whose definition type is Praca are scanned for absences.
                var workingDays = kPracy[okres].Cast<Dzien>().Where(x => x.Definicja.Typ == TypDnia.Praca).ToArray();

                // The flag ends true only if at least one work day had a listed absence and the
                // scan never stopped. The scan stops with false on a day whose absence collection
                // is null, or on a day with any absence code outside the list, even if an earlier
                // day set it true. An empty work-day set leaves it false.
                var czyBrakNieobecn = false;
                foreach (var item in workingDays)
                {
                    if (item.Nieobecności == null)
                    {
                        czyBrakNieobecn = false;
                        break;
                    }
                    if (item.Nieobecności.Where(x => !listaNieobecnosci.Contains(x.Definicja.Kod)).Any())
                    {
                        czyBrakNieobecn = false;
                        break;
                    }
                    if (item.Nieobecności.Where(x => listaNieobecnosci.Contains(x.Definicja.Kod)).Any())
                    {
                        czyBrakNieobecn = true;

                    }
                }
                // Daily norm in minutes, taken from the calendar in force at the period end.
                int normaDobowa = pracownik[okres.To].Etat.Kalendarz.NormaDobowa.TotalMinutes;
                if(!czyBrakNieobecn)
                {
                    // Extra time is added for Saturday holidays not matched by planned days off.
                    // For example, 2 holidays, 1 day off, a 480-minute norm and Wymiar 0.5 give (2
                    // − 1) × 480 × 0.5 = 240 minutes, which is 4 h. This is added only when the
                    // absence flag is false.
                    if (countHolidayOnSaturday > countDayOff)
                        result = result + new Time((int)((countHolidayOnSaturday - countDayOff) * normaDobowa * pracownik[okres.To].Etat.Wymiar.Value));
                }

                // The code-based norm for the period, compared below with the plan norm.
                var real = new KalkulatorKodeksowyPracownika(pracownik).Norma(okres).Czas;

                // A fresh plan calculator is used here, not the kPlanu passed in.
                var teoretyczny = new KalkulatorPlanu(pracownik).Norma(okres);

                // The Saturday-holiday time is computed again, clamped at zero, and subtracted
                // from the plan norm whatever the absence flag was.
                var czasZaSwietaWSobote = new Time((int)(Math.Max(0, countHolidayOnSaturday - countDayOff) * normaDobowa * pracownik[okres.To].Etat.Wymiar.Value));
                var roznicaTeoretyczna = teoretyczny.Czas - czasZaSwietaWSobote - real;

                // Only a positive difference is added. For example, a plan norm of 168 h, Saturday
                // time of 8 h and a code norm of 152 h add 8 h.
                if (roznicaTeoretyczna > Time.Zero)
                    result = result + roznicaTeoretyczna;


                if (result > Time.Zero)
                    yield return new Result(pracownik.Kod, "1723", okres.To, result);
            }
        }

        /// <summary>
        /// For Saturday days off and days off given for Saturday, counts NP time within the first 8
        /// hours after NDO and PNDW have filled their share. Only days with recorded work count.
        /// </summary>
        class Item_1722 : ISettlementPeriodItem
        {
            public IEnumerable<Result> Check(Pracownik pracownik, FromTo okres, KalkulatorPracy kPracy, KalkulatorPlanu kPlanu)
            {
                var result = Time.Zero;

                var dnie = kPracy[okres].Cast<Dzien>();

                foreach (var dzien in dnie)
                {
                    if (!(dzien.Definicja.Nazwa == "Dzień wolny/Day off" && dzien.Data.DayOfWeek == DayOfWeek.Saturday
                          || dzien.Definicja.Nazwa == "Wolne za sob/Day off for Sat"))
                        continue;

                    // Only days whose time source is an actual work-day record count; days taken
                    // from the plan alone are skipped.
                    if (dzien.ŹródłoCzasu is DzienPracy)
                    {
                        var x = Time.Zero;
                        foreach (var item in dzien.OrderBy(s => s.OdGodziny))
                        {
                            switch (item.Definicja.Kod)
                            {
                                case "NDO":
                                case "PNDW":
                                    x += item.Czas;
                                    break;

                                default:
                                    break;
                            }

                            if (item.Definicja.Kod == "NP")
                            {
                                // This break ends the zone loop for the day once 8 hours are
                                // filled.
                                if (x >= new Time(8, 0))
                                    break;
                                result += Time.Min(Time.Min(item.Czas, new Time(8, 0)), new Time(8, 0) - x);
                                x += item.Czas;
                            }
                        }
                    }
                }

                if (result > Time.Zero)
                    yield return new Result(pracownik.Kod, "1722", okres.To, result);
            }
        }

        /// <summary>
        /// Same first-8-hours rule as Item_1722, applied to the Sunday day definitions, without
        /// checking the time source.
        /// </summary>
        class Item_1721 : ISettlementPeriodItem
        {
            public IEnumerable<Result> Check(Pracownik pracownik, FromTo okres, KalkulatorPracy kPracy, KalkulatorPlanu kPlanu)
            {
                var result = Time.Zero;

                foreach (Dzien dzien in kPracy[okres])
                {
                    switch (dzien.Definicja.Nazwa)
                    {
                        case "Niedziela/Sunday":
                        case "Wolne za niedz/Day off for Sun":
                            var x = Time.Zero;
                            foreach (var item in dzien.OrderBy(s => s.OdGodziny))
                            {
                                switch (item.Definicja.Kod)
                                {
                                    case "NDO":
                                    case "PNDW":
                                        x += item.Czas;
                                        break;
                                }
                                if (item.Definicja.Kod == "NP")
                                {
                                    // This break ends the zone loop for the day once 8 hours are
                                    // filled.
                                    if (x >= new Time(8, 00))
                                        break;
                                    result += Time.Min(Time.Min(item.Czas, new Time(8, 00)), new Time(8, 00) - x);
                                    x += item.Czas;
                                }
                            }
                            break;
                    }
                }
                if (result > Time.Zero)
                    yield return new Result(pracownik.Kod, "1721", okres.To, result);
            }



        }

        /// <summary>
        /// Daytime hours: on work days, daytime NP capped at 8 h. On Saturday days off and, for
        /// part-time employees, on weekday days off, daytime NP beyond the first 8 daytime hours of
        /// NP, NDO and PND.
        /// </summary>
        class Item_1702 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                // Daytime span is a 24-hour span from the helper's start hour, minus the
                // calendar's night window, so every zone below is measured only on its non-night
                // parts.
                FromTimes Dzien()
                {
                    var noc = pracownik[dzienPracy.Data].Etat.Kalendarz.Nocne;
                    return FromTimes.New(new FromTime(WorkTimeHelper.GetGodzinaOdNajblizsza1702(dzienPracy.Data, pracownik), new Time(24, 00)))
                        .Sub(new FromTime(noc.Od, noc.Limit));
                }

                var czasDzienny = Dzien();

                Time czasPraca = Time.Zero;
                Time czasDoOdbioru = Time.Zero;
                Time czasPrzeniesione = Time.Zero;
                var historia = pracownik[dzienPracy.Data];

                switch (dzienPracy.Definicja.Nazwa)
                {
                    case "Dzień pracy/Work day":
                        {
                            foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                            {
                                switch (item.Definicja.Kod)
                                {
                                    case "NP":
                                        // czas standardowy                                        
                                        czasPraca = czasPraca + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                        break;
                                    case "NDO":
                                        czasDoOdbioru = czasDoOdbioru + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                        break;
                                    case "PND":
                                        czasPrzeniesione = czasPrzeniesione + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // A row is produced only when daytime NP is positive, and its value is
                            // capped at 8 hours. For example, 9 h of daytime NP reports 8 h.
                            if (czasPraca + czasDoOdbioru + czasPrzeniesione > Time.Zero && czasPraca > Time.Zero)
                            {
                                return new Result(pracownik.Kod, "1702", dzienPracy.Data, Time.Min(czasPraca, new Time(8, 00)));
                            }
                            break;
                        }
                    case "Dzień wolny/Day off" when dzienPracy.Data.DayOfWeek == DayOfWeek.Saturday:
                    // The "Wolne za sob" definition matches here only on Saturdays.
                    case "Wolne za sob/Day off for Sat" when dzienPracy.Data.DayOfWeek == DayOfWeek.Saturday:
                        // This variable is declared at the scope of the whole switch, so the
                        // weekday case below can use it after resetting it.
                        Time czasWynagrodzeniaZaSobote = Time.Zero;
                        {
                            czasPraca = Time.Zero;
                            foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                            {
                                switch (item.Definicja.Kod)
                                {
                                    case "NP":
                                    case "NDO":
                                    case "PND":
                                        // Same 8-hour threshold logic as the holiday rules, but
                                        // the 8 hours are counted on daytime parts only.
                                        if (czasWynagrodzeniaZaSobote < new Time(8, 00))
                                        {
                                            czasWynagrodzeniaZaSobote = czasWynagrodzeniaZaSobote + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                            if (czasWynagrodzeniaZaSobote > new Time(8, 00) && item.Definicja.Kod == "NP")
                                            {
                                                czasPraca += (czasWynagrodzeniaZaSobote - new Time(8, 00));
                                            }
                                        }
                                        else if (czasWynagrodzeniaZaSobote >= new Time(8, 00) && item.Definicja.Kod == "NP")
                                        {
                                            czasPraca = czasPraca + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                        }
                                        break;
                                }
                            }

                            if (czasPraca > Time.Zero)
                                return new Result(pracownik.Kod, "1702", dzienPracy.Data, czasPraca);
                            break;
                        }
                    // Weekday days off count only for employees whose Zaszeregowanie Wymiar is not
                    // one.
                    case "Dzień wolny/Day off" when dzienPracy.Data.DayOfWeek != DayOfWeek.Saturday && dzienPracy.Data.DayOfWeek != DayOfWeek.Sunday && historia.Etat.Zaszeregowanie.Wymiar != Fraction.One:
                        {
                            czasWynagrodzeniaZaSobote = Time.Zero;
                            czasPraca = Time.Zero;
                            foreach (var item in dzienPracy.OrderBy(s => s.OdGodziny))
                            {
                                switch (item.Definicja.Kod)
                                {
                                    case "NP":
                                    case "NDO":
                                    case "PND":
                                        if (czasWynagrodzeniaZaSobote < new Time(8, 00))
                                        {
                                            czasWynagrodzeniaZaSobote = czasWynagrodzeniaZaSobote + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                            if (czasWynagrodzeniaZaSobote > new Time(8, 00) && item.Definicja.Kod == "NP")
                                            {
                                                czasPraca += (czasWynagrodzeniaZaSobote - new Time(8, 00));
                                            }
                                        }
                                        else if (czasWynagrodzeniaZaSobote >= new Time(8, 00) && item.Definicja.Kod == "NP")
                                        {
                                            czasPraca = czasPraca + czasDzienny.Intersection(FromTime.OkresPracy(item)).Time;
                                        }
                                        break;
                                }
                            }

                            if (czasPraca > Time.Zero)
                                return new Result(pracownik.Kod, "1702", dzienPracy.Data, czasPraca);
                            break;
                        }
                }
                return null;
            }
        }

        /// <summary>
        /// Reports the day's PND zone total on work days and on days off, including weekends.
        /// </summary>
        class Item_1704 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var pnCodeDef = KalendModule.GetInstance(pracownik).DefinicjeStref.WgKodu["PND"].GetNext();
                switch (dzienPracy.Definicja.Nazwa)
                {
                    case "Dzień pracy/Work day":
                    case "Dzień wolny/Day off":
                        {
                            var pn = dzienPracy[pnCodeDef];
                            if (pn > Time.Zero)
                                return new Result(pracownik.Kod, "1704", dzienPracy.Data, pn);
                            break;
                        }
                }
                return null;
            }
        }

        /// <summary>
        /// Monthly night hours. Night overlaps of the listed zone codes are added up, and night
        /// overlaps of WP and ONG zones are subtracted. The night window is taken from the calendar
        /// at the month end.
        /// </summary>
        class Item_1707 : IMonthlyItem
        {
            public Result Check(Pracownik pracownik, FromTo okres)
            {
                FromTime Noc()
                {
                    var noc = pracownik[okres.To].Etat.Kalendarz.Nocne;
                    return new FromTime(noc.Od, noc.Limit);
                }

                FromTime Noc2()
                {
                    var noc = pracownik[okres.To].Etat.Kalendarz.Nocne;
                    var res = new FromTime(noc.Od, noc.Limit);
                    if (res.Contain(Time.Midnight))
                        res = new FromTime(new Time(00, 00), noc.Limit - (Time.Midnight - noc.Od));

                    return res;
                }

                // Module obtained from the employee's session, whose work-day records are read
                // directly here rather than through the calculators.
                var kModule = KalendModule.GetInstance(pracownik.Session);

                var defs = new string[] {
                    "PN"
                    , "NDO"
                    , "NP"
                    , "OWP"
                    , "PND"
                    , "PNDW"
                    , "BF"
                    , "PNCH"
                };

                var czas = Time.Zero;
                var okNoc = Noc();
                var okNoc2 = Noc2();

                // Work-day records of this employee within the month. Null entries are skipped.
                foreach (var dzienPracy in kModule.DniPracy.WgPracownik[pracownik][okres])
                {
                    if (dzienPracy is null)
                        continue;
                    foreach (var item in dzienPracy.Strefy.OrderBy(s => s.OdGodziny))
                    {
                        if (defs.Contains(item.Definicja.Kod))
                        {
                            // The same rule as in Item_1728 applies: the second night window is
                            // used only when the zone does not touch the first.
                            if (FromTime.OkresPracy(item).IsIntersection(okNoc))
                            {
                                czas = czas + FromTime.OkresPracy(item).Intersection(okNoc).Time;
                            }
                            else if (FromTime.OkresPracy(item).IsIntersection(okNoc2))
                            {
                                czas = czas + FromTime.OkresPracy(item).Intersection(okNoc2).Time;
                            }
                        }
                        switch (item.Definicja.Kod)
                        {
                            case "WP":
                            case "ONG":
                                // WP and ONG zones take their start from the OdGodziny feature,
                                // not from the zone's own start, and use the zone's length.
                                var ogh = new FromTime(item.Features.GetTime("OdGodziny"), item.Czas);
                                if (ogh.IsIntersection(okNoc))
                                {
                                    czas = czas - ogh.Intersection(okNoc).Time;
                                }
                                else if (ogh.IsIntersection(okNoc2))
                                {
                                    czas = czas - ogh.Intersection(okNoc2).Time;
                                }
                                break;
                        }
                    }
                }

                // The total can drop below zero after the subtractions, so only a positive month
                // total becomes a row, and that row spans the month.
                if (czas > Time.Zero)
                {
                    return new Result(pracownik.Kod, "1707", okres, czas);
                }
                return null;
            }
        }

        /// <summary>
        /// For interns (job calendar named "Intern") on days with a recorded work entry, reports PN
        /// time worked above the planned PN time.
        /// </summary>
        class Item_1737 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var pnCodeDef = KalendModule.GetInstance(pracownik).DefinicjeStref.WgKodu["PN"].GetNext();
                if (pracownik[dzienPracy.Data].Etat.Kalendarz?.Nazwa == "Intern" && dzienPracy.ŹródłoCzasu is DzienPracy && dzienPracy[pnCodeDef] > dzienPlanu[pnCodeDef])
                {
                    return new Result(pracownik.Kod, "1737", dzienPracy.Data, dzienPracy[pnCodeDef] - dzienPlanu[pnCodeDef]);
                }
                return null;
            }
        }

        /// <summary>
        /// For interns on work days: with a recorded entry, reports the shortfall of PN time
        /// against plan; without one, reports the full planned PN time. The two branches exclude
        /// each other through the time-source test.
        /// </summary>
        class Item_1738 : IDailyItem
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, Dzien dzienPlanu)
            {
                var pnCodeDef = KalendModule.GetInstance(pracownik).DefinicjeStref.WgKodu["PN"].GetNext();


                if (dzienPracy.Definicja.Nazwa == "Dzień pracy/Work day")
                {
                    if (pracownik[dzienPracy.Data].Etat.Kalendarz?.Nazwa == "Intern" && dzienPracy.ŹródłoCzasu is DzienPracy && dzienPracy[pnCodeDef] < dzienPlanu[pnCodeDef])
                    {
                        return new Result(pracownik.Kod, "1738", dzienPracy.Data, dzienPlanu[pnCodeDef] - dzienPracy[pnCodeDef]);
                    }
                }


                if (dzienPracy.Definicja.Nazwa == "Dzień pracy/Work day")
                {
                    if (pracownik[dzienPracy.Data].Etat.Kalendarz?.Nazwa == "Intern" && !(dzienPracy.ŹródłoCzasu is DzienPracy))
                    {
                        return new Result(pracownik.Kod, "1738", dzienPracy.Data, dzienPlanu[pnCodeDef]);
                    }
                }
                
                return null;
            }
        }

        /// <summary>
        /// Part-time employees only. Works out the average weekly hours over the settlement period
        /// after removing overtime and a norm for leftover days, then reports hours above 35 per
        /// week. Up to 5 h go under 1705 and the rest under 1706.
        /// </summary>
        class Item_1705_1706 : ISettlementPeriodItem
        {
            public IEnumerable<Result> Check(Pracownik pracownik, FromTo okres, KalkulatorPracy kPracy, KalkulatorPlanu kPlanu)
            {
                // Full-time employees (Wymiar at the period end equal to one) produce nothing.
                if (pracownik[okres.To].Etat.Wymiar == Fraction.One)
                {
                    yield break;
                }

                var strefaTime = StrefyTime(kPracy, okres);

                // Worked time plus make-up time minus exits.
                var praca = kPracy.Praca(okres).Czas + strefaTime.Odpracowania - strefaTime.Wyjscia;

                var nieprzepracoweTygodnie = TrimWeek(pracownik, okres);

                // The norm applies only to work days in the leftover days past whole weeks: 8
                // hours × Wymiar × that count.
                var norma = new Time(8, 00) * (double)pracownik[okres.To].Etat.Wymiar * nieprzepracoweTygodnie;

                var result = praca - strefaTime.Nadgodziny - norma;

                // Divides by the number of whole weeks, with a minimum of 1. For example, a 28-day
                // period divides by 4, so 160 h of net time gives 40 h per week.
                result = result / Math.Max(1, okres.Days / 7);

                // The 35-hour weekly limit. A weekly average of 40 h gives 5 h over, and 42 h
                // gives 7 h over.
                var przekraczaGranice = result - new Soneta.Types.Time(35, 00);

                if (przekraczaGranice < Time.Zero)
                    yield break;
                else
                {
                    // Rebuilt from its whole minutes.
                    result = new Time(przekraczaGranice.TotalMinutes);
                }


                // Up to 5 h reports a single 1705 row. For example, 7 h over the limit gives 1705
                // = 5 h and 1706 = 2 h.
                if (result <= new Time(5, 00))
                {
                    yield return new Result(pracownik.Kod, "1705", okres.To, result);
                }

                else
                {
                    yield return new Result(pracownik.Kod, "1705", okres.To, new Time(5, 00));
                    yield return new Result(pracownik.Kod, "1706", okres.To, result - new Time(5, 00));
                }

            }

            /// <summary>
            /// Per day, NP and NDO time is summed as overtime: all of it on work-type days, only
            /// the part above 8 h on other days. WP and ONG add to exits, and OWP and PRZ add to
            /// make-up time.
            /// </summary>
            StrefyTime StrefyTime(KalkulatorPracy kPracy, FromTo okres)
            {
                var result = new StrefyTime();

                foreach (Dzien dzien in kPracy[okres].Cast<Dzien>())
                {
                    var nadgodziny = Time.Zero;
                    foreach (var item in dzien.OrderBy(s => s.OdGodziny))
                    {
                        switch (item.Definicja.Kod)
                        {
                            case "NP":
                            case "NDO":
                                nadgodziny = nadgodziny + item.Czas;
                                break;
                            case "WP":
                            case "ONG":
                                result.Wyjscia = result.Wyjscia + item.Czas;
                                break;
                            case "OWP":
                            case "PRZ":
                                result.Odpracowania = result.Odpracowania + item.Czas;
                                break;
                        }
                    }
                    if (dzien.Definicja.Typ != TypDnia.Praca)
                    {
                        if (nadgodziny > new Time(8, 00))
                            result.Nadgodziny = result.Nadgodziny + (nadgodziny - new Time(8, 00));
                    }
                    else
                    {
                        result.Nadgodziny = result.Nadgodziny + nadgodziny;
                    }
                }
                return result;
            }

            /// <summary>
            /// Counts calendar work days among the last (Days % 7) days of the period, ending at
            /// its end date. For example, a 31-day period leaves 3 days, so the loop checks To − 2,
            /// To − 1 and To.
            /// </summary>
            int TrimWeek(Pracownik pracownik, FromTo okres)
            {
                var kalendarz = new KalkulatorKalendarza(pracownik[okres.To].Etat.Kalendarz);
                int res = 0;
                int count = okres.Days % 7;
                // The counter is decremented before the first test, so the offsets run from count
                // − 1 down to 0.
                for (count--; count >= 0; count--)
                {
                    if (kalendarz[okres.To.AddDays(-count)].Definicja.Typ == TypDnia.Praca)
                        res++;
                }
                return res;
            }
        }

        /// <summary>
        /// Remote work: a flat 8 hours for a day whose accepted start-hour request is marked as
        /// remote. The day must lie in the job period, have no ONG day absences, have absence time
        /// below PN time, and show some work.
        /// </summary>
        class Item_1780 : IDaily2Item
        {
            public Result Check(Pracownik pracownik, Dzien dzienPracy, DzienPracy dp)
            {
                if (dzienPracy.Data < new Soneta.Types.Date(2023, 4, 7))
                    return null;

                if (dp is null)
                    return null;

                if (!pracownik[dzienPracy.Data].Etat.Okres.Contains(dzienPracy.Data))
                    return null;

                TimeTrackingModule.DayStartHourTable tableStartHourDay = TimeTrackingModule.GetInstance(pracownik.Session).DaysStartHour;
                // The start-hour row is looked up by employee, date and index 0, and no row means
                // no result.
                DayStartHour dayStartHourRow = tableStartHourDay.WgPracownikDzien[pracownik, dzienPracy.Data, 0];
                if (dayStartHourRow is null)
                    return null;

                if (!dayStartHourRow.PracaZdalna || dayStartHourRow.StartHour.StatusWniosku != StatusWniosku.Zaakceptowany)
                    return null;


                var zegarPraca = Time.Zero;
                var zegarNieobecnosc = Time.Zero;
                var ileNieobecnosci = 0;
                var odCzasuPracySpecjalny = Time.Zero;
                foreach (StrefaPracy item in dp.Strefy.OrderBy(s => s.OdGodziny))
                {
                    switch (item.Definicja.Kod)
                    {
                        case "NP":
                        case "NDO":
                        case "PND":
                        case "PNDW":
                            odCzasuPracySpecjalny = odCzasuPracySpecjalny + item.Czas;
                            break;
                        case "PN":
                            zegarPraca = zegarPraca + item.Czas;
                            break;
                        case "ONG":
                            // ONG zones add their NDOCzas feature to absence time and their NDODni
                            // feature to the count of absence days.
                            zegarNieobecnosc = zegarNieobecnosc + item.Features.GetTime("NDOCzas");
                            ileNieobecnosci = ileNieobecnosci + item.Features.GetInt("NDODni");
                            break;
                        case "WP":
                            zegarNieobecnosc = zegarNieobecnosc + item.Czas;
                            break;
                        default:
                            break;
                    }
                }

                if (ileNieobecnosci > 0)
                    return null;

                // Absence time that is nonzero and at least equal to PN time cancels the day. For
                // example, PN 6 h with WP 6 h returns null, while WP 2 h goes on.
                if (zegarNieobecnosc >= zegarPraca && zegarNieobecnosc != Time.Zero)
                    return null;

                // A day needs some PN time or some NP, NDO, PND or PNDW time to qualify.
                if (zegarPraca == Time.Zero && odCzasuPracySpecjalny == Time.Zero)
                    return null;

                // The reported value is always 8 hours, whatever the recorded times.
                return new Result(pracownik.Kod, "1780", dzienPracy.Data, new Time(8, 00));
            }
        }
    }
}
