// Stand-in of the maker's time-tracking add-on (dorbenor.timetracking, a separate product) for running the add-on
// outside the host. XML (child of Pracownik): <DayStartHour Data="2024-01-05" Numer="0" PracaZdalna="true"
//   StartHourStatusWniosku="Zaakceptowany"/> (the day's start-hour entry: remote work and its request's status).
// The line manager is the employee's feature "Kierownik": the manager's Kod.
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using dorbenor.timetracking.Enums;

namespace dorbenor.timetracking
{
    /// <summary>The plan and work calculators of an employee, the work one built on the plan one.</summary>
    public class KalkulatorPracownika
    {
        public KalkulatorPracownika(Pracownik pracownik)
        {
            KalkPlanu = new KalkulatorPlanu(pracownik);
            KalkPracy = new KalkulatorPracy(pracownik, KalkPlanu);
        }

        public KalkulatorPlanu KalkPlanu { get; }
        public KalkulatorPracy KalkPracy { get; }
    }

    public static class OkresRozliczeniowyPracownika
    {
        /// <summary>The settlement period of the day: its calendar month.</summary>
        public static FromTo WyliczOkresRozliczeniowy(Pracownik pracownik, Date data) => FromTo.Month(data);
    }
}

namespace dorbenor.timetracking.Helper
{
    public static class KierownikHelper
    {
        /// <summary>The employee's line manager (the employee whose Kod the feature "Kierownik" holds), null when none.</summary>
        public static Pracownik GetKierownik(Pracownik pracownik)
        {
            var kod = pracownik.Features.GetString("Kierownik");
            return string.IsNullOrEmpty(kod) ? null : KadryModule.GetInstance(pracownik).Pracownicy.WgKodu[kod];
        }
    }
}

namespace dorbenor.timetracking.Enums
{
    public enum StatusWniosku
    {
        Nowy = 0,
        Zaakceptowany,
        Odrzucony
    }
}

namespace dorbenor.timetracking.Model
{
    public class TimeTrackingModule : PlainModule<TimeTrackingModule>
    {
        public DayStartHourTable DaysStartHour => PlainTables.Table<DayStartHourTable>(this, typeof(DayStartHour));

        public class DayStartHourTable : PlainTable<DayStartHour>
        {
            public WgPracownikDzienKey WgPracownikDzien =>
                GetKey<WgPracownikDzienKey>(nameof(WgPracownikDzien), nameof(DayStartHour.Pracownik), nameof(DayStartHour.Data), nameof(DayStartHour.Numer));
        }

        public class WgPracownikDzienKey : PlainKey<DayStartHour>
        {
            public WgPracownikDzienKey(Table table, string[] fields) : base(table, fields)
            {
            }

            /// <summary>The employee's entry of that day and number, null when there is none.</summary>
            public DayStartHour this[Pracownik pracownik, Date data, int numer] => Find(pracownik, data, numer);
        }
    }

    public class DayStartHour : PlainRow
    {
        public DayStartHour()
        {
        }

        public DayStartHour(RowCreator creator) : base(creator)
        {
        }

        public Pracownik Pracownik { get => Get<Pracownik>(nameof(Pracownik)); set => Set(nameof(Pracownik), value); }
        public Date Data { get => Get<Date>(nameof(Data)); set => Set(nameof(Data), value); }
        public int Numer { get => Get<int>(nameof(Numer)); set => Set(nameof(Numer), value); }
        public bool PracaZdalna { get => Get<bool>(nameof(PracaZdalna)); set => Set(nameof(PracaZdalna), value); }
        public StatusWniosku StartHourStatusWniosku { get => Get<StatusWniosku>(nameof(StartHourStatusWniosku)); set => Set(nameof(StartHourStatusWniosku), value); }

        public StartHour StartHour => new StartHour(StartHourStatusWniosku);

        public override string ToString() => $"{Pracownik} {Data}";
    }

    /// <summary>The start-hour request of a day.</summary>
    public class StartHour
    {
        internal StartHour(StatusWniosku statusWniosku)
        {
            StatusWniosku = statusWniosku;
        }

        public StatusWniosku StatusWniosku { get; }
    }
}
