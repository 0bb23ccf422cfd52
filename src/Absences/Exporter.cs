/*
 * Builds the absence CSV export for one period. Run writes a header row and fills a new snapshot
 * with the period and the collector's items. It then writes one Record for each item returned by
 * the snapshot's comparison with earlier ones, and closes with a trailer holding the record count.
 * CollectorImpl calculates absences across each employee's employment periods and flags each
 * result for the Absences and AbsencesTerminated exporters. It also adds zero-unit items marked
 * deleted for keys exported before that no longer occur. Record fixes the column names, order and
 * formats of the output.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Soneta.Business;
using Soneta.Handel;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Kasa;
using Soneta.Types;
using Soneta.Ksiega;
using DorbeNor.Enova.Export.VALTARO.Reports.Base;
using DorbeNor.Utils.Core.Parsers.Csv;
using Renci.SshNet.Common;
using System.IO;
using Soneta.Reports;
using static DorbeNor.Enova.Export.VALTARO.Absences.AbsencesCalculator;
using DorbeNor.Enova.Export.VALTARO.Absences;
using Soneta.Core;
using Path = System.IO.Path;

namespace DorbeNor.Enova.Export.VALTARO.Absences
{
    public class Exporter : ExporterBase
    {
        string fileName;
        public Exporter(ISessionable sessionable, ExporterTypeOption exporter)
            : base(sessionable, Snapshot.New(sessionable, typeof(IAbsenceItem), VALTAROConsts.AbsencesName, exporter))
        {
            Collector = new CollectorImpl(sessionable.Session,exporter);
        }


        /// <summary>
        /// Run is an iterator, so nothing is collected until the caller enumerates it, and the
        /// header comes out before the snapshot is filled.
        /// </summary>
        public override IEnumerable<object> Run(FromTo period)
        {
            yield return new[] { "H", "SSB", "00000", "00" };
            // Counts only data records and leaves out the header and trailer, e.g. three changed
            // absences give a trailer of "T", "3".
            int counter = 0;

            this.Snapshot.SetPeriod(period);
            this.Snapshot.AddRange(Collector.Collect(period));

            foreach (IAbsenceItem item in this.Snapshot.CompareWithPrevious())
            {
                yield return ProcessRecord(item);
                counter++;
            }

            yield return new[] { "T", counter.ToString() };
        }

        private Record ProcessRecord(IAbsenceItem nieobecnosc)
        {
            var result = new Record();
            result.PersonId = nieobecnosc.Pracownik;
            result.EmployeeId = nieobecnosc.Pracownik + Config.EmployeeSuffix;
            result.Identifier = "AB";
            result.StartDate = nieobecnosc.Period.From;
            result.EndDate = nieobecnosc.Period.To;
            result.TimeId = nieobecnosc.Code;
            result.AbsenceReason= nieobecnosc.ReasonCode;
            result.Amount = string.Empty;
            result.Rate = string.Empty;
            // UnitType arrives as the enum's name, so any value other than "Days" is written as
            // HOURS; units are copied unchanged in both cases.
            if (nieobecnosc.UnitType == DaysHoursOption.Days.ToString())
            {
                result.Units = nieobecnosc.Units;
                result.UnitType = "DAYS";
            }
            else
            {
                result.Units = nieobecnosc.Units;
                result.UnitType = "HOURS";
            }
            result.Comments = string.Empty;
            result.CostCenter = string.Empty;
            result.Currency = string.Empty;
            result.IsHistorical = "No";
            return result;

        }

        public override string PrepareFileName()
        {
            // The name is built once from CurrentDateTime as yyyyMMddHHmmss and cached in
            // fileName, so repeated calls during one export return the same name.
            return fileName ?? (fileName = $"SSB000001120{CurrentDateTime:yyyyMMddHHmmss}_delins.csv");
        }


        class CollectorImpl : CollectorBase
        {
            public CollectorImpl(Session session,ExporterTypeOption expectedSupport):base(session, expectedSupport)
            {   
            }

            public override IEnumerable<ISnapshotItem> Collect(FromTo period)
            {
                var snapshot = new List<IAbsenceItem>();
                var remainder = new List<IAbsenceItem>();
                // Employment periods are taken from a fixed start date to the end of the requested
                // period, so Calculate also sees absences lying wholly before the period.
                var absencesPeriod = new FromTo(new Date(2021,9,1),period.To);
                foreach (Pracownik pracownik in KadryModule.GetInstance(Session).Pracownicy.WgKodu)
                {
                
                    foreach (FromTo okresZatrudnienia in pracownik.OkresZatrudnieniaEtatLubUmowa(absencesPeriod))
                    {
                        foreach (Result item in Calculate(pracownik, okresZatrudnienia))
                        {
                            // Results meeting the period are exported; the rest go to remainder,
                            // which is used only to keep their keys from being reported as
                            // deleted.
                            if (item.Period.IsIntersected(period))
                            {
                                item.AcceptedExporters = CalculateExporterFlag(pracownik,ExpectedSupport, period, okresZatrudnienia);
                                snapshot.Add(item);
                            }
                            else
                            {
                                item.AcceptedExporters = CalculateExporterFlag(pracownik,ExpectedSupport, period,okresZatrudnienia);
                                remainder.Add(item);
                            }
                        }
                    }
                }

                // Items of earlier absence snapshots up to now are grouped by employee, period,
                // code and reason code, the same key the comparison uses.
                var previous = ExportVALTAROModule.GetInstance(Session).Snapshots.GetPrevRange(nameof(IAbsenceItem), period, DateTime.Now)
                    .SelectMany(s => s.Items)
                    .GroupBy(g => (g.Pracownik, g.Period, g.Code,g.ReasonCode));

                foreach (var g in previous)
                {
                    // Only keys that no longer come out of the calculation at all, neither inside
                    // the period nor outside it, are candidates for deletion.
                    if(!snapshot.Any(x=>x.Pracownik == g.Key.Pracownik && x.Period==g.Key.Period && x.Code==g.Key.Code && x.ReasonCode==g.Key.ReasonCode) && 
                        !remainder.Any(x => x.Pracownik == g.Key.Pracownik && x.Period == g.Key.Period && x.Code == g.Key.Code && x.ReasonCode == g.Key.ReasonCode))
                    {
                        // The copy from the latest snapshot, by snapshot DateTime, decides.
                        var last = g.OrderBy(x => x.Snapshot.DateTime).Last();
                        // In the AbsencesTerminated view every such key qualifies, whatever flags
                        // it was last stored with; a key whose latest copy is already marked
                        // deleted is not marked again.
                        if (last.AcceptedExporters.HasFlag(ExpectedSupport) || ExpectedSupport == ExporterTypeOption.AbsencesTerminated)
                        {
                            if (last.Tag != SnapshotItem.DeletedTag)
                            {
                                var unitType = (DaysHoursOption)Enum.Parse(typeof(DaysHoursOption), last.UnitType);
                                // Zero units against the earlier stored units counts as a change,
                                // e.g. 5 days stored before and 0 now differ by more than 0.0001,
                                // so the deletion is exported with units 0.
                                var newItem = new Result(g.Key.Pracownik, g.Key.Code, g.Key.ReasonCode, g.Key.Period, 0, unitType, SnapshotItem.DeletedTag);
                                var pracownik = KadryModule.GetInstance(Session).Pracownicy.WgKodu[g.Key.Pracownik];
                                // If no employee has this code any more, AcceptedExporters stays
                                // at its default.
                                if(pracownik != null)
                                {
                                    newItem.AcceptedExporters = CalculateExporterFlag(pracownik, ExpectedSupport, period, g.Key.Period);
                                }
                                
                                // Deletion markers outside the requested period are dropped.
                                if (period.IsIntersected(newItem.Period))
                                    snapshot.Add(newItem);
                            }
                        }
                    }
                }

                return snapshot;
            }


            /// <summary>
            /// Returns None when neither absence flag is expected or when CheckAdditionalCondition
            /// rejects the employee for "Absences"; without AbsencesTerminated the result is
            /// Absences.
            /// </summary>
            private ExporterTypeOption CalculateExporterFlag(Pracownik pracownik, ExporterTypeOption expected, FromTo period, FromTo okresZatrudnienia)
            {
                if (!expected.HasFlag(ExporterTypeOption.Absences) && !expected.HasFlag(ExporterTypeOption.AbsencesTerminated))
                    return ExporterTypeOption.None;

                //zwolniony?
                var periodBeforePayday = new FromTo(new Date(period.To.Year,period.To.Month,15),period.To.LastDayMonth());
                if (!CheckAdditionalCondition(pracownik, "Absences"))
                    return ExporterTypeOption.None;
                if (expected.HasFlag(ExporterTypeOption.AbsencesTerminated))
                {
                    // The window runs from the 15th to the last day of the month holding
                    // period.To, e.g. the 15th through the 30th in a 30-day month. Both flags are
                    // given when, at period.To, the Etat ends in that window with
                    // PracownikZwolniony set, or its DataRozpPracy falls in it, or Koszty50Procent
                    // at the end of the employment period is above zero.
                    if (periodBeforePayday.Contains(pracownik[period.To].Etat.Okres.To) && pracownik[period.To].Etat.PracownikZwolniony ||
                        periodBeforePayday.Contains(pracownik[period.To].Etat.DataRozpPracy)||
                        pracownik[okresZatrudnienia.To].Podatki.Koszty50Procent>Percent.Zero
                        )
                        return ExporterTypeOption.Absences | ExporterTypeOption.AbsencesTerminated;
                    else
                        return ExporterTypeOption.Absences;
                }
                else
                    return ExporterTypeOption.Absences;
                
            }            
        }

        /// <summary>
        /// Each property becomes one CSV column at the given index; dates are written as yyyy-MM-dd
        /// and Units with two decimals.
        /// </summary>
        class Record :IRecordVALTARO
        {
            [CsvColumn("Person ID", 0)]
            public string PersonId { get; set; }
            [CsvColumn("Employee ID", 1)]
            public string EmployeeId { get; set; }
            [CsvColumn("Identifier", 2)]
            public string Identifier { get; set; }
            [CsvColumn("Start date", 3, Format = "yyyy-MM-dd")]
            public Date StartDate { get; set; }
            [CsvColumn("End date", 4, Format = "yyyy-MM-dd")]
            public Date EndDate { get; set; }
            [CsvColumn("Time ID", 5)]
            public string TimeId { get; set; }
            [CsvColumn("Absence reason", 6)]
            public string AbsenceReason { get; set; }
            [CsvColumn("Amount", 7)]
            public string Amount { get; set; } 
            [CsvColumn("Rate", 8)]
            public string Rate { get; set; }
            [CsvColumn("Units", 9, Format = "0.00")]
            public double Units { get; set; }
            [CsvColumn("Unit type", 10)]
            public string UnitType { get; set; }
            [CsvColumn("Comments", 11)]
            public string Comments { get; set; }
            [CsvColumn("Cost center", 12)]
            public string CostCenter { get; set; }
            [CsvColumn("Currency", 13)]
            public string Currency { get; set; }
            [CsvColumn("Is historical", 14)]
            public string IsHistorical { get; set; }
        }
    }
}
