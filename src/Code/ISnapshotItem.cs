/*
 * Common shape of exported entries: employee, code, unit amount and type, period, and the
 * exporters that accept it.
 */
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO
{
    public interface ISnapshotItem
    {
        string Pracownik { get; }
        string Code { get; }
        double Units { get; }
        FromTo Period { get; }
        string UnitType { get; }
        ExporterTypeOption AcceptedExporters { get; }
    }
}
