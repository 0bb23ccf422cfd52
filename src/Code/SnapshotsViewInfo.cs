/*
 * Read-only view definition for snapshots, bound to the SnapshotsViewInfo resource name.
 */
using Soneta.Business;
using Soneta.Business.UI;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class SnapshotsViewInfo : ViewInfo
    {
        public SnapshotsViewInfo()
        {
            ResourceName = "SnapshotsViewInfo";
            ReadOnly = true;
        }
    }
}
