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
            var ass2 = Assembly.GetAssembly(typeof(Resources));
            return ass2.GetManifestResourceStream(typeof(Resources).Namespace + @".Resources.TaskDefinition_VALTARO.xml");
        }


    }
}
