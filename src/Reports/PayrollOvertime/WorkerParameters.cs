/*
 * Parameters of the overtime worker: a Period defaulting to a single-day range on today, and a
 * TylkozNadgodzinami flag defaulting to false.
 */
using DorbeNor.Enova.Export.VALTARO.Reports.Helpers;
using Soneta.Business;
using Soneta.Types;

namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollOvertime;

public class WorkerParameters : ContextBase
{
    public FromTo Period { get; set; } = Date.Today.ToFromTo();

    public WorkerParameters(Context context) : base(context)
    {
    }

    public bool TylkozNadgodzinami { get; set; } = false;
}
