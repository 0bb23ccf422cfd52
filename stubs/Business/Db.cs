// Stand-in of enova365 (Soneta.Business.Db) for running the add-on outside the host: task definitions
// and the scheduler's calculator. A task definition names a static method that takes a TaskCalculator.
using System;
using System.Linq;
using Soneta.Business;

namespace Soneta.Business.Db
{
    public class BusinessModule : PlainModule<BusinessModule>
    {
        public TaskDefs TaskDefs => PlainTables.Table<TaskDefs>(this, typeof(TaskDefinition));
    }

    public class TaskDefs : PlainTable<TaskDefinition>
    {
        public PlainKey<TaskDefinition> WgOperator => GetKey<PlainKey<TaskDefinition>>(nameof(WgOperator), "Operator", "Name");
    }

    public class TaskDefinition : PlainRow
    {
        public TaskDefinition()
        {
        }

        public TaskDefinition(RowCreator creator) : base(creator)
        {
        }

        public string Name { get => Get<string>(nameof(Name)); set => Set(nameof(Name), value); }
        public string Operator { get => Get<string>(nameof(Operator)) ?? string.Empty; set => Set(nameof(Operator), value); }
        public string TableName { get => Get<string>(nameof(TableName)); set => Set(nameof(TableName), value); }
        /// <summary>Full name of the static method the task runs, e.g. <c>Namespace.Class.Method</c>.</summary>
        public string Method { get => Get<string>(nameof(Method)); set => Set(nameof(Method), value); }

        public void Run(TaskCalculator calculator)
        {
            var split = Method.LastIndexOf('.');
            var type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(Method.Substring(0, split))).FirstOrDefault(t => t != null)
                ?? throw new InvalidOperationException($"Nie znaleziono klasy zadania {Method}.");
            type.GetMethod(Method.Substring(split + 1), new[] { typeof(TaskCalculator) }).Invoke(null, new object[] { calculator });
        }

        public override string ToString() => Name;
    }

    public class TaskCalculator : ISessionable
    {
        public TaskCalculator(Session session, DateTime time)
        {
            Session = session;
            Time = time;
        }

        public Session Session { get; }
        /// <summary>The moment the scheduler runs the task.</summary>
        public DateTime Time { get; }
    }
}
