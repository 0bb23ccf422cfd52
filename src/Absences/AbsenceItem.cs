/*
 * Holds one absence stored in a snapshot and works out which absences must be sent again for one
 * exporter view. Compare replays the chain of earlier snapshots for the view, pairing each
 * snapshot with the one before it. It then pairs the last of them with the given snapshot.
 * InternalCompare yields items that are new or whose units changed, keyed by employee code,
 * period, code and reason code. A later pair overwrites an earlier result for the same key, so
 * each key comes back at most once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Handel;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Kasa;
using Soneta.Types;
using Soneta.Ksiega;
using Soneta.Reports;
using System.Reflection.Emit;
using Soneta.Core;

using DorbeNor.Enova.Export.VALTARO.Absences;
using static DorbeNor.Enova.Export.VALTARO.Absences.AbsencesCalculator;

namespace DorbeNor.Enova.Export.VALTARO.Absences
{
    public class AbsenceItem : SnapshotItem, IAbsenceItem
    {
        public AbsenceItem(RowCreator creator)
            : base(creator)
        {

        }

        public AbsenceItem(Snapshot snapshot)
            : base(SnapshotItemType.Absence, snapshot)
        {
        }
        /// <summary>
        /// Condition is kept in the base item's Tag rather than in a field of its own.
        /// </summary>
        public string Condition
        {
            get { return Tag; }
            set { Tag = value; }
        }

        private static IEnumerable<((string, FromTo, string, string), IAbsenceItem)> InternalCompare(Snapshot oldSnap, Snapshot newSnap, ExporterTypeOption view)
        {
            // With no old snapshot the lookup is empty, so every accepted new item counts as new;
            // ToDictionary throws if one snapshot holds two items with the same key.
            Dictionary<(string, FromTo, string, string), SnapshotItem> oldSnapItems=(oldSnap?.Items.ToDictionary(s => (s.Pracownik, s.Period, s.Code, s.ReasonCode)))?? new Dictionary<(string, FromTo, string, string), SnapshotItem>();
            // A view of AbsencesTerminated also takes in items flagged only for Absences.
            Func<IAbsenceItem, bool> flagCondition = x => x.AcceptedExporters.HasFlag(view)|| (view == ExporterTypeOption.AbsencesTerminated && x.AcceptedExporters.HasFlag(ExporterTypeOption.Absences));
            var newSnapItems = newSnap.Items.Where(s=> flagCondition((IAbsenceItem)s)).ToDictionary(g => (g.Pracownik, g.Period, g.Code, g.ReasonCode));
            foreach (var kvp in newSnapItems)
            {
                var oldSnapItem = oldSnapItems.ContainsKey(kvp.Key) ? oldSnapItems[kvp.Key] : null;
                var newSnapItem = kvp.Value;

                if (oldSnapItem == null) //new item?
                {
                    // In the Absences view an item is yielded only when its flags equal Absences
                    // exactly; one that also carries AbsencesTerminated is left to that view.
                    if (!kvp.Value.AcceptedExporters.HasFlag(view) || (view == ExporterTypeOption.Absences && kvp.Value.AcceptedExporters != ExporterTypeOption.Absences)) continue;
                    yield return (kvp.Key, (AbsenceItem)kvp.Value);
                }
                else //existing item
                {
                    oldSnapItems.Remove(kvp.Key);

                    // Units within 0.0001 count as unchanged, e.g. 8.0 and 8.00005 hours yield
                    // nothing.
                    if (Math.Abs(oldSnapItem.Units - newSnapItem.Units) < 0.0001) continue;

                    if (!newSnapItem.AcceptedExporters.HasFlag(view) || (view == ExporterTypeOption.Absences && kvp.Value.AcceptedExporters != ExporterTypeOption.Absences)) continue;
                    yield return (kvp.Key, (AbsenceItem)kvp.Value);
                }
            }
        }
        internal static IEnumerable<IAbsenceItem> Compare(Snapshot snapshot, ExporterTypeOption view)
        {
            var snapshots = ExportVALTAROModule.GetInstance(snapshot).Snapshots.GetPrevRange(snapshot, view).ToArray();
            var result = new Dictionary<(string, FromTo, string, string), IAbsenceItem>();
            // If the oldest snapshot is of this view it serves only as the baseline, so the loop
            // starts at 1; otherwise index 0 is compared with nothing and all its accepted items
            // count as new.
            for (int i = snapshots.FirstOrDefault()?.ExporterType == view ? 1 : 0; i < snapshots.Length; i++)
            {
                foreach (var diff in InternalCompare(i > 0 ? snapshots[i - 1] : null, snapshots[i], view))
                {
                    result[diff.Item1] = diff.Item2;
                }
            }
            // With no earlier snapshots LastOrDefault gives null, and every accepted item of the
            // given snapshot is returned.
            foreach (var diff in InternalCompare(snapshots.LastOrDefault(), snapshot, view))
            {
                result[diff.Item1] = diff.Item2;
            }
            return result.Values;

        }

    }
}
