/*
 * Builds an Excel file of payroll absences for download, registered as a worker for
 * Soneta.Kadry.Pracownicy and shown as a menu action. Generate reads rows through Logic in its own
 * session and writes the parameter headers down column A. It then writes one column per public
 * ReportRow property, with the property name on top and each row's value as text below.
 */
using ClosedXML.Excel;
using Soneta.Business;
using System.IO;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.Reports.PayrollAbsences.PayrollAbsencesWorker), typeof(Soneta.Kadry.Pracownicy))]

namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollAbsences;

public class PayrollAbsencesWorker
{
    [Context]
    public Context Context { get; set; }

    [Context]
    public Parameters Params { get; set; }

    [Action("Nieobecności - raport dla payroll",
        Target = ActionTarget.Menu,
        Mode = ActionMode.SingleSession | ActionMode.Progress)]
    public NamedStream Generate()
    {
        using var session = Context.Login.CreateSession(false, false);
        var rows = new Logic(session, Params).Execute();

        using var workbook = new XLWorkbook();
        var worksheet = workbook.Worksheets.Add("Absences");
        var headers = Params.RetrieveHeaders();
        for (int i = 0; i < headers.Length; i++)
        {
            worksheet.Cell(i + 1, 1).Value = headers[i];
        }

        var columns = typeof(ReportRow).GetProperties();
        // Leaves one blank row after the headers: with 3 header lines, the column names go on row
        // 5 and the data starts on row 6.
        int headerRow = headers.Length + 2;
        for (int c = 0; c < columns.Length; c++)
        {
            worksheet.Cell(headerRow, c + 1).Value = columns[c].Name;
            for (int r = 0; r < rows.Count; r++)
            {
                worksheet.Cell(headerRow + 1 + r, c + 1).Value = columns[c].GetValue(rows[r])?.ToString();
            }
        }

        using var stream = new MemoryStream();
        workbook.SaveAs(stream);
        return new NamedStream($"Absences payroll report {Params.Period}.xlsx".Replace("/", "."), stream.ToArray());
    }
}
