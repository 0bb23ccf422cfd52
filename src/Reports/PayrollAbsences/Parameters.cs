/*
 * Parameters of the payroll absences report: a single Period, built by FromTo.Year from the
 * current date by default and limited to the earliest allowed year. Its HeaderCaption attribute
 * makes it appear in RetrieveHeaders output as "Okres / Period: value".
 */
using DorbeNor.Enova.Export.VALTARO.Reports.Attributes;
using DorbeNor.Enova.Export.VALTARO.Reports.Base;
using Soneta.Business;
using Soneta.Tools;
using Soneta.Types;
using System;

namespace DorbeNor.Enova.Export.VALTARO.Reports.PayrollAbsences;

public class Parameters : BaseParameters
{
    private FromTo period = FromTo.Year(Date.Now);

    [Priority(1), Required, HeaderCaption("Okres", "Period", 1, '/'), Caption("Okres / Period")]
    public FromTo Period
    {
        get { return period; }
        set
        {
            var fromTo = value;
            // A range that starts before VALTAROConsts.EarliestYearPossible is replaced entirely
            // by that year's range, so the requested end is discarded too.
            if (fromTo.From.Year < VALTAROConsts.EarliestYearPossible)
            {
                fromTo = FromTo.Year(VALTAROConsts.EarliestYearPossible);
            }

            period = fromTo;
            // Raised after the new value is stored, so listeners read the adjusted period.
            OnChanged(EventArgs.Empty);
        }
    }
    public Parameters(Context context) : base(context)
    {
    }
}
