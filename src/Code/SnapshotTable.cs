/*
 * Finds earlier snapshots of the same item type whose periods intersect a given period. The
 * WgDateTime key is filtered by ItemTypeName, and results are ordered by snapshot time.
 */
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Types;
using DateTime = System.DateTime;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class Snapshots : ExportVALTAROModule.SnapshotTable
    {
        /// <summary>
        /// Returns every matching snapshot taken before snapshotTime, oldest first. The period and
        /// time filter runs lazily during enumeration.
        /// </summary>
        public IEnumerable<Snapshot> GetPrevRange(
            string itemType, FromTo period,
            DateTime snapshotTime)
        {
            var cond = RowCondition.Empty;
            cond &= new FieldCondition.Equal("ItemTypeName", itemType);
            return WgDateTime[cond].OrderBy(s => s.DateTime)
                .Where(item => item.Period.IsIntersected(period) && item.DateTime < snapshotTime);
        }

        /// <summary>
        /// Walks back from the newest earlier snapshot and stops after including the first one with
        /// exporter type upTo, then reverses the list to oldest first. Example: earlier snapshots
        /// A, B (upTo), C, D give B, C, D. With no match, all earlier ones are returned.
        /// </summary>
        public IEnumerable<Snapshot> GetPrevRange(Snapshot snapshot, ExporterTypeOption upTo)
        {

            var cond = RowCondition.Empty;
            cond &= new FieldCondition.Equal("ItemTypeName", snapshot.ItemTypeName);
            var list = new List<Snapshot>();
            foreach (var item in WgDateTime[cond].OrderByDescending(s => s.DateTime)
                .Where(item => item.Period.IsIntersected(snapshot.Period) && item.DateTime < snapshot.DateTime))
            {
                if (item.ExporterType == upTo)
                {
                    list.Add(item);
                    break;
                }
                list.Add(item);
            }

            list.Reverse();

            return list;
        }

        /// <summary>
        /// Returns the latest intersecting snapshot older than the given one, or null. The loop
        /// relies on ascending order to stop at the first intersecting snapshot that is not older.
        /// </summary>
        public Snapshot GetPrev(Snapshot snapshot)
        {
            Snapshot prevSnapshot = null;

            var cond = RowCondition.Empty;
            cond &= new FieldCondition.Equal("ItemTypeName", snapshot.ItemTypeName);

            foreach (Snapshot item in WgDateTime[cond].OrderBy(s => s.DateTime))
            {
                if (item.Period.IsIntersected(snapshot.Period))
                {
                    if (item.DateTime >= snapshot.DateTime)
                    {
                        break;
                    }
                    prevSnapshot = item;
                }
            }
            return prevSnapshot;
        }
    }
}
