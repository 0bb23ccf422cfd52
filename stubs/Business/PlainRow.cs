// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host:
// one plain kind of row (values by property name) that the stand-in's own tables use.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Soneta.Business
{
    public sealed class PlainRecord : Record
    {
        internal Dictionary<string, object> Values = new Dictionary<string, object>();

        public override Record Clone()
        {
            var clone = (PlainRecord)MemberwiseClone();
            clone.Values = new Dictionary<string, object>(Values);
            return clone;
        }
    }

    public abstract class PlainRow : Row
    {
        protected PlainRow() : base(true)
        {
        }

        protected PlainRow(RowCreator creator) : base(false)
        {
        }

        protected override TableInfo TableInfo => PlainTables.Info(GetType());

        protected override void AssignRecord(Record rec)
        {
        }

        protected T Get<T>(string name)
        {
            var values = ((PlainRecord)Record).Values;
            if (!values.TryGetValue(name, out var value))
            {
                return default;
            }
            if (value is Row row && Session != null && row.Session != Session)
            {
                values[name] = value = Session.Resolve(row);
            }
            return (T)value;
        }

        protected void Set(string name, object value)
        {
            GetEdit(false, false);
            ((PlainRecord)Record).Values[name] = value;
        }
    }

    public class PlainTable<TRow> : Table where TRow : PlainRow
    {
        protected override Row CreateRow(RowCreator creator) => (Row)Activator.CreateInstance(creator.RowType ?? typeof(TRow), creator);

        protected override void PrepareNames(StringBuilder names, string divider)
        {
            foreach (var property in typeof(TRow).GetProperties().Where(p => p.DeclaringType != typeof(Row) && p.DeclaringType != typeof(PlainRow)))
            {
                names.Append(divider).Append(property.Name);
            }
        }

        public IEnumerable<TRow> All => Rows.Cast<TRow>();

        protected TKey GetKey<TKey>(string name, params string[] fields) where TKey : Key
        {
            return (TKey)Session.Keys[PlainTables.Key(TableInfo, name, t => (Key)Activator.CreateInstance(typeof(TKey), t, fields))];
        }
    }

    public class PlainKey<TRow> : Key<TRow> where TRow : Row
    {
        private readonly string[] fields;

        public PlainKey(Table table, string[] fields) : base(table)
        {
            this.fields = fields;
        }

        protected override object[] GetData(Row row, Record rec) =>
            fields.Select(f => RowCondition.GetValue(row, f)).Append(row.ID).ToArray();

        public SubTable<TRow> this[params object[] values] => new SubTable<TRow>(this, values);

        public new SubTable<TRow> this[RowCondition condition] => base[condition];

        public new TRow Find(params object[] values) => (TRow)base.Find(values);
    }

    /// <summary>Table definitions of the stand-in's own rows: one table a row class, named after it.</summary>
    public static class PlainTables
    {
        private static readonly Dictionary<Type, TableInfo> infos = new Dictionary<Type, TableInfo>();
        private static readonly Dictionary<(TableInfo, string), KeyInfo> keys = new Dictionary<(TableInfo, string), KeyInfo>();

        private static readonly HashSet<System.Reflection.Assembly> scanned = new HashSet<System.Reflection.Assembly>();

        private static void RegisterAll(System.Reflection.Assembly assembly)
        {
            if (!scanned.Add(assembly))
            {
                return;
            }
            foreach (var type in assembly.GetTypes().Where(t => !t.IsAbstract && !t.IsGenericType))
            {
                for (var t = type.BaseType; t != null; t = t.BaseType)
                {
                    if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(PlainTable<>))
                    {
                        var rowType = t.GetGenericArguments()[0];
                        if (!infos.ContainsKey(rowType))
                        {
                            var create = typeof(TableInfo.Create<,,>).MakeGenericType(type, rowType, typeof(PlainRecord));
                            infos[rowType] = (TableInfo)Activator.CreateInstance(create, rowType.Name);
                        }
                        break;
                    }
                }
            }
        }

        public static TableInfo Info(Type rowType)
        {
            lock (infos)
            {
                RegisterAll(rowType.Assembly);
                for (var t = rowType; t != null; t = t.BaseType)
                {
                    if (infos.TryGetValue(t, out var info))
                    {
                        return info;
                    }
                }
            }
            throw new InvalidOperationException($"Nie zarejestrowano tabeli dla {rowType.Name}.");
        }

        public static TTable Table<TTable>(ISessionable session, Type rowType) where TTable : Table =>
            (TTable)session.Session.Tables[Info(rowType)];

        internal static KeyInfo Key(TableInfo table, string name, Func<Table, Key> creator)
        {
            lock (keys)
            {
                if (!keys.TryGetValue((table, name), out var info))
                {
                    keys[(table, name)] = info = new KeyInfo(table, creator) { Name = name };
                }
                return info;
            }
        }
    }
}
