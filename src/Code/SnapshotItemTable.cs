/*
 * Typed table class for snapshot item rows, adding no members.
 */
using DateTime = System.DateTime;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class SnapshotItems : ExportVALTAROModule.SnapshotItemTable
    {

    }
}
