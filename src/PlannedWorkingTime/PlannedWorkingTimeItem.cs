/*
 * Defines the snapshot row for planned working time and detects changes between snapshots. Compare
 * diffs each earlier snapshot against its predecessor in order, then diffs the current snapshot
 * against the last earlier one. Results go into a dictionary keyed by employee, period and code,
 * so a later change replaces an earlier one. InternalCompare reports items that are new or whose
 * hours changed, filtered by the exporter flags of the requested view.
 */
using Soneta.Business;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorbeNor.Enova.Export.VALTARO.PlannedWorkingTime
{
    public class PlannedWorkingTimeItem : SnapshotItem, IPlannedWorkingTimeItem
    {
        public PlannedWorkingTimeItem(RowCreator creator)
            : base(creator)
        {
        }

        public PlannedWorkingTimeItem(Snapshot snapshot)
            : base(SnapshotItemType.PlannedWorkingTime, snapshot)
        {
        }

        private static IEnumerable<((string, FromTo, string), IPlannedWorkingTimeItem)> InternalCompare(Snapshot oldSnap, Snapshot newSnap, ExporterTypeOption view)
        {
            var oldSnapItems = oldSnap?.Items.ToDictionary(s => (s.Pracownik, s.Period, s.Code))
                ?? new System.Collections.Generic.Dictionary<(string, FromTo, string), SnapshotItem>();
            var acceptedItems = newSnap.Items.Where(x => flagCondition((IPlannedWorkingTimeItem)x));

            // An item enters the comparison if it has the view flag, or if the view is the
            // terminated variant and the item has the plain PlannedWorkingTime flag.
            bool flagCondition(IPlannedWorkingTimeItem x) => x.AcceptedExporters.HasFlag(view) || (view == ExporterTypeOption.PlannedWorkingTimeTerminated && x.AcceptedExporters.HasFlag(ExporterTypeOption.PlannedWorkingTime));

            // ToDictionary throws if two accepted items share a key.
            var newSnapItems = acceptedItems.ToDictionary(g => (g.Pracownik, g.Period, g.Code));

            foreach (var newItem in newSnapItems)
            {
                var oldItem = oldSnapItems.ContainsKey(newItem.Key) ? oldSnapItems[newItem.Key] : null;
                var curItem = newItem.Value;

                if (oldItem == null)
                {
                    // An item is yielded only if it has the view flag. For the plain view its
                    // flags must equal exactly PlannedWorkingTime, so an item flagged
                    // PlannedWorkingTime|PlannedWorkingTimeTerminated is skipped there.
                    if (curItem.AcceptedExporters.HasFlag(view) && !(view == ExporterTypeOption.PlannedWorkingTime && curItem.AcceptedExporters != ExporterTypeOption.PlannedWorkingTime))
                    {
                        yield return (newItem.Key, (IPlannedWorkingTimeItem)newItem.Value);
                    }

                    continue;
                }

                oldSnapItems.Remove(newItem.Key);
                // A difference below 0.0001 hours counts as unchanged; for example, 8.0 and
                // 8.00005 match.
                if (Math.Abs(oldItem.Units - curItem.Units) < 0.0001)
                {
                    continue;
                }

                if (curItem.AcceptedExporters.HasFlag(view) && !(view == ExporterTypeOption.PlannedWorkingTime && newItem.Value.AcceptedExporters != ExporterTypeOption.PlannedWorkingTime))
                {
                    yield return (newItem.Key, (IPlannedWorkingTimeItem)newItem.Value);
                }
            }
        }

        internal static IEnumerable<IPlannedWorkingTimeItem> Compare(Snapshot snapshot, ExporterTypeOption view)
        {
            var exportModule = ExportVALTAROModule.GetInstance(snapshot);
            var snaps = exportModule.Snapshots.GetPrevRange(snapshot, view).ToArray();
            Dictionary<(string, FromTo, string), IPlannedWorkingTimeItem> result = new Dictionary<(string, FromTo, string), IPlannedWorkingTimeItem>();

            // If the first earlier snapshot came from this same exporter, it serves only as the
            // baseline for the next one. Otherwise it is diffed against null, so all of its
            // accepted items count as new.
            for (var i = snaps.FirstOrDefault()?.ExporterType == view ? 1 : 0; i < snaps.Length; i++)
            {
                foreach (var item in InternalCompare(i > 0 ? snaps[i - 1] : null, snaps[i], view))
                {
                    result[item.Item1] = item.Item2;
                }
            }

            // With no earlier snapshots, LastOrDefault gives null and every accepted current item
            // counts as new.
            foreach (var item in InternalCompare(snaps.LastOrDefault(), snapshot, view))
            {
                result[item.Item1] = item.Item2;
            }

            return result.Values;
        }
    }
}
