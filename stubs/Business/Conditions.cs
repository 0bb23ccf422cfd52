// Stand-in of enova365 (Soneta.Business) for running the add-on outside the host: row conditions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Soneta.Business
{
    public class AccessorContext
    {
        public object EditValue { get; set; }
        public Context Context { get; set; }
    }

    public abstract class RowCondition
    {
        public static readonly RowCondition Empty = new Const(true);

        public abstract bool IsAccepted(object row);

        public bool IsAccepted(AccessorContext context) => IsAccepted(context.EditValue);

        public static RowCondition operator &(RowCondition a, RowCondition b) => new Join(a, b, true);

        public static RowCondition operator |(RowCondition a, RowCondition b) => new Join(a, b, false);

        /// <summary>
        /// Compiles a condition such as <c>Definicja.Kod = 'UWYP' AND (Dni &gt; 2 OR NOT Urlop.Przyczyna = 'Wczasowy')</c>:
        /// comparisons <c>= &lt;&gt; &lt; &lt;= &gt; &gt;=</c> of a property path with a 'text', a number, true or false,
        /// joined by AND, OR and NOT, with parentheses. A literal is read as the type of the property it is compared with.
        /// </summary>
        public static RowCondition Compile(string text)
        {
            var tokens = Regex.Matches(text ?? string.Empty, @"\s*('(?:[^']|'')*'|<>|<=|>=|[=<>()]|[^\s=<>()']+)")
                .Select(m => m.Groups[1].Value).ToList();
            var position = 0;
            var result = tokens.Count == 0 ? Empty : ParseOr(tokens, ref position);
            if (position != tokens.Count)
            {
                throw new FormatException($"Nieoczekiwany element '{tokens[position]}' w warunku: {text}");
            }
            return result;
        }

        private static bool IsWord(List<string> tokens, int position, string word) =>
            position < tokens.Count && string.Equals(tokens[position], word, StringComparison.OrdinalIgnoreCase);

        private static RowCondition ParseOr(List<string> tokens, ref int position)
        {
            var left = ParseAnd(tokens, ref position);
            while (IsWord(tokens, position, "OR"))
            {
                position++;
                left |= ParseAnd(tokens, ref position);
            }
            return left;
        }

        private static RowCondition ParseAnd(List<string> tokens, ref int position)
        {
            var left = ParseNot(tokens, ref position);
            while (IsWord(tokens, position, "AND"))
            {
                position++;
                left &= ParseNot(tokens, ref position);
            }
            return left;
        }

        private static RowCondition ParseNot(List<string> tokens, ref int position)
        {
            if (IsWord(tokens, position, "NOT"))
            {
                position++;
                return new Not(ParseNot(tokens, ref position));
            }
            if (IsWord(tokens, position, "("))
            {
                position++;
                var inner = ParseOr(tokens, ref position);
                if (!IsWord(tokens, position++, ")"))
                {
                    throw new FormatException("Brak nawiasu zamykającego w warunku.");
                }
                return inner;
            }
            if (position + 3 > tokens.Count)
            {
                throw new FormatException("Niepełne porównanie w warunku.");
            }
            var path = tokens[position];
            var op = tokens[position + 1];
            var literal = tokens[position + 2];
            position += 3;
            return new Compare(path, op, literal);
        }

        internal static object GetValue(object source, string path)
        {
            foreach (var name in path.Split('.'))
            {
                if (source == null)
                {
                    return null;
                }
                var property = source.GetType().GetProperty(name)
                    ?? throw new ArgumentException($"Brak pola '{name}' w {source.GetType().Name}.");
                source = property.GetValue(source);
            }
            return source;
        }

        internal static bool ValuesEqual(object a, object b)
        {
            if (a == null || b == null)
            {
                return a == null && b == null;
            }
            if (a is IRow || b is IRow)
            {
                return a is IRow ra && b is IRow rb && ra.GetType() == rb.GetType() && ra.ID == rb.ID;
            }
            if (IsNumber(a) && IsNumber(b))
            {
                return Convert.ToDecimal(a) == Convert.ToDecimal(b);
            }
            return Equals(a, b);
        }

        private static bool IsNumber(object value) => value is Enum || (value is IConvertible && !(value is string) && !(value is bool) && !(value is DateTime));

        private class Const : RowCondition
        {
            private readonly bool value;

            public Const(bool value)
            {
                this.value = value;
            }

            public override bool IsAccepted(object row) => value;
        }

        private class Not : RowCondition
        {
            private readonly RowCondition inner;

            public Not(RowCondition inner)
            {
                this.inner = inner;
            }

            public override bool IsAccepted(object row) => !inner.IsAccepted(row);
        }

        private class Join : RowCondition
        {
            private readonly RowCondition a;
            private readonly RowCondition b;
            private readonly bool and;

            public Join(RowCondition a, RowCondition b, bool and)
            {
                this.a = a;
                this.b = b;
                this.and = and;
            }

            public override bool IsAccepted(object row) => and ? a.IsAccepted(row) && b.IsAccepted(row) : a.IsAccepted(row) || b.IsAccepted(row);
        }

        private class Compare : RowCondition
        {
            private readonly string path;
            private readonly string op;
            private readonly string literal;

            public Compare(string path, string op, string literal)
            {
                this.path = path;
                this.op = op;
                this.literal = literal;
            }

            public override bool IsAccepted(object row)
            {
                var value = GetValue(row, path);
                object other;
                if (literal.StartsWith("'"))
                {
                    var text = literal.Substring(1, literal.Length - 2).Replace("''", "'");
                    other = value == null || value is string ? text : ValueParser.Parse(text, value.GetType());
                }
                else if (string.Equals(literal, "null", StringComparison.OrdinalIgnoreCase))
                {
                    other = null;
                }
                else
                {
                    other = value == null ? literal : ValueParser.Parse(literal, value.GetType());
                }
                switch (op)
                {
                    case "=":
                        return ValuesEqual(value, other);
                    case "<>":
                        return !ValuesEqual(value, other);
                }
                if (value == null || other == null)
                {
                    return false;
                }
                var c = KeyComparer.CompareValues(value, other);
                switch (op)
                {
                    case "<":
                        return c < 0;
                    case "<=":
                        return c <= 0;
                    case ">":
                        return c > 0;
                    case ">=":
                        return c >= 0;
                    default:
                        throw new FormatException($"Nieznany operator '{op}' w warunku.");
                }
            }
        }
    }

    public abstract class FieldCondition : RowCondition
    {
        protected FieldCondition(string field)
        {
            Field = field;
        }

        public string Field { get; }

        public class Equal : FieldCondition
        {
            private readonly object value;

            public Equal(string field, object value) : base(field)
            {
                this.value = value;
            }

            public override bool IsAccepted(object row) => ValuesEqual(GetValue(row, Field), value);
        }

        public class NotEqual : FieldCondition
        {
            private readonly object value;

            public NotEqual(string field, object value) : base(field)
            {
                this.value = value;
            }

            public override bool IsAccepted(object row) => !ValuesEqual(GetValue(row, Field), value);
        }

        public class In : FieldCondition
        {
            private readonly object[] values;

            public In(string field, IEnumerable values) : base(field)
            {
                this.values = values.Cast<object>().ToArray();
            }

            public override bool IsAccepted(object row)
            {
                var value = GetValue(row, Field);
                return values.Any(v => ValuesEqual(value, v));
            }
        }
    }

    /// <summary>Reads a value of a given type from its text form (XML attributes, condition literals).</summary>
    public static class ValueParser
    {
        public static object Parse(string text, Type type)
        {
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(string) || type == typeof(object))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(Guid))
            {
                return Guid.Parse(text);
            }
            var implicitFromString = type.GetMethods().FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == type
                && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType == typeof(string));
            if (implicitFromString != null)
            {
                return implicitFromString.Invoke(null, new object[] { text });
            }
            var parse = type.GetMethod("Parse", new[] { typeof(string) });
            if (parse != null && parse.IsStatic && !type.IsPrimitive && type != typeof(decimal) && type != typeof(DateTime))
            {
                return parse.Invoke(null, new object[] { text });
            }
            return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }
    }
}
