// Part of the Veeva Vault stand-in: the subset of VQL that the Vault connector sends to
// POST /api/<version>/query, parsed and run over the server's tables:
//   SELECT f, f.g, (SELECT ... FROM relationship__sysr [WHERE ...]) FROM table [FIND 'text']
//   [WHERE cond] [ORDER BY f [ASC|DESC], ...] [PAGESIZE n] [PAGEOFFSET n] [MAXROWS n]
// where cond combines with AND / OR / parentheses: f = v, f != v, <, >, <=, >=, f = null,
// f != null, f CONTAINS (v, ...), f LIKE 'prefix%'. Keywords are case-insensitive.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Newtonsoft.Json.Linq;

namespace VeevaVaultServer
{
    public class VqlQuery
    {
        public List<string> Fields = new List<string>();
        public Dictionary<string, VqlQuery> Subqueries = new Dictionary<string, VqlQuery>();
        public string From;
        public string Find;
        public Func<JObject, bool> Where = row => true;
        public List<Tuple<string, bool>> OrderBy = new List<Tuple<string, bool>>();
        public int? PageSize;
        public int PageOffset;
        public int? MaxRows;
    }

    public class VqlException : Exception
    {
        public VqlException(string message) : base(message)
        {
        }
    }

    public class Vql
    {
        private readonly List<string> _tokens = new List<string>();
        private int _pos;

        public static VqlQuery Parse(string text)
        {
            Vql parser = new Vql(text);
            VqlQuery query = parser.Query();
            if (parser._pos < parser._tokens.Count)
            {
                throw new VqlException("Unexpected '" + parser._tokens[parser._pos] + "'");
            }
            return query;
        }

        private Vql(string text)
        {
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'')
                {
                    StringBuilder sb = new StringBuilder("'");
                    for (i++; i < text.Length && text[i] != '\''; i++)
                    {
                        if (text[i] == '\\' && i + 1 < text.Length)
                        {
                            i++;
                        }
                        sb.Append(text[i]);
                    }
                    i++;
                    _tokens.Add(sb.ToString());
                }
                else if ("(),".IndexOf(c) >= 0)
                {
                    _tokens.Add(c.ToString());
                    i++;
                }
                else if ("=!<>".IndexOf(c) >= 0)
                {
                    int start = i;
                    while (i < text.Length && "=!<>".IndexOf(text[i]) >= 0)
                    {
                        i++;
                    }
                    _tokens.Add(text.Substring(start, i - start));
                }
                else
                {
                    int start = i;
                    while (i < text.Length && !char.IsWhiteSpace(text[i]) && "(),'=!<>".IndexOf(text[i]) < 0)
                    {
                        i++;
                    }
                    _tokens.Add(text.Substring(start, i - start));
                }
            }
        }

        private string Peek { get { return _pos < _tokens.Count ? _tokens[_pos] : null; } }

        private bool IsKeyword(string keyword)
        {
            return string.Equals(Peek, keyword, StringComparison.OrdinalIgnoreCase);
        }

        private string Next()
        {
            if (_pos >= _tokens.Count)
            {
                throw new VqlException("The query ends early");
            }
            return _tokens[_pos++];
        }

        private void Expect(string token)
        {
            string next = Next();
            if (!string.Equals(next, token, StringComparison.OrdinalIgnoreCase))
            {
                throw new VqlException("Expected " + token + " but found " + next);
            }
        }

        private VqlQuery Query()
        {
            VqlQuery query = new VqlQuery();
            Expect("SELECT");
            List<VqlQuery> subqueries = new List<VqlQuery>();
            do
            {
                if (Peek == "(")
                {
                    Next();
                    subqueries.Add(Query());
                    Expect(")");
                }
                else
                {
                    query.Fields.Add(Next());
                }
            } while (Peek == "," && Next() == ",");
            Expect("FROM");
            query.From = Next();
            foreach (VqlQuery subquery in subqueries)
            {
                query.Subqueries[subquery.From] = subquery;
            }
            // Only a bare quoted string is read after FIND. Vault writes the search inside
            // parentheses, as in FIND ('text' SCOPE ...). This parser stores "(" as the search
            // text and then fails with "Unexpected" on the tokens that follow.
            if (IsKeyword("FIND"))
            {
                Next();
                query.Find = Next().TrimStart('\'');
            }
            if (IsKeyword("WHERE"))
            {
                Next();
                query.Where = Or();
            }
            if (IsKeyword("ORDER"))
            {
                Next();
                Expect("BY");
                do
                {
                    string field = Next();
                    bool descending = false;
                    if (IsKeyword("ASC") || IsKeyword("DESC"))
                    {
                        descending = Next().Equals("DESC", StringComparison.OrdinalIgnoreCase);
                    }
                    query.OrderBy.Add(Tuple.Create(field, descending));
                } while (Peek == "," && Next() == ",");
            }
            while (IsKeyword("PAGESIZE") || IsKeyword("PAGEOFFSET") || IsKeyword("MAXROWS"))
            {
                string keyword = Next().ToUpperInvariant();
                int value = int.Parse(Next(), CultureInfo.InvariantCulture);
                if (keyword == "PAGESIZE")
                {
                    query.PageSize = value;
                }
                else if (keyword == "PAGEOFFSET")
                {
                    query.PageOffset = value;
                }
                else
                {
                    query.MaxRows = value;
                }
            }
            return query;
        }

        private Func<JObject, bool> Or()
        {
            Func<JObject, bool> left = And();
            while (IsKeyword("OR"))
            {
                Next();
                Func<JObject, bool> l = left, r = And();
                left = row => l(row) || r(row);
            }
            return left;
        }

        private Func<JObject, bool> And()
        {
            Func<JObject, bool> left = Condition();
            while (IsKeyword("AND"))
            {
                Next();
                Func<JObject, bool> l = left, r = Condition();
                left = row => l(row) && r(row);
            }
            return left;
        }

        /// <summary>
        /// Operators this parser does not know fail with a VqlException. Vault's IN, for example,
        /// fails here on the "(" that follows it, with "Unknown value".
        /// </summary>
        private Func<JObject, bool> Condition()
        {
            if (Peek == "(")
            {
                Next();
                Func<JObject, bool> inner = Or();
                Expect(")");
                return inner;
            }
            string field = Next();
            string op = Next().ToUpperInvariant();
            if (op == "CONTAINS")
            {
                Expect("(");
                List<JToken> values = new List<JToken>();
                do
                {
                    values.Add(Literal(Next()));
                } while (Peek == "," && Next() == ",");
                Expect(")");
                return row => Values(row, field).Any(v => values.Any(l => Compare(v, l) == 0));
            }
            if (op == "LIKE")
            {
                string pattern = Next().TrimStart('\'');
                string prefix = pattern.TrimEnd('%');
                bool exact = !pattern.EndsWith("%");
                return row => Values(row, field).Any(v => exact
                    ? v.ToString() == prefix
                    : v.ToString().StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            }
            JToken literal = Literal(Next());
            if (literal.Type == JTokenType.Null)
            {
                if (op == "=")
                {
                    return row => !Values(row, field).Any();
                }
                return row => Values(row, field).Any();
            }
            switch (op)
            {
                case "=":
                    return row => Values(row, field).Any(v => Compare(v, literal) == 0);
                case "!=":
                case "<>":
                    return row => !Values(row, field).Any(v => Compare(v, literal) == 0);
                case "<":
                    return row => Values(row, field).Any(v => Compare(v, literal) < 0);
                case ">":
                    return row => Values(row, field).Any(v => Compare(v, literal) > 0);
                case "<=":
                    return row => Values(row, field).Any(v => Compare(v, literal) <= 0);
                case ">=":
                    return row => Values(row, field).Any(v => Compare(v, literal) >= 0);
            }
            throw new VqlException("Unknown operator " + op);
        }

        private static JToken Literal(string token)
        {
            if (token.StartsWith("'"))
            {
                return token.Substring(1);
            }
            if (token.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                return JValue.CreateNull();
            }
            if (token.Equals("true", StringComparison.OrdinalIgnoreCase) || token.Equals("false", StringComparison.OrdinalIgnoreCase))
            {
                return bool.Parse(token);
            }
            decimal number;
            if (decimal.TryParse(token, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number;
            }
            throw new VqlException("Unknown value " + token);
        }

        /// <summary>
        /// The row's non-empty values of a field; a picklist (array) gives each entry.
        /// </summary>
        public static IEnumerable<JToken> Values(JObject row, string field)
        {
            JToken value = row[field];
            if (value == null || value.Type == JTokenType.Null)
            {
                return Enumerable.Empty<JToken>();
            }
            if (value is JArray)
            {
                return value.Children();
            }
            return value.Type == JTokenType.String && (string)value == "" ? new JToken[] { "" } : new[] { value };
        }

        public static int Compare(JToken a, JToken b)
        {
            if (a == null || b == null)
            {
                return a == null ? (b == null ? 0 : -1) : 1;
            }
            decimal x, y;
            if ((a.Type == JTokenType.Integer || a.Type == JTokenType.Float || b.Type == JTokenType.Integer || b.Type == JTokenType.Float) &&
                decimal.TryParse(a.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out x) &&
                decimal.TryParse(b.ToString(), NumberStyles.Number, CultureInfo.InvariantCulture, out y))
            {
                return x.CompareTo(y);
            }
            if (a.Type == JTokenType.Boolean || b.Type == JTokenType.Boolean)
            {
                return string.Compare(a.ToString(), b.ToString(), StringComparison.OrdinalIgnoreCase);
            }
            return string.CompareOrdinal(a.ToString(), b.ToString());
        }
    }
}
