/*
 * Produces the rows of the planned-working-time CSV. Run emits a header row, then one Record for
 * each snapshot item that differs from earlier snapshots, then a trailer that holds the count of
 * data rows. Before comparing, Run sets the snapshot period and fills the snapshot from
 * CollectorImpl. The collector calculates planned hours per day for each employee's employment
 * periods. It also adds zero-hour items tagged as deleted for keys that earlier snapshots held but
 * the current calculation no longer produces. Each item carries exporter flags from
 * CalculateExporterFlag, and the output file name is built once and then cached.
 */
namespace DorbeNor.Enova.Export.VALTARO.PlannedWorkingTime
{
    using DorbeNor.Utils.Core.Parsers.Csv;
    using Soneta.Business;
    using Soneta.Kadry;
    using Soneta.Tools;
    using Soneta.Types;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public class Exporter : ExporterBase
    {
        /// <summary>
        /// Holds the result of PrepareFileName and stays null until the first call.
        /// </summary>
        private string? fileName;

        public Exporter(ISessionable sessionable, ExporterTypeOption exporter)
            : base(sessionable, Snapshot.New(sessionable, typeof(IPlannedWorkingTimeItem), "PlannedWorkingTime", exporter))
        {
            // The collector gets the same exporter option as the snapshot and uses it as
            // ExpectedSupport when it assigns flags to items.
            this.Collector = new CollectorImpl(sessionable.Session, exporter);
        }

        /// <summary>
        /// This is an iterator, so nothing runs until the caller enumerates it, including the
        /// filling of the snapshot. The header row is yielded before any collection happens.
        /// </summary>
        public override IEnumerable<object> Run(FromTo period)
        {
            yield return new string[] { "H", "SSB", "00000", "00" };
            var counter = 0;

            // The period is set and the collected items are added before CompareWithPrevious,
            // which works on what the snapshot then contains.
            this.Snapshot.SetPeriod(period);
            this.Snapshot.AddRange(this.Collector.Collect(period));

            var items = this.Snapshot.CompareWithPrevious().Cast<IPlannedWorkingTimeItem>();

            foreach (var item in items)
            {
                yield return ProcessRecord(item);
                // Only data rows are counted; the header and trailer are not. For example, three
                // changed items give a trailer of "T","3".
                counter++;
            }

            yield return new string[] { "T", counter.ToString() };
        }

        /// <summary>
        /// StartDate and EndDate both take Period.From because the calculator builds one-day
        /// periods.
        /// </summary>
        private Record ProcessRecord(IPlannedWorkingTimeItem dzien)
        {
            // A zero-hour day becomes TimeId PLWL with an empty Rate and UnitType. This includes
            // the deletion markers from the collector, which carry 0 units. Any other day becomes
            // PLPR, with hours formatted to one decimal and a comma turned into a dot, so 7.5
            // hours gives "7.5" even under a culture that writes decimals with a comma.
            return new Record
            {
                PersonId = dzien.Pracownik,
                EmployeeId = dzien.Pracownik + this.Config.EmployeeSuffix,
                Identifier = "ST",
                StartDate = dzien.Period.From,
                EndDate = dzien.Period.From,
                TimeId = dzien.Units == 0 ? "PLWL" : "PLPR",
                AbsenceReason = "01",
                Amount = string.Empty,
                Rate = dzien.Units == 0 ? string.Empty : dzien.Units.ToString("F1").Replace(",", "."),
                UnitType = dzien.Units == 0 ? string.Empty : "HOURS",
                EmptyColumn = string.Empty,
                Comments = string.Empty,
                CostCenter = string.Empty,
                Currency = string.Empty,
                IsHistorical = "No",
            };
        }

        public override string PrepareFileName()
        {
            // The ??= assigns only on the first call, so later calls return the same name even
            // after CurrentDateTime has moved on.
            return this.fileName ??= $"SSB000001120{this.CurrentDateTime:yyyyMMddHHmmss}_plantime.csv";
        }

        private class CollectorImpl : CollectorBase
        {
            public CollectorImpl(Session session, ExporterTypeOption expectedSupport)
                : base(session, expectedSupport)
            {
            }

            /// <summary>
            /// The result lists freshly calculated items, ordered by employee code and then by
            /// employment period, followed by any deletion markers.
            /// </summary>
            public override IEnumerable<ISnapshotItem> Collect(FromTo period)
            {
                List<IPlannedWorkingTimeItem> toReturn = [];
                List<Pracownik> pracownicy = [.. KadryModule.GetInstance(this.Session).Pracownicy.WgKodu];
                foreach (var pracownik in pracownicy)
                {
                    // Each employment period returned for the requested range is calculated on its
                    // own, and its items are flagged against that period.
                    var periods = pracownik.OkresZatrudnieniaEtatLubUmowa(period);
                    foreach (var periodToCalculate in periods)
                    {
                        var result = PlannedWorkingTimeCalculator.Calculate(pracownik, periodToCalculate);

                        foreach (var itemToAdd in result)
                        {
                            itemToAdd.AcceptedExporters = this.CalculateExporterFlag(pracownik, this.ExpectedSupport, period, periodToCalculate);
                            toReturn.Add(itemToAdd);
                        }
                    }
                }

                var exportModule = ExportVALTAROModule.GetInstance(this.Session);
                // Every item from earlier snapshots of this item type is grouped by its (employee,
                // period, code) key, so each key's history is handled once.
                foreach (var g in exportModule.Snapshots.GetPrevRange(nameof(IPlannedWorkingTimeItem), period, DateTime.Now).SelectMany(s => s.Items).GroupBy(g => (g.Pracownik, g.Period, g.Code)))
                {
                    // Only keys that the current calculation did not produce can become deletion
                    // markers. The check is a linear search over toReturn for each group.
                    if (!toReturn.Any(x => x.Pracownik == g.Key.Pracownik && x.Period == g.Key.Period && x.Code == g.Key.Code))
                    {
                        // The most recent version, ordered by snapshot time, decides what happens
                        // to the key.
                        var last = g.OrderBy(x => x.Snapshot.DateTime).Last();
                        // The marker is added only if that latest version was accepted by this
                        // exporter, or unconditionally when the exporter is the terminated
                        // variant.
                        if (last.AcceptedExporters.HasFlag(this.ExpectedSupport) || this.ExpectedSupport == ExporterTypeOption.PlannedWorkingTimeTerminated)
                        {
                            // A key whose latest version is already a deletion marker does not get
                            // a second one.
                            if (last.Tag != SnapshotItem.DeletedTag)
                            {
                                // Zero units together with the deleted tag make ProcessRecord
                                // write this row as PLWL.
                                var toAdd = new PlannedWorkingTimeCalculator.Result(g.Key.Pracownik, g.Key.Code, g.Key.Period, 0, SnapshotItem.DeletedTag);
                                var pracownik = KadryModule.GetInstance(this.Session).Pracownicy.WgKodu[g.Key.Pracownik];
                                // If the employee code no longer resolves, the marker keeps its
                                // default AcceptedExporters.
                                if (pracownik != null)
                                {
                                    toAdd.AcceptedExporters = this.CalculateExporterFlag(pracownik, this.ExpectedSupport, period, g.Key.Period);
                                }

                                // Markers whose day lies outside the requested period are dropped.
                                if (period.Contains(toAdd.Period))
                                {
                                    toReturn.Add(toAdd);
                                }
                            }
                        }
                    }
                }

                return toReturn;
            }

            /// <summary>
            /// Returns None when expected has neither planned-time flag, or when the employee fails
            /// the "PlannedWorkingTime" additional condition.
            /// </summary>
            private ExporterTypeOption CalculateExporterFlag(Pracownik pracownik, ExporterTypeOption expected, FromTo period, FromTo okresZatrudnienia)
            {
                if (!expected.HasFlag(ExporterTypeOption.PlannedWorkingTime) && !expected.HasFlag(ExporterTypeOption.PlannedWorkingTimeTerminated))
                {
                    return ExporterTypeOption.None;
                }

                // The window runs from the 15th to the last day of the month of period.To. For a
                // period ending on day 31, it covers days 15 to 31.
                var periodBeforePayday = new FromTo(new Date(period.To.Year, period.To.Month, 15), period.To.LastDayMonth());
                if (!this.CheckAdditionalCondition(pracownik, "PlannedWorkingTime"))
                {
                    return ExporterTypeOption.None;
                }

                if (expected.HasFlag(ExporterTypeOption.PlannedWorkingTimeTerminated))
                {
                    // The terminated flag is added in any of three cases: the employment ends
                    // inside the window and the employee is dismissed; the work start date falls
                    // inside the window; or the 50% costs rate on the employment end date is above
                    // zero. Otherwise only PlannedWorkingTime is returned.
                    if ((periodBeforePayday.Contains(pracownik[period.To].Etat.Okres.To) && pracownik[period.To].Etat.PracownikZwolniony) ||
                        periodBeforePayday.Contains(pracownik[period.To].Etat.DataRozpPracy) ||
                        pracownik[okresZatrudnienia.To].Podatki.Koszty50Procent > Percent.Zero)
                    {
                        return ExporterTypeOption.PlannedWorkingTime | ExporterTypeOption.PlannedWorkingTimeTerminated;
                    }

                    return ExporterTypeOption.PlannedWorkingTime;
                }

                return ExporterTypeOption.PlannedWorkingTime;
            }
        }

        /// <summary>
        /// Each CsvColumn gives the header text and the zero-based column position, from 0 to 14.
        /// Dates are written as yyyy-MM-dd.
        /// </summary>
        private class Record : IRecordVALTARO
        {
            [CsvColumn("Person ID", 0)]
            public string PersonId { get; set; } = string.Empty;

            [CsvColumn("Employee ID", 1)]
            public string EmployeeId { get; set; } = string.Empty;

            [CsvColumn("Identifier", 2)]
            public string Identifier { get; set; } = string.Empty;

            [CsvColumn("Start date", 3, Format = "yyyy-MM-dd")]
            public Date StartDate { get; set; }

            [CsvColumn("End date", 4, Format = "yyyy-MM-dd")]
            public Date EndDate { get; set; }

            [CsvColumn("Time ID", 5)]
            public string TimeId { get; set; } = string.Empty;

            [CsvColumn("Absence reason", 6)]
            public string AbsenceReason { get; set; } = string.Empty;

            [CsvColumn("Amount", 7)]
            public string Amount { get; set; } = string.Empty;

            [CsvColumn("Rate", 8, Format = "F1")]
            public string Rate { get; set; } = string.Empty;

            [CsvColumn("Unit type", 9)]
            public string UnitType { get; set; } = string.Empty;

            [CsvColumn("EMPTY COLUMN", 10)]
            public string EmptyColumn { get; set; } = string.Empty;

            [CsvColumn("Comments", 11)]
            public string Comments { get; set; } = string.Empty;

            [CsvColumn("Cost center", 12)]
            public string CostCenter { get; set; } = string.Empty;

            [CsvColumn("Currency", 13)]
            public string Currency { get; set; } = string.Empty;

            [CsvColumn("Is historical", 14)]
            public string IsHistorical { get; set; } = string.Empty;
        }
    }
}
