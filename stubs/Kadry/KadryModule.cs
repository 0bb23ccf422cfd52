// Stand-in of enova365 (Soneta.Kadry) for running the add-on outside the host: the HR module.
using Soneta.Business;

namespace Soneta.Kadry
{
    public class KadryModule : PlainModule<KadryModule>
    {
        public Pracownicy Pracownicy => PlainTables.Table<Pracownicy>(this, typeof(Pracownik));
    }

    public static class KadryExtensions
    {
        public static KadryModule GetKadry(this Session session) => KadryModule.GetInstance(session);
    }
}
