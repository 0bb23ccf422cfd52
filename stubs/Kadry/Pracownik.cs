// Stand-in of enova365 (Soneta.Kadry) for running the add-on outside the host: employees.
// XML: <Pracownik Kod="P001" Imie="Jan" Nazwisko="Kowalski"> with child elements PracHistoria, Nieobecnosc,
// ZbiegPracyIRodzicielstwa, LimitNieobecnosci, DzienPlanu, DzienPracy (and the time-tracking add-on's DayStartHour)
// and <Feature Name="Kierownik" Value="P000"/> (line manager's Kod, read by KierownikHelper), "CC", "Grade Code"...
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kalend;
using Soneta.Types;

namespace Soneta.Kadry
{
    public class Pracownicy : PlainTable<Pracownik>
    {
        public PracownicyWgKodu WgKodu => GetKey<PracownicyWgKodu>(nameof(WgKodu), nameof(Pracownik.Kod));
    }

    public class PracownicyWgKodu : PlainKey<Pracownik>
    {
        public PracownicyWgKodu(Table table, string[] fields) : base(table, fields)
        {
        }

        /// <summary>The employee of that code, null when there is none.</summary>
        public Pracownik this[string kod] => Find(kod);
    }

    public class Pracownik : PlainRow
    {
        public Pracownik()
        {
        }

        public Pracownik(RowCreator creator) : base(creator)
        {
        }

        public string Kod { get => Get<string>(nameof(Kod)); set => Set(nameof(Kod), value); }
        public string Imie { get => Get<string>(nameof(Imie)); set => Set(nameof(Imie), value); }
        public string Nazwisko { get => Get<string>(nameof(Nazwisko)); set => Set(nameof(Nazwisko), value); }
        public string NazwiskoImię => $"{Nazwisko} {Imie}".Trim();

        /// <summary>The history records, by the start of Aktualnosc.</summary>
        public IEnumerable<PracHistoria> Historia =>
            PlainTables.Table<PracHistorie>(this, typeof(PracHistoria)).All.Where(h => h.Pracownik == this).OrderBy(h => h.Aktualnosc.From).ToArray();

        /// <summary>The history record in force that day: the latest that starts on or before it, else the first.</summary>
        public PracHistoria this[Date date]
        {
            get
            {
                var historia = Historia.ToArray();
                return historia.LastOrDefault(h => h.Aktualnosc.From <= date) ?? historia.FirstOrDefault()
                    ?? throw new InvalidOperationException($"Pracownik {Kod} nie ma historii (PracHistoria).");
            }
        }

        public IEnumerable<Nieobecnosc> Nieobecnosci => Owned<Nieobecnosci, Nieobecnosc>(n => n.Pracownik).OrderBy(n => n.Okres);

        public IEnumerable<ZbiegPracyIRodzicielstwa> ZbiegiPracyIRodzicielstwa =>
            Owned<ZbiegiPracyIRodzicielstwa, ZbiegPracyIRodzicielstwa>(z => z.Pracownik).OrderBy(z => z.Okres);

        public IEnumerable<LimitNieobecnosci> Limity => Owned<LimityNieobecnosci, LimitNieobecnosci>(l => l.Pracownik).OrderBy(l => l.Okres);

        /// <summary>The planned day (DzienPlanu) of a date, null when the day follows the calendar.</summary>
        public DniPracownika<DzienPlanu> DniPlanu => new DniPracownika<DzienPlanu>(Owned<DniPlanu, DzienPlanu>(d => d.Pracownik), d => d.Data);

        /// <summary>The recorded day (DzienPracy) of a date, null when nothing was recorded.</summary>
        public DniPracownika<DzienPracy> DniPracy => new DniPracownika<DzienPracy>(Owned<DniPracy, DzienPracy>(d => d.Pracownik), d => d.Data);

        public CzasyPracownika Czasy => new CzasyPracownika(this);

        /// <summary>The employment periods (Etat.OkresZatrudnienia of the history), merged and cut to the period.</summary>
        public Periods OkresZatrudnieniaEtatLubUmowa(FromTo okres) =>
            new Periods(Historia.Select(h => h.Etat.OkresZatrudnienia).ToFlat().Select(p => p.Intersection(okres)));

        private IEnumerable<TRow> Owned<TTable, TRow>(Func<TRow, Pracownik> parent) where TTable : PlainTable<TRow> where TRow : PlainRow =>
            PlainTables.Table<TTable>(this, typeof(TRow)).All.Where(r => parent(r) == this);

        public override string ToString() => Kod;
    }

    /// <summary>An employee's planned or recorded days, by date.</summary>
    public class DniPracownika<TDzien> where TDzien : Row
    {
        private readonly IEnumerable<TDzien> dni;
        private readonly Func<TDzien, Date> data;

        internal DniPracownika(IEnumerable<TDzien> dni, Func<TDzien, Date> data)
        {
            this.dni = dni;
            this.data = data;
        }

        public TDzien this[Date date] => dni.FirstOrDefault(d => data(d) == date);
    }

    public class CzasyPracownika
    {
        private readonly Pracownik pracownik;

        internal CzasyPracownika(Pracownik pracownik)
        {
            this.pracownik = pracownik;
        }

        /// <summary>The planned working time and working days of the period (see KalkulatorPlanu.Norma).</summary>
        public NormaCzasu Norma(FromTo okres) => new KalkulatorPlanu(pracownik).Norma(okres);
    }
}
