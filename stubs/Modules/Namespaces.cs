// Stand-in of enova365 for running the add-on outside the host: modules and namespaces that only
// the add-on's generated code names. They hold nothing the add-on calls.
using Soneta.Business;

namespace Soneta.Workflow
{
    public class WorkflowModule : PlainModule<WorkflowModule>
    {
    }
}

namespace Soneta.Kasa
{
    public class KasaModule : PlainModule<KasaModule>
    {
    }
}

namespace Soneta.Towary
{
    public class TowaryModule : PlainModule<TowaryModule>
    {
    }
}

namespace Soneta.Ksiega
{
    public class KsiegaModule : PlainModule<KsiegaModule>
    {
    }
}

namespace Soneta.CRM
{
    public class CRMModule : PlainModule<CRMModule>
    {
    }
}

namespace Soneta.Core
{
    public class CoreModule : PlainModule<CoreModule>
    {
    }
}

namespace Soneta.Business.App
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Handel
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Reports
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.KadryPlace
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Kadry.SliceReport
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Kadry.SliceReport.Attributes
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Scripting
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Worktime.WorkingTime.Utility
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Config
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Administration
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Czas
{
    internal static class NamespaceMarker
    {
    }
}

namespace Soneta.Scheduler
{
    internal static class NamespaceMarker
    {
    }
}
