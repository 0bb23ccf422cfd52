/*
 * Builds a vacation-balance export: Run emits a header row, one CSV record per snapshot item and a
 * trailer row carrying the record count. The nested collector walks every employee, splits the
 * requested period at year boundaries, asks VacationBalancesCalculator for results in each slice
 * and tags each result with the exporters that may accept it. The snapshot's comparison with the
 * previous run decides which items are written, and ProcessRecord maps each one onto the
 * fifteen-column Record layout.
 */
using DorbeNor.Enova.Export.VALTARO.VacationBalances;
using DorbeNor.Utils.Core.Parsers.Csv;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Types;
using System.Collections;

namespace DorbeNor.Enova.Export.VALTARO.VacationBalances
{
    public class Exporter : ExporterBase
    {
        /// <summary>
        /// Filled on the first PrepareFileName call, so later calls on the same exporter return the
        /// same name and timestamp.
        /// </summary>
        private string fileName;

        public Exporter(ISessionable sessionable, ExporterTypeOption exporter) : base(sessionable,
            Snapshot.New(sessionable, typeof(IVacationBalanceItem), nameof(VacationBalances), exporter))
        {
            Collector = new CollectorImpl(sessionable.Session, exporter);
        }

        public override IEnumerable<object> Run(FromTo period)
        {
            yield return new[] { "H", "SSB", "00000", "00" }; //header of canal valtaro
            int counter = 0;
            // The period is set before the collected items are added and before
            // CompareWithPrevious runs; every collected item is added, whatever exporter flag it
            // carries.
            Snapshot.SetPeriod(period);
            Snapshot.AddRange(Collector.Collect(period));

            // Only items returned by the comparison become records, and counter counts exactly
            // those rows, not the header.
            foreach (IVacationBalanceItem item in Snapshot.CompareWithPrevious())
            {
                yield return ProcessRecord(item);
                counter++;
            }

            // Trailer row; after three records it is "T", "3".
            yield return new[] { "T", counter.ToString() };
        }

        /// <summary>
        /// The person ID is the Pracownik value, the employee ID appends Config.EmployeeSuffix to
        /// it, the dates come from the item's period, and unused columns get empty strings rather
        /// than null.
        /// </summary>
        private Record ProcessRecord(IVacationBalanceItem limit)
        {
            var entity = new Record();
            entity.PersonId = limit.Pracownik;
            entity.EmployeeId = limit.Pracownik + Config.EmployeeSuffix;
            entity.Identifier = "PY";
            entity.StartDate = limit.Period.From;
            entity.EndDate = limit.Period.To;
            entity.TimeId = limit.Code;
            entity.AbsenceReason = string.Empty;
            entity.Amount = string.Empty;
            entity.Rate = string.Empty;
            // Units are copied unchanged in both branches; only the label differs, HOURS for the
            // Hours option and DAYS for any other value.
            if (limit.UnitType == DaysHoursOption.Hours)
            {
                entity.Units = limit.Units;
                entity.UnitType = "HOURS";
            }
            else
            {
                entity.Units = limit.Units;
                entity.UnitType = "DAYS";
            }
            entity.Comments = string.Empty;
            entity.CostCenter = string.Empty;
            entity.Currency = string.Empty;
            entity.IsHistorical = "No";
            return entity;
        }

        public override string PrepareFileName()
        {
            // ??= assigns only while fileName is null, so the yyyyMMddHHmmss timestamp is taken
            // once.
            return fileName ??= $"SSB000001120{CurrentDateTime:yyyyMMddHHmmss}_reserve.csv";
        }

        private class CollectorImpl : CollectorBase
        {
            public CollectorImpl(Session session, ExporterTypeOption expectedSupport) : base(session, expectedSupport)
            {
            }

            public override IEnumerable<ISnapshotItem> Collect(FromTo period)
            {
                var data = new List<IVacationBalanceItem>();
                var employees = KadryModule.GetInstance(Session).Pracownicy.WgKodu;
                foreach (Pracownik pracownik in employees)
                {
                    // Splitting at year boundaries means a span that crosses a year end is
                    // calculated as two slices, and each slice can yield results.
                    foreach (FromTo p in period.ToPeriods().BreakByYear())
                    {
                        foreach (VacationBalancesCalculator.Result result in VacationBalancesCalculator.Calculate(pracownik, p))
                        {
                            // The flag depends on both the slice p and the result's own period;
                            // the result is added whatever flag it gets.
                            result.AcceptedExporters = CalculateExporterFlag(pracownik, ExpectedSupport, p, result.Period);

                            data.Add(result);
                        }
                    }
                }

                return data;
            }

            /// <summary>
            /// Returns VacationBalances only when the caller expects that exporter,
            /// CheckAdditionalCondition passes, the Etat at the result period's end is marked
            /// PracownikZwolniony, and the slice ends on or after that Etat's period end; every
            /// other case returns None. Example: Etat ending on the 30th, a slice ending on the
            /// 31st gives VacationBalances, and a slice ending on the 29th gives None.
            /// </summary>
            private ExporterTypeOption CalculateExporterFlag(Pracownik pracownik, ExporterTypeOption expected, FromTo period, FromTo resultPeriod)
            {
                if (!expected.HasFlag(ExporterTypeOption.VacationBalances))
                {
                    return ExporterTypeOption.None;
                }

                if (!CheckAdditionalCondition(pracownik, nameof(VacationBalances)))
                {
                    return ExporterTypeOption.None;
                }

                if (expected.HasFlag(ExporterTypeOption.VacationBalances) && pracownik[resultPeriod.To].Etat.PracownikZwolniony)
                {
                    if (period.To >= pracownik[resultPeriod.To].Etat.Okres.To)
                    {
                        return ExporterTypeOption.VacationBalances;
                    }
                }

                return ExporterTypeOption.None;
            }
        }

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

            /// <summary>
            /// Format 0.00 writes two decimals, so 7.5 units are written as 7.50.
            /// </summary>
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
