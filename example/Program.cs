// The host's part: opens a stand-in database, loads data from XML and runs the add-on's workers,
// actions, configuration page and scheduled task as enova365 would. Commands are read one a line.
using DorbeNor.Enova.Export.VALTARO;
using Soneta.Business;
using Soneta.Business.Db;
using Soneta.Business.UI;

// Without a data file there is nothing to load, so the program prints usage and exits with code 1.
if (args.Length == 0)
{
    Console.WriteLine("Usage: dotnet run --project example -- <data.xml> [<output folder>]");
    return 1;
}
// The output folder defaults to "out" under the working directory. The data file is loaded through
// Execute like any typed command, so a failed load prints an error line and input is still read.
var host = new Example.Host(args.Length > 1 ? args[1] : "out");
Console.WriteLine(host.Execute("load " + args[0]));
string line;
// Commands are read until end of input, where ReadLine gives null. The exit code is 0 even when
// commands failed, because Execute turns every error into text.
while ((line = Console.ReadLine()) != null)
{
    if (!string.IsNullOrWhiteSpace(line))
    {
        Console.WriteLine(host.Execute(line));
    }
}
return 0;

namespace Example
{
    using System.Collections;
    using System.Reflection;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Xml;

    /// <summary>
    /// Holds one login and one session for the whole run. Every command works in that session,
    /// which is saved after each command that succeeds.
    /// </summary>
    public class Host
    {
        private readonly Login login = new Login();
        private readonly Session session;
        /// <summary>
        /// The configuration page and its context outlive single commands so that config set, get
        /// and call all act on one object. Commit clears page, so the next config command builds a
        /// fresh page and context.
        /// </summary>
        private ICommittable page;
        private Context pageContext;

        public Host(string outputFolder)
        {
            OutputFolder = outputFolder;
            Directory.CreateDirectory(outputFolder);
            session = login.CreateSession(false, false);
        }

        public string OutputFolder { get; }
        public Session Session => session;

        /// <summary>
        /// Gives workers a focused row through the context; NewContext always sets one, even when
        /// the row is null.
        /// </summary>
        private class Navigator : INavigatorContext
        {
            public Row FocusedRow { get; set; }
        }

        /// <summary>Runs one command and saves the session, as enova saves a form.</summary>
        public string Execute(string line)
        {
            // Splits the line into words, where a word that starts with a quote runs to the next
            // quote and loses the quotes. For example, action "Export data" Invoice 5 gives
            // action, Export data, Invoice and 5. Quotes inside a word, as in Name="a b", do not
            // group.
            var words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value).ToArray();
            try
            {
                // Save runs only when Run returns. An exception from Run or from Save itself
                // becomes the error text below.
                var result = Run(words);
                session.Save();
                return result;
            }
            catch (Exception e)
            {
                // Methods called by reflection have their exceptions wrapped in
                // TargetInvocationException, possibly more than once. Unwrapping shows the
                // add-on's own message.
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                return "error: " + e.Message;
            }
        }

        /// <summary>
        /// w[0] picks the command. Too few words end in an index exception that Execute reports as
        /// an error line.
        /// </summary>
        private string Run(string[] w)
        {
            switch (w[0])
            {
                case "load":
                    using (var reader = XmlReader.Create(w[1]))
                    {
                        new SessionReader(session).Read(reader);
                    }
                    return "loaded " + w[1];
                case "list":
                    // Only rows that are instances of the named type are shown, one line each
                    // through Show.
                    var type = SessionReader.RowType(w[1], false);
                    return Show(session.Tables.Of(type).Where(type.IsInstanceOfType));
                case "delete":
                    FindRow(w[1], w[2]).Delete();
                    return "deleted";
                case "action":
                    return Action(w[1], w[2], w.Skip(3).ToArray());
                case "extender":
                    // extender <property> <type> <id>: takes the first worker registered for the
                    // row's type that has a public property of that name. It builds the worker
                    // with a context focused on the row and shows the property's value.
                    var row = FindRow(w[2], w[3]);
                    var extender = CreateWorker(Registered(row.GetType()).First(t => t.GetProperty(w[1]) != null), NewContext(row), row);
                    return Show(extender.GetType().GetProperty(w[1]).GetValue(extender));
                case "call":
                    // call <Namespace.Class.Method> <type> <id>: the text is split at its last
                    // dot, so A.B.Helper.Run gives class A.B.Helper and method Run. The class is
                    // searched by full name in every loaded assembly, and the static method gets
                    // the found row as its only argument.
                    var split = w[1].LastIndexOf('.');
                    var helper = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(w[1].Substring(0, split))).First(t => t != null);
                    return Show(helper.GetMethod(w[1].Substring(split + 1)).Invoke(null, new object[] { FindRow(w[2], w[3]) }));
                case "config":
                    return Config(w.Skip(1).ToArray());
                case "schedule":
                    // The task definition comes from the add-on's configuration and is required.
                    // The remaining words are joined with spaces, so a date and a time typed as
                    // two words parse as one DateTime, in the current culture.
                    var definition = new ExporterEnovaConfig(session).ScheduleTaskDefinition
                        ?? throw new Exception("Nie wybrano definicji zadania w konfiguracji.");
                    definition.Run(new TaskCalculator(session, DateTime.Parse(string.Join(" ", w.Skip(1)))));
                    return "task " + definition.Name + " run";
                default:
                    throw new Exception("Unknown command " + w[0]);
            }
        }

        /// <summary>
        /// IDs are compared as text, so "5" matches ID 5 but "05" does not. A missing row throws
        /// with the type and ID in the message.
        /// </summary>
        private Row FindRow(string typeName, string id)
        {
            var type = SessionReader.RowType(typeName, false);
            return session.Tables.Of(type).FirstOrDefault(r => type.IsInstanceOfType(r) && r.ID.ToString() == id)
                ?? throw new Exception($"No {typeName} {id}");
        }

        /// <summary>
        /// Reads the assembly-level WorkerAttribute of every loaded assembly and keeps those whose
        /// DataType is the given type or one of its base types or interfaces.
        /// </summary>
        private static IEnumerable<Type> Registered(Type dataType) =>
            AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetCustomAttributes<WorkerAttribute>())
                .Where(r => r.DataType.IsAssignableFrom(dataType)).Select(r => r.WorkerType);

        private Context NewContext(Row row)
        {
            var context = new Context(session);
            context.Set(new Navigator { FocusedRow = row });
            if (row != null)
            {
                context.Set(row);
            }
            return context;
        }

        /// <summary>
        /// action &lt;caption&gt; &lt;type&gt; [&lt;id&gt;] [name=value ...]: finds the worker
        /// method that carries the Action attribute with this caption and runs it with the given
        /// row and values.
        /// </summary>
        private string Action(string caption, string typeName, string[] parameters)
        {
            var type = SessionReader.RowType(typeName);
            // A first parameter without '=' is the row's ID; otherwise the action runs with no
            // row. For example, 5 and Count=3 pick row 5 and leave Count=3 as a value.
            var row = parameters.Length > 0 && !parameters[0].Contains('=') ? FindRow(typeName, parameters[0]) : null;
            var context = NewContext(row);
            var values = parameters.Where(p => p.Contains('=')).ToArray();
            // Actions may be registered for the row type or for the type of its table, so both
            // sets of workers are searched. The first method whose Action name equals the caption
            // is used.
            var candidates = Registered(type).Concat(Registered(session.Tables.Of(type).GetType()));
            var (workerType, method) = candidates.SelectMany(t => t.GetMethods().Select(m => (t, m)))
                .First(x => x.m.GetCustomAttribute<ActionAttribute>()?.Name == caption);
            var worker = CreateWorker(workerType, context, row, values);
            // A static IsEnabled<Method>(Context) on the worker type, when present, can block the
            // action before it is invoked.
            var isEnabled = workerType.GetMethod("IsEnabled" + method.Name, new[] { typeof(Context) });
            if (isEnabled != null && !(bool)isEnabled.Invoke(null, new object[] { context }))
            {
                return "action is disabled";
            }
            var result = method.Invoke(worker, null);
            // A query returned by the action is answered at once. A parameters object of the
            // query's type is built from the same context and filled with the same name=value
            // pairs.
            if (result is QueryContextInformation query)
            {
                var answers = Activator.CreateInstance(query.ParametersType, context);
                SetValues(answers, values);
                result = query.Answer(answers);
            }
            return Show(result);
        }

        /// <summary>
        /// Uses a constructor taking Context when there is one, else the parameterless one. Then it
        /// fills every public property marked [Context].
        /// </summary>
        private object CreateWorker(Type type, Context context, Row row, string[] values = null)
        {
            var worker = type.GetConstructor(new[] { typeof(Context) }) != null ? Activator.CreateInstance(type, context) : Activator.CreateInstance(type);
            foreach (var property in type.GetProperties().Where(p => p.GetCustomAttribute<ContextAttribute>() != null))
            {
                object value;
                if (property.PropertyType == typeof(Context))
                {
                    value = context;
                }
                else if (property.PropertyType == typeof(Session))
                {
                    value = session;
                }
                else if (typeof(ContextBase).IsAssignableFrom(property.PropertyType))
                {
                    // A parameters object is created for the context, filled from the name=value
                    // pairs and added to the context, so later lookups by type find this same
                    // object. With no values it keeps its defaults.
                    value = Activator.CreateInstance(property.PropertyType, context);
                    SetValues(value, values ?? new string[0]);
                    context.Set(value);
                }
                else
                {
                    // Any other marked property is looked up by its type in the context.
                    value = context.Get(property.PropertyType);
                }
                property.SetValue(worker, value);
            }
            return worker;
        }

        /// <summary>
        /// Each value is split at its first '=', so Filter.Name=x=y sets path Filter.Name to "x=y".
        /// The dotted path is walked through properties from the target. Row-typed properties take
        /// the row of that type whose ID or ToString text equals the value; other types go through
        /// ValueParser. A value without '=' fails on pair[1].
        /// </summary>
        private void SetValues(object target, IEnumerable<string> values)
        {
            foreach (var pair in values.Select(v => v.Split('=', 2)))
            {
                var path = pair[0].Split('.');
                var owner = path.SkipLast(1).Aggregate(target, (o, name) => o.GetType().GetProperty(name).GetValue(o));
                var property = owner.GetType().GetProperty(path.Last());
                property.SetValue(owner, typeof(Row).IsAssignableFrom(property.PropertyType)
                    ? session.Tables.Of(property.PropertyType).FirstOrDefault(r => r.ID.ToString() == pair[1] || r.ToString() == pair[1])
                        ?? throw new Exception($"No {property.PropertyType.Name} {pair[1]}")
                    : ValueParser.Parse(pair[1], property.PropertyType));
            }
        }

        private string Config(string[] w)
        {
            if (page == null)
            {
                pageContext = new Context(session);
                // Single requires exactly one worker registered for the configuration type.
                page = (ICommittable)CreateWorker(Registered(typeof(ExporterEnovaConfig)).Single(), pageContext, null);
            }
            switch (w[0])
            {
                case "set":
                    SetValues(page, w.Skip(1));
                    return "set";
                case "get":
                    // Reads a dotted property path starting at the page, for example a nested
                    // object's property.
                    return Show(w[1].Split('.').Aggregate((object)page, (o, name) => o.GetType().GetProperty(name).GetValue(o)));
                case "call":
                    var path = w[1].Split('.');
                    var owner = path.SkipLast(1).Aggregate((object)page, (o, name) => o.GetType().GetProperty(name).GetValue(o));
                    // Invokes a parameterless method on the object at the end of the path.
                    return Show(owner.GetType().GetMethod(path.Last()).Invoke(owner, null));
                case "commit":
                    // OnCommitting runs before the save and OnCommitted after it. Execute then
                    // saves once more.
                    page.OnCommitting(pageContext);
                    session.Save();
                    page.OnCommitted(pageContext);
                    page = null;
                    return "committed";
                default:
                    throw new Exception("Unknown config command " + w[0]);
            }
        }

        /// <summary>
        /// The order of cases matters: a string is also IEnumerable and must be caught first. A
        /// returned file is written into the output folder, replacing any file of that name. A
        /// collection view is shown through its source list.
        /// </summary>
        private string Show(object value)
        {
            switch (value)
            {
                case null:
                    return "ok";
                case string text:
                    return text;
                case NamedStream stream:
                    var path = Path.Combine(OutputFolder, stream.FileName);
                    File.WriteAllBytes(path, stream.Data);
                    return "saved " + path;
                case CollectionView view:
                    return Show(view.SourceList);
                case IEnumerable items:
                    var lines = new StringBuilder();
                    foreach (var item in items)
                    {
                        lines.AppendLine(Describe(item));
                    }
                    return lines.ToString().TrimEnd();
                default:
                    return Describe(value);
            }
        }

        /// <summary>
        /// Rows and other objects are shown as name=value pairs of their unindexed properties of
        /// value, string or row type, leaving out members declared in Soneta.Business. ID is one of
        /// those left out, so a row gets it as a prefix, as in ID=5 Name=x.
        /// </summary>
        private static string Describe(object item)
        {
            if (item is string || item.GetType().IsValueType)
            {
                return item.ToString();
            }
            var properties = item.GetType().GetProperties()
                .Where(p => p.GetIndexParameters().Length == 0 && p.DeclaringType.Namespace != "Soneta.Business"
                    && (p.PropertyType.IsValueType || p.PropertyType == typeof(string) || typeof(Row).IsAssignableFrom(p.PropertyType)));
            var prefix = item is Row row ? "ID=" + row.ID + " " : string.Empty;
            return prefix + string.Join(" ", properties.Select(p => p.Name + "=" + p.GetValue(item)));
        }
    }
}
