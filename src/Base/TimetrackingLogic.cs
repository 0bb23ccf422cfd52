/*
 * Gives report logic lazily created access to the time tracking module and the VALTARO export
 * module of the session passed to the base constructor. Each module is fetched through its
 * GetInstance call on the first read of its property and kept in a private field.
 */
using dorbenor.timetracking.Model;
using DorbeNor.Enova.Export.VALTARO;
using DorbeNor.Enova.Export.VALTARO.Reports.Base;
using Soneta.Business;

namespace dorbenor.reports.timetracking.Base
{
    public abstract class TimetrackingLogic : BaseLogic
    {
        private TimeTrackingModule timeTrackingModule;
        private ExportVALTAROModule exportVALTAROModule;

        public TimetrackingLogic(Session session) : base(session)
        {
        }

        public TimeTrackingModule TimeTrackingModule
        {
            get
            {
                // Later reads reuse the stored instance rather than calling GetInstance again.
                if (timeTrackingModule == null)
                {
                    timeTrackingModule = TimeTrackingModule.GetInstance(Session);
                }

                return timeTrackingModule;
            }
            private set { timeTrackingModule = value; }
        }


        public ExportVALTAROModule ExportVALTAROModule
        {
            get
            {
                if (exportVALTAROModule == null)
                {
                    exportVALTAROModule = ExportVALTAROModule.GetInstance(Session);
                }
                return exportVALTAROModule;
            }
            private set { exportVALTAROModule = value; }
        }
    }
}
