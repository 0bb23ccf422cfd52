using Soneta.Business;
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    /// <summary>The example host over the sample data, writing its files into a folder of its own.</summary>
    internal class TestHost : Example.Host
    {
        /// <summary>
        /// A fresh GUID folder per host keeps each test's output files apart.
        /// </summary>
        public TestHost() : base(Path.Combine(Path.GetTempPath(), "valtaro-tests", Guid.NewGuid().ToString("N")))
        {
            Assert.StartsWith("loaded", Execute("load data.xml"));
            // Any answer but "set" fails, because "config" never equals "committed".
            Assert.Equal("committed", Execute($"config set LocalDataStoreSettings.Directory={OutputFolder}") == "set" ? Execute("config commit") : "config");
        }

        /// <summary>
        /// First throws when no row matches.
        /// </summary>
        public T Row<T>(Func<T, bool> predicate) where T : Row => Session.Tables.Of(typeof(T)).OfType<T>().First(predicate);

        public string Load(string xml)
        {
            // The fragment is wrapped in a Data root element and written to a file of its own
            // before loading.
            var path = Path.Combine(OutputFolder, Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(path, "<Data>" + xml + "</Data>");
            return Execute("load " + path);
        }

        /// <summary>Runs "Test - Run" on the schedule item of that export and gives the lines of the file it stored.</summary>
        public string[] Export(ExporterTypeOption type)
        {
            var item = Row<SimpleScheduleItem>(i => i.ExporterType == type);
            Assert.Equal("ok", Execute($"action \"Test - Run\" SimpleScheduleItem {item.ID}"));
            return File.ReadAllLines(Path.Combine(OutputFolder, LastSnapshot.FileName));
        }

        /// <summary>
        /// This is the latest snapshot by DateTime; Last throws when there is none.
        /// </summary>
        public Snapshot LastSnapshot => Session.Tables.Of(typeof(Snapshot)).OfType<Snapshot>().OrderBy(s => s.DateTime).Last();
    }
}
