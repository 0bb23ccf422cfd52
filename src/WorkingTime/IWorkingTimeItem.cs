/*
 * Groups working-time items under ISnapshotItem without adding members.
 */
namespace DorbeNor.Enova.Export.VALTARO.WorkingTime
{
    public interface IWorkingTimeItem : ISnapshotItem
    {
    }
}
