// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host: contexts, attributes and UI holders.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Soneta.Business
{
    public class Context : ISessionable
    {
        private readonly List<object> items = new List<object>();

        public Context(Session session)
        {
            Session = session;
        }

        public static Context Empty => new Context(null);

        public Session Session { get; }
        public Login Login => Session?.Login;

        public Context Clone(Session session)
        {
            var clone = new Context(session);
            clone.items.AddRange(items);
            return clone;
        }

        public void Set(object value)
        {
            items.RemoveAll(i => i.GetType() == value.GetType());
            items.Add(value);
        }

        public bool Contains(Type type) => items.Any(type.IsInstanceOfType);

        public object Get(Type type) => items.LastOrDefault(type.IsInstanceOfType);

        public T Get<T>(bool required)
        {
            var value = Get(typeof(T));
            if (value == null && required)
            {
                throw new InvalidOperationException($"Brak w kontekście obiektu {typeof(T).Name}.");
            }
            return (T)value;
        }
    }

    public class ContextBase : ISessionable
    {
        public ContextBase(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public Session Session => Context.Session;

        public event EventHandler Changed;

        protected virtual void OnChanged(EventArgs args) => Changed?.Invoke(this, args);
    }

    public interface ICommittable
    {
        object OnCommitting(Context cx);

        object OnCommitted(Context cx);
    }

    public interface INavigatorContext
    {
        Row FocusedRow { get; }
    }

    public class UILocation
    {
        public string PageXmlName { get; set; }
    }

    public class ViewInfo
    {
        public string ResourceName { get; set; }
        public bool ReadOnly { get; set; }
    }

    public class LookupInfo
    {
        public class TableItem
        {
            /// <summary>
            /// This stub keeps none of its arguments, so the view, condition and display field have
            /// no effect; in enova365 they give the lookup its rows and its shown field.
            /// </summary>
            public TableItem(View view, RowCondition condition, string displayField)
            {
            }

            public Type ViewInfoType { get; set; }
        }
    }

    /// <summary>A question the host shows: it builds the parameters object, lets the user fill it and calls back.</summary>
    public class QueryContextInformation
    {
        private readonly Func<object, object> callback;

        private QueryContextInformation(Type parametersType, Func<object, object> callback)
        {
            ParametersType = parametersType;
            this.callback = callback;
        }

        public Type ParametersType { get; }

        public static QueryContextInformation Create<T>(Func<T, object> callback) =>
            new QueryContextInformation(typeof(T), p => callback((T)p));

        public object Answer(object parameters) => callback(parameters);
    }

    [Flags]
    public enum ActionMode
    {
        None = 0,
        SingleRow = 1,
        SingleSession = 2,
        Progress = 4,
        OnlyForm = 8
    }

    public enum ActionTarget
    {
        Menu = 1,
        ToolbarWithText = 2,
        Toolbar = 4
    }

    public enum ActionIcon
    {
        None,
        DOWNLOAD,
        Information
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ActionAttribute : Attribute
    {
        public ActionAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
        public ActionIcon Icon { get; set; }
        public ActionTarget Target { get; set; }
        public ActionMode Mode { get; set; }
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class ContextAttribute : Attribute
    {
    }

    /// <summary>Registers a worker class for the rows (or contexts) of a type; the host finds workers through it.</summary>
    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public class WorkerAttribute : Attribute
    {
        public WorkerAttribute(Type workerType, Type dataType)
        {
            WorkerType = workerType;
            DataType = dataType;
        }

        public Type WorkerType { get; }
        public Type DataType { get; }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ChildTableAttribute : Attribute
    {
        public ChildTableAttribute(string table, string rowType, string field)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public class ParentTableAttribute : Attribute
    {
        public ParentTableAttribute(string table)
        {
        }
    }
}

namespace Soneta.Business.UI
{
    using System.Collections;

    public class CollectionView
    {
        public IEnumerable SourceList { get; set; }
        public bool AllowModification { get; set; } = true;
    }

    [AttributeUsage(AttributeTargets.Property)]
    public class AttributeInheritanceAttribute : Attribute
    {
    }
}

namespace Soneta.Tools
{
    public interface IItemTyped
    {
        Type ItemType { get; }
    }
}

namespace Soneta.Langs
{
    [AttributeUsage(AttributeTargets.All)]
    public class TranslateIgnoreAttribute : Attribute
    {
    }
}
