/*
 * Keeps the VALTARO export settings in the Enova configuration and turns them into a DataStore.
 * Simple values go through the base GetValue and SetValue. The local and FTP settings are stored
 * as JSON text in a MemoText value and rebuilt into schema objects on every read. GetDataStore
 * picks the store by DataStoreName, while GetDataStoreForExe always builds the FTP store.
 * Passwords stay encrypted in the schema and are only decrypted when CreateFtpDataStore hands them
 * to an FtpDataStore.
 */
using System;
using Newtonsoft.Json;
using DorbeNor.Utils.Core.Security.Cryptography;
using DorbeNor.Utils.Enova;
using Soneta.Business;
using Soneta.Business.Db;

namespace DorbeNor.Enova.Export.VALTARO
{
    public class ExporterEnovaConfig : EnovaConfig
    {
        public ExporterEnovaConfig(
            ISessionable sessionable) : base(sessionable, "DorbeNor", "Export", "VALTARO")
        {
        }

        public string DataStoreName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        /// <summary>
        /// Each read deserializes a fresh object, so changing a property of the returned instance
        /// is lost unless the whole object is assigned back through the setter.
        /// </summary>
        public LocalDataStoreSettingsSchema LocalDataStoreSettings
        {
            get
            {
                var json = GetValue<MemoText>(nameof(LocalDataStoreSettings), MemoText.Empty);
                // When deserialization yields null, a default instance with an empty Directory is
                // returned instead.
                return JsonConvert.DeserializeObject<LocalDataStoreSettingsSchema>(json) ?? new LocalDataStoreSettingsSchema();
            }
            set
            {
                var json = JsonConvert.SerializeObject(value) ?? MemoText.Empty;
                SetValue(nameof(LocalDataStoreSettings), (MemoText)json);
            }
        }

        /// <summary>
        /// The decrypted properties are marked JsonIgnore, so only the encrypted PrivateKeyPassword
        /// and Password reach the JSON, next to the plain fields. As with the local settings, edit
        /// a copy and assign it back.
        /// </summary>
        public FtpDataStoreSettingsSchema FtpDataStoreSettings
        {
            get
            {
                var json = GetValue<MemoText>(nameof(FtpDataStoreSettings), MemoText.Empty);
                return JsonConvert.DeserializeObject<FtpDataStoreSettingsSchema>(json) ?? new FtpDataStoreSettingsSchema();
            }
            set
            {
                var json = JsonConvert.SerializeObject(value) ?? MemoText.Empty;
                SetValue(nameof(FtpDataStoreSettings), (MemoText)json);
            }
        }
        public TaskDefinition ScheduleTaskDefinition
        {
            get => GetValue<TaskDefinition>();
            set => SetValue(value);
        }
        /// <summary>
        /// Falls back to "PL027" when no value is stored.
        /// </summary>
        public string EmployeeSuffix
        {
            get => GetValue(nameof(EmployeeSuffix), "PL027");
            set => SetValue(value);
        }

        /// <summary>
        /// Name of feature that a record must meet to be exported
        /// </summary>
        public string AdditionalConditionFeatureName
        {
            get => GetValue<string>();
            set => SetValue(value);
        }

        public DataStore GetDataStore()
        {
            // The case strings must match those returned by GetListDataStoreName. Null or any
            // other value throws, so a fresh configuration cannot export until a store is chosen.
            switch (DataStoreName)
            {
                case "LocalDataStore":
                    return new LocalDataStore
                    {
                        Directory = LocalDataStoreSettings.Directory
                    };
                case "FtpDataStore":
                    return CreateFtpDataStore(FtpDataStoreSettings);
                default:
                    throw new Exception("Nie ustawiono miejsca zapisu plików w konfiguracji");
            }
        }
        public DataStore GetDataStoreForExe()
        {
            // Ignores DataStoreName and always builds the FTP store from the saved FTP settings.
            var store = CreateFtpDataStore(FtpDataStoreSettings);
            if (store != null)
            {
                    return store;
            }
            throw new Exception("Nie ustawiono miejsca zapisu plików w konfiguracji");
        }
        internal FtpDataStore CreateFtpDataStore(FtpDataStoreSettingsSchema settings)
        {
            // Passwords are handed over decrypted, so the FtpDataStore holds plain-text values; a
            // null settings object throws here.
            return new FtpDataStore
            {
                Host = settings.Host,
                HostKeyFingerprint = settings.HostKeyFingerprint,
                User = settings.User,
                Password = settings.DecryptedPassword,
                Directory = settings.Directory,
                PrivateKeyPath = settings.PrivateKeyPath,
                PrivateKeyPassword = settings.PrivateKeyDecryptedPassword
            };
        }

        public object GetListDataStoreName()
        {
            return new[] { "LocalDataStore", "FtpDataStore" };
        }

        public object GetListScheduleTaskDefinition()
        {
            // Returns a view of task definitions whose TableName field equals the table name
            // reached through Root.Session.Global.Table.
            return BusinessModule.GetInstance(this).TaskDefs
                .WgOperator[new FieldCondition.Equal("TableName", Root.Session.Global.Table.TableName)].CreateView();
        }

        public class LocalDataStoreSettingsSchema
        {
            public string Directory { get; set; } = string.Empty;
        }
        
        public class FtpDataStoreSettingsSchema
        {
            /// <summary>
            /// Reading decrypts Password and writing encrypts into it. Blank or whitespace input on
            /// either side maps to an empty string: setting "  " stores "" in Password, and reading
            /// back gives "".
            /// </summary>
            [JsonIgnore]
            public string DecryptedPassword
            {
                get => !string.IsNullOrWhiteSpace(Password) ?  Crypto.Decrypt(Password, "<crypto-key-placeholder>") : string.Empty;
                set => Password = !string.IsNullOrWhiteSpace(value)? Crypto.Encrypt(value, "<crypto-key-placeholder>") : string.Empty;
            }

            [JsonIgnore]
            public string PrivateKeyDecryptedPassword
            {
                get => !string.IsNullOrWhiteSpace(PrivateKeyPassword) ? Crypto.Decrypt(PrivateKeyPassword, "<crypto-key-placeholder>") : string.Empty;
                set => PrivateKeyPassword = !string.IsNullOrWhiteSpace(value) ? Crypto.Encrypt(value, "<crypto-key-placeholder>") : string.Empty;
            }
            public string Host { get; set; } = string.Empty;
            public string HostKeyFingerprint { get; set; } = string.Empty;
            public string User { get; set; } = string.Empty;
            public string PrivateKeyPath { get; set; } = string.Empty;
            public string PrivateKeyPassword { get; set; } = string.Empty;
            public string Password { get; set; } = string.Empty;
            /// <summary>
            /// Defaults to the server root. FtpDataStore joins it with the file name, adding a
            /// slash only when one is missing.
            /// </summary>
            public string Directory { get; set; } = "/";
            
        }
    }
}
