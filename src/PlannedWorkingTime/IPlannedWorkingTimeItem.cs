/*
 * Planned working time entry, adding a tag to the snapshot fields.
 */
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO.PlannedWorkingTime
{
    public interface IPlannedWorkingTimeItem : ISnapshotItem
    {
        string Tag { get; }
    }
}
