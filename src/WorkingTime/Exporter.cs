/*
 * Builds the working-time CSV export. Run emits a header row, fills the snapshot with items from
 * the nested collector for the period, and writes one Record for each item that
 * CompareWithPrevious returns. It ends with a trailer row that holds the number of records. The
 * collector walks employees in code order and computes working-time results for each of their
 * employment periods in the range. It also stamps each result with the exporter flags it is
 * accepted for.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Soneta.Business;
using Soneta.Core;
using Soneta.Kadry;
using Soneta.Kadry.SliceReport;
using Soneta.Kadry.SliceReport.Attributes;
using Soneta.KadryPlace;
using Soneta.Reports;
using Soneta.Scripting;
using Soneta.Tools;
using Soneta.Types;

using DorbeNor.Enova.Export.VALTARO;
using DorbeNor.Enova.Export.VALTARO.Reports.Base;
using DorbeNor.Utils.Core.Parsers.Csv;
using Soneta.Worktime.WorkingTime.Utility;

namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public class Exporter : ExporterBase
    {
        private string fileName;

        /// <summary>
        /// The base class receives a new Snapshot typed for IWorkingTimeItem and keyed by
        /// VALTAROConsts.WorkingTimeName. The collector is built on the same session and exporter
        /// option.
        /// </summary>
        public Exporter(ISessionable sessionable, ExporterTypeOption exporter) : base(sessionable, Snapshot.New(sessionable, typeof(IWorkingTimeItem), VALTAROConsts.WorkingTimeName, exporter))
        {
            Collector = new CollectorImpl(sessionable.Session, exporter);
        }

        /// <summary>
        /// Maps one item to one CSV row. EmployeeId is the Pracownik value with
        /// Config.EmployeeSuffix appended. Identifier, UnitType and IsHistorical are fixed
        /// literals, and the unused columns are empty strings.
        /// </summary>
        private Record ProcessRecord(IWorkingTimeItem info)
        {
            return new Record
            {
                PersonId = info.Pracownik,
                EmployeeId = info.Pracownik + Config.EmployeeSuffix,
                Identifier = "PY",
                StartDate = info.Period.From,
                EndDate = info.Period.To,
                TimeId = info.Code,
                AbsenceReason = string.Empty,
                Amount = string.Empty,
                Rate = string.Empty,
                Units = info.Units,
                UnitType = "HOURS",
                Comments = string.Empty,
                CostCenter = string.Empty,
                Currency = string.Empty,
                IsHistorical = "No"
            };
        }

        /// <summary>
        /// This is an iterator, so nothing, including the snapshot work, runs until the caller
        /// enumerates it. The header row is yielded before any items are collected.
        /// </summary>
        public override IEnumerable<object> Run(Soneta.Types.FromTo period)
        {
            yield return new string[] { "H", "SSB", "00000", "00" };

            // Counts data rows only, not the header or trailer. For example, three compared items
            // give the trailer {"T", "3"}.
            int counter = 0;

            Snapshot.SetPeriod(period);
            Snapshot.AddRange(Collector.Collect(period));

            // Only items returned by CompareWithPrevious become rows. The rest of the collected
            // set stays in the snapshot without being written.
            foreach (IWorkingTimeItem info in Snapshot.CompareWithPrevious())
            {
                counter++;
                yield return ProcessRecord(info);
            }

            yield return new string[] { "T", counter.ToString() };
        }

        public override string PrepareFileName()
        {
            // The name is built once and cached in fileName. Later calls return the same name,
            // with the same 14-digit timestamp, even if CurrentDateTime has changed.
            return (fileName ?? (fileName = $"SSB000001120{CurrentDateTime.ToString("yyyyMMddHHmmss")}_over.csv"));
        }

        private class CollectorImpl : CollectorBase
        {
            public CollectorImpl(Session session, ExporterTypeOption expectedSupport) : base(session, expectedSupport) { }
            public override IEnumerable<ISnapshotItem> Collect(FromTo period)
            {
                List<IWorkingTimeItem> list = new List<IWorkingTimeItem>();

                // Employees failing CheckAdditionalCondition for "WorkingTime" contribute nothing.
                foreach (Pracownik pracownik in Session.GetKadry().Pracownicy.WgKodu)
                {
                    if (CheckAdditionalCondition(pracownik, "WorkingTime"))
                    {
                        // One employee can have several employment periods in the range, and each
                        // period is calculated separately. An employee may therefore yield several
                        // results.
                        foreach (FromTo okresZatrudnienia in pracownik.OkresZatrudnieniaEtatLubUmowa(period))
                        {
                            foreach (WorkingTimeCalculator.Result result in WorkingTimeCalculator.Calculate(pracownik, okresZatrudnienia))
                            {
                                // The flag is written onto each result before it is added, so it
                                // travels with the item into the snapshot.
                                result.AcceptedExporters = CalculateExporterFlag(pracownik, ExpectedSupport);
                                list.Add(result);
                            }
                        }
                    }
                }

                return list;
            }

            /// <summary>
            /// Returns WorkingTime only when the expected options include that flag and the
            /// employee passes the same "WorkingTime" condition. Otherwise it returns None.
            /// </summary>
            private ExporterTypeOption CalculateExporterFlag(Pracownik pracownik, ExporterTypeOption expected)
            {
                if (!expected.HasFlag(ExporterTypeOption.WorkingTime))
                {
                    return ExporterTypeOption.None;
                }

                if (!CheckAdditionalCondition(pracownik, "WorkingTime"))
                {
                    return ExporterTypeOption.None;
                }

                return ExporterTypeOption.WorkingTime;
            }


        }

        /// <summary>
        /// One CSV row. Each column's index (0 to 14) sets its position, dates are written as
        /// yyyy-MM-dd, and Units is written with two decimals.
        /// </summary>
        private class Record : IRecordVALTARO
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
