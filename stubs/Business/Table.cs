// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host: tables, keys and sub-tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Soneta.Business
{
    public class TableInfo
    {
        private static readonly object sync = new object();

        // copied on write: sessions of parallel logins read them while new tables and keys are declared
        internal static IReadOnlyList<TableInfo> All = new TableInfo[0];
        internal IReadOnlyList<KeyInfo> Keys = new KeyInfo[0];

        protected TableInfo(string name, Type tableType, Type rowType, Type recordType)
        {
            Name = name;
            TableType = tableType;
            RowType = rowType;
            RecordType = recordType;
            for (var t = tableType; t != null && ModuleType == null; t = t.BaseType)
            {
                if (t.DeclaringType != null && typeof(Module).IsAssignableFrom(t.DeclaringType))
                {
                    ModuleType = t.DeclaringType;
                }
            }
            lock (sync)
            {
                All = All.Append(this).ToArray();
            }
        }

        internal void AddKey(KeyInfo key)
        {
            lock (sync)
            {
                Keys = Keys.Append(key).ToArray();
            }
        }

        public string Name { get; }
        public string SelectorFieldName { get; set; }
        public Type TableType { get; }
        public Type RowType { get; }
        public Type RecordType { get; }
        internal Type ModuleType { get; set; }

        internal Table CreateTable() => (Table)Activator.CreateInstance(TableType, true);

        internal Record CreateRecord() => (Record)Activator.CreateInstance(RecordType, true);

        public class Create<TTable, TRow, TRecord> : TableInfo
            where TTable : Table where TRow : Row where TRecord : Record
        {
            public Create(string name) : base(name, typeof(TTable), typeof(TRow), typeof(TRecord))
            {
            }
        }
    }

    public enum RelationGuidedType
    {
        None,
        Inner,
        Outer
    }

    public class KeyInfo
    {
        internal readonly Func<Table, Key> Creator;

        public KeyInfo(TableInfo tableInfo, Func<Table, Key> creator)
        {
            TableInfo = tableInfo;
            Creator = creator;
            tableInfo.AddKey(this);
        }

        public TableInfo TableInfo { get; }
        public string Name { get; set; }
        public string[] KeyFields { get; set; }
        public bool Unique { get; set; }
        public bool PrimaryKey { get; set; }
        public string RelationTo { get; set; }
        public bool DeleteCascade { get; set; }
        public bool PrimaryRelation { get; set; }
        public RelationGuidedType Guided { get; set; }
        public string CollectionName { get; set; }
        public Func<SubTable, Row, SubTable> SubTableCreator { get; set; }
    }

    public abstract class Table : IEnumerable<Row>, ISessionable
    {
        internal List<Row> AllRows = new List<Row>();

        public Session Session { get; private set; }
        public TableInfo TableInfo { get; private set; }
        public string TableName => TableInfo.Name;
        protected Module Module => TableInfo.ModuleType == null ? null : Session.Modules.Of(TableInfo.ModuleType);
        internal IEnumerable<Row> Rows => AllRows.Where(r => r.State != RowState.Deleted);

        internal void Load(Session session, TableInfo info)
        {
            Session = session;
            TableInfo = info;
            foreach (var pair in session.Database.Of(info).OrderBy(p => p.Key))
            {
                var record = pair.Value.Clone();
                var row = CreateRow(new RowCreator(record, pair.Value.RowType));
                row.SetRecord(record);
                row.Table = this;
                row.ID = pair.Key;
                row.State = RowState.Unchanged;
                AllRows.Add(row);
                row.Loaded();
            }
        }

        internal Row Find(int id) => Rows.FirstOrDefault(r => r.ID == id);

        internal void CheckUnique()
        {
            foreach (var info in TableInfo.Keys.Where(k => k.Unique))
            {
                var key = Session.Keys[info];
                var data = Rows.Select(r => key.Data(r)).ToArray();
                for (var i = 1; i < data.Length; i++)
                {
                    for (var j = 0; j < i; j++)
                    {
                        if (KeyComparer.Instance.Compare(data[i], data[j]) == 0)
                        {
                            throw new RowException(null, $"Wartości klucza {info.Name} tabeli {TableName} nie są unikalne.");
                        }
                    }
                }
            }
        }

        protected abstract Row CreateRow(RowCreator creator);

        protected Row CreateRow(int selector, RowCreator creator)
        {
            return (Row)Activator.CreateInstance(creator.RowType, creator);
        }

        protected abstract void PrepareNames(StringBuilder names, string divider);

        public IQueryable<T> AsQuery<T>() where T : Row => Rows.OfType<T>().AsQueryable();

        protected Row this[int id] => Find(id);

        protected Row[] this[int[] ids]
        {
            get
            {
                var result = Array.CreateInstance(TableInfo.RowType, ids.Length);
                for (var i = 0; i < ids.Length; i++)
                {
                    result.SetValue(Find(ids[i]), i);
                }
                return (Row[])result;
            }
        }

        public View CreateView() => new View(Rows);

        public IEnumerator<Row> GetEnumerator() => Rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public abstract class GuidedTable : Table
    {
        protected Row this[Guid guid] => Rows.FirstOrDefault(r => ((GuidedRow)r).Guid == guid);
    }

    public class RowCreator
    {
        internal RowCreator(Record record, Type rowType)
        {
            Record = record;
            RowType = rowType;
        }

        public Record Record { get; }
        public Type RowType { get; }
    }

    internal class KeyComparer : IComparer<object[]>
    {
        public static readonly KeyComparer Instance = new KeyComparer();

        public int Compare(object[] x, object[] y)
        {
            for (var i = 0; i < Math.Min(x.Length, y.Length); i++)
            {
                var c = CompareValues(x[i], y[i]);
                if (c != 0)
                {
                    return c;
                }
            }
            return x.Length.CompareTo(y.Length);
        }

        public static int CompareValues(object a, object b)
        {
            if (a is IRow ra && b is IRow rb)
            {
                return ra.ID.CompareTo(rb.ID);
            }
            if (a is string sa && b is string sb)
            {
                return string.CompareOrdinal(sa, sb);
            }
            return Comparer.Default.Compare(a, b);
        }
    }

    public abstract class Key : IEnumerable, ISessionable
    {
        protected Key(Table table)
        {
            Table = table;
        }

        public Table Table { get; }
        public Session Session => Table.Session;
        internal KeyInfo Info { get; set; }

        protected abstract object[] GetData(Row row, Record rec);

        internal object[] Data(Row row) => GetData(row, row.Record);

        internal IEnumerable<Row> Sorted() => Table.Rows.OrderBy(Data, KeyComparer.Instance).ToArray();

        internal IEnumerable<Row> Select(object[] prefix) =>
            Sorted().Where(r => Data(r).Take(prefix.Length).Select((v, i) => KeyComparer.CompareValues(v, prefix[i]) == 0).All(b => b));

        protected Row Find(object[] data) => Select(data).FirstOrDefault();

        public SubTable CreateSubTable(Row row)
        {
            var subTable = new SubTable(this, row);
            return Info?.SubTableCreator != null ? Info.SubTableCreator(subTable, row) : subTable;
        }

        public View CreateView() => new View(Sorted());

        public IEnumerator GetEnumerator() => Sorted().GetEnumerator();
    }

    public abstract class Key<T> : Key, IEnumerable<T> where T : Row
    {
        protected Key(Table table) : base(table)
        {
        }

        public SubTable<T> this[RowCondition condition] => new SubTable<T>(this, new object[0], condition);

        public new IEnumerator<T> GetEnumerator() => Sorted().Cast<T>().GetEnumerator();
    }

    public class SubTable : IEnumerable, ISessionable
    {
        internal readonly Key Key;
        internal readonly object[] Prefix;
        internal readonly RowCondition Condition;

        public SubTable(Key key, object prefix) : this(key, prefix as object[] ?? new[] { prefix }, null)
        {
        }

        internal SubTable(Key key, object[] prefix, RowCondition condition)
        {
            Key = key;
            Prefix = prefix;
            Condition = condition;
        }

        public Session Session => Key.Session;

        internal IEnumerable<Row> Rows => Key.Select(Prefix).Where(r => Condition == null || Condition.IsAccepted(r));

        public View CreateView() => new View(Rows);

        public IEnumerator GetEnumerator() => Rows.GetEnumerator();
    }

    public class SubTable<T> : SubTable, IEnumerable<T> where T : Row
    {
        public SubTable(Key key, object prefix) : base(key, prefix)
        {
        }

        public SubTable(SubTable subTable, Row row) : base(subTable.Key, subTable.Prefix, subTable.Condition)
        {
        }

        internal SubTable(Key key, object[] prefix, RowCondition condition) : base(key, prefix, condition)
        {
        }

        public SubTable<T> this[RowCondition condition] => new SubTable<T>(Key, Prefix, Condition == null ? condition : Condition & condition);

        public T GetNext() => Rows.Cast<T>().FirstOrDefault();

        public new IEnumerator<T> GetEnumerator() => Rows.Cast<T>().GetEnumerator();
    }

    public class View : IEnumerable
    {
        private readonly Row[] rows;

        public View(IEnumerable<Row> rows)
        {
            this.rows = rows.ToArray();
        }

        public IEnumerator GetEnumerator() => rows.GetEnumerator();
    }
}
