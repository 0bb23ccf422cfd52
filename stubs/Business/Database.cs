// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host:
// the in-memory database of one login, shared by its sessions.
using System.Collections.Generic;

namespace Soneta.Business
{
    internal class Database
    {
        public readonly Dictionary<TableInfo, Dictionary<int, Record>> Records = new Dictionary<TableInfo, Dictionary<int, Record>>();
        public readonly Dictionary<string, object> Config = new Dictionary<string, object>();
        public readonly Dictionary<string, HashSet<string>> FeatureDefinitions = new Dictionary<string, HashSet<string>>();
        public int LastId;

        public Dictionary<int, Record> Of(TableInfo info)
        {
            if (!Records.TryGetValue(info, out var records))
            {
                Records[info] = records = new Dictionary<int, Record>();
            }
            return records;
        }
    }

    public class Login
    {
        internal readonly Database Database = new Database();

        /// <summary>
        /// Here the config argument is ignored; in enova365 it opens a session on the configuration
        /// data rather than on the business data.
        /// </summary>
        public Session CreateSession(bool readOnly, bool config)
        {
            return new Session(this, readOnly);
        }
    }
}

namespace Soneta.Business
{
    /// <summary>The configuration values of the database, by path (e.g. <c>DorbeNor/Export/VALTARO/DataStoreName</c>).</summary>
    public class ConfigStore
    {
        private readonly Session session;

        internal ConfigStore(Session session)
        {
            this.session = session;
        }

        public object this[string path]
        {
            get
            {
                session.Database.Config.TryGetValue(path, out var value);
                return value is Row row && row.Session != session ? session.Resolve(row) : value;
            }
            set => session.Database.Config[path] = value;
        }
    }
}
