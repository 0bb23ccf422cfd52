/*
 * Adds a single-row toolbar action that runs the selected SimpleScheduleItem immediately through
 * Scheduler.RunItem. The Runner's Store comes from an ExporterEnovaConfig built from that item.
 */
using System;
using Newtonsoft.Json;
using Soneta.Business;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.TestRunScheduleItemWorker), typeof(DorbeNor.Enova.Export.VALTARO.SimpleScheduleItem))]

namespace DorbeNor.Enova.Export.VALTARO
{
    public class TestRunScheduleItemWorker
    {
        [Action("Test - Run",
            Target = ActionTarget.ToolbarWithText,
            Mode = ActionMode.SingleRow)]
        public object Action()
        {
            Runner runner = new Runner();
            SimpleScheduleItem item = this.Item;
            ExporterEnovaConfig exporterEnovaConfig = new ExporterEnovaConfig(item);
            // The store is assigned before RunItem so the run uses the data store taken from this
            // item's configuration.
            runner.Store = exporterEnovaConfig.GetDataStore();
            Scheduler.RunItem(runner, item); 

            // Returning null shows no follow-up form or message.
            return null;
        }

        [Context]
        public SimpleScheduleItem Item { get; set; }
    }
}
