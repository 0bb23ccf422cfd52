/*
 * Compares working-time entries between two snapshots, matched by employee, period and code and
 * limited to items accepting the given exporter view. The first Compare looks up the preceding
 * snapshot and reports full current values for new or changed entries and zero for vanished ones.
 * The second compares against a given snapshot and reports differences, negating vanished entries.
 */
using Soneta.Business;
using Soneta.Core;
using Soneta.Kalend;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public class WorkingTimeItem : SnapshotItem, IWorkingTimeItem
    {
        public WorkingTimeItem(RowCreator creator) : base(creator) { }

        public WorkingTimeItem(Snapshot snapshot) : base(SnapshotItemType.WorkingTime, snapshot) { }

        internal static IEnumerable<IWorkingTimeItem> Compare(Snapshot snapshot, ExporterTypeOption view)
        {
            // This is the snapshot to compare against; when there is none, prev becomes an empty
            // dictionary and every current item is reported as new.
            var previousSnapshot = ExportVALTAROModule.GetInstance(snapshot).Snapshots.GetPrev(snapshot);
            var prev = previousSnapshot?.Items
                .Where(x => x.AcceptedExporters.HasFlag(view))
                .ToDictionary(s => (s.Pracownik, s.Period, s.Code))
                ?? new Dictionary<(string, FromTo, string), SnapshotItem>();

            var curr = snapshot.Items.Where(x => x.AcceptedExporters.HasFlag(view))
                .ToDictionary(g => (g.Pracownik, g.Period, g.Code));

            foreach (var x in curr)
            {
                var previousSnapshotState = prev.ContainsKey(x.Key) ? prev[x.Key] : null;
                var snapshotState = x.Value;

                if (previousSnapshotState == null)
                {
                    yield return (IWorkingTimeItem)snapshotState;
                    continue;
                }

                // Matched keys are removed so that, after the loop, prev holds only entries absent
                // from the current snapshot.
                prev.Remove(x.Key);
                // Units within 0.0001 of each other count as unchanged and produce no output.
                if (Math.Abs(previousSnapshotState.Units - snapshotState.Units) < 0.0001)
                {
                    continue;
                }

                yield return (IWorkingTimeItem)snapshotState;
            }

            // This is evaluated after the loop, so it sees only unmatched entries; those outside
            // the snapshot's period are dropped.
            var rest = prev.Where(x => snapshot.Period.Contains(x.Value.Period));

            foreach (var x in rest)
            {
                // A vanished entry is reported as a result with zero units.
                yield return new WorkingTimeCalculator.Result(x.Value.Pracownik, x.Value.Code, x.Value.Period, Time.Zero);
            }
        }

        internal static IEnumerable<IWorkingTimeItem> Compare(Snapshot latestSnapshot, Snapshot snapshotOutsideOfPeriod
            , ExporterTypeOption view)
        {
            var prev = snapshotOutsideOfPeriod?.Items
                .Where(x => x.AcceptedExporters.HasFlag(view))
                .ToDictionary(s => (s.Pracownik, s.Period, s.Code))
                ?? new Dictionary<(string, FromTo, string), SnapshotItem>();

            var curr = latestSnapshot.Items
                .Where(x => x.AcceptedExporters.HasFlag(view))
                .ToDictionary(g => (g.Pracownik, g.Period, g.Code));

            foreach (var x in curr)
            {
                var prevState = prev.ContainsKey(x.Key) ? prev[x.Key] : null;
                var snapshotState = x.Value;

                if (prevState == null)
                {
                    yield return (IWorkingTimeItem)snapshotState;
                    continue;
                }

                prev.Remove(x.Key);
                if (Math.Abs(prevState.Units - snapshotState.Units) < 0.0001)
                {
                    continue;
                }

                // Reports the change rather than the new total, e.g. 6 units now against 8 before
                // yields -2.
                yield return new WorkingTimeCalculator.Result(
                        snapshotState.Pracownik,
                        snapshotState.Code,
                        snapshotState.Period,
                        snapshotState.Units - prevState.Units
                    );
            }

            var rest = prev.Where(x => latestSnapshot.Period.Contains(x.Value.Period));

            foreach (var x in rest)
            {
                // Vanished entries are reported as the negation of their earlier units.
                yield return new WorkingTimeCalculator.Result(x.Value.Pracownik, x.Value.Code, x.Value.Period, -x.Value.Units);
            }
        }
    }
}
