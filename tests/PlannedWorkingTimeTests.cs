/*
 * Runs the planned working time export against a fresh TestHost per test and compares the exported
 * lines. A planned day goes out as PLPR with its hours, or as PLWL with no hours. After a first
 * full export, only days added, changed or removed since the last snapshot are sent. Exporting the
 * terminated employees first keeps their days out of the following full export.
 */
using Soneta.Kalend;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class PlannedWorkingTimeTests
    {
        private readonly TestHost host = new TestHost();

        [Fact]
        public void PlannedWorkingTimeExportSendsPlannedDaysThenOnlyWhatChanged()
        {
            // Three planned days: P002's 7.5-hour day and P001's 6.0-hour day as PLPR, and P001's
            // 19th as PLWL with empty units.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P002,P002PL027,ST,2024-01-17,2024-01-17,PLPR,01,,7.5,HOURS,,,,,No",
                "P001,P001PL027,ST,2024-01-19,2024-01-19,PLWL,01,,,,,,,,No",
                "P001,P001PL027,ST,2024-01-13,2024-01-13,PLPR,01,,6.0,HOURS,,,,,No",
                "T,3"
            }, host.Export(ExporterTypeOption.PlannedWorkingTime));

            // Removes the days on the 13th and the 17th, then plans the 17th again at 8:00 instead
            // of 7.5.
            host.Execute("delete DzienPlanu " + host.Row<DzienPlanu>(d => d.Data.Day == 13).ID);
            host.Execute("delete DzienPlanu " + host.Row<DzienPlanu>(d => d.Data.Day == 17).ID);
            host.Load("<Pracownik Kod='P002'><DzienPlanu Data='2024-01-17' Definicja='Dzień pracy/Work day' OdGodziny='7:00' Czas='8:00' /></Pracownik>");

            // The removed 13th goes out as a PLWL line with no hours, the same shape as the 19th.
            // The 17th goes out with its new 8.0 hours. Unchanged days are not sent.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P001,P001PL027,ST,2024-01-13,2024-01-13,PLWL,01,,,,,,,,No",
                "P002,P002PL027,ST,2024-01-17,2024-01-17,PLPR,01,,8.0,HOURS,,,,,No",
                "T,2"
            }, host.Export(ExporterTypeOption.PlannedWorkingTime));
            // The snapshot keeps the removed 13th under DeletedTag.
            Assert.Contains(host.LastSnapshot.Items, i => i.Period.From.Day == 13 && i.Tag == SnapshotItem.DeletedTag);

            // planned again, then removed again: the removal is sent once more
            host.Load("<Pracownik Kod='P001'><DzienPlanu Data='2024-01-13' Definicja='Dzień pracy/Work day' OdGodziny='9:00' Czas='6:00' /></Pracownik>");
            host.Export(ExporterTypeOption.PlannedWorkingTime);
            host.Execute("delete DzienPlanu " + host.Row<DzienPlanu>(d => d.Data.Day == 13).ID);
            // Index 1 is the first line after the header, so the repeated removal of the 13th is
            // sent again as PLWL.
            Assert.Equal("P001,P001PL027,ST,2024-01-13,2024-01-13,PLWL,01,,,,,,,,No", host.Export(ExporterTypeOption.PlannedWorkingTime)[1]);
        }

        [Fact]
        public void AllEmployeesExportAfterTerminatedExportSendsWhatTheTerminatedOneDidNot()
        {
            // The terminated export sends P002's day on the 17th, so the full export after it
            // sends only P001's two days.
            host.Export(ExporterTypeOption.PlannedWorkingTimeTerminated);

            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P001,P001PL027,ST,2024-01-13,2024-01-13,PLPR,01,,6.0,HOURS,,,,,No",
                "P001,P001PL027,ST,2024-01-19,2024-01-19,PLWL,01,,,,,,,,No",
                "T,2"
            }, host.Export(ExporterTypeOption.PlannedWorkingTime));
        }

        [Fact]
        public void TerminatedPlannedWorkingTimeExportSendsOnlyLeavingEmployeesWithinTheirEmployment()
        {
            // Only P002, the leaving employee, is sent, and only the one planned day inside the
            // employment.
            Assert.Equal(new[]
            {
                "H,SSB,00000,00",
                "P002,P002PL027,ST,2024-01-17,2024-01-17,PLPR,01,,7.5,HOURS,,,,,No",
                "T,1"
            }, host.Export(ExporterTypeOption.PlannedWorkingTimeTerminated));
        }
    }
}
