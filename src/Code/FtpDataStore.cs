/*
 * Uploads export files over SFTP and offers a connection check. Both connect on port 22 with
 * password authentication, plus private-key authentication when a key path is set, and accept only
 * a server whose SHA-256 host key matches the configured fingerprint.
 */
using System;
using System.IO;
using System.Linq;
using DorbeNor.Utils.ExtensionMethods;
using Renci.SshNet;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class FtpDataStore : DataStore
    {
        public string PrivateKeyPath { get; set; }
        public string PrivateKeyPassword { get; set; }
        public string Host { get; set; }
        /// <summary>The server's host key as ssh-keygen -l shows it (SHA256:...); no other server is trusted</summary>
        public string HostKeyFingerprint { get; set; }

        public string User { get; set; }

        public string Password { get; set; }

        public string Directory { get; set; }

        public override void Store(string name, byte[] data)
        {
            var passwordAuthMethod = new PasswordAuthenticationMethod(User, Password);
            // Key authentication is added only for a non-empty PrivateKeyPath. OfType then drops
            // the null entry, so ConnectionInfo gets just the methods that exist.
            var keyAuthMethod = string.IsNullOrEmpty(PrivateKeyPath) ? null : new PrivateKeyAuthenticationMethod(User, new PrivateKeyFile(PrivateKeyPath, PrivateKeyPassword ?? string.Empty));

            using (var sftp = new SftpClient(new ConnectionInfo(Host, 22, User, new AuthenticationMethod[] { passwordAuthMethod, keyAuthMethod }.OfType<AuthenticationMethod>().ToArray())))
            {
                // Trust is granted only when the server's SHA-256 fingerprint equals the
                // configured value after TrimPrefix("SHA256:"); otherwise Connect fails.
                sftp.HostKeyReceived += (sender, e) => e.CanTrust = e.FingerPrintSHA256 == HostKeyFingerprint.TrimPrefix("SHA256:");
                sftp.Connect();
                using (var stream = new MemoryStream(data))
                {
                    // Directory "/out" gives "/out/a.csv", "/out/" also gives "/out/a.csv", and an
                    // empty Directory gives just "a.csv".
                    sftp.UploadFile(stream, string.IsNullOrEmpty(Directory) || Directory.EndsWith("/") ? Directory + name : Directory + "/" + name);
                    // Set only after UploadFile returns, so a failed upload leaves it unchanged.
                    SentMail = true;
                }
            }
        }

        public string Test()
        {
            var passwordAuthMethod = new PasswordAuthenticationMethod(User, Password);
            var keyAuthMethod = string.IsNullOrEmpty(PrivateKeyPath) ? null : new PrivateKeyAuthenticationMethod(User, new PrivateKeyFile(PrivateKeyPath, PrivateKeyPassword ?? string.Empty));

            using (var sftp = new SftpClient(new ConnectionInfo(Host, 22, User, new AuthenticationMethod[] { passwordAuthMethod, keyAuthMethod }.OfType<AuthenticationMethod>().ToArray())))
            {
                sftp.HostKeyReceived += (sender, e) => e.CanTrust = e.FingerPrintSHA256 == HostKeyFingerprint.TrimPrefix("SHA256:");
                sftp.Connect();
                // Lists the server root "/" rather than Directory, and joins the full names of at
                // most ten entries, each followed by a newline.
                string firstItems = sftp.ListDirectory("/").Take(10).Aggregate(string.Empty,
                    (s, file) =>
                        s + file.FullName +
                        Environment.NewLine);
                return "Current server working directory items: " + firstItems;
            }
        }
    }
}
