/*
 * Extension helpers shared by the reports for text formatting: enum captions, fixed date formats,
 * numbers rounded to two decimals, Polish or English month names, one-day ranges and a collection
 * membership test.
 */
using Soneta.Types;
using System;

namespace DorbeNor.Enova.Export.VALTARO.Reports.Helpers;

public static class BaseExtensions
{
    public static string GetStringValue(this Enum value)
    {
        // Reads the Caption attribute from the enum field named after the value; a value that is
        // not a single named member has no such field, GetField returns null and this line throws.
        CaptionAttribute[] attribs = value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(CaptionAttribute), false) as CaptionAttribute[];

        // Returns null, not an empty string, when the member has no Caption.
        if (attribs.Length == 0)
            return null;

        return attribs[0].Text;
    }

    public static string ToDateFormat(this Date date)
    {
        // Two-digit day and month and four-digit year, separated by dots.
        return date.ToString("dd.MM.yyyy");
    }

    public static string ToDateFormat(this DateTime date)
    {
        return date.ToString("dd.MM.yyyy");
    }

    public static string ToRoundedFloatingPointFormat(this double number)
    {
        // "0.##" keeps at most two decimals and drops trailing zeros: 3.456 gives "3.46" and 2.0
        // gives "2"; the decimal separator follows the current culture.
        return number.ToString("0.##");
    }

    public static string ToRoundedFloatingPointFormat(this float number)
    {
        return number.ToString("0.##");
    }

    /// <summary>
    /// Accepts months 1 to 12 and the case-sensitive codes "PL" or "EN"; any other month or
    /// language gives an empty string.
    /// </summary>
    public static string ToMonthName(this int monthNumber, string language)
    {
        switch (monthNumber)
        {
            case 1: return language switch
            {
                "PL" => "Styczeń",
                "EN" => "January",
                _ => "",
            };
            case 2: return language switch
            {
                "PL" => "Luty",
                "EN" => "February",
                _ => "",
            };
            case 3: return language switch
            {
                "PL" => "Marzec",
                "EN" => "March",
                _ => "",
            };
            case 4: return language switch
            {
                "PL" => "Kwiecień",
                "EN" => "April",
                _ => "",
            };
            case 5: return language switch
            {
                "PL" => "Maj",
                "EN" => "May",
                _ => "",
            };
            case 6: return language switch
            {
                "PL" => "Czerwiec",
                "EN" => "June",
                _ => "",
            };
            case 7: return language switch
            {
                "PL" => "Lipiec",
                "EN" => "July",
                _ => "",
            };
            case 8: return language switch
            {
                "PL" => "Sierpień",
                "EN" => "August",
                _ => "",
            };
            case 9: return language switch
            {
                "PL" => "Wrzesień",
                "EN" => "September",
                _ => "",
            };
            case 10: return language switch
            {
                "PL" => "Październik",
                "EN" => "October",
                _ => "",
            };
            case 11: return language switch
            {
                "PL" => "Listopad",
                "EN" => "November",
                _ => "",
            };
            case 12: return language switch
            {
                "PL" => "Grudzień",
                "EN" => "December",
                _ => "",
            };
            default: return "";
        }
    }

    public static FromTo ToFromTo(this Date date)
    {
        // A range whose start and end are the same day.
        return new FromTo(date, date);
    }

    public static double RoundToTwoDecimalPlaces(this double number)
    {
        // Rounds by formatting and reparsing, e.g. 3.456 becomes 3.46; both steps use the current
        // culture, so the separator round-trips.
        return Double.Parse(number.ToRoundedFloatingPointFormat());
    }

    public static bool IsIn<T>(this T element, System.Collections.Generic.ICollection<T> collection)
    {
        // Same result as Contains; a null collection throws.
        return (collection.Contains(element)) ? true : false;
    }
}
