/*
 * Base for report parameters bound to a Context; RetrieveHeaders renders the subclass's captioned
 * properties as header lines.
 */
using Soneta.Business;

namespace DorbeNor.Enova.Export.VALTARO.Reports.Base;

public class BaseParameters : ContextBase
{
    public BaseParameters(Context context) : base(context)
    {
    }

    public virtual string[] RetrieveHeaders()
    {
        return AttributesHelper.RetrieveHeaderCaptions(this);
    }
}
