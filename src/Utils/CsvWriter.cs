/*
 * Writes CSV to a caller's stream, either as rows of strings or as objects whose [CsvColumn]
 * properties become cells. For objects, the columns are found once per type by reflection, sorted
 * by Order and cached. The first object row also writes a header of column names unless
 * IgnoreHeader is set. Cells are formatted with CultureInfo and quoted only when needed.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace DorbeNor.Utils.Core.Parsers.Csv
{
    public class CsvWriter : IDisposable
    {
        /// <summary>
        /// Shared by all writers and keyed by the record's runtime type.
        /// </summary>
        private static readonly ConcurrentDictionary<Type, (PropertyInfo Property, CsvColumnAttribute Column)[]> Columns = new();

        private readonly StreamWriter writer;
        private bool headerWritten;

        public CsvWriter(Stream stream, Encoding encoding)
        {
            // leaveOpen keeps the caller's stream usable after Dispose, which only flushes and
            // closes the writer. Lines end in "\n" alone.
            writer = new StreamWriter(stream, encoding, 4096, leaveOpen: true) { NewLine = "\n" };
        }

        public char Delimiter { get; set; } = ',';

        public char Quote { get; set; } = '"';

        public CultureInfo CultureInfo { get; set; } = CultureInfo.InvariantCulture;

        public bool IgnoreHeader { get; set; }

        public void WriteRow(string[] cells)
        {
            writer.WriteLine(string.Join(Delimiter, (cells ?? Array.Empty<string>()).Select(Escape)));
        }

        public void WriteRow(object record)
        {
            if (record == null)
            {
                throw new ArgumentNullException(nameof(record));
            }

            var columns = GetColumns(record.GetType());
            if (!IgnoreHeader && !headerWritten)
            {
                WriteRow(columns.Select(c => c.Column.Name).ToArray());
            }

            // Set even when the header is skipped, so the header depends only on the first record
            // and never appears in the middle of the output.
            headerWritten = true;
            WriteRow(columns.Select(c => Format(c.Property.GetValue(record), c.Column.Format)).ToArray());
        }

        public void Dispose()
        {
            writer.Dispose();
        }

        private static (PropertyInfo Property, CsvColumnAttribute Column)[] GetColumns(Type type)
        {
            return Columns.GetOrAdd(type, t => t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Select(p => (Property: p, Column: p.GetCustomAttribute<CsvColumnAttribute>(true)))
                .Where(c => c.Column != null)
                .OrderBy(c => c.Column.Order)
                .ToArray());
        }

        private string Format(object value, string format)
        {
            return value switch
            {
                null => string.Empty,
                IFormattable formattable => formattable.ToString(format, CultureInfo),
                _ => value.ToString(),
            };
        }

        /// <summary>
        /// Null and empty both give an empty cell. A cell with the delimiter, the quote or a line
        /// break is quoted with inner quotes doubled, so a,"b becomes "a,""b" with the defaults.
        /// </summary>
        private string Escape(string cell)
        {
            if (string.IsNullOrEmpty(cell))
            {
                return string.Empty;
            }

            if (cell.IndexOfAny(new[] { Delimiter, Quote, '\r', '\n' }) < 0)
            {
                return cell;
            }

            var quote = Quote.ToString();
            return quote + cell.Replace(quote, quote + quote) + quote;
        }
    }
}
