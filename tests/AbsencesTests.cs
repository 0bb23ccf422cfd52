/*
 * Runs the absences export against a fresh TestHost per test and compares its output lines: a
 * header "H,…", one line per absence and a trailer "T,n" whose n is the count of item lines. Rows
 * are changed between exports with Execute ("delete …") and Load (XML rows), so the second export
 * shows what the exporter sends after the earlier snapshot. A removed absence goes out again with
 * zero units, and the snapshot keeps it under SnapshotItem.DeletedTag. Further tests cover the
 * terminated-only export, the Snapshot actions, the mapping condition test and the English reason
 * captions.
 */
using DorbeNor.Enova.Export.VALTARO.Reports.Helpers;
using Soneta.Business;
using Soneta.Kalend;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class AbsencesTests
    {
        /// <summary>
        /// xUnit makes a new class instance for each test, so every test starts from its own host
        /// and sees no exports made by another test.
        /// </summary>
        private readonly TestHost host = new TestHost();

        [Fact]
        public void AbsencesExportSendsAllAbsencesThenOnlyWhatChanged()
        {
            // First export: all five seeded absences go out and the trailer "T,5" matches the five
            // item lines.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P003,P003PL027,AB,2024-01-29,2024-02-02,1101,01,,,40.00,HOURS,,,,No",
                "P002,P002PL027,AB,2024-01-02,2024-01-05,1200,01,,,16.00,HOURS,,,,No",
                "P002,P002PL027,AB,2024-01-15,2024-01-16,1003,01,,,2.00,DAYS,,,,No",
                "P001,P001PL027,AB,2024-01-22,2024-01-24,1102,02,,,24.00,HOURS,,,,No",
                "P001,P001PL027,AB,2024-01-08,2024-01-12,1001,01,,,5.00,DAYS,,,,No",
                "T,5"
            }, host.Export(ExporterTypeOption.Absences));

            // Removes P001's UWYP absence (code 1001) and P003's only absence, then loads the same
            // UWYP period again with Dni='4'. The next export then has one change of units and one
            // removal.
            host.Execute("delete Nieobecnosc " + host.Row<Nieobecnosc>(n => n.Definicja.Kod == "UWYP").ID);
            host.Execute("delete Nieobecnosc " + host.Row<Nieobecnosc>(n => n.Pracownik.Kod == "P003").ID);
            host.Load("<Pracownik Kod='P001'><Nieobecnosc Definicja='UWYP' Okres='2024-01-08..2024-01-12' Dni='4' /></Pracownik>");

            // Only the two changes go out. P003's removal keeps its dates and code 1101 but
            // carries 0.00 units; P001's holiday now carries 4.00 days. The three untouched
            // absences are not sent.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P003,P003PL027,AB,2024-01-29,2024-02-02,1101,01,,,0.00,HOURS,,,,No",
                "P001,P001PL027,AB,2024-01-08,2024-01-12,1001,01,,,4.00,DAYS,,,,No",
                "T,2"
            }, host.Export(ExporterTypeOption.Absences));
            Assert.Contains(host.LastSnapshot.Items, i => i.Pracownik == "P003" && i.Tag == SnapshotItem.DeletedTag);

            // entered again, then removed again: the removal is sent once more
            host.Load("<Pracownik Kod='P003'><Nieobecnosc Definicja='ZCH' Okres='2024-01-29..2024-02-02' ZwolnieniePrzyczyna='ChorobaWlasna' /></Pracownik>");
            host.Export(ExporterTypeOption.Absences);
            host.Execute("delete Nieobecnosc " + host.Row<Nieobecnosc>(n => n.Pracownik.Kod == "P003").ID);
            // Index 1 is the first line after the header, so the repeated removal is the only or
            // first item of that export.
            Assert.Equal("P003,P003PL027,AB,2024-01-29,2024-02-02,1101,01,,,0.00,HOURS,,,,No", host.Export(ExporterTypeOption.Absences)[1]);
        }

        [Fact]
        public void TerminatedExportSendsTheAbsencesOfEmployeesLeavingInThePayrollWindow()
        {
            // Only P002's two absences are sent, so P002 is the one employee counted as leaving in
            // the payroll window.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P002,P002PL027,AB,2024-01-02,2024-01-05,1200,01,,,16.00,HOURS,,,,No",
                "P002,P002PL027,AB,2024-01-15,2024-01-16,1003,01,,,2.00,DAYS,,,,No",
                "T,2"
            }, host.Export(ExporterTypeOption.AbsencesTerminated));
        }

        [Fact]
        public void AllEmployeesExportAfterTerminatedExportSendsWhatTheTerminatedOneDidNot()
        {
            // This earlier terminated export has already sent P002's two absences, so the full
            // export below leaves them out and its trailer counts three.
            host.Export(ExporterTypeOption.AbsencesTerminated);

            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P001,P001PL027,AB,2024-01-08,2024-01-12,1001,01,,,5.00,DAYS,,,,No",
                "P001,P001PL027,AB,2024-01-22,2024-01-24,1102,02,,,24.00,HOURS,,,,No",
                "P003,P003PL027,AB,2024-01-29,2024-02-02,1101,01,,,40.00,HOURS,,,,No",
                "T,3"
            }, host.Export(ExporterTypeOption.Absences));
        }

        [Fact]
        public void SnapshotGivesItsFileBackAndItsDifferences()
        {
            // LastSnapshot is the snapshot written by this export; both actions below are run on
            // it by ID.
            var lines = host.Export(ExporterTypeOption.Absences);
            var snapshot = host.LastSnapshot;

            // "Zapisz plik..." answers "saved <path>", and the file at that path must hold exactly
            // the lines of the export.
            var saved = host.Execute($"action \"Zapisz plik...\" Snapshot {snapshot.ID}");
            Assert.Equal(lines, File.ReadAllLines(saved.Substring("saved ".Length)));
            // Diff prints one line per item with a "Code=" field. The selector takes the token
            // after "Code=" up to the next space. The five codes come in the reverse of their
            // order in the exported file.
            var diff = host.Execute($"extender Diff Snapshot {snapshot.ID}").Split('\n');
            Assert.Equal(new[] { "1001", "1102", "1003", "1200", "1101" }, diff.Select(d => d.Split("Code=")[1].Split(' ')[0]));
        }

        [Fact]
        public void ConditionTestSaysWhetherTheMappingWinsForAnAbsence()
        {
            // Mapping 1102 is the code the export gives the hospital sick leave. Its condition is
            // met for the hospital absence and not met for the plain ZCH illness.
            var mapping = host.Row<AbsenceMapping>(m => m.Code == "1102");
            var hospital = host.Row<Nieobecnosc>(n => n.Zwolnienie.LeczenieSzpitalne);
            var illness = host.Row<Nieobecnosc>(n => n.Definicja.Kod == "ZCH" && !n.Zwolnienie.LeczenieSzpitalne);

            Assert.Equal("Warunek jest spełniony", host.Execute($"action \"Testuj warunek\" AbsenceMapping {mapping.ID} Nieobecnosc={hospital.ID}"));
            Assert.Equal("Warunek nie jest spełniony", host.Execute($"action \"Testuj warunek\" AbsenceMapping {mapping.ID} Nieobecnosc={illness.ID}"));

            // A mapping added with no values set; the worker is disabled when this row is focused.
            var empty = host.Session.AddRow(new AbsenceMapping());
            // Builds a context whose navigator focuses the given row, which is how IsEnabledTest
            // is given its row.
            Context Focused(Row row)
            {
                var context = new Context(host.Session);
                context.Set(new Navigator { FocusedRow = row });
                return context;
            }
            Assert.True(TestAbsenceConditionWorker.IsEnabledTest(Focused(mapping)));
            Assert.False(TestAbsenceConditionWorker.IsEnabledTest(Focused(empty)));
            // Of the two pages checked, the condition test is visible only on ExporterAbsences.
            Assert.True(TestAbsenceConditionWorker.IsVisibleTest(new UILocation { PageXmlName = "ExporterAbsences" }));
            Assert.False(TestAbsenceConditionWorker.IsVisibleTest(new UILocation { PageXmlName = "ExporterSchedules" }));
        }

        /// <summary>
        /// Minimal navigator holding only the focused row.
        /// </summary>
        private class Navigator : INavigatorContext
        {
            public Row FocusedRow { get; set; }
        }

        [Fact]
        public void AbsenceReasonsGetEnglishCaptions()
        {
            // Adds a March absence for P003 whose reason is own illness with a forced quarantine.
            // The earlier January ZCH absence stays, so Reason's predicates must still tell the
            // two apart by month.
            host.Load("<Pracownik Kod='P003'><Nieobecnosc Definicja='ZCH' Okres='2024-03-04..2024-03-05' ZwolnieniePrzyczyna='ChorobaWlasna' ZwolnienieKwarantanna='PrzymusowaSanepid' /></Pracownik>");
            // Runs TranslationsHelper.RetrieveAbsenceReason through the host on the ID of the row
            // the predicate picks.
            string Reason(Func<Nieobecnosc, bool> absence) => host.Execute(
                $"call {typeof(TranslationsHelper).FullName}.{nameof(TranslationsHelper.RetrieveAbsenceReason)} Nieobecnosc {host.Row(absence).ID}");

            Assert.Equal("Planned", Reason(n => n.Definicja.Kod == "UWYP"));
            Assert.Equal("2 days - wedding or child birth", Reason(n => n.Definicja.Kod == "UOK"));
            Assert.Equal("Sick leave - hospital", Reason(n => n.Zwolnienie.LeczenieSzpitalne));
            // The March absence has both own illness and quarantine set, and the quarantine
            // caption is the one returned.
            Assert.Equal("Sick leave - quarantine sanepid", Reason(n => n.Okres.From.Month == 3));
            Assert.Equal("Sick leave", Reason(n => n.Pracownik.Kod == "P003" && n.Okres.From.Month == 1));
        }
    }
}
