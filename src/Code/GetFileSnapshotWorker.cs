/*
 * Registers a worker on Snapshot that adds a download action returning the snapshot's stored file
 * as a named stream.
 */
using Soneta.Business;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.GetFileSnapshotWorker), typeof(DorbeNor.Enova.Export.VALTARO.Snapshot))]

namespace DorbeNor.Enova.Export.VALTARO
{
    public class GetFileSnapshotWorker
    {
        [Context]
        public Snapshot Snapshot { get; set; }

        [Action("Zapisz plik...",
           Icon = ActionIcon.DOWNLOAD,
           Target = ActionTarget.ToolbarWithText,
           Mode = ActionMode.Progress)]
        public object Action()
        {
            // Returns null, so nothing is downloaded, when the data is missing or the file name is
            // empty or whitespace.
            if (Snapshot.FileData != null && !string.IsNullOrWhiteSpace(Snapshot.FileName))
            {
                return new NamedStream(Snapshot.FileName, Snapshot.FileData);
            }

            return null;
        }
    }
}
