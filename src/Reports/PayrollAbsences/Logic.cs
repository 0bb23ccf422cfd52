/*
 * Builds the payroll absences report from stored export snapshots. Execute loads snapshots whose
 * Name equals the absences name and whose timestamp date falls in Parameters.Period. It then
 * collects, for each snapshot, the items that differ from the previous snapshot and turns every
 * item into a ReportRow through ProcessSnapshotItem. A deleted item is replaced by a matching
 * earlier live item where one exists and is reported with negative days and hours. Mapping tables
 * from the export module supply the absence names.
 */
using DorbeNor.Enova.Export.VALTARO.Reports.Base;
using DorbeNor.Enova.Export.VALTARO.Reports.Helpers;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollAbsences;

public class Logic
{
    private readonly Session _session;
    private readonly Parameters _parameters;
    private readonly KadryModule _kadryModule;
    private readonly ExportVALTAROModule _exportVALTAROModule;
    /// <summary>
    /// Not cleared between calls, so a second Execute appends its rows after the first run's rows
    /// and returns the same list.
    /// </summary>
    private List<IReportRow> Rows;

    public Logic(Session session, Parameters parameters)
    {
        _session = session;
        _kadryModule = KadryModule.GetInstance(_session);
        _exportVALTAROModule = ExportVALTAROModule.GetInstance(_session);
        _parameters = parameters;
        Rows = new List<IReportRow>();
    }

    public List<IReportRow> Execute()
    {
        RowCondition condition = new FieldCondition.Equal("Name", VALTAROConsts.AbsencesName);

        // All snapshots with the absences name are loaded first; the period test then runs in
        // memory on the date part of each snapshot's DateTime.
        var snapshots = _exportVALTAROModule.Snapshots.WgDateTime[condition].ToList().Where(x => _parameters.Period.Contains(new Date(x.DateTime))).ToList();
        List<SnapshotItem> diff = new();

        foreach (var snapshot in snapshots)
        {
            diff.AddRange(Diff(snapshot));
        }

        foreach (var item in diff)
        {
            ProcessSnapshotItem(item);
        }

        return Rows;
    }

    /// <summary>
    /// Each element returned by CompareWithPrevious is cast to SnapshotItem; an element of any
    /// other type makes the cast throw.
    /// </summary>
    public List<SnapshotItem> Diff(Snapshot snapshot)
    {
        return snapshot.CompareWithPrevious().Select(x => (SnapshotItem)x).ToList();
    }

    private void ProcessSnapshotItem(SnapshotItem snapshotItem)
    {
        // Employees are found by code; an item whose code matches no employee produces no row.
        Pracownik pracownik = _kadryModule.Pracownicy.WgKodu[snapshotItem.Pracownik];

        if(pracownik is null)
            return;

        string name1 = "";
        string name2 = "";
        bool isDeleted = false;

        // Deleted items are resolved to a non-deleted item with the same employee, absence type,
        // code, period bounds and reason code and non-zero units, so names and units come from the
        // live record; without a match the deleted item itself is used.
        if (snapshotItem.Tag == SnapshotItem.DeletedTag)
        {

            RowCondition conditionSnapshotItems = new FieldCondition.Equal("Pracownik", snapshotItem.Pracownik);
            conditionSnapshotItems &= new FieldCondition.Equal("Typ", SnapshotItemType.Absence);
            conditionSnapshotItems &= new FieldCondition.Equal("Code", snapshotItem.Code);
            conditionSnapshotItems &= new FieldCondition.Equal("Period.From", snapshotItem.Period.From);
            conditionSnapshotItems &= new FieldCondition.Equal("Period.To", snapshotItem.Period.To);
            conditionSnapshotItems &= new FieldCondition.Equal("ReasonCode", snapshotItem.ReasonCode);
            conditionSnapshotItems &= new FieldCondition.NotEqual("Units", 0);
            conditionSnapshotItems &= new FieldCondition.NotEqual("Tag", SnapshotItem.DeletedTag);

            snapshotItem = _exportVALTAROModule.SnapshotItems.WgSnapshot[conditionSnapshotItems].FirstOrDefault() ?? snapshotItem;
            isDeleted = true;
        }

        // The tag selects the name mappings; the plain absence mapping takes precedence over the
        // Zbieg mapping, and with neither found both names stay empty.
        if (!string.IsNullOrEmpty(snapshotItem.Tag))
        {
            AbsenceMapping absenceMapping = ExportVALTAROModule.GetInstance(snapshotItem.Session).AbsMappings.WgCondition[snapshotItem.Tag];
            AbsenceZbiegMapping absenceZbiegMapping = ExportVALTAROModule.GetInstance(snapshotItem.Session).AbsZbiegMappings.WgCondition[snapshotItem.Tag];

            if (absenceMapping is not null)
            {
                name1 = absenceMapping.Nazwa1;
                name2 = absenceMapping.Nazwa2;
            }
            else if (absenceZbiegMapping is not null)
            {
                name1 = absenceZbiegMapping.Nazwa1;
                name2 = absenceZbiegMapping.Nazwa2;
            }
            else
            {
                name1 = "";
                name2 = "";
            }
        }

        Time hours = Time.Empty;
        double days = 0;

        // For "Hours" items both hours and days come from the employee's working-time norm over
        // the item's period; for any other unit type days are the stored Units and only hours come
        // from the norm.
        if (snapshotItem?.UnitType == "Hours")
        {
            var result = pracownik.Czasy.Norma(new FromTo(snapshotItem.Period.From, snapshotItem.Period.To));
            hours = result.Czas;
            days = result.Dni;
        }
        else
        {
            hours = pracownik.Czasy.Norma(new FromTo(snapshotItem.Period.From, snapshotItem.Period.To)).Czas;
            days = snapshotItem.Units;
        }

        string daysText = "";
        string hoursText = "";

        // Deletions are shown by prefixing a minus sign to the text, e.g. 2 days becomes "-2".
        if (isDeleted)
        {
            daysText = "-" + days.ToString();
            hoursText = "-" + hours.ToString();
        }
        else
        {
            daysText = days.ToString();
            hoursText = hours.ToString();
        }
        
        // Dates are written as dd.MM.yyyy through ToDateFormat.
        ReportRow row = new()
        {
            ID = pracownik.Kod,
            FirstName = pracownik.Imie,
            Surname = pracownik.Nazwisko,
            Code = snapshotItem.Code,
            Absence = name1,
            Type = name2,
            DateFrom = snapshotItem.Period.From.ToDateFormat(),
            DateTo = snapshotItem.Period.To.ToDateFormat(),
            Days = daysText,
            Hours = hoursText,
        };

        Rows.Add(row);
    }
}
