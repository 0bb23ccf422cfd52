// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business
{
    public interface ISessionable
    {
        Session Session { get; }
    }

    public class Session : ISessionable, IDisposable
    {
        internal readonly List<Transaction> OpenTransactions = new List<Transaction>();
        private int lastNewId;

        internal Session(Login login, bool readOnly)
        {
            Login = login;
            ReadOnly = readOnly;
            Tables = new TableCollection(this);
            Keys = new KeyCollection(this);
            Modules = new ModuleCollection(this);
        }

        public Login Login { get; }
        public bool ReadOnly { get; }
        Session ISessionable.Session => this;
        public TableCollection Tables { get; }
        public KeyCollection Keys { get; }
        public ModuleCollection Modules { get; }
        public VerifierCollection Verifiers { get; } = new VerifierCollection();
        public GlobalRow Global { get; } = new GlobalRow();
        public ConfigStore Config => new ConfigStore(this);
        internal Database Database => Login.Database;

        public T AddRow<T>(T row) where T : Row
        {
            var table = Tables[row.GetTableInfo()];
            row.Attach(table, --lastNewId);
            OpenTransactions.LastOrDefault()?.Added.Add(row);
            return row;
        }

        public Transaction Logout(bool editMode)
        {
            var transaction = new Transaction(this);
            OpenTransactions.Add(transaction);
            return transaction;
        }

        internal void Touch(Row row)
        {
            var transaction = OpenTransactions.LastOrDefault();
            if (transaction != null && !transaction.Added.Contains(row) && !transaction.Originals.ContainsKey(row))
            {
                transaction.Originals[row] = (row.Record.Clone(), row.State);
            }
        }

        internal Row Resolve(Row row)
        {
            return row.Session == this ? row : Tables[row.GetTableInfo()].Find(row.ID);
        }

        public void Save()
        {
            if (ReadOnly)
            {
                throw new InvalidOperationException("Sesja jest tylko do odczytu.");
            }
            foreach (var verifier in Verifiers.ToArray())
            {
                if (verifier.Row is Row r && (r.State == RowState.Deleted || r.State == RowState.Detached))
                {
                    Verifiers.Remove(verifier);
                }
                else if (!verifier.Check())
                {
                    throw new RowException(verifier.Row as Row, verifier.Description);
                }
            }
            foreach (var table in Tables.Loaded)
            {
                table.CheckUnique();
            }
            foreach (var table in Tables.Loaded)
            {
                var records = Database.Of(table.TableInfo);
                foreach (var row in table.AllRows.ToArray())
                {
                    switch (row.State)
                    {
                        case RowState.Added:
                            row.ID = ++Database.LastId;
                            goto case RowState.Modified;
                        case RowState.Modified:
                            var rec = row.Record.Clone();
                            rec.RowType = row.GetType();
                            records[row.ID] = rec;
                            row.State = RowState.Unchanged;
                            break;
                        case RowState.Deleted:
                            records.Remove(row.ID);
                            table.AllRows.Remove(row);
                            break;
                    }
                }
            }
        }

        public void Dispose()
        {
        }
    }

    public class Transaction : IDisposable
    {
        private readonly Session session;
        private bool done;
        internal readonly List<Row> Added = new List<Row>();
        internal readonly Dictionary<Row, (Record, RowState)> Originals = new Dictionary<Row, (Record, RowState)>();

        internal Transaction(Session session)
        {
            this.session = session;
        }

        public void Commit()
        {
            done = true;
            session.OpenTransactions.Remove(this);
            var parent = session.OpenTransactions.LastOrDefault();
            if (parent != null)
            {
                parent.Added.AddRange(Added);
                foreach (var original in Originals)
                {
                    parent.Originals.TryAdd(original.Key, original.Value);
                }
            }
        }

        public void Dispose()
        {
            if (done)
            {
                return;
            }
            done = true;
            session.OpenTransactions.Remove(this);
            foreach (var row in Added)
            {
                row.Table.AllRows.Remove(row);
                row.State = RowState.Detached;
            }
            foreach (var original in Originals)
            {
                original.Key.SetRecord(original.Value.Item1);
                original.Key.State = original.Value.Item2;
            }
        }
    }

    public class TableCollection
    {
        private readonly Session session;
        private readonly Dictionary<TableInfo, Table> tables = new Dictionary<TableInfo, Table>();

        internal TableCollection(Session session)
        {
            this.session = session;
        }

        internal IEnumerable<Table> Loaded => tables.Values.ToArray();

        public Table this[TableInfo info]
        {
            get
            {
                if (!tables.TryGetValue(info, out var table))
                {
                    tables[info] = table = info.CreateTable();
                    table.Load(session, info);
                }
                return table;
            }
        }

        /// <summary>The table of a row class.</summary>
        public Table Of(Type rowType)
        {
            var info = TableInfo.All.FirstOrDefault(t => t.RowType.IsAssignableFrom(rowType))
                ?? (typeof(PlainRow).IsAssignableFrom(rowType) ? PlainTables.Info(rowType) : null);
            if (info == null)
            {
                // generated tables are declared when their module's class is first used
                System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(rowType.BaseType.DeclaringType.TypeHandle);
                info = TableInfo.All.First(t => t.RowType.IsAssignableFrom(rowType));
            }
            return this[info];
        }
    }

    public class KeyCollection
    {
        private readonly Session session;
        private readonly Dictionary<KeyInfo, Key> keys = new Dictionary<KeyInfo, Key>();

        internal KeyCollection(Session session)
        {
            this.session = session;
        }

        public Key this[KeyInfo info]
        {
            get
            {
                if (!keys.TryGetValue(info, out var key))
                {
                    keys[info] = key = info.Creator(session.Tables[info.TableInfo]);
                    key.Info = info;
                }
                return key;
            }
        }
    }

    public class ModuleInfo
    {
        internal readonly Func<Session, Module> Creator;

        public ModuleInfo(Func<Session, Module> creator)
        {
            Creator = creator;
        }
    }

    public class ModuleCollection
    {
        private readonly Session session;
        private readonly Dictionary<ModuleInfo, Module> modules = new Dictionary<ModuleInfo, Module>();

        internal ModuleCollection(Session session)
        {
            this.session = session;
        }

        public Module this[ModuleInfo info]
        {
            get
            {
                if (!modules.TryGetValue(info, out var module))
                {
                    modules[info] = module = info.Creator(session);
                }
                return module;
            }
        }

        internal Module Of(Type moduleType)
        {
            var field = moduleType.GetFields(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public)
                .First(f => f.FieldType == typeof(ModuleInfo));
            return this[(ModuleInfo)field.GetValue(null)];
        }
    }

    public abstract class Module : ISessionable
    {
        protected Module(Session session)
        {
            Session = session;
        }

        public Session Session { get; protected set; }
    }

    /// <summary>A module of the stand-in: one instance a session.</summary>
    public abstract class PlainModule<T> : Module where T : PlainModule<T>
    {
        private static readonly ModuleInfo info = new ModuleInfo(session =>
        {
            var module = (T)Activator.CreateInstance(typeof(T), true);
            module.Session = session;
            return module;
        });

        protected PlainModule() : base(null)
        {
        }

        public static T GetInstance(ISessionable session) => (T)session.Session.Modules[info];
    }

    public class GlobalRow
    {
        public GlobalTable Table { get; } = new GlobalTable();
    }

    public class GlobalTable
    {
        public string TableName => "Global";
    }
}
