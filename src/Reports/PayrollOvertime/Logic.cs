/*
 * Builds an Excel overtime report with one worksheet per calendar month, from the change in
 * working-time snapshot items between two snapshots. Execute picks the latest snapshot in the
 * requested period and the snapshot just before that period. It compares them month by month and
 * sums the changed units per worker for fixed groups of codes. It then turns those sums into
 * report rows, with one row per worker, or one per history record when the worker's employment
 * terms change within the month. Workers who have values in some months can be given zero rows in
 * the other months. Each month's rows are then written under a two-line header.
 */
using ClosedXML.Excel;
using DorbeNor.Enova.Export.VALTARO.Reports.Base;
using DorbeNor.Enova.Export.VALTARO.Reports.Helpers;
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Ksiega;
using Soneta.Types;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using dorbenor.timetracking.Helper;
namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollOvertime
{
    public class Logic
    {
        /// <summary>
        /// Module handles are taken from the session given to the constructor, so every query in
        /// this class runs against that session.
        /// </summary>
        private readonly ExportVALTAROModule ExportVALTAROModule;
        private readonly KadryModule KadryModule;
        private readonly WorkerParameters _parameters;

        public Logic(WorkerParameters parameters, Session session)
        {
            ExportVALTAROModule = ExportVALTAROModule.GetInstance(session);
            KadryModule = KadryModule.GetInstance(session);
            _parameters = parameters;
        }

        public void Execute(XLWorkbook workbook)
        {
           
            // Only snapshots whose Name equals the working-time constant take part; any other
            // snapshots in the module are ignored.
            RowCondition condition = new FieldCondition.Equal("Name", VALTAROConsts.WorkingTimeName);
            var workTimeSnapshots = ExportVALTAROModule.Snapshots.WgDateTime[condition].ToList();

            // periodSnapshot is the newest snapshot dated inside the period, and
            // startPeriodSnapshot is the one immediately before the oldest snapshot in the period
            // (see RetrieveRequiredSnapshots).
            var (periodSnapshot, startPeriodSnapshot) = RetrieveRequiredSnapshots(workTimeSnapshots, _parameters.Period);
            if (periodSnapshot == null)
            {
                // With no snapshot dated in the period, the workbook is left without any sheets
                // added.
                return;
            }
            var kody = new string[] { "1704", "1702", "1705", "1721", "1722", "1723", "1725", "1727", "1728", "1706", "1707", "1737", "1737", "1738" };
            // The report range runs from the earliest month to the latest month covered by items
            // with these codes in the latest snapshot, so it can reach outside the requested
            // period.
            var (startPeriod, endPeriod) = FindMinMaxMonth(periodSnapshot, kody);
            var workers = new List<Pracownik>();
            // Walks every date from the first day of the start month to the last day of the end
            // month and keeps distinct year/month pairs, so each calendar month appears once, in
            // date order. The sequence is lazy and is evaluated by the foreach below.
            var yearMonths = new FromTo(startPeriod.FirstDay, endPeriod.LastDay)
                                .Select(x =>
                                {
                                    return new { x.Month, x.Year };
                                })
                                .Distinct()
                                .Select(x =>
                                {
                                    return new YearMonth(x.Year, x.Month);
                                });

            var yearMonthsAndReportRows = new Dictionary<YearMonth, List<ReportRow>>();
            foreach (var month in yearMonths)
            {
                // The difference set is rebuilt for each month and holds only changed items whose
                // period touches that month.
                var differenceSnapshotItems = CalculateDifferenceHashSet(periodSnapshot, startPeriodSnapshot, new FromTo(month.FirstDay, month.LastDay), kody);
                var monthFromTo = month.ToFromTo();
                foreach (var worker in differenceSnapshotItems.Where(x => monthFromTo.IsIntersected(x.Period)).GroupBy(x => x.Pracownik))
                {
                    var pracownikKod = worker.ToHashSet().FirstOrDefault()?.Pracownik;
                    // Items are grouped by worker code, and codes that match no worker record are
                    // skipped.
                    var pracownik = KadryModule.Pracownicy.WgKodu[pracownikKod];
                    if (pracownik is null) continue;
                    // employmentInMonth is the month clipped to the employment period valid on the
                    // month's first day. periodNorm spans from the start of the employment valid
                    // at month start to the end of the employment valid at month end, clipped to
                    // the month.
                    var employmentInMonth = CalculateNorm(month, pracownik[monthFromTo.From].Etat.Okres);
                    var periodNorm = CalculateNorm(month, new FromTo(pracownik[monthFromTo.From].Etat.Okres.From, pracownik[monthFromTo.To].Etat.Okres.To));

                    double NumberOfHoursOverPartTimeLimit = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1704");
                    double OvertimeHoursToBePaid50Percent = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1702");
                    double HoursOverPartTimeLimitToBePaid50Percent = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1705");
                    double OvertimeHoursToBePaid100Percent = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1721", "1722", "1723", "1725", "1727", "1728");
                    double HoursOverPartTimeLimitToBePaid100Percent = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1706");
                    // Night hours use the overload with okresowy set to true. An item counts only
                    // in the month that contains its period end, not in every month it overlaps.
                    double NumberOfNightHours = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, true, "1707");
                    double AdditionalHoursIntern = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1737");
                    double UnderHoursIntern = CalculateDifference(differenceSnapshotItems, pracownik, periodNorm, "1738");

                    // Any nonzero total, negative included, makes the worker eligible for rows
                    // this month.
                    var isNonZero = new[] { NumberOfHoursOverPartTimeLimit, OvertimeHoursToBePaid50Percent, HoursOverPartTimeLimitToBePaid50Percent, OvertimeHoursToBePaid100Percent, HoursOverPartTimeLimitToBePaid100Percent, NumberOfNightHours, AdditionalHoursIntern, UnderHoursIntern }.Any(x => x != 0);

                    if (isNonZero)
                    {
                        var kalkulator = new KalkulatorPracy(pracownik);
                        kalkulator.LoadOkres(employmentInMonth);
                        var reportRowsForMonth = new List<ReportRow>();
                        // History records whose validity overlaps the month. The first and last of
                        // them are compared below to decide whether the month must be split.
                        var pracHistorias = pracownik.Historia.Where(w => w.Aktualnosc.From <= month.LastDay && w.Aktualnosc.To >= month.FirstDay);
                        var firstPracHistory = pracHistorias.FirstOrDefault();
                        var lastPracHistory = pracHistorias.LastOrDefault();
                        // The month is split when it has more than one history record and the FTE,
                        // the calendar, or the grade feature differs. The grade is compared as of
                        // the month's first day against its last day.
                        if (firstPracHistory.ID != lastPracHistory.ID &&
                            (lastPracHistory.Etat.Wymiar.Value != firstPracHistory.Etat.Wymiar.Value ||
                             lastPracHistory.Etat.Kalendarz.ID != firstPracHistory.Etat.Kalendarz.ID ||
                             lastPracHistory.Pracownik.Features.GetHistory(VALTAROConsts.GradeCodeFeatureName)[monthFromTo.From] != firstPracHistory.Pracownik.Features.GetHistory(VALTAROConsts.GradeCodeFeatureName)[monthFromTo.To]))
                        {
                            var currentPracHistory = pracownik[month.FirstDay];
                            foreach (var w in pracHistorias)
                            {
                                currentPracHistory = w;
                                // Each row covers only the part of the month in which that history
                                // record is valid. Its hour totals are recomputed over that
                                // sub-range instead of reusing the monthly totals.
                                var historyFromTo = w.Aktualnosc.Intersection(monthFromTo);
                                var row = new ReportRow();
                                // The calculator was loaded with employmentInMonth, and the norm
                                // is read for the sub-range only.
                                var norma = kalkulator.Plan.Norma(historyFromTo).Czas;

                                row.ID = pracownik.Kod;
                                row.FirstName = pracownik.Imie;
                                row.Surname = pracownik.Nazwisko;
                                row.FTE = currentPracHistory.Etat.Wymiar.ToString();
                                row.StartDate = historyFromTo.From.ToDateFormat();
                                row.EndDate = historyFromTo.To.ToDateFormat();
                                // CC is read as of today's date, whatever the reported month.
                                row.CC = pracownik.Features.GetHistory(VALTAROConsts.CCFeatureName)[Date.Today].ToString();
                                // Grade is read as of the start of this history record's slice of
                                // the month.
                                row.Grade = w.Pracownik.Features.GetHistory(VALTAROConsts.GradeCodeFeatureName)[historyFromTo.From].ToString();
                                row.LineManager = KierownikHelper.GetKierownik(pracownik)?.NazwiskoImię ?? "";
                                row.WorkingTimeNorm = norma.ToString();
                                row.WorkingTimeSystem = currentPracHistory.Etat.Kalendarz.Features.GetString("Nazwa EN");
                                row.NumberOfHoursOverPartTimeLimit = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1704");
                                row.OvertimeHoursToBePaid50Percent = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1702");
                                row.HoursOverPartTimeLimitToBePaid50Percent = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1705");
                                row.OvertimeHoursToBePaid100Percent = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1721", "1722", "1723", "1725", "1727", "1728");
                                row.HoursOverPartTimeLimitToBePaid100Percent = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1706");
                                row.NumberOfNightHours = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, true, "1707");
                                row.AdditionalHoursIntern = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1737");
                                row.UnderHoursIntern = CalculateDifference(differenceSnapshotItems, pracownik, historyFromTo, "1738");
                                if (row.WorkingTimeSystem == "Intern")
                                {
                                    // Intern total = norm + additional − under. For example, a
                                    // norm of 80 h, 3 additional and 2 under gives 81.
                                    row.SumOfWorkingHoursIntern = (norma.TotalHours + row.AdditionalHoursIntern - row.UnderHoursIntern).RoundToTwoDecimalPlaces();
                                }
                                reportRowsForMonth.Add(row);
                            }
                            // In the split branch, all rows are kept and the worker is recorded
                            // without the all-zero check used in the single-row branch.
                            workers.Add(pracownik);
                        }
                        else
                        {
                            var currentPracHistory = pracownik[month.FirstDay];
                            var row = new ReportRow();
                            // In the single-row case, the norm covers the whole employed part of
                            // the month, and the monthly totals computed above are reused.
                            var norma = kalkulator.Plan.Norma(employmentInMonth).Czas;
                            row.ID = pracownik.Kod;
                            row.FirstName = pracownik.Imie;
                            row.Surname = pracownik.Nazwisko;
                            row.FTE = currentPracHistory.Etat.Wymiar.ToString();
                            row.StartDate = employmentInMonth.From.ToDateFormat();
                            row.EndDate = employmentInMonth.To.ToDateFormat();
                            row.CC = pracownik.Features.GetHistory(VALTAROConsts.CCFeatureName)[Date.Today].ToString();
                            row.Grade = pracownik.Features.GetHistory(VALTAROConsts.GradeCodeFeatureName)[month.LastDay].ToString();
                            row.LineManager = KierownikHelper.GetKierownik(pracownik)?.NazwiskoImię ?? "";
                            row.WorkingTimeNorm = norma.ToString();
                            row.WorkingTimeSystem = currentPracHistory.Etat.Kalendarz.Features.GetString("Nazwa EN");

                            row.NumberOfHoursOverPartTimeLimit = NumberOfHoursOverPartTimeLimit;
                            row.OvertimeHoursToBePaid50Percent = OvertimeHoursToBePaid50Percent;
                            row.HoursOverPartTimeLimitToBePaid50Percent = HoursOverPartTimeLimitToBePaid50Percent;
                            row.OvertimeHoursToBePaid100Percent = OvertimeHoursToBePaid100Percent;
                            row.HoursOverPartTimeLimitToBePaid100Percent = HoursOverPartTimeLimitToBePaid100Percent;
                            row.NumberOfNightHours = NumberOfNightHours;
                            row.AdditionalHoursIntern = AdditionalHoursIntern;
                            row.UnderHoursIntern = UnderHoursIntern;
                            if (row.WorkingTimeSystem == "Intern")
                            {
                                // Math.Abs here means a negative UnderHoursIntern still reduces
                                // the sum. For example, a norm of 160, 4 additional and −8 under
                                // gives 160 + 4 − 8 = 156.
                                row.SumOfWorkingHoursIntern = (kalkulator.Plan.Norma(employmentInMonth).Czas.TotalHours + row.AdditionalHoursIntern - Math.Abs(row.UnderHoursIntern)).RoundToTwoDecimalPlaces();
                            }
                            // A row whose values ReportRow reports as all zero is dropped, and the
                            // worker is then not recorded for zero-filling either.
                            if (!row.OnlyZeroValues())
                            {
                                reportRowsForMonth.Add(row);
                                workers.Add(pracownik);
                            }
                        }

                        // Months only enter the dictionary when they get at least one row, so
                        // months with no rows get no worksheet, even after zero-filling.
                        if (reportRowsForMonth.Count > 0)
                        {
                            if (!yearMonthsAndReportRows.ContainsKey(month))
                            {
                                yearMonthsAndReportRows.Add(month, new List<ReportRow>());
                            }
                            yearMonthsAndReportRows[month].AddRange(reportRowsForMonth);
                        }
                    }
                }
            }

            // When TylkozNadgodzinami is false, every recorded worker gets a row in every month
            // that already has a sheet.
            if (!_parameters.TylkozNadgodzinami)
            {
                FillMonthsWithEmptyWorkers(workers, yearMonthsAndReportRows);
            }

            foreach (var workSheetDataMonth in yearMonthsAndReportRows)
            {
                
                // The sheet name is the month's FromTo text with "/" replaced by ".", because
                // Excel does not allow "/" in worksheet names.
                var worksheet = workbook.Worksheets.Add(workSheetDataMonth.Key.ToFromTo().ToString().Replace("/", "."));
                GenerateHeaders(worksheet);
                GenerateData(worksheet, workSheetDataMonth.Value);
                worksheet.Columns().AdjustToContents();
            }
        }

        /// <summary>
        /// For each recorded worker and each month already in the map, a row with only descriptive
        /// data and the norm is added when the month has no row with that worker's code. The hour
        /// fields keep their defaults. A worker listed several times gets only one row per month,
        /// because the ID check finds the row added on the first pass. The map's lists are changed
        /// in place.
        /// </summary>
        private void FillMonthsWithEmptyWorkers(List<Pracownik> workersWithValues, Dictionary<YearMonth, List<ReportRow>> yearMonthToReportRowListMap)
        {
            foreach (var worker in workersWithValues)
            {
                foreach (var monthToReportRowList in yearMonthToReportRowListMap)
                {
                    if (yearMonthToReportRowListMap[monthToReportRowList.Key].ToList().Any(x => x.ID == worker.Kod) == false)
                    {
                        var month = monthToReportRowList.Key;
                        var monthFromTo = month.ToFromTo();
                        // Employment is taken as of the month's first day, while FTE, grade and
                        // calendar are read as of its last day.
                        var employmentPeriod = worker[monthFromTo.From].Etat.Okres;
                        var employmentInMonth = CalculateNorm(month, employmentPeriod);
                        var kalkulator = new KalkulatorPracy(worker);
                        kalkulator.LoadOkres(employmentInMonth);
                        var row = new ReportRow
                        {
                            ID = worker.Kod,
                            FirstName = worker.Imie,
                            Surname = worker.Nazwisko,
                            FTE = worker[month.LastDay].Etat.Wymiar.ToString(),
                            StartDate = employmentInMonth.From.ToDateFormat(),
                            EndDate = employmentInMonth.To.ToDateFormat(),
                            CC = worker.Features.GetHistory(VALTAROConsts.CCFeatureName)[Date.Today].ToString(),
                            Grade = worker.Features.GetHistory(VALTAROConsts.GradeCodeFeatureName)[month.LastDay].ToString(),
                            LineManager = KierownikHelper.GetKierownik(worker)?.NazwiskoImię ?? "",
                            WorkingTimeNorm = kalkulator.Plan.Norma(employmentInMonth).Czas.ToString(),
                            WorkingTimeSystem = worker[month.LastDay].Etat.Kalendarz.Features.GetString("Nazwa EN")
                        };

                        if (row.WorkingTimeSystem == "Intern")
                        {
                            // With no additional or under hours, the intern sum is just the norm,
                            // rounded to two places.
                            row.SumOfWorkingHoursIntern = (kalkulator.Plan.Norma(employmentInMonth).Czas.TotalHours).RoundToTwoDecimalPlaces();
                        }
                        yearMonthToReportRowListMap[month].Add(row);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a date range rather than a norm. Each end of the month is replaced by the
        /// matching end of the employment period only when that end falls in the same year and
        /// month. For example, employment starting on the 10th and ending in a later month gives
        /// the 10th to the month's last day. An employment end in an earlier month leaves the
        /// month's last day, because only month and year are compared.
        /// </summary>
        public FromTo CalculateNorm(YearMonth month, FromTo employmentPeriod)
        {
            var from = month.FirstDay;
            if (employmentPeriod.From.Month == month.Month && employmentPeriod.From.Year == month.Year)
            {
                from = employmentPeriod.From;
            }
            else
            {
                from = new Date(month.FirstDay);
            }

            var to = employmentPeriod.To.Month == month.Month && employmentPeriod.To.Year == month.Year
                ? employmentPeriod.To
                : new Date(month.LastDay);
            return new FromTo(from, to);
        }

        /// <summary>
        /// Sums Units of the items that overlap the range, belong to the worker's code and have one
        /// of the codes, then rounds to two decimals. An empty match gives 0.
        /// </summary>
        private double CalculateDifference(HashSet<ISnapshotItem> snapshotsItems, Pracownik worker, FromTo fromTo, params string[] codes)
        {
            
            return (snapshotsItems
                .Where(x => x.Period.IsIntersected(fromTo) && x.Pracownik == worker.Kod && codes.Contains(x.Code))
                .Sum(x => x.Units))
                .RoundToTwoDecimalPlaces();
        }
        /// <summary>
        /// Compares the latest snapshot with the earlier one and keeps only changed items that
        /// touch the range and carry one of the codes. The result is a set, so it can be filtered
        /// repeatedly per worker and per code group.
        /// </summary>
        private HashSet<ISnapshotItem> CalculateDifferenceHashSet(Snapshot latestSnapshot, Snapshot snapshotOutsideOfPeriod, FromTo fromTo, params string[] codes)
        {
           
            return latestSnapshot.CompareWithAny(snapshotOutsideOfPeriod)
                .Where(x => x.Period.IsIntersected(fromTo) && codes.Contains(x.Code))
                .ToHashSet();
        }

        /// <summary>
        /// When okresowy is true, an item is counted only if its period end lies inside the range,
        /// so an item spanning two months counts in the later one only. Otherwise this matches the
        /// overlap-based overload.
        /// </summary>
        private double CalculateDifference(HashSet<ISnapshotItem> snapshotsItems, Pracownik worker, FromTo fromTo, bool okresowy, params string[] codes)
        {
            if (okresowy)
            {
                return (snapshotsItems
                .Where(x => (fromTo.Contains(x.Period.To) && x.Pracownik == worker.Kod && codes.Contains(x.Code)))
                .Sum(x => x.Units))
                .RoundToTwoDecimalPlaces();
            }
            return (snapshotsItems
               .Where(x => x.Period.IsIntersected(fromTo) && x.Pracownik == worker.Kod && codes.Contains(x.Code))
               .Sum(x => x.Units))
               .RoundToTwoDecimalPlaces();
        }

        private void GenerateData(IXLWorksheet worksheet, List<ReportRow> recordsInMonth)
        {
            // Data starts at row 3 because GenerateHeaders fills rows 1 and 2.
            int row = 3;
            // Column order must match the header order in GenerateHeaders. Each object array
            // becomes one worksheet row.
            var data = recordsInMonth.Select(x => new object[] { x.ID, x.Surname, x.FirstName, x.LineManager, x.CC, x.WorkingTimeSystem, x.Grade, x.FTE, x.WorkingTimeNorm, x.NumberOfHoursOverPartTimeLimit, x.OvertimeHoursToBePaid50Percent, x.HoursOverPartTimeLimitToBePaid50Percent, x.OvertimeHoursToBePaid100Percent, x.HoursOverPartTimeLimitToBePaid100Percent, x.NumberOfNightHours, x.AdditionalHoursIntern, x.UnderHoursIntern, x.SumOfWorkingHoursIntern, x.StartDate, x.EndDate });
            worksheet.Cell(row, 1).InsertData(data);
        }

        private void GenerateHeaders(IXLWorksheet worksheet)
        {
            // Two header rows: Polish labels in row 1 and English labels in row 2, with 20 columns
            // in the same order as GenerateData.
            var data = new string[,] {
                    {"Kod", "Nazwisko", "Imię", "Bezpośredni przełożony", "CC", "System czasu pracy", "Grade", "Wymiar etatu", "Norma czasu pracy w danym miesiącu", "Ilość godzin ponadwymiarowych dla niepełnoetatowca", "Nadgodziny płatne z dodatkiem 50%", "Nadgodziny ponadwymiarowe płatne z dodatkiem 50%", "Nadgodziny płatne z dodatkiem 100%", "Nadgodziny ponadwymiarowe płatne z dodatkiem 100%", "Ilość godzin przepracowanych w porze nocnej", "Godziny ponadwym.Interns", "Niedogodziny Interns", "Suma godzin przepracowanych - Stażysta", "Data Od", "Data Do"},
                    {"Code", "Surname", "First name", "Line manager", "CC", "Working time system", "Grade", "FTE", "Working time norm", "Number of hours over part-time limit", "Overtime hours to be paid with 50% allowance", "Hours over part time limit to be paid with 50% allowance", "Overtime hours to be paid with 100% allowance", "Hours over part time limit to be paid with 100% allowance", "No of night hours", "Additional hours Interns", "Under hours\u00A0Interns", "Sum of working hours - Intern", "Start date", "End date" }
                            };
            for (long row = 0; row < data.GetLongLength(0); row++)
            {
                for (long col = 0; col < data.GetLongLength(1); col++)
                {
                    var cell = worksheet.Cell((int)row + 1, (int)col + 1);

                    cell.Value = data[row, col];
                    // Every header cell gets a thin border on all four sides.
                    cell.Style.Border.OutsideBorder = XLBorderStyleValues.Thin;
                }
            }
        }

        private (Snapshot, Snapshot) RetrieveRequiredSnapshots(IEnumerable<Snapshot> snapshots, FromTo period)
        {
            // Snapshots dated inside the period, newest first. FirstOrDefault is the newest and
            // LastOrDefault the oldest.
            var periodSnapshots = snapshots.Where(x => period.Contains(new Date(x.DateTime))).ToList().OrderByDescending(x => x.DateTime);
            var periodSnapshot = periodSnapshots.FirstOrDefault(); //finalSnapshotForMonth
            var firstPeriodSnapshot = periodSnapshots.LastOrDefault();
            if (periodSnapshot is null)
            {
                return (null, null);
            }
            // The baseline is the snapshot just before the oldest in-period snapshot in date order
            // over all given snapshots. For example, with snapshots on the 5th of one month and
            // the 3rd and 20th of the next, and the period set to that next month, the result is
            // the 20th paired with the 5th. If the oldest in-period snapshot is first overall,
            // index −1 yields null.
            var allOrderedSnapshot = snapshots.OrderBy(x => x.DateTime).ToList();
            var firstPeriodSnapshotIndex = allOrderedSnapshot.IndexOf(firstPeriodSnapshot);
            var startPeriodSnapshot = allOrderedSnapshot.ElementAtOrDefault(firstPeriodSnapshotIndex - 1);
            return (periodSnapshot, startPeriodSnapshot);
        }

        private (YearMonth, YearMonth) FindMinMaxMonth(Snapshot snapshot, string[] kody)
        {
            // Items of the given snapshot restricted to the report codes. The earliest From and
            // latest To give the month span. With no such items, the span falls back to the
            // snapshot's own period.
            var workerSnapshotItems = ExportVALTAROModule.SnapshotItems.WgSnapshot[snapshot][new FieldCondition.In("Code", kody)];
            var start = workerSnapshotItems.Select(x => x.Period.From).DefaultIfEmpty(snapshot.Period.From).Min();
            var end = workerSnapshotItems.Select(x => x.Period.To).DefaultIfEmpty(snapshot.Period.To).Max();

            var startMonth = new YearMonth(start);
            var endMonth = new YearMonth(end);
            return (startMonth, endMonth);
        }

        /// <summary>
        /// Pairs an item from an earlier snapshot with its counterpart from a later one. Either
        /// side may be null.
        /// </summary>
        private class SnapshotItemPair
        {
            public SnapshotItem PreviousSnapshotItem { get; set; }
            public SnapshotItem CurrentSnapshotItem { get; set; }

            /// <summary>
            /// The change in units, counting a missing item as zero. For example, a previous value
            /// of 3 and a current value of 5 give 2, and only a current value of 4 gives 4.
            /// </summary>
            public double Balance()
            {
                double previousUnits = PreviousSnapshotItem?.Units ?? 0;
                double currentUnits = CurrentSnapshotItem?.Units ?? 0;

                return currentUnits - previousUnits;
            }
        }
    }
}
