/*
 * Converts Soneta absence data into English captions for reports and turns weekdays into short
 * Polish or English names. RetrieveAbsenceReason inspects an absence's holiday reason, then its
 * occasional-leave reason, then its sick-leave reason, and translates the first one that is
 * non-zero through the matching ToENCaption overload. Sick leave for one's own illness can gain a
 * hospital or quarantine suffix. All enum values without an explicit mapping translate to an empty
 * string.
 */
using Soneta.Kalend;
using Soneta.Types;
using System;

namespace DorbeNor.Enova.Export.VALTARO.Reports.Helpers;

public static class TranslationsHelper
{
    /// <summary>
    /// A reason value of 0 means that kind of absence is not set; if all three are 0 the result is
    /// empty.
    /// </summary>
    public static string RetrieveAbsenceReason(Nieobecnosc absence)
    {

        if (absence.Urlop.Przyczyna != 0)
            return absence.Urlop.Przyczyna.ToENCaption();
        else if (absence.Okolicznosciowy.Przyczyna != 0)
            return absence.Okolicznosciowy.Przyczyna.ToENCaption();
        else if (absence.Zwolnienie.Przyczyna != 0)
        {
            // The hospital check comes first, so an own-illness leave that is both
            // hospital-treated and under quarantine is reported as " - hospital".
            if (absence.Zwolnienie.Przyczyna == PrzyczynaZwolnienia.ChorobaWlasna &&
                absence.Zwolnienie.LeczenieSzpitalne == true)
                return $"{absence.Zwolnienie.Przyczyna.ToENCaption()} - hospital";
            else if (absence.Zwolnienie.Przyczyna == PrzyczynaZwolnienia.ChorobaWlasna &&
                ((ZwolnienieZUSRow)absence.Zwolnienie).Kwarantanna == ZwolnienieKwarantanna.PrzymusowaSanepid)
                return $"{absence.Zwolnienie.Przyczyna.ToENCaption()} - quarantine sanepid";
            else
                return absence.Zwolnienie.Przyczyna.ToENCaption();
        }
        else return "";
    }
    /// <summary>
    /// Only the two listed holiday reasons have captions; any other reason gives an empty string.
    /// </summary>
    public static string ToENCaption(this PrzyczynaUrlopu przyczyna)
    {
        return przyczyna switch
        {
            PrzyczynaUrlopu.Wczasowy => "Planned",
            PrzyczynaUrlopu.Zadaniowy => "On demand",
            _ => "",
        };
    }

    /// <summary>
    /// Each caption states the number of leave days allowed for that occasional-leave reason;
    /// unlisted reasons give an empty string.
    /// </summary>
    public static string ToENCaption(this PrzyczynaUrlopuOkolicznościowego przyczyna)
    {
        return przyczyna switch
        {
            PrzyczynaUrlopuOkolicznościowego.Slub => "2 days - wedding or child birth",
            PrzyczynaUrlopuOkolicznościowego.Smierc2 => "2 days - death and funeral of: wife, husband, child, mother, father, step father, step mother",
            PrzyczynaUrlopuOkolicznościowego.SlubDziecka => "1 day - child's wedding",
            PrzyczynaUrlopuOkolicznościowego.Smierc31 => "1 day - death and funeral of a sister, brother, mother in law, father in law, grandmother, grandfather",
            PrzyczynaUrlopuOkolicznościowego.Smierc32 => "1 day - death of another person under the employee's maintenance of care",
            _ => "",
        };
    }

    /// <summary>
    /// Opieka100 maps explicitly to an empty string, so an absence with that reason gives an empty
    /// result from RetrieveAbsenceReason, as unmapped values do.
    /// </summary>
    public static string ToENCaption(this PrzyczynaZwolnienia przyczyna)
    {
        return przyczyna switch
        {
            PrzyczynaZwolnienia.ChorobaWlasna => "Sick leave",
            PrzyczynaZwolnienia.Opieka100 => "",
            PrzyczynaZwolnienia.UrazPracy => "Accident at work or work related sickness (100%)",
            PrzyczynaZwolnienia.WypadekDojazd => "Accident to/from work (100%)",
            PrzyczynaZwolnienia.UlegniecieCiazy => "Sick leave during pregnancy (100%)",
            PrzyczynaZwolnienia.NiezdolnoscAlkohol => "Inability to work due to alcohol abuse",
            PrzyczynaZwolnienia.BijatykaPrzestepstwo => "Participation in a fight or battery (crime, petty offense)",
            PrzyczynaZwolnienia.LeczonychSzpitalnie => "Sick leave - hospital",
            PrzyczynaZwolnienia.Gruzlica => "Sick leave due to tuberculosis",
            PrzyczynaZwolnienia.PrzeszczepienieNarzadow => "Examination or collection of cells, tissues, organs (100%)",
            PrzyczynaZwolnienia.ZakazRozpowszechniania => "Inability to work due to an infectious disease, the hatching period of which exceeds 14 days, or another disease, the symptoms of which appear more than 14 days after the onset of the disease",
            PrzyczynaZwolnienia.KwarantannaKoronawirus => "Quarantine or isolation of a medical worker - Coronavirus (100%)",
            PrzyczynaZwolnienia.DzieckoZdrowe8 => "Caring for a healthy child up to the age of 8",
            PrzyczynaZwolnienia.OpiekaInny => "Caring for another sick family member",
            PrzyczynaZwolnienia.DzieckoChore14 => "Caring for a sick child up to the age of 14",
            PrzyczynaZwolnienia.DzieckoNowonarodzone => "Caring for a newborn up to 8 weeks of age",
            PrzyczynaZwolnienia.DzieckoNiepelnosprawne8 => "Caring for a disabled child aged 8/14 to 18",
            PrzyczynaZwolnienia.ZamknietOpiekunczy => "Closure of a care facility - coronavirus",
            PrzyczynaZwolnienia.ZamknietOpDorosly => "Closing of a facility for an adult disabled person - coronavirus",
            PrzyczynaZwolnienia.Rehabilitacyjne => "Rehabilitation leave",
            PrzyczynaZwolnienia.RehabilitacyjneCiaza => "Rehabilitation leave during pregnancy (100%)",
            PrzyczynaZwolnienia.RehabilitacyjneWypadekPraca => "Rehabilitation leave due to accident at work or work related sickness (100%)",
            PrzyczynaZwolnienia.RehabilitacyjneWypadekDojazd => "Rehabilitation leave due to accident to/from work (historical)",
            _ => "",
        };
    }

    /// <summary>
    /// Language codes "PL" and "EN" are case-sensitive; any other code gives an empty string for
    /// every day.
    /// </summary>
    public static string DayOfWeekToShortName(this DayOfWeek dayOfWeek, string language)
    {
        switch (dayOfWeek)
        {
            case DayOfWeek.Monday: return language switch
            {
                "PL" => "Pn",
                "EN" => "Mon",
                _ => "",
            };
            case DayOfWeek.Tuesday: return language switch
            {
                "PL" => "Wt",
                "EN" => "Tue",
                _ => "",
            };
            case DayOfWeek.Wednesday: return language switch
            {
                "PL" => "Śr",
                "EN" => "Wed",
                _ => "",
            };
            case DayOfWeek.Thursday: return language switch
            {
                "PL" => "Cz",
                "EN" => "Thr",
                _ => "",
            };
            case DayOfWeek.Friday: return language switch
            {
                "PL" => "Pt",
                "EN" => "Fri",
                _ => "",
            };
            case DayOfWeek.Saturday: return language switch
            {
                "PL" => "So",
                "EN" => "Sat",
                _ => "",
            };
            case DayOfWeek.Sunday: return language switch
            {
                "PL" => "Nd",
                "EN" => "Sun",
                _ => "",
            };
            // Reached only for integers cast to DayOfWeek outside the seven defined days.
            default: return "";
        }
    }
}
