/*
 * Checks that the scheduled export task runs only the schedule items that are due and not locked,
 * stores one snapshot and one file per export, and then locks those items. Two Absences items are
 * loaded first. The task definition is then chosen through the config commands, and the schedule
 * is run twice at the same moment.
 */
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class SchedulerTests
    {
        [Fact]
        public void ScheduledTaskRunsTheDueUnlockedItemsOnceAndLocksThem()
        {
            var host = new TestHost();
            // This item is already locked, so the run must pass over it even though 6:00 is before
            // the run time.
            host.Load("<SimpleScheduleItem ExporterType='Absences' InvokeDate='2024-02-01' InvokeTime='6:00' Locked='true' />");
            // The Period is included because a schedule item without one is refused on save.
            host.Load("<SimpleScheduleItem ExporterType='Absences' InvokeDate='2024-02-01' InvokeTime='6:15' Period='2024-02-01..2024-02-29' />");
            Assert.Equal("ok", host.Execute("config call UpdateDefaultDefinition"));
            Assert.Contains("Scheduler.Action", host.Execute("config call Config.GetListScheduleTaskDefinition"));
            // The task definition is chosen by its display name, which must match the text the
            // schedule run reports.
            host.Execute("config set \"Config.ScheduleTaskDefinition=VALTARO - eksport według harmonogramu\"");
            host.Execute("config commit");

            // 06:25 is after both the 6:00 and the 6:15 invoke times.
            Assert.Equal("task VALTARO - eksport według harmonogramu run", host.Execute("schedule 2024-02-01 06:25"));

            var snapshots = host.Session.Tables.Of(typeof(Snapshot)).OfType<Snapshot>().ToArray();
            Assert.Equal(new[] { ExporterTypeOption.AbsencesTerminated, ExporterTypeOption.Absences, ExporterTypeOption.PlannedWorkingTime }, snapshots.Select(s => s.ExporterType));
            Assert.All(snapshots, s => Assert.Equal((byte[])s.FileData, File.ReadAllBytes(Path.Combine(host.OutputFolder, s.FileName))));
            // Three distinct names mean that no export overwrote another's file in the shared
            // output folder.
            Assert.Equal(3, snapshots.Select(s => s.FileName).Distinct().Count());
            Assert.Equal(new[] { true, true, true, false },
                new[] { ExporterTypeOption.Absences, ExporterTypeOption.AbsencesTerminated, ExporterTypeOption.PlannedWorkingTime, ExporterTypeOption.PlannedWorkingTimeTerminated }
                    .Select(t => host.Row<SimpleScheduleItem>(i => i.ExporterType == t).Locked));

            // A second run at the same moment must add no snapshot, because the items it ran are
            // now locked.
            host.Execute("schedule 2024-02-01 06:25");
            Assert.Equal(3, host.Session.Tables.Of(typeof(Snapshot)).Count());
        }
    }
}
