// Stand-in of enova365 (Soneta.Kalend) for running the add-on outside the host: calendars and day definitions.
// XML: <DefinicjaDnia Nazwa="Dzień pracy/Work day" Typ="Praca" PracaOdGodziny="8:00"/> (Typ: Praca (= Normalny),
//   Wolny, Swieto; PracaOdGodziny: start of the day's work). The stand-in needs the definitions named
//   "Dzień pracy/Work day", "Dzień wolny/Day off" and "Niedziela/Sunday" for the days a calendar does not list.
// <Kalendarz Nazwa="Podstawowy" NormaDobowa="8:00" NocneOd="22:00" NocneLimit="8:00" RownowaznyCzasPracy="false"
//   DefinicjaDnia="Dzień pracy/Work day"> with children <DzienKalendarza Data="2024-01-01" Definicja="Święto/Statutory Holiday"
//   OdGodziny="8:00" Czas="0:00"/> (listed days such as holidays) and <Feature Name="Nazwa EN" Value="..."/>.
// NormaDobowa defaults to 8:00; DefinicjaDnia (work days Monday-Friday) to "Dzień pracy/Work day".
// A day's work when not given (Czas): NormaDobowa on a day of Typ Praca, none on other days; its start (OdGodziny):
// the definition's PracaOdGodziny.
using System;
using System.Linq;
using Soneta.Business;
using Soneta.Types;

namespace Soneta.Kalend
{
    public enum TypDnia
    {
        Praca = 0,
        Normalny = Praca,
        Wolny = 1,
        Swieto = 2
    }

    public class DefinicjaDnia : PlainRow
    {
        public const string DzienPracy = "Dzień pracy/Work day";
        public const string DzienWolny = "Dzień wolny/Day off";
        public const string Niedziela = "Niedziela/Sunday";

        public DefinicjaDnia()
        {
        }

        public DefinicjaDnia(RowCreator creator) : base(creator)
        {
        }

        public string Nazwa { get => Get<string>(nameof(Nazwa)); set => Set(nameof(Nazwa), value); }
        public TypDnia Typ { get => Get<TypDnia>(nameof(Typ)); set => Set(nameof(Typ), value); }
        public Time PracaOdGodziny { get => Get<Time?>(nameof(PracaOdGodziny)) ?? Time.Empty; set => Set(nameof(PracaOdGodziny), value); }

        public PracaDnia Praca => new PracaDnia(PracaOdGodziny);

        /// <summary>The work of a day of this definition in a calendar, when the day gives none itself.</summary>
        internal Time Czas(Kalendarz kalendarz) => Typ == TypDnia.Praca ? kalendarz.NormaDobowa : Time.Zero;

        internal static DefinicjaDnia Wg(ISessionable session, string nazwa) =>
            KalendModule.GetInstance(session).DefinicjeDni.All.FirstOrDefault(d => d.Nazwa == nazwa)
            ?? throw new InvalidOperationException($"Brak definicji dnia '{nazwa}' (<DefinicjaDnia Nazwa=\"{nazwa}\" .../>).");

        public override string ToString() => Nazwa;
    }

    public class PracaDnia
    {
        internal PracaDnia(Time odGodziny)
        {
            OdGodziny = odGodziny;
        }

        public Time OdGodziny { get; }
    }

    public class Kalendarz : PlainRow
    {
        public Kalendarz()
        {
        }

        public Kalendarz(RowCreator creator) : base(creator)
        {
        }

        public string Nazwa { get => Get<string>(nameof(Nazwa)); set => Set(nameof(Nazwa), value); }
        public Time NormaDobowa { get => Get<Time?>(nameof(NormaDobowa)) ?? new Time(8, 0); set => Set(nameof(NormaDobowa), value); }
        public Time NocneOd { get => Get<Time>(nameof(NocneOd)); set => Set(nameof(NocneOd), value); }
        public Time NocneLimit { get => Get<Time>(nameof(NocneLimit)); set => Set(nameof(NocneLimit), value); }
        public bool RownowaznyCzasPracy { get => Get<bool>(nameof(RownowaznyCzasPracy)); set => Set(nameof(RownowaznyCzasPracy), value); }

        /// <summary>The definition of the work days Monday-Friday that the calendar does not list.</summary>
        public DefinicjaDnia DefinicjaDnia
        {
            get => Get<DefinicjaDnia>(nameof(DefinicjaDnia)) ?? DefinicjaDnia.Wg(this, DefinicjaDnia.DzienPracy);
            set => Set(nameof(DefinicjaDnia), value);
        }

        /// <summary>The night hours: from Od, lasting Limit.</summary>
        public NocneKalendarza Nocne => new NocneKalendarza(NocneOd, NocneLimit);

        /// <summary>The listed days (DzienKalendarza), null for a day the calendar does not list.</summary>
        public DniKalendarzaKalendarza Dni => new DniKalendarzaKalendarza(this);

        public override string ToString() => Nazwa;
    }

    public class NocneKalendarza
    {
        internal NocneKalendarza(Time od, Time limit)
        {
            Od = od;
            Limit = limit;
        }

        public Time Od { get; }
        public Time Limit { get; }
    }

    public class DniKalendarzaKalendarza
    {
        private readonly Kalendarz kalendarz;

        internal DniKalendarzaKalendarza(Kalendarz kalendarz)
        {
            this.kalendarz = kalendarz;
        }

        public DzienKalendarza this[Date date] =>
            KalendModule.GetInstance(kalendarz).DniKalendarza.All.FirstOrDefault(d => d.Kalendarz == kalendarz && d.Data == date);
    }

    public class DzienKalendarza : PlainRow
    {
        public DzienKalendarza()
        {
        }

        public DzienKalendarza(RowCreator creator) : base(creator)
        {
        }

        public Kalendarz Kalendarz { get => Get<Kalendarz>(nameof(Kalendarz)); set => Set(nameof(Kalendarz), value); }
        public Date Data { get => Get<Date>(nameof(Data)); set => Set(nameof(Data), value); }
        public DefinicjaDnia Definicja { get => Get<DefinicjaDnia>(nameof(Definicja)); set => Set(nameof(Definicja), value); }
        public Time OdGodziny { get => Get<Time?>(nameof(OdGodziny)) ?? Definicja.Praca.OdGodziny; set => Set(nameof(OdGodziny), value); }
        public Time Czas { get => Get<Time?>(nameof(Czas)) ?? Definicja.Czas(Kalendarz); set => Set(nameof(Czas), value); }

        public override string ToString() => $"{Kalendarz} {Data} {Definicja}";
    }
}
