/*
 * Marks a property as a CSV column: Name is its header text, Order sorts the columns, and Format,
 * if set, formats values that implement IFormattable.
 */
using System;

namespace DorbeNor.Utils.Core.Parsers.Csv
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = true)]
    public sealed class CsvColumnAttribute : Attribute
    {
        public CsvColumnAttribute(string name, int order)
        {
            Name = name;
            Order = order;
        }

        public string Name { get; }

        public int Order { get; }

        public string Format { get; set; }
    }
}
