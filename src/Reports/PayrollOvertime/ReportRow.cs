/*
 * One line of the overtime payroll report: the employee's identifying and contract details as
 * text, the hour counts as numbers, and the start and end dates as text. OnlyZeroValues reports
 * whether all eight hour measures it checks are exactly zero; SumOfWorkingHoursIntern is not among
 * them.
 */
namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollOvertime;

public class ReportRow : Base.IReportRow
{
    public string ID { get; set; }
    public string Surname { get; set; }
    public string FirstName { get; set; }
    public string LineManager { get; set; }
    public string CC { get; set; }
    public string WorkingTimeSystem { get; set; }
    public string Grade { get; set; }
    public string FTE { get; set; }
    public string WorkingTimeNorm { get; set; }
    public double NumberOfHoursOverPartTimeLimit { get; set; }
    public double OvertimeHoursToBePaid50Percent { get; set; }
    public double HoursOverPartTimeLimitToBePaid50Percent { get; set; }
    public double OvertimeHoursToBePaid100Percent  { get; set; }
    public double HoursOverPartTimeLimitToBePaid100Percent  { get; set; }
    public double NumberOfNightHours  { get; set; }
    public double AdditionalHoursIntern  { get; set; }
    public double UnderHoursIntern { get; set; }
    public double SumOfWorkingHoursIntern { get; set; }
    public string StartDate { get; set; }
    public string EndDate { get; set; }
    /// <summary>
    /// Uses exact comparison with 0, so any tiny non-zero value counts as data; the text fields and
    /// SumOfWorkingHoursIntern are not checked.
    /// </summary>
    public bool OnlyZeroValues()
    {
        return new[] { NumberOfHoursOverPartTimeLimit, OvertimeHoursToBePaid50Percent,
            HoursOverPartTimeLimitToBePaid50Percent, OvertimeHoursToBePaid100Percent,
            HoursOverPartTimeLimitToBePaid100Percent, NumberOfNightHours,
            AdditionalHoursIntern, UnderHoursIntern }.All(x => x == 0);
    }
}
