/*
 * Adds a menu action to the Pracownicy list that builds the overtime payroll workbook and returns
 * it as an .xlsx file. The action opens its own session, lets Logic fill a ClosedXML workbook from
 * the parameters, throws a bilingual error when no worksheet was added, and otherwise saves the
 * workbook to memory and returns the bytes under a name that includes the period.
 */
using ClosedXML.Excel;
using DorbeNor.Enova.Export.VALTARO.Reports.Helpers;
using Soneta.Business;
using System.IO;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.Reports.PayrollOvertime.PayrollOvertimeWorker), typeof(Soneta.Kadry.Pracownicy))]

namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollOvertime;

public class PayrollOvertimeWorker
{
    [Context]
    public Context Context { get; set; }

    [Context]
    public WorkerParameters Params { get; set; }

    [Action("Nadgodziny - raport dla payroll",
        Target = ActionTarget.Menu,
        Mode = ActionMode.SingleSession | ActionMode.Progress)]
    public NamedStream Generate()
    {
        string fileName = $"Overtime payroll report {Params.Period}.xlsx";
                    
        // The separate session and the workbook are disposed when Generate returns or throws.
        using var session = Context.Login.CreateSession(false, false);
                
        using var workbook = new XLWorkbook();
        var logic = new Logic(Params, session);
        logic.Execute(workbook);

        // An empty workbook means Logic found no data for the period, so the action fails instead
        // of returning an empty file.
        if (workbook.Worksheets.Count == 0)
        {
            throw new System.Exception("Brak danych z NGA w zadanym okresie / There are no NGA data in given period.");
        }

        using (var stream = new MemoryStream())
        {
            workbook.SaveAs(stream);
            // Any '/' in the period text is replaced with '.', because '/' is not allowed in a
            // file name; ToArray copies the bytes before the stream is disposed.
            return new NamedStream(fileName.Replace("/", "."), stream.ToArray());
        }
    }
}
