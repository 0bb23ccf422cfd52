// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host: features of rows, with history by date.
using System.Collections.Generic;
using System.Linq;
using Soneta.Types;

namespace Soneta.Business
{
    internal class FeatureValues : Dictionary<string, SortedList<Date, object>>
    {
    }

    public class FeatureCollection
    {
        private readonly Row row;

        internal FeatureCollection(Row row)
        {
            this.row = row;
        }

        private Database Database => row.Session.Database;

        public ICollection<string> Definitions =>
            Database.FeatureDefinitions.TryGetValue(row.GetTableInfo().Name, out var names) ? names : new HashSet<string>();

        public void SetValue(string name, Date from, object value)
        {
            var tableName = row.GetTableInfo().Name;
            if (!Database.FeatureDefinitions.TryGetValue(tableName, out var names))
            {
                Database.FeatureDefinitions[tableName] = names = new HashSet<string>();
            }
            names.Add(name);
            if (!row.Record.Features.TryGetValue(name, out var history))
            {
                row.Record.Features[name] = history = new SortedList<Date, object>();
            }
            history[from] = value;
        }

        public FeatureHistory GetHistory(string name)
        {
            row.Record.Features.TryGetValue(name, out var history);
            return new FeatureHistory(history);
        }

        public string GetString(string name) => GetHistory(name)[Date.MaxValue].ToString();

        public Time GetTime(string name) => GetString(name) is var text && text.Length > 0 ? Time.Parse(text) : Time.Zero;

        public int GetInt(string name) => GetString(name) is var text && text.Length > 0 ? int.Parse(text) : 0;

        /// <summary>Value of a yes/no feature on a day; <paramref name="source"/> names the reader and does not change the value.</summary>
        public bool GetBool(string name, string source, Date date)
        {
            var value = GetHistory(name)[date];
            return value is bool b ? b : bool.TryParse(value?.ToString(), out var parsed) && parsed;
        }
    }

    public class FeatureHistory
    {
        private readonly SortedList<Date, object> history;

        internal FeatureHistory(SortedList<Date, object> history)
        {
            this.history = history;
        }

        public object this[Date date] =>
            history?.Where(h => h.Key <= date).Select(h => h.Value).LastOrDefault() ?? string.Empty;
    }
}
