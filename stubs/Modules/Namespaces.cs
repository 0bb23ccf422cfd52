// Stand-in of enova365 for running the add-on outside the host: modules and namespaces that only
// the add-on's generated code names. They hold nothing the add-on calls.
using Soneta.Business;

namespace Soneta.Workflow
{
    public class WorkflowModule : Module
    {
        private static readonly ModuleInfo info = new ModuleInfo(s => new WorkflowModule(s));

        private WorkflowModule(Session session) : base(session)
        {
        }

        public static WorkflowModule GetInstance(ISessionable session) => (WorkflowModule)session.Session.Modules[info];
    }
}

namespace Soneta.Kasa
{
    public class KasaModule : Module
    {
        private static readonly ModuleInfo info = new ModuleInfo(s => new KasaModule(s));

        private KasaModule(Session session) : base(session)
        {
        }

        public static KasaModule GetInstance(ISessionable session) => (KasaModule)session.Session.Modules[info];
    }
}

namespace Soneta.Towary
{
    public class TowaryModule : Module
    {
        private static readonly ModuleInfo info = new ModuleInfo(s => new TowaryModule(s));

        private TowaryModule(Session session) : base(session)
        {
        }

        public static TowaryModule GetInstance(ISessionable session) => (TowaryModule)session.Session.Modules[info];
    }
}

namespace Soneta.Ksiega
{
    public class KsiegaModule : Module
    {
        private static readonly ModuleInfo info = new ModuleInfo(s => new KsiegaModule(s));

        private KsiegaModule(Session session) : base(session)
        {
        }

        public static KsiegaModule GetInstance(ISessionable session) => (KsiegaModule)session.Session.Modules[info];
    }
}

namespace Soneta.CRM
{
    public class CRMModule : Module
    {
        private static readonly ModuleInfo info = new ModuleInfo(s => new CRMModule(s));

        private CRMModule(Session session) : base(session)
        {
        }

        public static CRMModule GetInstance(ISessionable session) => (CRMModule)session.Session.Modules[info];
    }
}

namespace Soneta.Core
{
    public class CoreModule : Module
    {
        private static readonly ModuleInfo info = new ModuleInfo(s => new CoreModule(s));

        private CoreModule(Session session) : base(session)
        {
        }

        public static CoreModule GetInstance(ISessionable session) => (CoreModule)session.Session.Modules[info];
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
