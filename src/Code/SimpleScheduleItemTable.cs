/*
 * Typed table class for scheduled export call rows, adding no members.
 */
namespace DorbeNor.Enova.Export.VALTARO
{
    public class SimSchItems : ExportVALTAROModule.SimpleScheduleItemTable
    {
    }
}
