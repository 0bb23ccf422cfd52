/*
 * Vacation balance entry whose unit type is a days-or-hours enum that hides the inherited string.
 */
namespace DorbeNor.Enova.Export.VALTARO.VacationBalances
{
    public interface IVacationBalanceItem : ISnapshotItem
    {
        new DaysHoursOption UnitType { get; }
    }
}
