namespace DorbeNor.Enova.Export.VALTARO.Reports.Base;

/// <summary>
/// A row of a payroll report: its properties are the report's columns.
/// </summary>
public interface IReportRow
{
}
