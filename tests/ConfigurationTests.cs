/*
 * Drives the exporter configuration page through "config get/set/call/commit" commands. It checks
 * the store list and the visibility flags that follow the chosen store. Passwords entered as plain
 * text are not stored in clear, yet read back decrypted. A committed suffix and feature filter
 * change the next export, and an export without a store stops with an error.
 */
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    public class ConfigurationTests
    {
        private readonly TestHost host = new TestHost();

        [Fact]
        public void ConfigurationPageKeepsItsSettingsAndTheNextExportUsesThem()
        {
            // The counts are the number of newline-separated lines each getter returns.
            Assert.Equal(6, host.Execute("config get Schedules").Split('\n').Length);
            Assert.Equal(4, host.Execute("config get Absences").Split('\n').Length);
            Assert.Contains("ZBIEG", host.Execute("config get AbsencesZbiegi"));
            Assert.Equal("LocalDataStore\nFtpDataStore", host.Execute("config call Config.GetListDataStoreName"));
            Assert.Equal("True False", host.Execute("config get IsVisibleLocalDataStoreSettings") + " " + host.Execute("config get IsVisibleFtpDataStoreSettings"));

            host.Execute("config set Config.DataStoreName=FtpDataStore FtpDataStoreSettings.Host=sftp.example FtpDataStoreSettings.DecryptedPassword=tajne FtpDataStoreSettings.PrivateKeyDecryptedPassword=klucz");
            Assert.Equal("False True", host.Execute("config get IsVisibleLocalDataStoreSettings") + " " + host.Execute("config get IsVisibleFtpDataStoreSettings"));
            // Switches back to the local store before the commit. The FTP settings entered above
            // are still saved and checked below.
            host.Execute("config set Config.DataStoreName=LocalDataStore Config.EmployeeSuffix=PL999 Config.AdditionalConditionFeatureName=Eksport");
            host.Execute("config commit");

            // The raw stored value holds the host but neither password. A new ExporterEnovaConfig
            // reading the same session still gives both passwords back through the Decrypted
            // properties.
            var stored = host.Session.Config["DorbeNor/Export/VALTARO/FtpDataStoreSettings"].ToString();
            Assert.Contains("sftp.example", stored);
            Assert.DoesNotContain("tajne", stored);
            Assert.DoesNotContain("klucz", stored);
            var settings = new ExporterEnovaConfig(host.Session).FtpDataStoreSettings;
            Assert.Equal(("tajne", "klucz"), (settings.DecryptedPassword, settings.PrivateKeyDecryptedPassword));

            // With AdditionalConditionFeatureName set to Eksport, only P001, whose feature is
            // true, is exported. The four lines are the header, P001's two absences and the
            // trailer, and the suffix PL999 now follows the employee code.
            host.Load("<Pracownik Kod='P001'><Feature Name='Eksport' Value='true' /></Pracownik>");
            var lines = host.Export(ExporterTypeOption.Absences);
            Assert.Equal(4, lines.Length);
            Assert.All(lines.Skip(1).SkipLast(1), l => Assert.StartsWith("P001,P001PL999,", l));
        }

        [Fact]
        public void ExportStopsWithoutAStore()
        {
            // An empty store name is committed; running the absences schedule item then returns
            // the error text instead of "ok".
            host.Execute("config set Config.DataStoreName=");
            host.Execute("config commit");
            var item = host.Row<SimpleScheduleItem>(i => i.ExporterType == ExporterTypeOption.Absences);

            Assert.Equal("error: Nie ustawiono miejsca zapisu plików w konfiguracji", host.Execute($"action \"Test - Run\" SimpleScheduleItem {item.ID}"));
        }
    }
}
