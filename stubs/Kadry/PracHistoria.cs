// Stand-in of enova365 (Soneta.Kadry) for running the add-on outside the host: an employee's history records.
// XML (child of Pracownik): <PracHistoria Aktualnosc="2024-01-01..9999-12-31" EtatOkres="2020-01-01..9999-12-31"
//   EtatOkresZatrudnienia="..." EtatDataRozpPracy="2020-01-02" EtatKalendarz="Podstawowy" EtatWymiar="1/2"
//   EtatZaszeregowanieWymiar="1/2" PodatkiKoszty50Procent="50%"/>
// EtatOkresZatrudnienia defaults to EtatOkres, EtatDataRozpPracy to EtatOkres's start, EtatWymiar to 1/1 and
// EtatZaszeregowanieWymiar to EtatWymiar; Etat.PracownikZwolniony holds when EtatOkres ends before 9999-12-31.
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Kadry
{
    public class PracHistorie : PlainTable<PracHistoria>
    {
    }

    public class PracHistoria : PlainRow
    {
        public PracHistoria()
        {
        }

        public PracHistoria(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public FromTo Aktualnosc { get => Get<FromTo>(nameof(Aktualnosc)); set => Set(nameof(Aktualnosc), value); }
        public FromTo EtatOkres { get => Get<FromTo>(nameof(EtatOkres)); set => Set(nameof(EtatOkres), value); }
        public FromTo EtatOkresZatrudnienia { get => Get<FromTo?>(nameof(EtatOkresZatrudnienia)) ?? EtatOkres; set => Set(nameof(EtatOkresZatrudnienia), value); }
        public Date EtatDataRozpPracy { get => Get<Date?>(nameof(EtatDataRozpPracy)) ?? EtatOkres.From; set => Set(nameof(EtatDataRozpPracy), value); }
        public Kalendarz EtatKalendarz { get => Get<Kalendarz>(nameof(EtatKalendarz)); set => Set(nameof(EtatKalendarz), value); }
        public Fraction EtatWymiar { get => Get<Fraction?>(nameof(EtatWymiar)) ?? Fraction.One; set => Set(nameof(EtatWymiar), value); }
        public Fraction EtatZaszeregowanieWymiar { get => Get<Fraction?>(nameof(EtatZaszeregowanieWymiar)) ?? EtatWymiar; set => Set(nameof(EtatZaszeregowanieWymiar), value); }
        public Percent PodatkiKoszty50Procent { get => Get<Percent>(nameof(PodatkiKoszty50Procent)); set => Set(nameof(PodatkiKoszty50Procent), value); }

        public EtatPracownika Etat => new EtatPracownika(this);
        public PodatkiPracownika Podatki => new PodatkiPracownika(this);

        public override string ToString() => $"{Pracownik} {Aktualnosc}";
    }

    public class EtatPracownika
    {
        private readonly PracHistoria historia;

        internal EtatPracownika(PracHistoria historia)
        {
            this.historia = historia;
        }

        public FromTo Okres => historia.EtatOkres;
        public FromTo OkresZatrudnienia => historia.EtatOkresZatrudnienia;
        public Date DataRozpPracy => historia.EtatDataRozpPracy;
        public bool PracownikZwolniony => !Okres.IsEmpty && Okres.To < Date.MaxValue;
        public Kalendarz Kalendarz => historia.EtatKalendarz;
        public Fraction Wymiar => historia.EtatWymiar;
        public Zaszeregowanie Zaszeregowanie => new Zaszeregowanie(historia);
    }

    public class Zaszeregowanie
    {
        private readonly PracHistoria historia;

        internal Zaszeregowanie(PracHistoria historia)
        {
            this.historia = historia;
        }

        public Fraction Wymiar => historia.EtatZaszeregowanieWymiar;
    }

    public class PodatkiPracownika
    {
        private readonly PracHistoria historia;

        internal PodatkiPracownika(PracHistoria historia)
        {
            this.historia = historia;
        }

        public Percent Koszty50Procent => historia.PodatkiKoszty50Procent;
    }
}
