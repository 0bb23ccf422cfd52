/*
 * Builds report header lines from an object's properties that carry HeaderCaptionAttribute,
 * turning each marked property into "caption: value" in ascending Priority order.
 * RetrieveHeaderCaptions collects the marked properties, chooses a caption from the Polish and
 * English texts, and passes each property to PropertyInfoValueToString for its value text. That
 * method switches on the property's simple type name and sends unknown types to
 * PropertyInfoBaseValueToString, which handles only enums and throws for anything else.
 */
using DorbeNor.Enova.Export.VALTARO.Reports.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DorbeNor.Enova.Export.VALTARO.Reports.Base;

public class AttributesHelper
{
    public static string[] RetrieveHeaderCaptions(object obj)
    {
        List<string> headerCaptions = new List<string>();

        PropertyInfo[] objectProperties = obj.GetType().GetProperties();
        // Keyed by the attribute instance so the sorted attributes can be mapped back to their
        // properties; Attribute equality compares field values, so two properties with identical
        // HeaderCaption arguments give equal keys and Add throws.
        Dictionary<Attributes.HeaderCaptionAttribute, PropertyInfo> propertyDictionary = new Dictionary<Attributes.HeaderCaptionAttribute, PropertyInfo>();

        foreach (PropertyInfo property in objectProperties)
        {
            Attributes.HeaderCaptionAttribute headerCaptionAttribute = property.GetCustomAttribute<Attributes.HeaderCaptionAttribute>();

            if (headerCaptionAttribute != null)
                propertyDictionary.Add(headerCaptionAttribute, property);
        }

        // Caption rule: only Polish set gives Polish, only English set gives English, both set
        // gives "PL delimiter EN" (for example "Okres", "Period" and '/' give "Okres / Period"),
        // neither set gives an empty caption.
        foreach (Attributes.HeaderCaptionAttribute headerCaptionAttribute in propertyDictionary.Keys.OrderBy(x => x.Priority))
        {
            string caption = string.IsNullOrEmpty(headerCaptionAttribute.CaptionPL) && !string.IsNullOrEmpty(headerCaptionAttribute.CaptionEN) ? headerCaptionAttribute.CaptionEN :
                string.IsNullOrEmpty(headerCaptionAttribute.CaptionEN) && !string.IsNullOrEmpty(headerCaptionAttribute.CaptionPL) ? headerCaptionAttribute.CaptionPL :
                !string.IsNullOrEmpty(headerCaptionAttribute.CaptionPL) && !string.IsNullOrEmpty(headerCaptionAttribute.CaptionEN) ? $"{headerCaptionAttribute.CaptionPL} {headerCaptionAttribute.Delimiter} {headerCaptionAttribute.CaptionEN}" :
                "";
            PropertyInfo property = propertyDictionary[headerCaptionAttribute];

            // An empty caption still yields the ": value" form.
            headerCaptions.Add($"{caption}: {PropertyInfoValueToString(property, obj)}");
        }

        return headerCaptions.ToArray();

    }

    /// <summary>
    /// Matches on the short type name only, so any type whose Name equals one of these labels is
    /// cast to the listed type.
    /// </summary>
    private static string PropertyInfoValueToString(PropertyInfo property, object obj)
    {
        switch (property.PropertyType.Name)
        {
            // Booleans are shown bilingually rather than as True/False.
            case "Boolean": return (bool)property.GetValue(obj) ? "Tak / Yes" : "Nie / No";
            case "FromTo":
                {
                    var fromTo = (Soneta.Types.FromTo)property.GetValue(obj);
                    return fromTo.ToString();
                }
            case "Int32": return ((int)property.GetValue(obj)).ToString();
            case "Date": return ((Soneta.Types.Date)property.GetValue(obj)).ToDateFormat();
            // Month numbers are spelled in both languages, e.g. month 3 gives "Marzec / March"
            // followed by the year.
            case "YearMonth":
                {
                    var yearMonth = (Soneta.Types.YearMonth)property.GetValue(obj);
                    string plMonth = yearMonth.Month.ToMonthName("PL");
                    string enMonth = yearMonth.Month.ToMonthName("EN");
                    return $"{plMonth} / {enMonth} {yearMonth.Year}";
                }
            // Nullable properties, strings and other unlisted types reach this fallback.
            default: return PropertyInfoBaseValueToString(property, obj);
        }
    }

    /// <summary>
    /// Only enum-typed properties are supported here; their text is the enum member's Caption
    /// attribute, which may be null.
    /// </summary>
    private static string PropertyInfoBaseValueToString(PropertyInfo property, object obj)
    {
        switch (property.PropertyType.BaseType.Name)
        {
            case "Enum": return (property.GetValue(obj) as Enum).GetStringValue();
            // A string property also lands here, because its base type is Object.
            default: throw new Exception("Type not implemented");
        }
    }
}
