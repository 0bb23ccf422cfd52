// Stand-in of enova365 (Soneta.Kalend) for running the add-on outside the host: the calendar module and its tables.
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend
{
    public class KalendModule : PlainModule<KalendModule>
    {
        public DniKalendarza DniKalendarza => PlainTables.Table<DniKalendarza>(this, typeof(DzienKalendarza));
        public DefinicjeDni DefinicjeDni => PlainTables.Table<DefinicjeDni>(this, typeof(DefinicjaDnia));
        public DefinicjeStref DefinicjeStref => PlainTables.Table<DefinicjeStref>(this, typeof(DefinicjaStrefy));
        public Nieobecnosci Nieobecnosci => PlainTables.Table<Nieobecnosci>(this, typeof(Nieobecnosc));
        public DniPracy DniPracy => PlainTables.Table<DniPracy>(this, typeof(DzienPracy));
        public StrefyPracy StrefyPracy => PlainTables.Table<StrefyPracy>(this, typeof(StrefaPracy));
    }

    public class Kalendarze : PlainTable<Kalendarz>
    {
    }

    public class DniKalendarza : PlainTable<DzienKalendarza>
    {
    }

    public class DefinicjeDni : PlainTable<DefinicjaDnia>
    {
    }

    public class DefinicjeStref : PlainTable<DefinicjaStrefy>
    {
        public PlainKey<DefinicjaStrefy> WgKodu => GetKey<PlainKey<DefinicjaStrefy>>(nameof(WgKodu), nameof(DefinicjaStrefy.Kod));
    }

    public class DefinicjeNieobecnosci : PlainTable<DefinicjaNieobecnosci>
    {
    }

    public class Nieobecnosci : PlainTable<Nieobecnosc>
    {
        /// <summary>All absences, by employee code and period.</summary>
        public PlainKey<Nieobecnosc> WgZrodlo => GetKey<PlainKey<Nieobecnosc>>(nameof(WgZrodlo), "Pracownik.Kod", nameof(Nieobecnosc.Okres));
    }

    public class ZbiegiPracyIRodzicielstwa : PlainTable<ZbiegPracyIRodzicielstwa>
    {
    }

    public class LimityNieobecnosci : PlainTable<LimitNieobecnosci>
    {
    }

    public class DniPlanu : PlainTable<DzienPlanu>
    {
    }

    public class DniPracy : PlainTable<DzienPracy>
    {
        public DniPracyWgPracownik WgPracownik => GetKey<DniPracyWgPracownik>(nameof(WgPracownik), nameof(DzienPracy.Pracownik), nameof(DzienPracy.Data));
    }

    public class DniPracyWgPracownik : PlainKey<DzienPracy>
    {
        public DniPracyWgPracownik(Table table, string[] fields) : base(table, fields)
        {
        }

        public DniPracyPracownika this[Pracownik pracownik] => new DniPracyPracownika(this, pracownik);
    }

    /// <summary>An employee's recorded days, by date.</summary>
    public class DniPracyPracownika : SubTable<DzienPracy>
    {
        internal DniPracyPracownika(Key key, Pracownik pracownik) : base(key, pracownik)
        {
        }

        public IEnumerable<DzienPracy> this[FromTo okres] => this.Where(d => okres.Contains(d.Data));
    }

    public class StrefyPracy : PlainTable<StrefaPracy>
    {
    }
}
