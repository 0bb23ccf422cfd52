using ClosedXML.Excel;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class PayrollReportsTests
    {
        private readonly TestHost host = new TestHost();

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

            Assert.Equal("2024-01-01..2024-01-31", sheet.Name);
            Assert.Equal(("Kod", "Code"), (sheet.Cell(1, 1).GetString(), sheet.Cell(2, 1).GetString()));
            var row = sheet.RowsUsed().Single(r => r.Cell(1).GetString() == "P004");
            Assert.Equal(new[] { "P004", "Zielińska", "Ewa", "Wiśniewski Piotr", "CC100", "Basic", "G4", "1/1", "176:00", "0", "4", "0", "18", "0", "2", "0", "0", "0", "01.01.2024", "31.01.2024" },
                row.Cells(1, 20).Select(c => c.GetString()));
            Assert.Equal(3, sheet.RowsUsed().Count(r => r.RowNumber() > 2));
        }

        [Fact]
        public void OvertimeReportStopsWithoutWorkingTimeExportsOrOvertimeInThePeriod()
        {
            host.Export(ExporterTypeOption.WorkingTime);

            Assert.Equal("error: Brak danych z NGA w zadanym okresie / There are no NGA data in given period.",
                host.Execute("action \"Nadgodziny - raport dla payroll\" Pracownik Period=2024-01-01..2024-01-31"));

            // the latest export of today is February's, with no overtime at all
            host.Load("<SimpleScheduleItem ExporterType='WorkingTime' InvokeDate='2024-03-01' InvokeTime='6:50' Period='2024-02-01..2024-02-29' />");
            Assert.Equal("ok", host.Execute($"action \"Test - Run\" SimpleScheduleItem {host.Row<SimpleScheduleItem>(i => i.Period.From.Month == 2).ID}"));
            Assert.Equal("error: Brak danych z NGA w zadanym okresie / There are no NGA data in given period.",
                host.Execute("action \"Nadgodziny - raport dla payroll\" Pracownik"));
        }

        [Fact]
        public void OvertimeReportDifferenceTakesBackWhatIsGoneSinceTheSnapshotBeforeThePeriod()
        {
            host.Export(ExporterTypeOption.WorkingTime);
            var before = host.LastSnapshot;
            host.Execute("delete DzienPracy " + host.Row<Soneta.Kalend.DzienPracy>(d => d.Pracownik.Kod == "P004" && d.Data == new Soneta.Types.Date(2024, 1, 10)).ID);
            host.Export(ExporterTypeOption.WorkingTime);

            Assert.Equal(new[] { "1707 2024-01-01..2024-01-31 -2", "1728 2024-01-10 -2", "1702 2024-01-10 -2" },
                host.LastSnapshot.CompareWithAny(before).Select(i => $"{i.Code} {(i.Period.Days == 1 ? i.Period.From : i.Period)} {i.Units}"));
        }

        [Fact]
        public void AbsencesReportListsWhatEachAbsencesExportSentInThePeriod()
        {
            host.Export(ExporterTypeOption.Absences);
            var first = host.LastSnapshot;
            host.Execute("delete Nieobecnosc " + host.Row<Soneta.Kalend.Nieobecnosc>(n => n.Definicja.Kod == "UWYP").ID);
            host.Execute("delete Nieobecnosc " + host.Row<Soneta.Kalend.Nieobecnosc>(n => n.Pracownik.Kod == "P003").ID);
            host.Load("<Pracownik Kod='P001'><Nieobecnosc Definicja='UWYP' Okres='2024-01-08..2024-01-12' Dni='4' /></Pracownik>");
            host.Export(ExporterTypeOption.Absences);

            var sheet = Report("Nieobecności - raport dla payroll", $"Period={System.DateTime.Today:yyyy-MM-dd}..{System.DateTime.Today:yyyy-MM-dd}");

            Assert.Equal($"Okres / Period: {System.DateTime.Today:yyyy-MM-dd}..{System.DateTime.Today:yyyy-MM-dd}", sheet.Cell(1, 1).GetString());
            Assert.Equal("ID Surname FirstName DateFrom DateTo Absence Code Type Days Hours", string.Join(" ", sheet.Row(3).Cells(1, 10).Select(c => c.GetString())));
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
            Assert.Equal("P003 Wiśniewski Piotr 29.01.2024 02.02.2024  1101  -5 -40:00", string.Join(" ", sheet.RowsUsed().Last().Cells(1, 10).Select(c => c.GetString())));
        }
    }
}
