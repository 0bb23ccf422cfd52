// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host: XML import of rows and configuration.
// Element name = row class name, attributes = property values, child elements = the parent's owned rows,
// <Feature Name="" Value="" From=""/> = a feature of the parent row, <Config Name="a/b/c" Value="" Type=""/> = a configuration value
// (text, or of the type named by Type, e.g. MemoText).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Soneta.Types;

namespace Soneta.Business
{
    public class SessionReader
    {
        private static readonly string[] keyNames = { "Kod", "Code", "Nazwa", "Name" };
        private readonly Session session;

        public SessionReader(Session session)
        {
            this.session = session;
        }

        public void Read(System.Xml.XmlReader reader)
        {
            var root = XElement.Load(reader);
            foreach (var element in root.Elements())
            {
                ReadElement(element, null);
            }
        }

        private void ReadElement(XElement element, Row parent)
        {
            var name = element.Name.LocalName;
            if (name == "Config")
            {
                var valueType = (string)element.Attribute("Type");
                session.Database.Config[(string)element.Attribute("Name")] = valueType == null ? (string)element.Attribute("Value")
                    : Convert((string)element.Attribute("Value"), AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).First(t => t.Name == valueType));
                return;
            }
            if (name == "Feature")
            {
                var from = element.Attribute("From") == null ? Date.MinValue : Date.Parse((string)element.Attribute("From"));
                parent.Features.SetValue((string)element.Attribute("Name"), from, ValueOf((string)element.Attribute("Value")));
                return;
            }
            var type = RowType(name);
            var row = FindExisting(type, element, parent);
            var added = row == null;
            row ??= (Row)Activator.CreateInstance(type, true);
            if (parent != null)
            {
                type.GetProperties().First(p => p.CanWrite && p.PropertyType.IsInstanceOfType(parent)).SetValue(row, parent);
            }
            foreach (var attribute in element.Attributes())
            {
                var property = type.GetProperty(attribute.Name.LocalName)
                    ?? throw new ArgumentException($"{name} nie ma pola {attribute.Name.LocalName}.");
                property.SetValue(row, Convert(attribute.Value, property.PropertyType));
            }
            if (added)
            {
                session.AddRow(row);
            }
            foreach (var child in element.Elements())
            {
                ReadElement(child, row);
            }
        }

        private static object ValueOf(string text) => bool.TryParse(text, out var b) ? b : text;

        private object Convert(string text, Type type)
        {
            if (typeof(Row).IsAssignableFrom(type))
            {
                return string.IsNullOrEmpty(text) ? null : FindByKey(type, text)
                    ?? throw new ArgumentException($"Nie znaleziono {type.Name} '{text}'.");
            }
            return ValueParser.Parse(text, type);
        }

        public static Type RowType(string name, bool concrete = true)
        {
            return AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
                .FirstOrDefault(t => t.Name == name && !(concrete && t.IsAbstract) && typeof(Row).IsAssignableFrom(t))
                ?? throw new ArgumentException($"Nieznany rodzaj wiersza: {name}.");
        }

        private Table TableOf(Type type) => session.Tables.Of(type);

        private Row FindByKey(Type type, string key)
        {
            var property = keyNames.Select(type.GetProperty).FirstOrDefault(p => p != null);
            return TableOf(type).FirstOrDefault(r => type.IsInstanceOfType(r) && property != null && Equals(property.GetValue(r)?.ToString(), key));
        }

        private Row FindExisting(Type type, XElement element, Row parent)
        {
            var table = TableOf(type);
            var unique = table.TableInfo.Keys.FirstOrDefault(k => k.Unique && k.KeyFields != null)?.KeyFields;
            var fields = unique ?? keyNames.Where(n => type.GetProperty(n) != null).Take(1).ToArray();
            if (parent != null || fields.Length == 0 || fields.Any(f => element.Attribute(f) == null))
            {
                return null;
            }
            return table.FirstOrDefault(r => type.IsInstanceOfType(r) && fields.All(f =>
                RowCondition.ValuesEqual(type.GetProperty(f).GetValue(r), Convert((string)element.Attribute(f), type.GetProperty(f).PropertyType))));
        }
    }
}
