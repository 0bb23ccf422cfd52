/*
 * Abstract sink that receives finished files as named byte arrays.
 */
namespace DorbeNor.Enova.Export.VALTARO
{
    public abstract class DataStore
    {
        public abstract void Store(string name, byte[] data);

        public bool SentMail { get; set; }
    }
}
