// Stand-in of enova365 (Soneta.Kalend) for running the add-on outside the host: absences, "zbiegi" and absence limits.
// XML: <DefinicjaNieobecnosci Kod="UW" Nazwa="Urlop wypoczynkowy"/>; children of Pracownik:
// <Nieobecnosc Definicja="UW" Okres="2024-01-08..2024-01-12" UrlopPrzyczyna="Wczasowy" OkolicznosciowyPrzyczyna="Slub"
//   ZwolnieniePrzyczyna="ChorobaWlasna" ZwolnienieLeczenieSzpitalne="true" ZwolnienieKwarantanna="PrzymusowaSanepid"
//   Dni="5" Czas="40:00"/> (Dni and Czas, when not given, are the planned working days and time of Okres),
// <ZbiegPracyIRodzicielstwa Definicja="ZBIEG" Okres="..." WymiarEtatu="1/2"/>,
// <LimitNieobecnosci Definicja="UW" Okres="2024-01-01..2024-12-31" LimitGodz="208:00" PrzeniesienieGodz="16:00"
//   WykorzystaneGodz="40:00"/> (WykorzystaneGodz, when not given, is the time of the employee's absences of that
//   definition within Okres; PozostaloGodz = LimitGodz + PrzeniesienieGodz - WykorzystaneGodz).
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend
{
    /// <summary>An absence or a "zbieg" as the mapping conditions see it.</summary>
    public interface INieobecnosc
    {
        Pracownik Pracownik { get; }
        DefinicjaNieobecnosci Definicja { get; }
        FromTo Okres { get; }
    }

    public class DefinicjaNieobecnosci : PlainRow
    {
        public DefinicjaNieobecnosci()
        {
        }

        public DefinicjaNieobecnosci(RowCreator creator) : base(creator)
        {
        }

        public string Kod { get => Get<string>(nameof(Kod)); set => Set(nameof(Kod), value); }
        public string Nazwa { get => Get<string>(nameof(Nazwa)); set => Set(nameof(Nazwa), value); }

        public override string ToString() => Kod;
    }

    public class Nieobecnosc : PlainRow, INieobecnosc
    {
        public Nieobecnosc()
        {
        }

        public Nieobecnosc(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public DefinicjaNieobecnosci Definicja { get => Get<DefinicjaNieobecnosci>(nameof(Definicja)); set => Set(nameof(Definicja), value); }
        public FromTo Okres { get => Get<FromTo>(nameof(Okres)); set => Set(nameof(Okres), value); }
        public int Dni { get => Get<int?>(nameof(Dni)) ?? Plan.Dni; set => Set(nameof(Dni), value); }
        public Time Czas { get => Get<Time?>(nameof(Czas)) ?? Plan.Czas; set => Set(nameof(Czas), value); }
        public PrzyczynaUrlopu UrlopPrzyczyna { get => Get<PrzyczynaUrlopu>(nameof(UrlopPrzyczyna)); set => Set(nameof(UrlopPrzyczyna), value); }
        public PrzyczynaUrlopuOkolicznościowego OkolicznosciowyPrzyczyna { get => Get<PrzyczynaUrlopuOkolicznościowego>(nameof(OkolicznosciowyPrzyczyna)); set => Set(nameof(OkolicznosciowyPrzyczyna), value); }
        public PrzyczynaZwolnienia ZwolnieniePrzyczyna { get => Get<PrzyczynaZwolnienia>(nameof(ZwolnieniePrzyczyna)); set => Set(nameof(ZwolnieniePrzyczyna), value); }
        public bool ZwolnienieLeczenieSzpitalne { get => Get<bool>(nameof(ZwolnienieLeczenieSzpitalne)); set => Set(nameof(ZwolnienieLeczenieSzpitalne), value); }
        public ZwolnienieKwarantanna ZwolnienieKwarantanna { get => Get<ZwolnienieKwarantanna>(nameof(ZwolnienieKwarantanna)); set => Set(nameof(ZwolnienieKwarantanna), value); }

        public UrlopRow Urlop => new UrlopRow(this);
        public OkolicznosciowyRow Okolicznosciowy => new OkolicznosciowyRow(this);
        public ZwolnienieZUSRow Zwolnienie => new ZwolnienieZUSRow(this);

        private NormaCzasu Plan => new KalkulatorPlanu(Pracownik).Norma(Okres);

        public override string ToString() => $"{Pracownik} {Definicja} {Okres}";
    }

    public class UrlopRow
    {
        private readonly Nieobecnosc nieobecnosc;

        internal UrlopRow(Nieobecnosc nieobecnosc)
        {
            this.nieobecnosc = nieobecnosc;
        }

        public PrzyczynaUrlopu Przyczyna => nieobecnosc.UrlopPrzyczyna;
    }

    public class OkolicznosciowyRow
    {
        private readonly Nieobecnosc nieobecnosc;

        internal OkolicznosciowyRow(Nieobecnosc nieobecnosc)
        {
            this.nieobecnosc = nieobecnosc;
        }

        public PrzyczynaUrlopuOkolicznościowego Przyczyna => nieobecnosc.OkolicznosciowyPrzyczyna;
    }

    public class ZwolnienieZUSRow
    {
        private readonly Nieobecnosc nieobecnosc;

        internal ZwolnienieZUSRow(Nieobecnosc nieobecnosc)
        {
            this.nieobecnosc = nieobecnosc;
        }

        public PrzyczynaZwolnienia Przyczyna => nieobecnosc.ZwolnieniePrzyczyna;
        public bool LeczenieSzpitalne => nieobecnosc.ZwolnienieLeczenieSzpitalne;
        public ZwolnienieKwarantanna Kwarantanna => nieobecnosc.ZwolnienieKwarantanna;
    }

    public enum PrzyczynaUrlopu
    {
        Brak = 0,
        Wczasowy,
        Zadaniowy
    }

    public enum PrzyczynaUrlopuOkolicznościowego
    {
        Brak = 0,
        Slub,
        Smierc2,
        SlubDziecka,
        Smierc31,
        Smierc32
    }

    public enum PrzyczynaZwolnienia
    {
        Brak = 0,
        ChorobaWlasna,
        Opieka100,
        UrazPracy,
        WypadekDojazd,
        UlegniecieCiazy,
        NiezdolnoscAlkohol,
        BijatykaPrzestepstwo,
        LeczonychSzpitalnie,
        Gruzlica,
        PrzeszczepienieNarzadow,
        ZakazRozpowszechniania,
        KwarantannaKoronawirus,
        DzieckoZdrowe8,
        OpiekaInny,
        DzieckoChore14,
        DzieckoNowonarodzone,
        DzieckoNiepelnosprawne8,
        ZamknietOpiekunczy,
        ZamknietOpDorosly,
        Rehabilitacyjne,
        RehabilitacyjneCiaza,
        RehabilitacyjneWypadekPraca,
        RehabilitacyjneWypadekDojazd
    }

    public enum ZwolnienieKwarantanna
    {
        Brak = 0,
        PrzymusowaSanepid
    }

    public class ZbiegPracyIRodzicielstwa : PlainRow, INieobecnosc
    {
        public ZbiegPracyIRodzicielstwa()
        {
        }

        public ZbiegPracyIRodzicielstwa(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public DefinicjaNieobecnosci Definicja { get => Get<DefinicjaNieobecnosci>(nameof(Definicja)); set => Set(nameof(Definicja), value); }
        public FromTo Okres { get => Get<FromTo>(nameof(Okres)); set => Set(nameof(Okres), value); }
        public Fraction WymiarEtatu { get => Get<Fraction>(nameof(WymiarEtatu)); set => Set(nameof(WymiarEtatu), value); }

        public override string ToString() => $"{Pracownik} {Definicja} {Okres}";
    }

    public class LimitNieobecnosci : PlainRow
    {
        public LimitNieobecnosci()
        {
        }

        public LimitNieobecnosci(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public DefinicjaNieobecnosci Definicja { get => Get<DefinicjaNieobecnosci>(nameof(Definicja)); set => Set(nameof(Definicja), value); }
        public FromTo Okres { get => Get<FromTo>(nameof(Okres)); set => Set(nameof(Okres), value); }
        public Time LimitGodz { get => Get<Time>(nameof(LimitGodz)); set => Set(nameof(LimitGodz), value); }
        public Time PrzeniesienieGodz { get => Get<Time>(nameof(PrzeniesienieGodz)); set => Set(nameof(PrzeniesienieGodz), value); }
        public Time WykorzystaneGodz { get => Get<Time?>(nameof(WykorzystaneGodz)) ?? Wykorzystane(); set => Set(nameof(WykorzystaneGodz), value); }
        public Time PozostaloGodz => LimitGodz + PrzeniesienieGodz - WykorzystaneGodz;

        /// <summary>The time of the employee's absences of this definition within Okres.</summary>
        private Time Wykorzystane()
        {
            var plan = new KalkulatorPlanu(Pracownik);
            return Pracownik.Nieobecnosci
                .Where(n => n.Definicja?.Kod == Definicja?.Kod && n.Okres.IsIntersected(Okres))
                .Aggregate(Time.Zero, (sum, n) => sum + (Okres.Contains(n.Okres) ? n.Czas : plan.Norma(n.Okres.Intersection(Okres)).Czas));
        }

        public override string ToString() => $"{Pracownik} {Definicja} {Okres}";
    }
}
