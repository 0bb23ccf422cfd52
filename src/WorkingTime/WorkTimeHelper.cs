using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using System.Diagnostics;

namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public static class WorkTimeHelper
    {
        public static WorkingTimeDay GetDay1702(Date date, Pracownik pracownik)
        {
            var kadr = new KalkulatorPracy(pracownik);
            kadr.LoadOkres(new FromTo(date, date));
            var dzien = kadr[date];
            if (dzien != null)
            {
                FromTimes pracaDnia = FromTimes.Empty;
                List<string> kody = new List<string>() { "PN", "LB" };
                if (dzien.Definicja.Typ == TypDnia.Wolny)
                {
                    kody.Add("PND");
                }

                var strefy = dzien.Where(x => kody.Contains(x.Definicja.Kod)).OrderBy(x => x.OdGodziny);
                foreach (var strefa in strefy)
                {
                    var data = new FromTime(strefa.OdGodziny, strefa.Czas);
                    pracaDnia = pracaDnia.Add(data);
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
                    var pracPracownika = pracownik[date].Etat;
                    var calendar = pracPracownika.Kalendarz;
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
                        var defCal = pracPracownika.Kalendarz.DefinicjaDnia;

                        return new WorkingTimeDay()
                        {
                            TypDnia = defCal.Typ,
                            OdGodziny = defCal.Praca.OdGodziny
                        };
                    }
                }
            }
        }
        public static WorkingTimeDay GetDay(Date date, Pracownik pracownik)
        {
            var kadr = new KalkulatorPracy(pracownik);
            kadr.LoadOkres(new FromTo(date, date));
            var dzien = kadr[date];
            if (dzien != null)
            {
                FromTimes pracaDnia = FromTimes.Empty;
                var kody = new[] { "PN", "LB" };
                var strefy = dzien.Where(x => kody.Contains(x.Definicja.Kod)).OrderBy(x => x.OdGodziny);
                foreach (var strefa in strefy)
                {
                    var data = new FromTime(strefa.OdGodziny, strefa.Czas);
                    pracaDnia = pracaDnia.Add(data);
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
                    var pracPracownika = pracownik[date].Etat;
                    var calendar = pracPracownika.Kalendarz;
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
                        var defCal = pracPracownika.Kalendarz.DefinicjaDnia;

                        return new WorkingTimeDay()
                        {
                            TypDnia = defCal.Typ,
                            OdGodziny = defCal.Praca.OdGodziny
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
            List<string> listKodow;
            Time nightHours = Time.Zero;
            if (wszystkie)
            {
                listKodow = new List<string>() { "NDO", "PNDW", "NP" };
            }
            else
            {
                listKodow = new List<string>() { "NP" };
            }

            var busDataDzienPrzedwczoraj = GetDay(dzien.Data.AddDays(-1), pracownik);
            FromTimes pracaOstatniegoDniaOkresu = FromTimes.Empty;
            foreach (var strefa in dzien.Where(x => x.Definicja.Kod == "PN" || x.Definicja.Kod == "LB").OrderBy(x => x.OdGodziny))
            {
                var data = new FromTime(strefa.OdGodziny, strefa.Czas);
                pracaOstatniegoDniaOkresu = pracaOstatniegoDniaOkresu.Add(data);
            }

            if (busDataDzienPrzedwczoraj.TypDnia == TypDnia.Swieto && dzien.Definicja.Typ == TypDnia.Normalny)
            {
                Time nightHourStartTime = new Time(6, 00); // 06:00
                pracaOstatniegoDniaOkresu = pracaOstatniegoDniaOkresu.ToFlat();
                if (pracaOstatniegoDniaOkresu != FromTimes.Empty)
                {
                    FromTime okresNoc = new FromTime(nightHourStartTime, pracaOstatniegoDniaOkresu.From - nightHourStartTime);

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
                        nightHours += nUzyte.Time;
                    }
                }
            }

            var busDataDzien = GetDay(dzien.Data, pracownik);
            var busDataDzienNastepny = GetDay(dzien.Data.AddDays(1), pracownik);
            if (busDataDzien.OdGodziny == Time.Empty)
            {
                busDataDzien.OdGodziny = GetGodzinaOdNajblizsza(dzien.Data, pracownik);
            }
            if (busDataDzienNastepny.TypDnia == TypDnia.Normalny && busDataDzien.TypDnia == TypDnia.Normalny && busDataDzien.OdGodziny < busDataDzienNastepny.OdGodziny)
            {
                var czasGodzinNiczyjych = new FromTime(busDataDzien.OdGodziny, busDataDzienNastepny.OdGodziny - busDataDzien.OdGodziny);
                var noc = new FromTime(busDataDzien.OdGodziny, new Time(24, 00));
                foreach (var strefa in dzien.OrderBy(s => s.OdGodziny).Where(x => listKodow.Contains(x.Definicja.Kod)))
                {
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

                    if (nUzyte.Time != Time.Zero)
                    {
                        Trace.WriteLine($"{pracownik.Kod} dzien: {dzien.Data}", "LOG EXPORT");
                    }

                    nightHours += nUzyte.Time;
                }
            }

            if (busDataDzienPrzedwczoraj.TypDnia != TypDnia.Swieto && busDataDzien.TypDnia == TypDnia.Normalny && dzien.Any(x => listKodow.Contains(x.Definicja.Kod)))
            {
                var od = GetGodzinaOdNajblizsza(dzien.Data, pracownik);
                if (od < pracaOstatniegoDniaOkresu.From)
                {
                    FromTime czasGodzinNiczyjych = new FromTime(od, pracaOstatniegoDniaOkresu.From - od);
                    foreach (var strefa in dzien.Where(x => listKodow.Contains(x.Definicja.Kod) && czasGodzinNiczyjych.IsIntersection(new FromTime(x.OdGodziny, x.Czas))))
                    {
                        var nUzyte = new FromTime(strefa.OdGodziny, strefa.Czas).Intersection(czasGodzinNiczyjych);
                        nightHours += nUzyte.Time;
                    }
                }
            }

            return nightHours;
        }

        /// <summary>
        /// zwraca GODZINĘ e-nova
        /// </summary>
        public static Time GetGodzinaOdNajblizsza(Date data, Pracownik pracownik)
        {
            var skan = new FromTo(data.AddDays(-6), data.AddDays(-1));

            foreach (var day in skan.OrderByDescending(x => x))
            {
                var obj = GetDay(day, pracownik);
                if ((obj.OdGodziny != Time.Zero && obj.OdGodziny != Time.Empty) || obj.TypDnia == TypDnia.Swieto)
                {
                    if (obj.TypDnia == TypDnia.Normalny && obj.OdGodziny != Time.Empty)
                    {
                        return obj.OdGodziny;
                    }
                    if (obj.TypDnia == TypDnia.Swieto)
                    {
                        return new Time(6, 00);
                    }
                }

            }
            return Time.Empty;
        }
        public static Time GetGodzinaOdNajblizsza1702(Date data, Pracownik pracownik)
        {
            var skan = new FromTo(data.AddDays(-7), data);

            foreach (var day in skan.OrderByDescending(x => x))
            {
                var obj = GetDay1702(day, pracownik);
                if ((obj.OdGodziny != Time.Zero && obj.OdGodziny != Time.Empty) || obj.TypDnia == TypDnia.Swieto)
                {
                    if (obj.TypDnia == TypDnia.Wolny && (obj.OdGodziny != Time.Zero || obj.OdGodziny != Time.Empty))
                    {
                        return obj.OdGodziny;
                    }
                    if (obj.TypDnia == TypDnia.Normalny && obj.OdGodziny != Time.Empty)
                    {
                        return obj.OdGodziny;
                    }
                    if (obj.TypDnia == TypDnia.Swieto)
                    {
                        return new Time(6, 00);
                    }
                }

            }
            return Time.Empty;
        }
    }
}
