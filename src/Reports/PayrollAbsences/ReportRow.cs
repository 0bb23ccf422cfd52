/*
 * One line of the payroll absences report, with every value already formatted as text by Logic;
 * Clone returns a copy holding the same string references.
 */
using System;

namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollAbsences;

public class ReportRow : Base.IReportRow, ICloneable
{
    /// <summary>
    /// ID, the names, Absence and Type default to empty strings; the dates, Code, Days and Hours
    /// stay null until assigned.
    /// </summary>
    public string ID { get; set; } = "";
    public string Surname { get; set; } = "";
    public string FirstName { get; set; } = "";
    public string DateFrom { get; set; }
    public string DateTo { get; set; }
    public string Absence { get; set; } = "";
    public string Code { get; set; }
    public string Type { get; set; } = "";
    public string Days { get; set; }
    public string Hours { get; set; }

    public object Clone()
    {
        return new ReportRow
        {
            ID = ID,
            Surname = Surname,
            FirstName = FirstName,
            DateFrom = DateFrom,
            DateTo = DateTo,
            Code = Code,
            Absence = Absence,
            Type = Type,
            Days = Days,
            Hours = Hours,
        };
    }
}
