/*
 * Checks the payroll reports built as Excel workbooks from the data of earlier exports. The
 * overtime report takes the WorkingTime exports and the absences report the Absences exports.
 * Tests export first, then run the report action on Pracownik. The host answers "saved <path>" or
 * "error: …", and the workbook at that path is read with ClosedXML.
 */
using ClosedXML.Excel;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class PayrollReportsTests
    {
        private readonly TestHost host = new TestHost();

        /// <summary>
        /// Fails the test unless the action saved a file, then opens the workbook's only worksheet.
        /// Single() throws when a report has several sheets, so the two-month test below opens its
        /// sheet by name instead.
        /// </summary>
        private IXLWorksheet Report(string action, string parameters = "")
        {
            var saved = host.Execute($"action \"{action}\" Pracownik {parameters}");
            Assert.StartsWith("saved ", saved);
            return new XLWorkbook(saved.Substring("saved ".Length)).Worksheets.Single();
        }

        [Fact]
        public void OvertimeReportSumsTheWorkingTimeExportsOfThePeriodByEmployee()
        {
            host.Export(ExporterTypeOption.WorkingTime);

            var sheet = Report("Nadgodziny - raport dla payroll", "TylkozNadgodzinami=true");

            // The sheet is named after the payroll period. Rows 1 and 2 are the Polish and English
            // headers ("Kod"/"Code"), so data starts at row 3.
            Assert.Equal("2024-01-01..2024-01-31", sheet.Name);
            Assert.Equal(("Kod", "Code"), (sheet.Cell(1, 1).GetString(), sheet.Cell(2, 1).GetString()));
            var row = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == "P004");
            // The first twenty cells of P004's row as strings. Times are shown as H:mm ("176:00")
            // and dates as dd.MM.yyyy.
            Assert.Equal(new[] { "P004", "Zielińska", "Ewa", "Wiśniewski Piotr", "CC100", "Basic", "G4", "1/1", "176:00", "0", "4", "0", "18", "0", "2", "0", "0", "0", "01.01.2024", "31.01.2024" },
                row.Cells(1, 20).Select(c => c.GetString()));
            // With TylkozNadgodzinami=true, exactly three employees remain below the two header
            // rows.
            Assert.Equal(3, sheet.RowsUsed().Count(r => r.RowNumber() > 2));
            // P002 leaves on the 20th: the dates are those of the norm
            var leaving = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == "P002");
            // "111:30" is 6690 minutes: 111 × 60 + 30 in Time's H:mm format.
            Assert.Equal(("111:30", "01.01.2024", "20.01.2024"), (leaving.Cell(9).GetString(), leaving.Cell(19).GetString(), leaving.Cell(20).GetString()));
        }

        [Fact]
        public void OvertimeReportStopsWithoutWorkingTimeExportsOrOvertimeInThePeriod()
        {
            host.Export(ExporterTypeOption.WorkingTime);

            // Period here spans January 2024, whereas the absences report below is asked for
            // today's date, the day its exports ran. Even right after an export this returns the
            // no-data error.
            Assert.Equal("error: Brak danych z NGA w zadanym okresie / There are no NGA data in given period.",
                host.Execute("action \"Nadgodziny - raport dla payroll\" Pracownik Period=2024-01-01..2024-01-31"));

            // the latest export of today is February's, with no overtime at all
            host.Load("<SimpleScheduleItem ExporterType='WorkingTime' InvokeDate='2024-03-01' InvokeTime='6:50' Period='2024-02-01..2024-02-29' />");
            // "Test - Run" answers "ok" when the schedule item ran.
            Assert.Equal("ok", host.Execute($"action \"Test - Run\" SimpleScheduleItem {host.Row<SimpleScheduleItem>(i => i.Period.From.Month == 2).ID}"));
            Assert.Equal("error: Brak danych z NGA w zadanym okresie / There are no NGA data in given period.",
                host.Execute("action \"Nadgodziny - raport dla payroll\" Pracownik"));
        }

        [Fact]
        public void OvertimeReportFillsTheOtherMonthsAlsoForAnEmployeeWhoseCalendarChangedInTheMonth()
        {
            // One work day with two zones: 8:00 from 8:00 and 2:00 from 16:00.
            string Day(string date) => $"<DzienPracy Data='{date}'><StrefaPracy Definicja='PN' OdGodziny='8:00' Czas='8:00' /><StrefaPracy Definicja='NP' OdGodziny='16:00' Czas='2:00' /></DzienPracy>";
            // T03 moves from calendar Podstawowy to Podstawowy B on 2024-01-16 and works the extra
            // day on 2024-01-10. T04 keeps Podstawowy and works it on 2024-02-07. The new schedule
            // item spans January and February, so its report has a sheet per month.
            host.Load("<Kalendarz Nazwa='Podstawowy B' NormaDobowa='8:00' NocneOd='22:00' NocneLimit='8:00' />" +
                "<SimpleScheduleItem ExporterType='WorkingTime' InvokeDate='2024-03-01' InvokeTime='6:50' Period='2024-01-01..2024-02-29' />" +
                "<Pracownik Kod='T03'><PracHistoria Aktualnosc='2020-01-01..2024-01-15' EtatOkres='2020-01-01..9999-12-31' EtatKalendarz='Podstawowy' />" +
                "<PracHistoria Aktualnosc='2024-01-16..9999-12-31' EtatOkres='2020-01-01..9999-12-31' EtatKalendarz='Podstawowy B' />" + Day("2024-01-10") + "</Pracownik>" +
                "<Pracownik Kod='T04'><PracHistoria Aktualnosc='2020-01-01..9999-12-31' EtatOkres='2020-01-01..9999-12-31' EtatKalendarz='Podstawowy' />" + Day("2024-02-07") + "</Pracownik>");
            Assert.Equal("ok", host.Execute($"action \"Test - Run\" SimpleScheduleItem {host.Row<SimpleScheduleItem>(i => i.Period.To.Month == 2).ID}"));

            var report = host.Execute("action \"Nadgodziny - raport dla payroll\" Pracownik");
            // Opened by name because the workbook holds more than one sheet.
            var february = new XLWorkbook(report.Substring("saved ".Length)).Worksheet("2024-02-01..2024-02-29");

            // T03 still gets a February row although its extra day and its calendar change both
            // fall in January. The order is as the report writes it.
            Assert.Equal(new[] { "T04", "P001", "P002", "P004", "T03" }, february.RowsUsed().Where(r => r.RowNumber() > 2).Select(r => r.Cell(1).GetString()));
        }

        [Fact]
        public void OvertimeReportKeepsChangesThatCancelOutInTheirSum()
        {
            // an intern 2:00 under the plan on the 9th, then 2:00 over it: -2 under and +2 over since the snapshot before the period
            host.Load("<Kalendarz Nazwa='Intern' /><Pracownik Kod='T05'><PracHistoria Aktualnosc='2020-01-01..9999-12-31' EtatOkres='2020-01-01..9999-12-31' EtatKalendarz='Intern' />" +
                "<DzienPracy Data='2024-01-09'><StrefaPracy Definicja='PN' OdGodziny='8:00' Czas='6:00' /></DzienPracy></Pracownik>");
            // exported yesterday: the snapshot is dated before it is saved
            var item = host.Row<SimpleScheduleItem>(i => i.ExporterType == ExporterTypeOption.WorkingTime);
            // Runs the item directly instead of through host.Export so the snapshot it writes can
            // be backdated before the next export.
            Scheduler.RunItem(new Runner { Store = new ExporterEnovaConfig(item).GetDataStore() }, item);
            // The snapshot's date is changed inside an editable session transaction; without
            // Commit the change is dropped.
            using (var transaction = host.Session.Logout(true))
            {
                host.LastSnapshot.DateTime = System.DateTime.Today.AddDays(-1);
                transaction.Commit();
            }
            // Replaces T05's 6:00 day with a 10:00 day on the same date, so the plan is now
            // exceeded by 2:00.
            host.Execute("delete DzienPracy " + host.Row<Soneta.Kalend.DzienPracy>(d => d.Pracownik.Kod == "T05").ID);
            host.Load("<Pracownik Kod='T05'><DzienPracy Data='2024-01-09'><StrefaPracy Definicja='PN' OdGodziny='8:00' Czas='10:00' /></DzienPracy></Pracownik>");
            host.Export(ExporterTypeOption.WorkingTime);

            var row = Report("Nadgodziny - raport dla payroll", "TylkozNadgodzinami=true").RowsUsed().Single(r => r.RowNumber() > 2);
            // Column 16 holds the +2 and column 17 the −2. A single summed figure would show 0 and
            // hide both changes.
            Assert.Equal(new[] { "T05", "2", "-2" }, new[] { 1, 16, 17 }.Select(c => row.Cell(c).GetString()));
        }

        [Fact]
        public void OvertimeReportDifferenceTakesBackWhatIsGoneSinceTheSnapshotBeforeThePeriod()
        {
            host.Export(ExporterTypeOption.WorkingTime);
            var before = host.LastSnapshot;
            // Deleting P004's work day of 10 January leaves three items in the difference, each at
            // −2 units.
            host.Execute("delete DzienPracy " + host.Row<Soneta.Kalend.DzienPracy>(d => d.Pracownik.Kod == "P004" && d.Data == new Soneta.Types.Date(2024, 1, 10)).ID);
            host.Export(ExporterTypeOption.WorkingTime);

            // 1707 covers the whole month and 1728 and 1702 that one day. The selector prints a
            // one-day period as its date and any other as its range.
            Assert.Equal(new[] { "1707 2024-01-01..2024-01-31 -2", "1728 2024-01-10 -2", "1702 2024-01-10 -2" },
                host.LastSnapshot.CompareWithAny(before).Select(i => $"{i.Code} {(i.Period.Days == 1 ? i.Period.From : i.Period)} {i.Units}"));
        }

        [Fact]
        public void AbsencesReportListsWhatEachAbsencesExportSentInThePeriod()
        {
            // Same edits as the absences export test: a first full export, then a resent holiday
            // with 4 days and P003's removal.
            host.Export(ExporterTypeOption.Absences);
            var first = host.LastSnapshot;
            host.Execute("delete Nieobecnosc " + host.Row<Soneta.Kalend.Nieobecnosc>(n => n.Definicja.Kod == "UWYP").ID);
            host.Execute("delete Nieobecnosc " + host.Row<Soneta.Kalend.Nieobecnosc>(n => n.Pracownik.Kod == "P003").ID);
            host.Load("<Pracownik Kod='P001'><Nieobecnosc Definicja='UWYP' Okres='2024-01-08..2024-01-12' Dni='4' /></Pracownik>");
            host.Export(ExporterTypeOption.Absences);

            // Period is the window of export days, today only here, since both exports ran today.
            var sheet = Report("Nieobecności - raport dla payroll", $"Period={System.DateTime.Today:yyyy-MM-dd}..{System.DateTime.Today:yyyy-MM-dd}");

            Assert.Equal($"Okres / Period: {System.DateTime.Today:yyyy-MM-dd}..{System.DateTime.Today:yyyy-MM-dd}", sheet.Cell(1, 1).GetString());
            // Row 1 holds the period, row 3 the column headers, and items start at row 4.
            Assert.Equal("ID Surname FirstName DateFrom DateTo Absence Code Type Days Hours", string.Join(" ", sheet.Row(3).Cells(1, 10).Select(c => c.GetString())));
            // The five items of the first export come first, then the two of the second. The
            // removal is shown with negated days and hours (−5, −40:00) and with the captions of
            // P003's earlier item.
            Assert.Equal(new[]
            {
                "P001 Kowalski Jan 08.01.2024 12.01.2024 Annual leave 1001 Holiday 5 40:00",
                "P001 Kowalski Jan 22.01.2024 24.01.2024 Sick leave 1102 Hospital 3 24:00",
                "P002 Nowak Anna 15.01.2024 16.01.2024 Occasional leave 1003 Wedding 2 16:00",
                "P002 Nowak Anna 02.01.2024 05.01.2024 Parental work time 1200 Reduced 4 32:00",
                "P003 Wiśniewski Piotr 29.01.2024 02.02.2024 Sick leave 1101 Illness 5 40:00",
                "P001 Kowalski Jan 08.01.2024 12.01.2024 Annual leave 1001 Holiday 4 40:00",
                "P003 Wiśniewski Piotr 29.01.2024 02.02.2024 Sick leave 1101 Illness -5 -40:00",
            }, sheet.RowsUsed().Where(r => r.RowNumber() > 3).Select(r => string.Join(" ", r.Cells(1, 10).Select(c => c.GetString()))));

            // without the first export the removal has no earlier item to show, and is listed as it was sent
            host.Execute("delete Snapshot " + first.ID);
            sheet = Report("Nieobecności - raport dla payroll", $"Period={System.DateTime.Today:yyyy-MM-dd}..{System.DateTime.Today:yyyy-MM-dd}");
            // With the first snapshot gone, the Absence and Type cells of the removal are empty,
            // which leaves the double spaces in the joined text.
            Assert.Equal("P003 Wiśniewski Piotr 29.01.2024 02.02.2024  1101  -5 -40:00", string.Join(" ", sheet.RowsUsed().Last().Cells(1, 10).Select(c => c.GetString())));
        }
    }
}
