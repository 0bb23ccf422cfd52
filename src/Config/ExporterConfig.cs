/*
 * Backs the export configuration form and is registered as a worker on ExporterEnovaConfig. It
 * exposes editable views of the module's schedule and absence mapping tables. It keeps the local
 * and FTP data store settings objects in the Context, so form edits build up on one instance per
 * settings type. On commit those instances are copied back into the configuration, and
 * UpdateDefaultDefinition imports the embedded task definition XML into the session.
 */
using Soneta.Business;
using Soneta.Business.UI;
using System.IO;
using System.Xml;

[assembly: Worker(typeof(DorbeNor.Enova.Export.VALTARO.Config.ExporterConfig), typeof(DorbeNor.Enova.Export.VALTARO.ExporterEnovaConfig))]

namespace DorbeNor.Enova.Export.VALTARO.Config
{
    public class ExporterConfig : ICommittable
    {
        public ExporterConfig(Context ctx)
        {
            Config = new ExporterEnovaConfig(ctx);
        }

        public object Schedules => ExportVALTAROModule.GetInstance(Session).SimSchItems.CreateView();
        public object Absences => ExportVALTAROModule.GetInstance(Session).AbsMappings.CreateView();
        public object AbsencesZbiegi => ExportVALTAROModule.GetInstance(Session).AbsZbiegMappings.CreateView();

        [Context]
        public Session Session { get; set; }
        public ExporterEnovaConfig Config { get; }
        [Context]
        public Context Context { get; set; }

        /// <summary>
        /// Only the settings panel that matches the chosen data store name is shown; any other name
        /// hides both panels.
        /// </summary>
        public bool IsVisibleLocalDataStoreSettings => Config.DataStoreName == "LocalDataStore";
        public bool IsVisibleFtpDataStoreSettings => Config.DataStoreName == "FtpDataStore";

        public ExporterEnovaConfig.LocalDataStoreSettingsSchema LocalDataStoreSettings { get
            {
                // The first read stores the configuration's current settings in the Context, and
                // later reads return that same object, so edits made through the form persist
                // until commit.
                if (!Context.Contains(typeof(ExporterEnovaConfig.LocalDataStoreSettingsSchema)))
                    Context.Set(Config.LocalDataStoreSettings);
                return Context.Get<ExporterEnovaConfig.LocalDataStoreSettingsSchema>(false);
            }
        }
        public ExporterEnovaConfig.FtpDataStoreSettingsSchema FtpDataStoreSettings
        {
            get
            {
                if (!Context.Contains(typeof(ExporterEnovaConfig.FtpDataStoreSettingsSchema)))
                    Context.Set(Config.FtpDataStoreSettings);
                return Context.Get<ExporterEnovaConfig.FtpDataStoreSettingsSchema>(false);
            }
        }

        /// <summary>
        /// Builds an FTP store from the settings as currently edited, before they are committed,
        /// and returns its test result.
        /// </summary>
        public object TestFTP() => Config.CreateFtpDataStore(FtpDataStoreSettings).Test();

        object ICommittable.OnCommitting(Context cx)
        {
            // Copies the Context-held settings, which carry the form's edits, back into the
            // configuration before the commit completes.
            if (LocalDataStoreSettings != null)
                Config.LocalDataStoreSettings = LocalDataStoreSettings;
            if (FtpDataStoreSettings != null)
                Config.FtpDataStoreSettings = FtpDataStoreSettings;
            return null;
        }

        object ICommittable.OnCommitted(Context cx) => null;

        public void UpdateDefaultDefinition()
        {
            using (Stream taskDefinitionStream = Resources.GetTaskDefinition())
            {
                Import(taskDefinitionStream);
            }
        }

        private void Import(Stream content)
        {
            using (var r = new XmlTextReader(content))
            {
                // Insignificant whitespace such as indentation is dropped; only whitespace inside
                // xml:space="preserve" scopes is reported to the reader.
                r.WhitespaceHandling = WhitespaceHandling.Significant;
                new SessionReader(Session).Read(r);
            }
        }
    }
}
