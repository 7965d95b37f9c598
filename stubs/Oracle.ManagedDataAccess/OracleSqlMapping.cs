// Stands in for Oracle's managed data provider (Oracle.ManagedDataAccess) and hands on to PostgreSQL
// through Npgsql: the rules that turn an Oracle connection string and Oracle command text into what
// Npgsql and PostgreSQL take.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace Oracle.ManagedDataAccess.Client
{
    /// <summary>
    /// What PostgreSQL can do with a function (TO_CLOB, NUMTODSINTERVAL, TO_TIMESTAMP with FF) lives in
    /// oracle_compat.sql beside this file; only what the text itself must say differently is mapped here.
    /// </summary>
    internal static class OracleSqlMapping
    {
        /// <summary>
        /// The PostgreSQL server runs on this machine.
        /// </summary>
        internal const string Host = "127.0.0.1";

        private static readonly Regex DescriptorService = new Regex(@"\((?:SERVICE_NAME|SID)\s*=\s*([^)\s]+)\s*\)", RegexOptions.IgnoreCase);
        private static readonly Regex AnonymousBlock = new Regex(@"^\s*BEGIN\s([\s\S]*\bEND)\s*;\s*$", RegexOptions.IgnoreCase);

        /// <summary>
        /// Host 127.0.0.1, default port. The database is the service the Data Source names
        /// (host[:port]/service, SERVICE_NAME= or SID= in a descriptor, else the bare alias), the role is
        /// User Id, both lowered because Oracle names are case-insensitive and PostgreSQL folds unquoted
        /// names to lower case; Password is kept as given. Pooling, Min Pool Size, Max Pool Size and
        /// Connection Timeout carry over; other Oracle keywords have no counterpart and are dropped.
        /// For example "Data Source=dbhost:1521/TARA;User Id=Tara;Password=pw" gives
        /// Host=127.0.0.1;Database=tara;Username=tara;Password=pw.
        /// </summary>
        internal static string MapConnectionString(string oracleConnectionString)
        {
            var oracle = new DbConnectionStringBuilder { ConnectionString = oracleConnectionString ?? "" };
            var pg = new NpgsqlConnectionStringBuilder { Host = Host };
            string service = ServiceName(Get(oracle, "Data Source"));
            if (service != null)
                pg.Database = service.ToLowerInvariant();
            string user = Get(oracle, "User Id");
            if (user != null)
                pg.Username = user.ToLowerInvariant();
            pg.Password = Get(oracle, "Password");
            string value;
            if ((value = Get(oracle, "Pooling")) != null)
                pg.Pooling = bool.Parse(value);
            if ((value = Get(oracle, "Min Pool Size")) != null)
                pg.MinPoolSize = int.Parse(value, CultureInfo.InvariantCulture);
            if ((value = Get(oracle, "Max Pool Size")) != null)
                pg.MaxPoolSize = int.Parse(value, CultureInfo.InvariantCulture);
            if ((value = Get(oracle, "Connection Timeout")) != null)
                pg.Timeout = int.Parse(value, CultureInfo.InvariantCulture);
            return pg.ConnectionString;
        }

        internal static string Get(DbConnectionStringBuilder builder, string keyword)
        {
            object value;
            return builder.TryGetValue(keyword, out value) ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
        }

        private static string ServiceName(string dataSource)
        {
            if (string.IsNullOrWhiteSpace(dataSource))
                return null;
            Match descriptor = DescriptorService.Match(dataSource);
            if (descriptor.Success)
                return descriptor.Groups[1].Value;
            string s = dataSource.Trim();
            if (s.StartsWith("//"))
                s = s.Substring(2);
            int slash = s.IndexOf('/');
            if (slash < 0)
                return s;
            // host:port/service:server/instance keeps only the service.
            s = s.Substring(slash + 1);
            int end = s.IndexOfAny(new[] { ':', '/' });
            return end < 0 ? s : s.Substring(0, end);
        }

        /// <summary>
        /// Rewrites Oracle command text outside string literals, quoted names and comments: a bind marker
        /// :name whose parameter is bound becomes that parameter's Npgsql marker (markerFor gives it, or
        /// null when no parameter of that name is bound, and the text stays); N'..' becomes '..', because
        /// PostgreSQL reads N'..' as blank-padded char and so drops trailing blanks; an anonymous block
        /// "BEGIN .. END;" becomes "DO $ora$ BEGIN .. END $ora$".
        /// </summary>
        internal static string MapText(string sql, Func<string, string> markerFor)
        {
            if (sql == null)
                return null;
            var sb = new StringBuilder(sql.Length);
            int n = sql.Length;
            int i = 0;
            while (i < n)
            {
                char c = sql[i];
                char next = i + 1 < n ? sql[i + 1] : '\0';
                char prev = i > 0 ? sql[i - 1] : '\0';
                int end;
                if (c == '\'' || c == '"')
                    end = EndOfQuoted(sql, i, c);
                else if (c == '-' && next == '-')
                    end = IndexOrEnd(sql, "\n", i + 2, 1);
                else if (c == '/' && next == '*')
                    end = IndexOrEnd(sql, "*/", i + 2, 2);
                else if ((c == 'N' || c == 'n') && next == '\'' && !IsNameChar(prev))
                {
                    // The literal itself is copied on the next round.
                    i++;
                    continue;
                }
                else if (c == ':' && IsNameChar(next) && prev != ':')
                {
                    end = i + 1;
                    while (end < n && IsNameChar(sql[end]))
                        end++;
                    string marker = markerFor(sql.Substring(i + 1, end - i - 1));
                    if (marker != null)
                    {
                        sb.Append(marker);
                        i = end;
                        continue;
                    }
                }
                else
                    end = i + 1;
                sb.Append(sql, i, end - i);
                i = end;
            }
            string mapped = sb.ToString();
            Match block = AnonymousBlock.Match(mapped);
            return block.Success ? "DO $ora$ BEGIN " + block.Groups[1].Value + " $ora$" : mapped;
        }

        /// <summary>
        /// A StoredProcedure command names a function; its input arguments go in the order they were
        /// added. A procedure that hands back a ref cursor is a set-returning function whose rows are the
        /// cursor's rows.
        /// </summary>
        internal static string ProcedureCall(string name, IEnumerable<string> markers)
        {
            return "SELECT * FROM " + name + "(" + string.Join(", ", markers) + ")";
        }

        private static bool IsNameChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#';
        }

        private static int EndOfQuoted(string sql, int start, char quote)
        {
            int i = start + 1;
            while (i < sql.Length)
            {
                if (sql[i] == quote)
                {
                    // A doubled quote stands for one quote inside the literal.
                    if (i + 1 < sql.Length && sql[i + 1] == quote)
                    {
                        i += 2;
                        continue;
                    }
                    return i + 1;
                }
                i++;
            }
            return sql.Length;
        }

        private static int IndexOrEnd(string sql, string token, int from, int tokenLength)
        {
            int at = sql.IndexOf(token, from, StringComparison.Ordinal);
            return at < 0 ? sql.Length : at + tokenLength;
        }
    }
}
