using System.Globalization;
using DorbeNor.Enova.Export.VALTARO.WorkingTime;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    /// <summary>
    /// January 2024 on the sample calendar "Podstawowy": holidays on Monday 1st and Saturday 6th, work 8:00-16:00,
    /// nights 22:00-6:00. A full-time employee always gets 1723 = 8:00 at the month's end for the Saturday holiday.
    /// </summary>
    public class WorkingTimeTests
    {
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// The history is open-ended from 2020, so the calendar and fraction hold for every tested
        /// month.
        /// </summary>
        private static string Employee(string kod, string calendar, string days, string wymiar = "1/1") =>
            $"<Pracownik Kod='{kod}'><PracHistoria Aktualnosc='2020-01-01..9999-12-31' EtatOkres='2020-01-01..9999-12-31' " +
            $"EtatKalendarz='{calendar}' EtatWymiar='{wymiar}' />{days}</Pracownik>";

        /// <summary>A recorded day; a zone is "code from length [features]", e.g. "NP 16:00 3:00".</summary>
        private static string Day(string date, params string[] zones) => $"<DzienPracy Data='{date}'>" + string.Concat(zones.Select(z => z.Split(' ', 4))
            .Select(z => $"<StrefaPracy Definicja='{z[0]}' OdGodziny='{z[1]}' Czas='{z[2]}'>{(z.Length > 3 ? z[3] : "")}</StrefaPracy>")) + "</DzienPracy>";

        /// <summary>Loads the data and gives the calculator's items of those codes as "code day-or-period hours".</summary>
        private string[] Calculate(string xml, string period, params string[] codes)
        {
            // Only T02 is read, so every test using this must load an employee with that code.
            host.Load(xml);
            var pracownik = host.Row<Pracownik>(p => p.Kod == "T02");
            return WorkingTimeCalculator.Calculate(pracownik, FromTo.Parse(period)).Where(r => codes.Contains(r.Code))
                .Select(r => $"{r.Code} {(r.Period.Days == 1 ? r.Period.From.ToString() : r.Period.ToString())} {r.Units.ToString("0.00", CultureInfo.InvariantCulture)}")
                .ToArray();
        }

        /// <summary>
        /// This is the whole of the sample month as a period.
        /// </summary>
        private const string January = "2024-01-01..2024-01-31";

        [Fact]
        public void WorkingTimeExportSendsTheOvertimeThenOnlyWhatChanged()
        {
            host.Load(Employee("T01", "Podstawowy", Day("2024-01-09", "PN 8:00 8:00", "NP 16:00 3:00") + Day("2024-01-10", "PN 8:00 8:00", "NP 20:00 4:00")));

            var lines = host.Export(ExporterTypeOption.WorkingTime);
            // The sample data has other employees whose lines share the file, so only T01's lines
            // are compared.
            Assert.Equal("H,SSB,00000,00", lines[0]);
            // 09: 3:00 after work; 10: 20:00-22:00 overtime by day and 22:00-24:00 at night; the month's night work
            Assert.Equal(new[]
            {
                "T01,T01PL027,PY,2024-01-31,2024-01-31,1723,,,,8.00,HOURS,,,,No",
                "T01,T01PL027,PY,2024-01-10,2024-01-10,1702,,,,2.00,HOURS,,,,No",
                "T01,T01PL027,PY,2024-01-10,2024-01-10,1728,,,,2.00,HOURS,,,,No",
                "T01,T01PL027,PY,2024-01-09,2024-01-09,1702,,,,3.00,HOURS,,,,No",
                "T01,T01PL027,PY,2024-01-01,2024-01-31,1707,,,,2.00,HOURS,,,,No",
            }, lines.Where(l => l.StartsWith("T01,")));

            Assert.Equal("deleted", host.Execute("delete DzienPracy " + host.Row<DzienPracy>(d => d.Pracownik.Kod == "T01" && d.Data == new Date(2024, 1, 9)).ID));
            host.Load($"<Pracownik Kod='T01'>{Day("2024-01-11", "PN 8:00 8:00", "NP 16:00 1:30")}</Pracownik>");

            // The deleted 9th is sent again with 0.00, and the new 11th with 1:30. The 10th, 1707
            // and 1723 are unchanged and left out.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "T01,T01PL027,PY,2024-01-11,2024-01-11,1702,,,,1.50,HOURS,,,,No",
                "T01,T01PL027,PY,2024-01-09,2024-01-09,1702,,,,0.00,HOURS,,,,No",
                "T,2"
            }, host.Export(ExporterTypeOption.WorkingTime));
        }

        [Fact]
        public void OvertimeIsPaidByTheKindOfDay()
        {
            // work day: 10:00 overtime by day, at most 8:00 paid as 1702; Saturday, Sunday and holiday: the first 8:00
            // of overtime go to the period's end (1722, 1721, 1723 with 8:00 for the Saturday holiday), the rest by day
            var items = Calculate(Employee("T02", "Podstawowy",
                Day("2024-01-01", "NP 8:00 10:00") + Day("2024-01-09", "PN 8:00 4:00", "NP 12:00 10:00") +
                Day("2024-01-13", "NP 8:00 10:00") + Day("2024-01-14", "NP 8:00 10:00")), January, "1702", "1721", "1722", "1723", "1725", "1727");

            // 1723 is 16.00: 8:00 from the holiday on the 1st plus the 8:00 for Saturday the 6th.
            // Only the 2:00 left of each day's 10:00 is paid by day.
            Assert.Equal(new[]
            {
                "1727 2024-01-01 2.00", "1702 2024-01-09 8.00", "1702 2024-01-13 2.00", "1725 2024-01-14 2.00",
                "1723 2024-01-31 16.00", "1722 2024-01-31 8.00", "1721 2024-01-31 8.00"
            }, items);
        }

        [Fact]
        public void NightHoursArePaidByDayForOvertimeAndByMonthForAllWork()
        {
            // 10th: overtime 20:00-24:00, half of it at night; 11th: work 16:00-24:00 with a private exit 21:00-23:00;
            // Saturday 13th: 12:00 of work, of the 4:00 over eight (20:00-24:00) only 22:00-24:00 are at night
            var items = Calculate(Employee("T02", "Podstawowy",
                Day("2024-01-10", "PN 8:00 8:00", "NP 20:00 4:00") + Day("2024-01-13", "NP 8:00 6:00", "NP 18:00 6:00") +
                Day("2024-01-11", "PN 16:00 8:00", "WP 21:00 2:00 <Feature Name='OdGodziny' Value='21:00' />")), January, "1702", "1707", "1728");

            // 1707 is 5:00: 2:00 on the 10th, 1:00 on the 11th (22:00-24:00 less the exit's
            // 22:00-23:00), and 2:00 on the 13th. 1728 counts only night overtime, so the 11th has
            // none.
            Assert.Equal(new[] { "1707 2024-01-01..2024-01-31 5.00", "1728 2024-01-10 2.00", "1702 2024-01-10 2.00", "1728 2024-01-13 2.00", "1702 2024-01-13 2.00" }, items);
        }

        [Fact]
        public void OvertimeBeforeWorkOnTheDayAfterAHolidayGoesToTheMonthEndFromSixUntilWorkStarts()
        {
            // 2nd, after the holiday: overtime 5:00-9:00 while work starts at 8:00, so 6:00-8:00 adds to the Saturday holiday's 8:00
            var items = Calculate(Employee("T02", "Podstawowy", Day("2024-01-02", "NP 5:00 4:00", "PN 8:00 8:00")), January, "1723");

            // 1723 is 10.00, 6:00-8:00 adding 2:00 to 8:00; the 5:00-6:00 hour is not counted in
            // 1723.
            Assert.Equal(new[] { "1723 2024-01-31 10.00" }, items);
        }

        [Fact]
        public void DayOffForAnEarlierSaturdayHolidayAddsNoHoursWhenThePlanKeepsTheNorm()
        {
            // February has no Saturday holiday: Friday 9th is off for January's, Saturday 10th is planned instead
            var items = Calculate("<DefinicjaDnia Nazwa='Day off for pub.hol.on Saturd' Typ='Wolny' />" + Employee("T02", "Podstawowy",
                "<DzienPlanu Data='2024-02-09' Definicja='Day off for pub.hol.on Saturd' />" +
                "<DzienPlanu Data='2024-02-10' Definicja='Dzień pracy/Work day' OdGodziny='8:00' Czas='8:00' />"), "2024-02-01..2024-02-29", "1723");

            // No 1723 item at all, not even the month-end 8:00, because February has no Saturday
            // holiday.
            Assert.Empty(items);
        }

        [Fact]
        public void PartTimeHoursOverTheDailyLimitArePaidOnWorkDaysAndDaysOff()
        {
            // Half time on a 4:00 daily norm.
            var items = Calculate("<Kalendarz Nazwa='Pol etatu' NormaDobowa='4:00' NocneOd='22:00' NocneLimit='8:00' />" + Employee("T02", "Pol etatu",
                Day("2024-01-09", "PN 8:00 4:00", "PND 12:00 2:00") + Day("2024-01-13", "PND 8:00 3:00") + Day("2024-01-14", "PND 8:00 1:00"), "1/2"),
                January, "1704");

            // On the 9th, 2:00 over the 4:00 norm; Saturday the 13th pays all 3:00; Sunday the
            // 14th's hour gives no 1704 item.
            Assert.Equal(new[] { "1704 2024-01-09 2.00", "1704 2024-01-13 3.00" }, items);
        }

        [Fact]
        public void InternGetsHoursOverThePlanAndIsChargedHoursUnderIt()
        {
            // The period covers the 8th to the 10th only.
            var items = Calculate("<Kalendarz Nazwa='Intern' />" + Employee("T02", "Intern",
                Day("2024-01-08", "PN 8:00 10:00") + Day("2024-01-09", "PN 8:00 6:00")), "2024-01-08..2024-01-10", "1737", "1738");

            // On the 8th, 10:00 worked is 2:00 over the 8:00 plan. The 9th is 2:00 under it, and
            // the 10th, with nothing recorded, is charged all 8:00.
            Assert.Equal(new[] { "1737 2024-01-08 2.00", "1738 2024-01-09 2.00", "1738 2024-01-10 8.00" }, items);
        }

        [Fact]
        public void AcceptedRemoteWorkDayWithoutAbsenceCountsEightHours()
        {
            string Remote(string date, string status) => $"<DayStartHour Data='{date}' PracaZdalna='true' StartHourStatusWniosku='{status}' />";
            // 8th: accepted; 9th: not accepted; 10th: the exit is as long as the work; 11th: nothing recorded; 12th: an absence
            var items = Calculate(Employee("T02", "Podstawowy",
                Remote("2024-01-08", "Zaakceptowany") + Day("2024-01-08", "PN 8:00 8:00") +
                Remote("2024-01-09", "Nowy") + Day("2024-01-09", "PN 8:00 8:00") +
                Remote("2024-01-10", "Zaakceptowany") + Day("2024-01-10", "PN 8:00 4:00", "WP 12:00 4:00") +
                Remote("2024-01-11", "Zaakceptowany") +
                Remote("2024-01-12", "Zaakceptowany") + Day("2024-01-12", "PN 8:00 8:00", "ONG 16:00 1:00 <Feature Name='NDODni' Value='1' />")),
                January, "1780");

            Assert.Equal(new[] { "1780 2024-01-08 8.00" }, items);
        }
    }
}
