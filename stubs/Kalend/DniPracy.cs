// Stand-in of enova365 (Soneta.Kalend) for running the add-on outside the host: planned and recorded days and their zones.
// XML: <DefinicjaStrefy Kod="PN"/> (the stand-in puts a planned day's work into the zone "PN");
// children of Pracownik: <DzienPlanu Data="2024-01-06" Definicja="Dzień pracy/Work day" OdGodziny="9:00" Czas="6:00"/>
//   (OdGodziny and Czas default as for a calendar's day, with the employee's calendar of that day),
// <DzienPracy Data="2024-01-05" Definicja="Dzień pracy/Work day"> (Definicja defaults to the planned day's) with children
//   <StrefaPracy Definicja="PN" OdGodziny="8:00" Czas="8:00"/> and their <Feature Name="..." Value="..."/>.
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend
{
    public class DefinicjaStrefy : PlainRow
    {
        public const string Praca = "PN";

        public DefinicjaStrefy()
        {
        }

        public DefinicjaStrefy(RowCreator creator) : base(creator)
        {
        }

        public string Kod { get => Get<string>(nameof(Kod)); set => Set(nameof(Kod), value); }

        internal static DefinicjaStrefy Wg(ISessionable session, string kod) =>
            KalendModule.GetInstance(session).DefinicjeStref.WgKodu[kod].GetNext()
            ?? throw new System.InvalidOperationException($"Brak definicji strefy '{kod}' (<DefinicjaStrefy Kod=\"{kod}\"/>).");

        public override string ToString() => Kod;
    }

    public class DzienPlanu : PlainRow
    {
        public DzienPlanu()
        {
        }

        public DzienPlanu(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public Date Data { get => Get<Date>(nameof(Data)); set => Set(nameof(Data), value); }
        public DefinicjaDnia Definicja { get => Get<DefinicjaDnia>(nameof(Definicja)); set => Set(nameof(Definicja), value); }
        public Time OdGodziny { get => Get<Time?>(nameof(OdGodziny)) ?? Definicja.Praca.OdGodziny; set => Set(nameof(OdGodziny), value); }
        public Time Czas { get => Get<Time?>(nameof(Czas)) ?? Definicja.Czas(Pracownik[Data].Etat.Kalendarz); set => Set(nameof(Czas), value); }

        public override string ToString() => $"{Pracownik} {Data} {Definicja}";
    }

    public class DzienPracy : PlainRow
    {
        public DzienPracy()
        {
        }

        public DzienPracy(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public Date Data { get => Get<Date>(nameof(Data)); set => Set(nameof(Data), value); }
        public DefinicjaDnia Definicja
        {
            get => Get<DefinicjaDnia>(nameof(Definicja)) ?? new KalkulatorPlanu(Pracownik)[Data].Definicja;
            set => Set(nameof(Definicja), value);
        }

        public IEnumerable<StrefaPracy> Strefy =>
            KalendModule.GetInstance(this).StrefyPracy.All.Where(s => s.DzienPracy == this).OrderBy(s => s.OdGodziny).ToArray();

        public override string ToString() => $"{Pracownik} {Data} {Definicja}";
    }

    public class StrefaPracy : PlainRow, IStrefa
    {
        public StrefaPracy()
        {
        }

        public StrefaPracy(RowCreator creator) : base(creator)
        {
        }

        public DzienPracy DzienPracy { get => Get<DzienPracy>(nameof(DzienPracy)); set => Set(nameof(DzienPracy), value); }
        public DefinicjaStrefy Definicja { get => Get<DefinicjaStrefy>(nameof(Definicja)); set => Set(nameof(Definicja), value); }
        public Time OdGodziny { get => Get<Time>(nameof(OdGodziny)); set => Set(nameof(OdGodziny), value); }
        public Time Czas { get => Get<Time>(nameof(Czas)); set => Set(nameof(Czas), value); }

        public override string ToString() => $"{Definicja} {OdGodziny} {Czas}";
    }
}
