// Stand-in of enova365 (Soneta.Kalend) for running the add-on outside the host: the calculators of calendar, plan and work.
// A calendar's day: its DzienKalendarza if listed, else Monday-Friday the calendar's DefinicjaDnia, Saturday
// "Dzień wolny/Day off", Sunday "Niedziela/Sunday"; its work (if any) is one zone "PN" from OdGodziny lasting Czas.
// A planned day: the employee's DzienPlanu (one zone "PN" likewise) if there is one, else the day of the employee's
// calendar of that day. A worked day: the employee's DzienPracy (its StrefaPracy zones) if there is one, else the planned day.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;

namespace Soneta.Kalend
{
    /// <summary>A zone of a day: its definition and hours.</summary>
    public interface IStrefa : IStrefaCzasu
    {
        DefinicjaStrefy Definicja { get; }
    }

    /// <summary>A zone of a planned or calendar day.</summary>
    public class Strefa : IStrefa
    {
        internal Strefa(DefinicjaStrefy definicja, Time odGodziny, Time czas)
        {
            Definicja = definicja;
            OdGodziny = odGodziny;
            Czas = czas;
        }

        public DefinicjaStrefy Definicja { get; }
        public Time OdGodziny { get; }
        public Time Czas { get; }

        public override string ToString() => $"{Definicja} {OdGodziny} {Czas}";
    }

    /// <summary>Working time and working days (days with some time) of a period.</summary>
    public class NormaCzasu
    {
        internal NormaCzasu(Time czas, int dni)
        {
            Czas = czas;
            Dni = dni;
        }

        public Time Czas { get; }
        public int Dni { get; }

        internal static NormaCzasu Z(IEnumerable<Dzien> dni)
        {
            var czasy = dni.Select(d => d.Czas).ToArray();
            return new NormaCzasu(czasy.Aggregate(Time.Zero, (sum, c) => sum + c), czasy.Count(c => c > Time.Zero));
        }

        public override string ToString() => $"{Czas} ({Dni})";
    }

    /// <summary>A day of a calculator: its definition and zones; enumerable over the zones.</summary>
    public class Dzien : IEnumerable<IStrefa>
    {
        private readonly Lazy<IStrefa[]> strefy;

        internal Dzien(Date data, DefinicjaDnia definicja, Func<IEnumerable<IStrefa>> strefy, object źródło, Pracownik pracownik)
        {
            Data = data;
            Definicja = definicja;
            this.strefy = new Lazy<IStrefa[]>(() => strefy().OrderBy(s => s.OdGodziny).ToArray());
            Źródło = źródło;
            Pracownik = pracownik;
        }

        /// <summary>A day whose work is one zone "PN" from odGodziny lasting czas.</summary>
        internal static Dzien Planowany(Date data, DefinicjaDnia definicja, Time odGodziny, Time czas, Row źródło, Pracownik pracownik) =>
            new Dzien(data, definicja, () => czas > Time.Zero
                ? new IStrefa[] { new Strefa(DefinicjaStrefy.Wg(źródło, DefinicjaStrefy.Praca), odGodziny, czas) }
                : Array.Empty<IStrefa>(), źródło, pracownik);

        public Date Data { get; }
        public DefinicjaDnia Definicja { get; }
        public Pracownik Pracownik { get; }

        /// <summary>The row the day comes from: DzienPracy, DzienPlanu, DzienKalendarza or the Kalendarz.</summary>
        public object Źródło { get; }

        /// <summary>The row the zones come from (the same as Źródło).</summary>
        public object ŹródłoCzasu => Źródło;

        internal Time Czas => strefy.Value.Aggregate(Time.Zero, (sum, s) => sum + s.Czas);

        /// <summary>The time of the day's zones of that definition.</summary>
        public Time this[DefinicjaStrefy definicja] =>
            definicja == null ? Time.Zero : strefy.Value.Where(s => s.Definicja?.Kod == definicja.Kod).Aggregate(Time.Zero, (sum, s) => sum + s.Czas);

        /// <summary>The employee's absences that day (none for a calendar's day).</summary>
        public Nieobecnosc[] Nieobecności => Pracownik?.Nieobecnosci.Where(n => n.Okres.Contains(Data)).ToArray() ?? Array.Empty<Nieobecnosc>();

        public IEnumerator<IStrefa> GetEnumerator() => ((IEnumerable<IStrefa>)strefy.Value).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public override string ToString() => $"{Data} {Definicja}: {string.Join(", ", strefy.Value.AsEnumerable())}";
    }

    public class KalkulatorKalendarza
    {
        private readonly Kalendarz kalendarz;

        public KalkulatorKalendarza(Kalendarz kalendarz)
        {
            this.kalendarz = kalendarz ?? throw new ArgumentNullException(nameof(kalendarz), "Brak kalendarza.");
        }

        public Dzien this[Date date] => Wylicz(date, null);

        internal Dzien Wylicz(Date date, Pracownik pracownik)
        {
            var dzien = kalendarz.Dni[date];
            if (dzien != null)
            {
                return Dzien.Planowany(date, dzien.Definicja, dzien.OdGodziny, dzien.Czas, dzien, pracownik);
            }
            var definicja = date.DayOfWeek switch
            {
                DayOfWeek.Saturday => DefinicjaDnia.Wg(kalendarz, DefinicjaDnia.DzienWolny),
                DayOfWeek.Sunday => DefinicjaDnia.Wg(kalendarz, DefinicjaDnia.Niedziela),
                _ => kalendarz.DefinicjaDnia
            };
            return Dzien.Planowany(date, definicja, definicja.Praca.OdGodziny, definicja.Czas(kalendarz), kalendarz, pracownik);
        }
    }

    public class KalkulatorPlanu
    {
        private readonly Dictionary<Date, Dzien> dni = new Dictionary<Date, Dzien>();

        public KalkulatorPlanu(Pracownik pracownik)
        {
            Pracownik = pracownik;
        }

        public Pracownik Pracownik { get; }

        public void LoadOkres(FromTo okres)
        {
            foreach (var date in okres)
            {
                _ = this[date];
            }
        }

        public Dzien this[Date date]
        {
            get
            {
                if (!dni.TryGetValue(date, out var dzien))
                {
                    dni[date] = dzien = Wylicz(date);
                }
                return dzien;
            }
        }

        /// <summary>The planned time of the period and the number of days with planned time.</summary>
        public NormaCzasu Norma(FromTo okres) => NormaCzasu.Z(okres.Select(d => this[d]));

        private Dzien Wylicz(Date date)
        {
            var plan = Pracownik.DniPlanu[date];
            if (plan != null)
            {
                return Dzien.Planowany(date, plan.Definicja, plan.OdGodziny, plan.Czas, plan, Pracownik);
            }
            var kalendarz = Pracownik[date].Etat.Kalendarz
                ?? throw new InvalidOperationException($"Pracownik {Pracownik} nie ma kalendarza (EtatKalendarz) w dniu {date}.");
            return new KalkulatorKalendarza(kalendarz).Wylicz(date, Pracownik);
        }
    }

    public class KalkulatorPracy
    {
        private readonly Dictionary<Date, Dzien> dni = new Dictionary<Date, Dzien>();

        public KalkulatorPracy(Pracownik pracownik) : this(pracownik, new KalkulatorPlanu(pracownik))
        {
        }

        internal KalkulatorPracy(Pracownik pracownik, KalkulatorPlanu plan)
        {
            Pracownik = pracownik;
            Plan = plan;
        }

        public Pracownik Pracownik { get; }
        public KalkulatorPlanu Plan { get; }

        public void LoadOkres(FromTo okres)
        {
            Plan.LoadOkres(okres);
            foreach (var date in okres)
            {
                _ = this[date];
            }
        }

        public Dzien this[Date date]
        {
            get
            {
                if (!dni.TryGetValue(date, out var dzien))
                {
                    var praca = Pracownik.DniPracy[date];
                    dni[date] = dzien = praca == null
                        ? Plan[date]
                        : new Dzien(date, praca.Definicja, () => praca.Strefy, praca, Pracownik);
                }
                return dzien;
            }
        }

        public IEnumerable<Dzien> this[FromTo okres] => okres.Select(d => this[d]).ToArray();

        /// <summary>The time of all the zones of the period's days and the number of days with some.</summary>
        public NormaCzasu Praca(FromTo okres) => NormaCzasu.Z(this[okres]);
    }

    /// <summary>The statutory norm: 8:00 x FTE each Monday-Friday that is no holiday, less as much for each holiday on a Saturday.</summary>
    public class KalkulatorKodeksowyPracownika
    {
        private readonly Pracownik pracownik;

        public KalkulatorKodeksowyPracownika(Pracownik pracownik)
        {
            this.pracownik = pracownik;
        }

        public NormaCzasu Norma(FromTo okres)
        {
            var czas = Time.Zero;
            var dni = 0;
            foreach (var date in okres)
            {
                var etat = pracownik[date].Etat;
                var swieto = new KalkulatorKalendarza(etat.Kalendarz)[date].Definicja.Typ == TypDnia.Swieto;
                var dzien = new Time(8, 0) * (double)etat.Wymiar;
                if (date.DayOfWeek != DayOfWeek.Saturday && date.DayOfWeek != DayOfWeek.Sunday && !swieto)
                {
                    czas += dzien;
                    dni++;
                }
                else if (date.DayOfWeek == DayOfWeek.Saturday && swieto)
                {
                    czas -= dzien;
                    dni--;
                }
            }
            return new NormaCzasu(czas, dni);
        }
    }
}
