/*
 * Absence snapshot entry, adding a reason code and condition text.
 */
using Soneta.Types;
namespace DorbeNor.Enova.Export.VALTARO.Absences
{
    public interface IAbsenceItem : ISnapshotItem
    {
        string ReasonCode { get; }
        string Condition { get; }
    }
}
