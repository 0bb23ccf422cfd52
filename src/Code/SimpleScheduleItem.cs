/*
 * Row for one scheduled export call. GetListExporterType supplies the exporter types offered for
 * selection: every ExporterTypeOption value except None.
 */
using System;
using System.Data;
using System.Linq;
using Soneta.Business;
using Soneta.Business.UI;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO
{
    [Caption("Wywołanie eksportu")]
    public class SimpleScheduleItem : ExportVALTAROModule.SimpleScheduleItemRow
    {
        [AttributeInheritance]
        public override ExporterTypeOption ExporterType { get => base.ExporterType; set => base.ExporterType = value; }
        public object GetListExporterType()
        {
            return Enum.GetValues(typeof(ExporterTypeOption)).Cast<object>().Where(x => (ExporterTypeOption)x != ExporterTypeOption.None).ToArray();
        }
    }
}
