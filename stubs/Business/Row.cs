// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host: rows and records.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business
{
    public interface IRow : ISessionable
    {
        int ID { get; }
    }

    public enum RowState
    {
        Detached,
        Added,
        Unchanged,
        Modified,
        Deleted
    }

    [Flags]
    public enum AccessRights
    {
        Denied = 0,
        ReadOnly = 1,
        Granted = 3
    }

    public delegate void RowDelegate<TRow>(TRow row);

    public delegate void RowDelegate<TRow, TValue>(TRow row, ref TValue value);

    public delegate void RowAccessRightsDelegate<TRow>(TRow row, ref AccessRights rights);

    public delegate void RowReadOnlyDelegate<TRow>(TRow row, ref bool readOnly);

    public abstract class Record
    {
        internal Type RowType;
        internal FeatureValues Features = new FeatureValues();

        public abstract Record Clone();

        public virtual void Load(RecordReader creator)
        {
        }
    }

    public abstract class GuidedRecord : Record
    {
        public Guid Guid = Guid.NewGuid();
    }

    /// <summary>Reads a record's fields one after another from a list of values.</summary>
    public class RecordReader
    {
        private readonly Queue<object> values;

        public RecordReader(IEnumerable<object> values)
        {
            this.values = new Queue<object>(values);
        }

        private T Next<T>() => (T)values.Dequeue();

        public DateTime Read_datetime() => Next<DateTime>();
        public string Read_string() => Next<string>();
        public Types.FromTo Read_FromTo() => Next<Types.FromTo>();
        public int Read_int() => Convert.ToInt32(values.Dequeue());
        public double Read_double() => Next<double>();
        public Guid Read_guid() => Next<Guid>();
        public Types.Date Read_date() => Next<Types.Date>();
        public Types.Time Read_time() => Next<Types.Time>();
        public bool Read_boolean() => Next<bool>();
        public IRow Read_Row(TableInfo info) => Next<IRow>();
    }

    public interface IRecordInvoker<TRow, TResult>
    {
        TResult InvokeAction(object action, Action<Record, object> invoker);
    }

    public abstract class Row : IRow
    {
        private Record record;
        private FeatureCollection features;

        protected Row(bool create)
        {
        }

        public int ID { get; internal set; }
        public RowState State { get; internal set; }
        public Table Table { get; internal set; }
        public Session Session => Table?.Session;
        internal Record Record
        {
            get
            {
                GetRecord();
                return record;
            }
        }
        protected abstract TableInfo TableInfo { get; }
        internal TableInfo GetTableInfo() => TableInfo;
        protected virtual Row PrimaryRow => null;
        public FeatureCollection Features => features ??= new FeatureCollection(this);

        protected abstract void AssignRecord(Record rec);

        internal void SetRecord(Record rec)
        {
            record = rec;
            AssignRecord(rec);
        }

        protected void GetRecord()
        {
            if (record == null)
            {
                SetRecord(TableInfo.CreateRecord());
            }
        }

        internal void Attach(Table table, int id)
        {
            GetRecord();
            Table = table;
            ID = id;
            State = RowState.Added;
            table.AllRows.Add(this);
            OnAdded();
        }

        internal void Loaded() => OnLoaded();

        protected void GetEdit(bool noRecord, bool b)
        {
            GetRecord();
            if (State == RowState.Detached)
            {
                return;
            }
            if (State == RowState.Deleted || IsReadOnly())
            {
                throw new RowException(this, $"Wiersz {this} jest tylko do odczytu.");
            }
            Session.Touch(this);
            OnEditing();
            if (State == RowState.Unchanged)
            {
                State = RowState.Modified;
            }
        }

        protected void ResyncSet(KeyInfo info)
        {
        }

        protected MemoBin CreateMemoBin(string name) => new MemoBin();

        protected Row GetRowReference(ref IRow reference)
        {
            if (reference is Row row && Session != null && row.Session != Session)
            {
                reference = Session.Resolve(row);
            }
            return (Row)reference;
        }

        public virtual bool IsReadOnly() => CalcReadOnly();

        protected virtual bool CalcReadOnly() => false;

        public virtual AccessRights GetObjectRight() => CalcObjectRight();

        protected AccessRights CalcObjectRight() => AccessRights.Granted;

        protected virtual AccessRights GetParentsObjectRight() => CalcParentsObjectRight();

        protected AccessRights CalcParentsObjectRight() => AccessRights.Granted;

        protected virtual void LockGuidedRoot()
        {
        }

        protected void LockGuidedRoot(Row row)
        {
        }

        public virtual GuidedRow GetGuidedRoot() => PrimaryRow?.GetGuidedRoot();

        public void Delete()
        {
            if (State == RowState.Deleted || State == RowState.Detached)
            {
                return;
            }
            OnDeleting();
            foreach (var info in TableInfo.All.SelectMany(t => t.Keys).Where(k => k.DeleteCascade))
            {
                var key = Session.Keys[info];
                foreach (var child in key.Select(new object[] { this }).ToArray())
                {
                    child.Delete();
                }
            }
            Session.Touch(this);
            State = RowState.Deleted;
            OnDeleted();
        }

        protected virtual void OnAdded()
        {
        }

        protected virtual void OnLoaded()
        {
        }

        protected virtual void OnEditing()
        {
        }

        protected virtual void OnDeleting()
        {
        }

        protected virtual void OnDeleted()
        {
        }

        protected virtual void OnRepacked()
        {
        }
    }

    public abstract class GuidedRow : Row
    {
        protected GuidedRow(bool create) : base(create)
        {
        }

        public Guid Guid => ((GuidedRecord)Record).Guid;

        public override GuidedRow GetGuidedRoot() => this;
    }

    public class RowException : Exception
    {
        public RowException(Row row, string message) : base(message)
        {
            Row = row;
        }

        public Row Row { get; }
    }

    public class RequiredException : RowException
    {
        public RequiredException(Row row, string field) : base(row, $"Pole '{field}' jest wymagane.")
        {
        }
    }

    public class ValueToLongException : RowException
    {
        public ValueToLongException(Row row, string field, int length) : base(row, $"Wartość pola '{field}' jest dłuższa niż {length} znaków.")
        {
        }
    }

    public abstract class Verifier
    {
        protected Verifier(IRow row)
        {
            Row = row;
        }

        public IRow Row { get; }
        public virtual string Description => "Błąd weryfikacji wiersza.";

        protected abstract bool IsValid();

        internal bool Check() => IsValid();
    }

    public abstract class RequiredVerifier : Verifier
    {
        private readonly string fieldName;

        protected RequiredVerifier(IRow row, string field) : base(row)
        {
            fieldName = field;
        }

        public override string Description => $"Pole '{fieldName}' jest wymagane.";
    }

    public class VerifierCollection : List<Verifier>
    {
    }

    public class MemoBin
    {
        private readonly byte[] data;

        public MemoBin() : this(null)
        {
        }

        public MemoBin(byte[] data)
        {
            this.data = data;
        }

        public MemoBin Clone() => new MemoBin(data);

        public static implicit operator MemoBin(byte[] data) => new MemoBin(data);

        public static implicit operator byte[](MemoBin memo) => memo?.data;
    }

    public class NamedStream
    {
        public NamedStream(string fileName, byte[] data)
        {
            FileName = fileName;
            Data = data;
        }

        public string FileName { get; }
        public byte[] Data { get; }
    }
}
