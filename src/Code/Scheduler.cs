/*
 * Runs due schedule items in order. Each unlocked item whose date plus time has passed is exported
 * through the configured data store, then locked and saved so it does not run again.
 */
using System;
using System.Linq;
using System.Threading;
using DorbeNor.Enova.Export.VALTARO.Absences;
using DorbeNor.Enova.Export.VALTARO.PlannedWorkingTime;
using DorbeNor.Enova.Export.VALTARO.VacationBalances;
using DorbeNor.Enova.Export.VALTARO.WorkingTime;
using Soneta.Business.Db;

namespace DorbeNor.Enova.Export.VALTARO
{

    public static class Scheduler
    {
        public static void Action(TaskCalculator tc)
        {
            Runner runner = new Runner();
            runner.Store = new ExporterEnovaConfig(tc).GetDataStore();
            // Due time is InvokeDate plus InvokeTime in minutes. An item on day D with InvokeTime
            // 06:30 runs once tc.Time reaches 06:30 on day D.
            var items = ExportVALTAROModule.GetInstance(tc).SimSchItems.WgLocked[false]
                .Where(x => ((DateTime)x.InvokeDate).AddMinutes(x.InvokeTime.TotalMinutes) <= tc.Time)
                .OrderBy(x => x.InvokeDate).ThenBy(x => x.InvokeTime).ToArray();
            var ranInSecond = 0L;
            foreach (SimpleScheduleItem item in items)
            {
                // ranInSecond starts at 0, so the first item runs at once. Later items wait until
                // the UTC whole-second count moves past the one recorded after the previous run.
                while (DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond <= ranInSecond) // file names carry the time to the second
                    Thread.Sleep(10);
                RunItem(runner, item);
                ranInSecond = DateTime.UtcNow.Ticks / TimeSpan.TicksPerSecond;
                // The lock is committed and saved per item. If a later RunItem throws, earlier
                // items stay locked, while the failing one stays unlocked and is picked up again
                // next time.
                using (var t = tc.Session.Logout(true))
                {
                    item.Locked = true;
                    t.Commit();
                }
                tc.Session.Save();
            }
        }

        public static void RunItem(Runner runner, SimpleScheduleItem item)
        {
            // Terminated variants reuse the same exporter class and pass the type along; an
            // unmapped type throws.
            switch (item.ExporterType)
            {
                case ExporterTypeOption.Absences:
                case ExporterTypeOption.AbsencesTerminated:
                    runner.Run(new Absences.Exporter(item, item.ExporterType), item.Period);
                    break;
                case ExporterTypeOption.PlannedWorkingTime:
                case ExporterTypeOption.PlannedWorkingTimeTerminated:
                    runner.Run(new PlannedWorkingTime.Exporter(item, item.ExporterType), item.Period);
                    break;
                case ExporterTypeOption.WorkingTime:
                    runner.Run(new WorkingTime.Exporter(item, item.ExporterType), item.Period);
                    break;
                case ExporterTypeOption.VacationBalances:
                    runner.Run(new VacationBalances.Exporter(item, item.ExporterType), item.Period);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
