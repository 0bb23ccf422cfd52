/*
 * Resolves, for one employee and date, the day type and the start of work, and uses these to total
 * zones of selected codes that fall in gaps around the working time. GetDay and GetDay1702 walk a
 * fallback chain from recorded work to the plan to the job's calendar. GetGodzinaOdNajblizsza and
 * its 1702 variant scan back over earlier days for a usable start time. GetGodzinyNiczyje combines
 * these across the previous, current and next day, and every call builds fresh calculators, so no
 * state is shared between calls.
 */
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using System.Diagnostics;

namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public static class WorkTimeHelper
    {
        /// <summary>
        /// The worked-time calculator is tried first; if it has the day, OdGodziny is the start of
        /// the merged PN and LB zones (plus PND on a Wolny day), otherwise the plan day, the job
        /// calendar's day and finally the calendar's default definition are tried in that order.
        /// </summary>
        public static WorkingTimeDay GetDay1702(Date date, Pracownik pracownik)
        {
            var kalkulator = new KalkulatorPracy(pracownik);
            kalkulator.LoadOkres(new FromTo(date, date));
            var dzien = kalkulator[date];
            if (dzien != null)
            {
                FromTimes pracaDnia = FromTimes.Empty;
                List<string> kody = new List<string>() { "PN", "LB" };
                if (dzien.Definicja.Typ == TypDnia.Wolny)
                {
                    kody.Add("PND");
                }

                // Zones are added in start order and then flattened, so From is the earliest start
                // among the selected zones.
                var strefy = dzien.Where(x => kody.Contains(x.Definicja.Kod)).OrderBy(x => x.OdGodziny);
                foreach (var strefa in strefy)
                {
                    pracaDnia = pracaDnia.Add(new FromTime(strefa.OdGodziny, strefa.Czas));
                }

                pracaDnia = pracaDnia.ToFlat();

                return new WorkingTimeDay() { TypDnia = dzien.Definicja.Typ, OdGodziny = pracaDnia.From };


            }
            else
            {
                // With no worked day, the plan day for the date is used when one exists.
                var kalkPlanu = new KalkulatorPlanu(pracownik);
                kalkPlanu.LoadOkres(new FromTo(date, date));
                var existDayPlan = kalkPlanu.Pracownik.DniPlanu[date];

                if (existDayPlan != null)
                {
                    return new WorkingTimeDay()
                    {
                        TypDnia = existDayPlan.Definicja.Typ,
                        OdGodziny = existDayPlan.OdGodziny
                    };
                }
                else
                {
                    // With neither a worked nor a planned day, the calendar of the Etat valid on
                    // the date supplies the day, falling back to its DefinicjaDnia when the
                    // calendar has no entry for that date.
                    var etat = pracownik[date].Etat;
                    var calendar = etat.Kalendarz;
                    var dzienKalendarza = calendar.Dni[date];

                    if (dzienKalendarza != null)
                    {
                        return new WorkingTimeDay()
                        {
                            TypDnia = dzienKalendarza.Definicja.Typ,
                            OdGodziny = dzienKalendarza.OdGodziny
                        };
                    }
                    else
                    {
                        var definicjaDnia = etat.Kalendarz.DefinicjaDnia;

                        return new WorkingTimeDay()
                        {
                            TypDnia = definicjaDnia.Typ,
                            OdGodziny = definicjaDnia.Praca.OdGodziny
                        };
                    }
                }
            }
        }
        /// <summary>
        /// Same fallback chain as GetDay1702, except that only PN and LB zones set the start, even
        /// on a Wolny day; GetGodzinyNiczyje and GetGodzinaOdNajblizsza call this variant.
        /// </summary>
        public static WorkingTimeDay GetDay(Date date, Pracownik pracownik)
        {
            var kalkulator = new KalkulatorPracy(pracownik);
            kalkulator.LoadOkres(new FromTo(date, date));
            var dzien = kalkulator[date];
            if (dzien != null)
            {
                FromTimes pracaDnia = FromTimes.Empty;
                var kody = new[] { "PN", "LB" };
                var strefy = dzien.Where(x => kody.Contains(x.Definicja.Kod)).OrderBy(x => x.OdGodziny);
                foreach (var strefa in strefy)
                {
                    pracaDnia = pracaDnia.Add(new FromTime(strefa.OdGodziny, strefa.Czas));
                }

                pracaDnia = pracaDnia.ToFlat();

                return new WorkingTimeDay() { TypDnia = dzien.Definicja.Typ, OdGodziny = pracaDnia.From };


            }
            else
            {
                var kalkPlanu = new KalkulatorPlanu(pracownik);
                kalkPlanu.LoadOkres(new FromTo(date, date));
                var existDayPlan = kalkPlanu.Pracownik.DniPlanu[date];

                if (existDayPlan != null)
                {
                    return new WorkingTimeDay()
                    {
                        TypDnia = existDayPlan.Definicja.Typ,
                        OdGodziny = existDayPlan.OdGodziny
                    };
                }
                else
                {
                    var etat = pracownik[date].Etat;
                    var calendar = etat.Kalendarz;
                    var dzienKalendarza = calendar.Dni[date];

                    if (dzienKalendarza != null)
                    {
                        return new WorkingTimeDay()
                        {
                            TypDnia = dzienKalendarza.Definicja.Typ,
                            OdGodziny = dzienKalendarza.OdGodziny
                        };
                    }
                    else
                    {
                        var definicjaDnia = etat.Kalendarz.DefinicjaDnia;

                        return new WorkingTimeDay()
                        {
                            TypDnia = definicjaDnia.Typ,
                            OdGodziny = definicjaDnia.Praca.OdGodziny
                        };
                    }
                }
            }
        }

        /// <summary>
        /// Zwraca ilość godzin pracy niczyich licząc w godzinach e-nova
        /// </summary>
        public static Time GetGodzinyNiczyje(Dzien dzien, Pracownik pracownik, bool wszystkie = true)
        {
            // The total is built from up to three windows, and each adds only the time of zones
            // whose code is in listKodow, clipped to that window.
            List<string> listKodow;
            Time godzinyNiczyje = Time.Zero;
            // Passing wszystkie as false narrows the codes to NP alone.
            if (wszystkie)
            {
                listKodow = new List<string>() { "NDO", "PNDW", "NP" };
            }
            else
            {
                listKodow = new List<string>() { "NP" };
            }

            var dzienPoprzedni = GetDay(dzien.Data.AddDays(-1), pracownik);
            FromTimes pracaDnia = FromTimes.Empty;
            foreach (var strefa in dzien.Where(x => x.Definicja.Kod == "PN" || x.Definicja.Kod == "LB").OrderBy(x => x.OdGodziny))
            {
                pracaDnia = pracaDnia.Add(new FromTime(strefa.OdGodziny, strefa.Czas));
            }

            // After a Swieto, a Normalny day's window runs from 06:00 to the start of its PN/LB
            // work. Example: with work from 08:00, an NP zone at 05:00 for 2 hours is moved to
            // 06:00 and shortened by 1 hour, ends at 07:00 inside the window, and adds 1 hour.
            if (dzienPoprzedni.TypDnia == TypDnia.Swieto && dzien.Definicja.Typ == TypDnia.Normalny)
            {
                Time nightHourStartTime = new Time(6, 00); // 06:00
                pracaDnia = pracaDnia.ToFlat();
                if (pracaDnia != FromTimes.Empty)
                {
                    FromTime okresNoc = new FromTime(nightHourStartTime, pracaDnia.From - nightHourStartTime);

                    foreach (var strefa in dzien.OrderBy(s => s.OdGodziny).Where(x => listKodow.Contains(x.Definicja.Kod)))
                    {
                        var nUzyte = new FromTime(strefa.OdGodziny, strefa.Czas);
                        if (!nUzyte.IsIntersection(okresNoc))
                        {
                            continue;
                        }
                        if (strefa.OdGodziny < nightHourStartTime)
                        {
                            var sub = nightHourStartTime - strefa.OdGodziny;
                            nUzyte = new FromTime(nightHourStartTime, strefa.Czas - sub);
                        }
                        if (nUzyte.To > okresNoc.To)
                        {
                            var dd = nUzyte.To - okresNoc.To;

                            nUzyte = new FromTime(nUzyte.From, nUzyte.Time - dd);
                        }
                        godzinyNiczyje += nUzyte.Time;
                    }
                }
            }

            var dzienBiezacy = GetDay(dzien.Data, pracownik);
            var dzienNastepny = GetDay(dzien.Data.AddDays(1), pracownik);
            // An unresolved start is replaced by the nearest earlier start from
            // GetGodzinaOdNajblizsza, which can itself be Empty.
            if (dzienBiezacy.OdGodziny == Time.Empty)
            {
                dzienBiezacy.OdGodziny = GetGodzinaOdNajblizsza(dzien.Data, pracownik);
            }
            // Second window: when both days are Normalny and today's start comes before
            // tomorrow's, it spans from today's start to tomorrow's.
            if (dzienNastepny.TypDnia == TypDnia.Normalny && dzienBiezacy.TypDnia == TypDnia.Normalny && dzienBiezacy.OdGodziny < dzienNastepny.OdGodziny)
            {
                var czasGodzinNiczyjych = new FromTime(dzienBiezacy.OdGodziny, dzienNastepny.OdGodziny - dzienBiezacy.OdGodziny);
                var noc = new FromTime(dzienBiezacy.OdGodziny, new Time(24, 00));
                foreach (var strefa in dzien.OrderBy(s => s.OdGodziny).Where(x => listKodow.Contains(x.Definicja.Kod)))
                {
                    // Zones lying wholly within the 24 hours from today's start are skipped, and
                    // the rest have any start past 24:00 moved back by a day before clipping.
                    // Example: start 07:00, tomorrow 09:00, a zone at 25:00 for 8 hours ends at
                    // 33:00, so it is kept, becomes 01:00 to 09:00, is cut to 07:00 to 09:00 and
                    // adds 2 hours.
                    if (noc.Contain(strefa.OdGodziny) && noc.Contain(strefa.OdGodziny + strefa.Czas)) continue;
                    var startTime = strefa.OdGodziny > new Time(24, 00)
                        ? strefa.OdGodziny - new Time(24, 00)
                        : strefa.OdGodziny;
                    var nUzyte = new FromTime(startTime, strefa.Czas);
                    if (!nUzyte.IsIntersection(czasGodzinNiczyjych))
                    {
                        continue;
                    }

                    if (nUzyte.From < czasGodzinNiczyjych.From)
                    {
                        var sub = czasGodzinNiczyjych.From - nUzyte.From;
                        nUzyte = new FromTime(czasGodzinNiczyjych.From, nUzyte.Time - sub);
                    }

                    if (nUzyte.To > czasGodzinNiczyjych.To)
                    {
                        var dd = nUzyte.To - czasGodzinNiczyjych.To;

                        nUzyte = new FromTime(nUzyte.From, nUzyte.Time - dd);
                    }

                    // A trace entry is written for each zone that contributes time; a zero result
                    // adds nothing.
                    if (nUzyte.Time != Time.Zero)
                    {
                        Trace.WriteLine($"{pracownik.Kod} dzien: {dzien.Data}", "LOG EXPORT");
                    }

                    godzinyNiczyje += nUzyte.Time;
                }
            }

            // Third window, only when the day before was not a Swieto: it runs from the nearest
            // earlier start to today's first PN/LB start when the earlier start comes first, and
            // each matching zone adds just its overlap with it.
            if (dzienPoprzedni.TypDnia != TypDnia.Swieto && dzienBiezacy.TypDnia == TypDnia.Normalny && dzien.Any(x => listKodow.Contains(x.Definicja.Kod)))
            {
                var od = GetGodzinaOdNajblizsza(dzien.Data, pracownik);
                if (od < pracaDnia.From)
                {
                    FromTime czasGodzinNiczyjych = new FromTime(od, pracaDnia.From - od);
                    foreach (var strefa in dzien.Where(x => listKodow.Contains(x.Definicja.Kod) && czasGodzinNiczyjych.IsIntersection(new FromTime(x.OdGodziny, x.Czas))))
                    {
                        var nUzyte = new FromTime(strefa.OdGodziny, strefa.Czas).Intersection(czasGodzinNiczyjych);
                        godzinyNiczyje += nUzyte.Time;
                    }
                }
            }

            return godzinyNiczyje;
        }

        /// <summary>
        /// zwraca GODZINĘ e-nova
        /// </summary>
        public static Time GetGodzinaOdNajblizsza(Date data, Pracownik pracownik)
        {
            // Scans the six days before data, newest first, without the date itself. The first
            // Normalny day with a non-Empty, non-Zero start returns that start, reaching a Swieto
            // first returns 06:00, Wolny days are passed over, and Time.Empty means none of the
            // six qualified.
            var skan = new FromTo(data.AddDays(-6), data.AddDays(-1));

            foreach (var day in skan.OrderByDescending(x => x))
            {
                var dzien = GetDay(day, pracownik);
                if ((dzien.OdGodziny != Time.Zero && dzien.OdGodziny != Time.Empty) || dzien.TypDnia == TypDnia.Swieto)
                {
                    if (dzien.TypDnia == TypDnia.Normalny && dzien.OdGodziny != Time.Empty)
                    {
                        return dzien.OdGodziny;
                    }
                    if (dzien.TypDnia == TypDnia.Swieto)
                    {
                        return new Time(6, 00);
                    }
                }

            }
            return Time.Empty;
        }
        /// <summary>
        /// Scans eight days, from seven days back up to and including data itself, using
        /// GetDay1702; a Wolny or Normalny day with a non-Zero, non-Empty start returns that start,
        /// a Swieto returns 06:00, and otherwise the result is Time.Empty.
        /// </summary>
        public static Time GetGodzinaOdNajblizsza1702(Date data, Pracownik pracownik)
        {
            var skan = new FromTo(data.AddDays(-7), data);

            foreach (var day in skan.OrderByDescending(x => x))
            {
                var dzien = GetDay1702(day, pracownik);
                if ((dzien.OdGodziny != Time.Zero && dzien.OdGodziny != Time.Empty) || dzien.TypDnia == TypDnia.Swieto)
                {
                    if (dzien.TypDnia == TypDnia.Wolny && (dzien.OdGodziny != Time.Zero || dzien.OdGodziny != Time.Empty))
                    {
                        return dzien.OdGodziny;
                    }
                    if (dzien.TypDnia == TypDnia.Normalny && dzien.OdGodziny != Time.Empty)
                    {
                        return dzien.OdGodziny;
                    }
                    if (dzien.TypDnia == TypDnia.Swieto)
                    {
                        return new Time(6, 00);
                    }
                }

            }
            return Time.Empty;
        }
    }
}
