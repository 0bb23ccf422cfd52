/*
 * Reads the task definition XML embedded in this assembly, found by namespace plus
 * ".Resources.TaskDefinition_VALTARO.xml"; a missing resource yields null.
 */
using System.IO;
using System.Reflection;
using Newtonsoft.Json;
using Soneta.Business;
using Soneta.Business.Db;

namespace DorbeNor.Enova.Export.VALTARO
{
    public static class Resources
    {
        public static Stream GetTaskDefinition()
        {
            return Assembly.GetAssembly(typeof(Resources)).GetManifestResourceStream(typeof(Resources).Namespace + @".Resources.TaskDefinition_VALTARO.xml");
        }


    }
}
