/*
 * Runs the FTP data store against a local SFTP server. The connection test, the upload through a
 * schedule item and a direct Store call are each checked against the server's directory on this
 * machine. The second test shows that a connection is refused until the configured host key
 * fingerprint matches, and that a password alone logs in.
 */
using Xunit;

namespace DorbeNor.Enova.Export.VALTARO.Tests
{
    /// <summary>Needs the local SFTP server of tests/sftp-setup.sh (run by .ci/run).</summary>
    public class SftpTests
    {
        [Fact]
        public void SftpStoreUploadsTheExportAndAnswersTheConnectionTest()
        {
            // Each line is split at its first '=' only, so a value may itself contain '='. A
            // repeated key would make ToDictionary throw.
            var sftp = File.ReadAllLines("/tmp/valtaro-sftp/sftp.env").Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
            var host = new TestHost();
            host.Execute($"config set Config.DataStoreName=FtpDataStore FtpDataStoreSettings.Host={sftp["SFTP_HOST"]} FtpDataStoreSettings.HostKeyFingerprint={sftp["SFTP_HOST_KEY"]} FtpDataStoreSettings.User={sftp["SFTP_USER"]} "
                + $"FtpDataStoreSettings.DecryptedPassword={sftp["SFTP_PASSWORD"]} FtpDataStoreSettings.PrivateKeyPath={sftp["SFTP_KEY"]} "
                + $"FtpDataStoreSettings.PrivateKeyDecryptedPassword={sftp["SFTP_KEY_PASSWORD"]} FtpDataStoreSettings.Directory={sftp["SFTP_DIR"]}");

            var answer = host.Execute("config call TestFTP");
            Assert.StartsWith("Current server working directory items: /", answer);
            // The listing begins at the first '/' and holds one path per line. Empty entries are
            // dropped so that a trailing newline adds no path.
            var entries = answer.Substring(answer.IndexOf('/')).Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
            // These are server paths, but the server is local, so each one must exist on this file
            // system.
            Assert.All(entries, e => Assert.True(Directory.Exists(e) || File.Exists(e), e));
            host.Execute("config commit");

            var item = host.Row<SimpleScheduleItem>(i => i.ExporterType == ExporterTypeOption.Absences);
            Assert.Equal("ok", host.Execute($"action \"Test - Run\" SimpleScheduleItem {item.ID}"));
            var uploaded = Path.Combine(sftp["SFTP_DIR"], host.LastSnapshot.FileName);
            Assert.Equal((byte[])host.LastSnapshot.FileData, File.ReadAllBytes(uploaded));
            // The upload is removed so that the later Store check cannot pass on a leftover file.
            File.Delete(uploaded);

            var store = Assert.IsType<FtpDataStore>(new ExporterEnovaConfig(host.Session).GetDataStoreForExe());
            // The store built for the executable carries the decrypted password as Password.
            Assert.Equal((sftp["SFTP_HOST"], sftp["SFTP_USER"], sftp["SFTP_PASSWORD"], sftp["SFTP_DIR"]), (store.Host, store.User, store.Password, store.Directory));

            // The trailing '/' is trimmed to show that Store still joins the directory and the
            // file name into the same path.
            store.Directory = sftp["SFTP_DIR"].TrimEnd('/');
            store.Store(host.LastSnapshot.FileName, host.LastSnapshot.FileData);
            Assert.Equal((byte[])host.LastSnapshot.FileData, File.ReadAllBytes(uploaded));
            File.Delete(uploaded);
        }

        [Fact]
        public void SftpStoreTrustsOnlyTheConfiguredHostKeyAndLogsInWithoutAPrivateKey()
        {
            var sftp = File.ReadAllLines("/tmp/valtaro-sftp/sftp.env").Select(l => l.Split('=', 2)).ToDictionary(p => p[0], p => p[1]);
            var host = new TestHost();
            host.Execute($"config set FtpDataStoreSettings.Host={sftp["SFTP_HOST"]} FtpDataStoreSettings.User={sftp["SFTP_USER"]} FtpDataStoreSettings.DecryptedPassword={sftp["SFTP_PASSWORD"]}");

            // No fingerprint has been set yet, so the host key is rejected.
            Assert.Equal("error: Host key could not be verified.", host.Execute("config call TestFTP"));
            host.Execute($"config set FtpDataStoreSettings.HostKeyFingerprint={sftp["SFTP_HOST_KEY"]}");
            Assert.StartsWith("Current server working directory items: /", host.Execute("config call TestFTP"));
        }
    }
}
