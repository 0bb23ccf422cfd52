/*
 * Abstract base for report logic: stores the Session, starts with an empty Rows list, and exposes
 * the Kalend, Kadry and Workflow modules of that session. Each module is resolved from the session
 * on first read and cached in its field, so later reads reuse the same instance. Subclasses
 * implement Execute to produce the report rows.
 */
using Soneta.Business;
using Soneta.Kadry;
using Soneta.Kalend;
using Soneta.Workflow;
using System.Collections.Generic;

namespace DorbeNor.Enova.Export.VALTARO.Reports.Base;

public abstract class BaseLogic
{
    public Session Session { get; }

    /// <summary>
    /// Created empty in the constructor; subclasses fill it during Execute.
    /// </summary>
    public List<IReportRow> Rows { get; private set; }

    /// <summary>
    /// Null until KalendModule is first read; the getter then fills it.
    /// </summary>
    private KalendModule kalendModule;
    public KalendModule KalendModule
    {
        get
        {
            if (kalendModule == null)
            {
                kalendModule = KalendModule.GetInstance(Session);
            }

            return kalendModule;
        }
        private set
        {
            kalendModule = value;
        }
    }

    private KadryModule kadryModule;
    public KadryModule KadryModule
    {
        get
        {
            if (kadryModule == null)
            {
                kadryModule = KadryModule.GetInstance(Session);
            }

            return kadryModule;
        }
        private set
        {
            kadryModule = value;
        }
    }
    
    private WorkflowModule workflowModule;
    public WorkflowModule WorkflowModule
    {
        get
        {
            if (workflowModule == null)
            {
                workflowModule = WorkflowModule.GetInstance(Session);
            }

            return workflowModule;
        }
        private set
        {
            workflowModule = value;
        }
    }
    
    public BaseLogic(Session session)
    {
        Session = session;
        Rows = new List<IReportRow>();
    }

    /// <summary>
    /// Returns the rows of the report; the shape of each row is defined by the concrete IReportRow
    /// type.
    /// </summary>
    public abstract List<IReportRow> Execute();
}
