using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO.VacationBalances
{
    public static class VacationBalancesCalculator
    {
        public static IEnumerable<Result> Calculate(Pracownik pracownik, FromTo period)
        {
            IItem[] items = [new Item_2042(), new Item_1731(), new Item_1732(), new Item_1733(), new Item_1734(), new Item_1735(), new Item_1736()];

            List<Result> results = new();

            foreach (var item in items)
            {
                var result = item.Check(pracownik, period);
                if (result is not null)
                    results.AddRange(result);
            }

            return results;
        }

        private class Item_2042 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var okres in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    LimitNieobecnosci? urlop = pracownik.Limity.Where(s => s.Definicja.Nazwa == "Urlop wypoczynkowy" && s.Okres.IsIntersected(okres) && s.Okres.IsIntersected(period))
                        .OrderBy(s => s.Okres)
                        .LastOrDefault();
                    LimitNieobecnosci? urlopDodatkowy = pracownik.Limity.Where(s => s.Definicja.Nazwa == "Urlop wypoczynkowy dodatkowy" && s.Okres.IsIntersected(okres) && s.Okres.IsIntersected(period))
                        .OrderBy(s => s.Okres)
                        .LastOrDefault();
                    Time time = Time.Zero;
                    FromTo okres2 = FromTo.Empty;
                    if (urlop is not null)
                    {
                        time += urlop.PozostaloGodz;
                        okres2 = okres2.OuterAdd(urlop.Okres);
                    }
                    if (urlopDodatkowy is not null)
                    {
                        time += urlopDodatkowy.PozostaloGodz;
                        okres2 = okres2.OuterAdd(urlopDodatkowy.Okres);
                    }
                    if (time != Time.Zero)
                    {
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "2042", FromTo.Day(okres2.To), Math.Max(time.TotalHours, 0), DaysHoursOption.Hours));
                    }
                    else
                    {
                        var dateTo = period.Contains(okres.To) ? okres.To : period.To;
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "2042", FromTo.Day(dateTo), 0, DaysHoursOption.Hours));
                    }
                }

                return MonthlyOnlyList;
            }
        }

        private class Item_1731 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var historia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(historia, period);
                    var limityNieobecnosci = pracownik.Limity
                        .Where(s => s.Definicja.Nazwa == "Urlop wypoczynkowy" && s.Okres.IsIntersected(okres))
                        .OrderBy(s => s.Okres)
                        .ToArray();
                    var limity = limityNieobecnosci.Aggregate(Time.Zero, (time, nieobecnosci) => time + nieobecnosci.LimitGodz);
                    if (limity != Time.Zero)
                    {
                        FromTo okres2 = limityNieobecnosci.Aggregate(FromTo.Empty, (current, lim) => current.OuterAdd(lim.Okres));
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "1731", FromTo.Day(okres2.To), Math.Max(limity.TotalHours, 0), DaysHoursOption.Hours));
                    }
                }

                return MonthlyOnlyList;
            }
        }

        private class Item_1734 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var historia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(historia, period);
                    var limity = pracownik.Limity.Where(s => s.Definicja.Nazwa == "Urlop wypoczynkowy dodatkowy" && s.Okres.IsIntersected(okres))
                        .OrderBy(s => s.Okres).ToArray();
                    LimitNieobecnosci? limit = limity.LastOrDefault();

                    if (limit?.LimitGodz is Time time)
                    {
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "1734", FromTo.Day(limit.Okres.To), time.TotalHours, DaysHoursOption.Hours));
                    }

                }

                return MonthlyOnlyList;
            }
        }

        private class Item_1732 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var historia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(historia, period);
                    (Time LastLimityOkres, FromTo okres2) = VacationBalancesHelper.GetLimityValue(pracownik, okres, "Urlop wypoczynkowy");
                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, "Urlop wypoczynkowy dodatkowy");

                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        LastLimityOkres += limit.PozostaloGodz;
                    }

                    if (LastLimityOkres > Time.Zero)
                    {
                        var days = Time.Max(LastLimityOkres, Time.Zero) / pracownik[okres.From].Etat.Kalendarz.NormaDobowa;
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "1732", FromTo.Day(okres2.To), days, DaysHoursOption.Days));
                    }

                }

                return MonthlyOnlyList;
            }
        }

        private class Item_1735 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var historia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(historia, period);
                    (Time LastLimityOkres, FromTo okres2) = VacationBalancesHelper.GetLimityValue(pracownik, okres, "Urlop wypoczynkowy dodatkowy");
                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, "Urlop wypoczynkowy");

                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        LastLimityOkres += limit.PozostaloGodz;
                    }

                    if (LastLimityOkres > Time.Zero)
                    {
                        var days = LastLimityOkres / pracownik[period.To].Etat.Kalendarz.NormaDobowa;
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "1735", FromTo.Day(okres2.To), days, DaysHoursOption.Days));
                    }
                }

                return MonthlyOnlyList;
            }
        }

        private class Item_1733 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var historia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {
                    FromTo okres = HelperItems.GetOkres(historia, period);
                    (Time LastLimityOkres, FromTo okres2) = VacationBalancesHelper.GetLimityValue(pracownik, okres, "Urlop wypoczynkowy");
                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, "Urlop wypoczynkowy dodatkowy");

                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        LastLimityOkres += limit.PozostaloGodz;
                    }

                    if (LastLimityOkres > Time.Zero)
                    {
                        var hours = Math.Max(LastLimityOkres.TotalHours, 0);
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "1733", FromTo.Day(okres2.To), hours, DaysHoursOption.Hours));
                    }
                }

                return MonthlyOnlyList;
            }
        }

        private class Item_1736 : IItem
        {
            public List<Result> Check(Pracownik pracownik, FromTo period)
            {
                List<Result> MonthlyOnlyList = new();

                foreach (var historia in pracownik.Historia.Where(x => x.Etat.OkresZatrudnienia.IsIntersected(period))
                    .Select(x => x.Etat.OkresZatrudnienia).Distinct().ToList())
                {

                    FromTo okres = HelperItems.GetOkres(historia, period);
                    (Time LastLimityOkres, FromTo okres2) = VacationBalancesHelper.GetLimityValue(pracownik, okres, "Urlop wypoczynkowy dodatkowy");

                    LimitNieobecnosci? limit = VacationBalancesHelper.GetLastLimit(pracownik, okres, "Urlop wypoczynkowy");

                    if (limit is not null && limit.PozostaloGodz <= Time.Zero)
                    {
                        LastLimityOkres += limit.PozostaloGodz;
                    }

                    if (LastLimityOkres > Time.Zero)
                        MonthlyOnlyList.Add(new Result(pracownik.Kod, "1736", FromTo.Day(okres2.To), LastLimityOkres.TotalHours, DaysHoursOption.Hours));
                }

                return MonthlyOnlyList;
            }
        }

        public static class HelperItems
        {
            public static FromTo GetOkres(FromTo okresZatrudnienia, FromTo period)
            {
                Date statDate = Date.Empty;
                Date endDate = Date.Empty;

                if (okresZatrudnienia.From < period.From.FirstDayYear())
                    statDate = new(period.From.FirstDayYear());
                else
                    statDate = okresZatrudnienia.From;

                if (okresZatrudnienia.To > period.From.LastDayYear())
                    endDate = new(period.From.LastDayYear());
                else
                    endDate = okresZatrudnienia.To;

                return new(statDate, endDate);
            }
        }

        public interface IItem
        {
            List<Result> Check(Pracownik pracownik, FromTo period);
        }

        public class Result : IVacationBalanceItem, ISnapshotItem
        {
            public Result(string pracownik, string code, FromTo period, double units, DaysHoursOption unitType)
            {
                Pracownik = pracownik;
                Code = code;
                Period = period;
                Units = Math.Round(units, 2);
                UnitType = unitType;
            }

            public string Pracownik { get; }
            public string Code { get; }
            public FromTo Period { get; }
            public double Units { get; }
            public DaysHoursOption UnitType { get; }

            string ISnapshotItem.UnitType
            {
                get { return UnitType.ToString(); }
            }
            public ExporterTypeOption AcceptedExporters { get; internal set; }
        }
    }
}
