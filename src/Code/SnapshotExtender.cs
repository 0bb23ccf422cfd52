/*
 * Worker on Snapshot that exposes Diff, a read-only view over the items produced by comparing the
 * snapshot with the previous one.
 */
using Soneta.Business;
using Soneta.Business.UI;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.SnapshotExtender), typeof(DorbeNor.Enova.Export.VALTARO.Snapshot))]

namespace DorbeNor.Enova.Export.VALTARO
{
    public class SnapshotExtender
    {
        [Context]
        public Snapshot Snapshot { get; set; }

        private object diff;

        /// <summary>
        /// Built on first read and then cached, so CompareWithPrevious runs once for each worker
        /// instance.
        /// </summary>
        public object Diff => diff ?? (diff = new CustomCollectionView(Snapshot.ItemType)
        {
            SourceList = Snapshot.CompareWithPrevious(),
            AllowModification = false
        });

        /// <summary>
        /// Carries the snapshot's item type so the view can report it through IItemTyped.
        /// </summary>
        private class CustomCollectionView : CollectionView, Soneta.Tools.IItemTyped
        {
            public CustomCollectionView(System.Type itemType)
            {
                ItemType = itemType;
            }

            public System.Type ItemType { get; }
        }
    }
}
