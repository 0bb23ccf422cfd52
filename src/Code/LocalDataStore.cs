/*
 * Writes each stored file into the folder set in Directory, deleting an existing file of the same
 * name first.
 */
using System.IO;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class LocalDataStore : DataStore
    {
        public string Directory { get; set; }

        public override void Store(string name, byte[] data)
        {
            if (File.Exists(Path.Combine(Directory, name)))
            {
                File.Delete(Path.Combine(Directory, name));
            }
            File.WriteAllBytes(Path.Combine(Directory, name), data);
        }
    }
}
