// Stands in for SQL Server's T-SQL dialect: translates the T-SQL the application and Database/ use into PostgreSQL.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace SqlServer
{
    public static class TSql
    {
        // K: w word, q [quoted] identifier, s string, n number, p @parameter, o operator, g (group), r raw output
        class T { public char K; public string S; public bool Sp; public List<T> L; }

        static readonly HashSet<string> Starts = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "EXEC", "EXECUTE", "CREATE", "DROP", "ALTER", "TRUNCATE", "DECLARE", "USE" };
        static readonly HashSet<string> ListEnd = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
            { "FROM", "WHERE", "GROUP", "HAVING", "ORDER", "INTO", "FOR" };
        /// <summary>
        /// Only these four date parts are known, so DATEADD or DATEPART with year, second, week or
        /// an abbreviation such as dd throws here, while SQL Server accepts them.
        /// </summary>
        static readonly Dictionary<string, string> Units = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            { ["month"] = "month", ["day"] = "day", ["hour"] = "hour", ["minute"] = "minute" };

        public static List<string> Translate(string tsql)
        {
            var r = new List<string>();
            foreach (var st in Split(Nest(Lex(tsql))))
            {
                string s = Stmt(st);
                if (s != null) r.Add(s);
            }
            return r;
        }

        static List<T> Lex(string s)
        {
            var r = new List<T>();
            int i = 0;
            bool sp = false;
            while (i < s.Length)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c)) { sp = true; i++; continue; }
                if (c == '-' && At(s, j, '-')) { while (i < s.Length && s[i] != '\n') i++; sp = true; continue; }
                if (c == '/' && At(s, j, '*')) { int e = s.IndexOf("*/", j, StringComparison.Ordinal); i = e < 0 ? s.Length : e + 2; sp = true; continue; }
                var t = new T { Sp = sp };
                if (c == '\'' || (c == 'N' || c == 'n') && At(s, j, '\''))
                {
                    if (c != '\'') j++;
                    var b = new StringBuilder();
                    for (; j < s.Length && (s[j] != '\'' || At(s, j + 1, '\'')); j++)
                    {
                        b.Append(s[j]);
                        if (s[j] == '\'') j++;
                    }
                    t.K = 's'; t.S = b.ToString(); j++;
                }
                else if (c == '[' || c == '"')
                {
                    // A bracketed name ends at the first ], so the doubled ]] escape that SQL
                    // Server reads as one ] is not handled.
                    int e = s.IndexOf(c == '[' ? ']' : '"', j);
                    if (e < 0) e = s.Length;
                    t.K = 'q'; t.S = s.Substring(j, e - j); j = e + 1;
                }
                else if (char.IsDigit(c) || c == '.' && j < s.Length && char.IsDigit(s[j]))
                {
                    while (j < s.Length && (char.IsDigit(s[j]) || s[j] == '.')) j++;
                    if (j + 1 < s.Length && (s[j] == 'e' || s[j] == 'E') && (char.IsDigit(s[j + 1]) || (s[j + 1] == '+' || s[j + 1] == '-') && j + 2 < s.Length && char.IsDigit(s[j + 2])))
                        for (j += 2; j < s.Length && char.IsDigit(s[j]); ) j++;
                    t.K = 'n'; t.S = s.Substring(i, j - i);
                }
                else if (Id(c) || c == '@' || c == '#')
                {
                    while (j < s.Length && (Id(s[j]) || s[j] == '@' || s[j] == '#' || s[j] == '$')) j++;
                    t.K = c == '@' ? 'p' : 'w'; t.S = s.Substring(i, j - i);
                }
                else
                {
                    if (j < s.Length && "<>=!|".IndexOf(c) >= 0 && "<>=|".IndexOf(s[j]) >= 0) j++;
                    t.K = 'o'; t.S = s.Substring(i, j - i);
                }
                r.Add(t);
                sp = false;
                i = j;
            }
            return r;
        }

        static bool At(string s, int i, char c) => i < s.Length && s[i] == c;
        static bool Id(char c) => char.IsLetterOrDigit(c) || c == '_';
        static bool W(T t, string w) => t != null && t.K == 'w' && string.Equals(t.S, w, StringComparison.OrdinalIgnoreCase);
        static bool O(T t, string o) => t != null && t.K == 'o' && t.S == o;
        static T Raw(string s, bool sp = true) => new T { K = 'r', S = s, Sp = sp };
        static T At(List<T> l, int i) => i >= 0 && i < l.Count ? l[i] : null;

        static List<T> Nest(List<T> ts)
        {
            var stack = new Stack<List<T>>();
            var cur = new List<T>();
            foreach (var t in ts)
            {
                if (O(t, "(")) { var g = new T { K = 'g', Sp = t.Sp, L = new List<T>() }; cur.Add(g); stack.Push(cur); cur = g.L; }
                else if (O(t, ")") && stack.Count > 0) cur = stack.Pop();
                else cur.Add(t);
            }
            while (stack.Count > 0) cur = stack.Pop();
            return cur;
        }

        // Splits a batch into statements: at ';' and where a statement keyword starts a new one.
        static List<List<T>> Split(List<T> l)
        {
            var r = new List<List<T>>();
            List<T> cur = null;
            foreach (var t in l)
            {
                if (O(t, ";")) { cur = null; continue; }
                if (cur == null || t.K == 'w' && Starts.Contains(t.S) && Breaks(cur, t))
                    r.Add(cur = new List<T>());
                cur.Add(t);
            }
            return r;
        }

        static bool Breaks(List<T> cur, T t)
        {
            if (W(cur[0], "CREATE") && (W(At(cur, 1), "PROCEDURE") || W(At(cur, 1), "PROC") || W(At(cur, 1), "FUNCTION"))) return false;
            if (W(t, "SELECT")) return !(W(cur[0], "INSERT") && !cur.Any(x => W(x, "VALUES") || W(x, "SELECT")));
            if (W(t, "SET")) return !W(cur[0], "UPDATE");
            return true;
        }

        static List<List<T>> Args(List<T> l)
        {
            var r = new List<List<T>> { new List<T>() };
            foreach (var t in l)
                if (O(t, ",")) r.Add(new List<T>()); else r[r.Count - 1].Add(t);
            return r;
        }

        static string Stmt(List<T> st, bool rt = false)
        {
            if (st.Count == 0) return null;
            T a = st[0], b = At(st, 1);
            // USE and SET option ON/OFF statements are dropped and change nothing, whereas SQL
            // Server switches database or applies the option, such as NOCOUNT.
            if (W(a, "USE") || W(a, "SET") && st.Count == 3 && (W(st[2], "ON") || W(st[2], "OFF"))) return null;
            if (W(a, "CREATE") && W(b, "TABLE")) return Table(st);
            if (W(a, "CREATE") && W(b, "FUNCTION")) return Func(st);
            if (W(a, "CREATE") && (W(b, "PROCEDURE") || W(b, "PROC"))) return Proc(st);
            // ALTER TABLE t ADD [CONSTRAINT n] DEFAULT expr FOR col -> ALTER TABLE t ALTER COLUMN col SET DEFAULT expr
            int ad = st.FindIndex(t => W(t, "ADD")), df = st.FindIndex(t => W(t, "DEFAULT"));
            if (W(a, "ALTER") && W(b, "TABLE") && ad > 0 && df > ad && W(At(st, st.Count - 2), "FOR"))
                return "ALTER TABLE " + E(st.GetRange(2, ad - 2)) + " ALTER COLUMN " + E(st.GetRange(st.Count - 1, 1)) + " SET DEFAULT " + E(X(st.GetRange(df + 1, st.Count - df - 3)));
            if (W(a, "EXEC") || W(a, "EXECUTE")) return Exec(st.Skip(1).ToList(), rt);
            if (a.K == 'w' && !Starts.Contains(a.S)) return Exec(st, rt);
            return E(X(st, rt), rt);
        }

        // EXEC name args, or a bare procedure call: SELECT dbo.name(args) returning the procedure's refcursor.
        static string Exec(List<T> l, bool rt)
        {
            int i = 0;
            while (i < l.Count && (l[i].K == 'w' || l[i].K == 'q' || O(l[i], "."))) i++;
            var args = new List<string>();
            if (i < l.Count)
                foreach (var a in Args(l.Skip(i).ToList()))
                {
                    a.RemoveAll(t => W(t, "OUTPUT") || W(t, "OUT"));
                    if (a.Count > 2 && a[0].K == 'p' && O(a[1], "="))
                        args.Add("\"" + a[0].S.ToLowerInvariant() + "\" => " + E(X(a.Skip(2).ToList(), rt), rt));
                    else args.Add(E(X(a, rt), rt));
                }
            return "SELECT " + Name(l.Take(i).ToList()) + "(" + string.Join(", ", args) + ")";
        }

        static string Name(List<T> n)
        {
            string s = string.Concat(n.Select(t => t.K == 'o' ? "." : t.S.ToLowerInvariant()));
            return n.Count == 1 ? "dbo." + s : s;
        }

        static string Table(List<T> st)
        {
            int gi = st.FindIndex(t => t.K == 'g');
            var cols = new List<string>();
            foreach (var d in Args(st[gi].L))
            {
                if (d.Count == 0) continue;
                if (W(d[0], "PRIMARY"))
                { cols.Add(E(X(d))); continue; }
                int i = At(d, 2)?.K == 'g' ? 3 : 2;
                string ty = PgType(d[1].S, i == 3 ? d[2].L : null, false, out bool str, out _);
                var rest = new List<T>();
                for (; i < d.Count; i++)
                    if (W(d[i], "IDENTITY")) { rest.Add(Raw("GENERATED BY DEFAULT AS IDENTITY")); if (At(d, i + 1)?.K == 'g') i++; }
                    else rest.Add(d[i]);
                cols.Add(E(new List<T> { d[0] }) + " " + ty + (str ? " COLLATE ci " : " ") + E(X(rest)));
            }
            return "CREATE TABLE " + E(st.GetRange(2, gi - 2)) + " (" + string.Join(", ", cols) + ")";
        }

        static string Params(List<T> l)
        {
            var r = new List<string>();
            foreach (var p in Args(l))
            {
                if (p.Count < 2) continue;
                int i = At(p, 2)?.K == 'g' ? 3 : 2;
                string s = "\"" + p[0].S.ToLowerInvariant() + "\" " + PgType(p[1].S, i == 3 ? p[2].L : null, false, out _, out _);
                int d = p.FindIndex(t => O(t, "="));
                r.Add(d < 0 ? s : s + " DEFAULT " + E(X(p.Skip(d + 1).ToList(), true), true));
            }
            return string.Join(", ", r);
        }

        // CREATE FUNCTION dbo.F(@a type, ...) RETURNS type AS BEGIN RETURN (expr) END -> an SQL-language function.
        static string Func(List<T> st)
        {
            int gi = st.FindIndex(t => t.K == 'g'), ri = st.FindIndex(t => W(t, "RETURNS"));
            string ty = PgType(st[ri + 1].S, At(st, ri + 2)?.K == 'g' ? st[ri + 2].L : null, false, out _, out _);
            // Only the expression after the first RETURN is kept, so a function whose body has
            // other statements is not reproduced, unlike SQL Server, which runs multi-statement
            // scalar function bodies.
            var body = st.Skip(st.FindIndex(ri, t => W(t, "RETURN")) + 1).ToList();
            if (W(body[body.Count - 1], "END")) body.RemoveAt(body.Count - 1);
            return "CREATE OR REPLACE FUNCTION " + Name(st.GetRange(2, gi - 2)) + "(" + Params(st[gi].L) + ") RETURNS " + ty
                + " LANGUAGE sql STABLE AS $f$ SELECT " + E(X(body, true), true) + " $f$";
        }

        // CREATE PROCEDURE dbo.P @a type, ... AS [BEGIN] statements [END] -> a plpgsql function returning a
        // refcursor opened for the last SELECT (NULL when there is none).
        static string Proc(List<T> st)
        {
            int ai = st.FindIndex(3, t => W(t, "AS")), ni = 3;
            while (O(At(st, ni), ".")) ni += 2;
            var ps = st.GetRange(ni, ai - ni);
            if (ps.Count == 1 && ps[0].K == 'g') ps = ps[0].L;
            int we = ps.FindIndex(t => W(t, "WITH"));
            if (we >= 0) ps = ps.Take(we).ToList();
            var body = st.Skip(ai + 1).ToList();
            if (W(body[0], "BEGIN") && W(body[body.Count - 1], "END")) body = body.GetRange(1, body.Count - 2);
            var sts = Split(body);
            // Only the last SELECT opens the returned cursor and earlier ones run through PERFORM,
            // so a procedure yields at most one result set, while SQL Server returns one for each
            // SELECT.
            int last = sts.FindLastIndex(s => W(s[0], "SELECT"));
            var b = new StringBuilder();
            for (int i = 0; i < sts.Count; i++)
            {
                string s = Stmt(sts[i], true);
                if (s == null) continue;
                if (i == last) s = "OPEN \"@@c\" FOR " + s;
                else if (s.StartsWith("SELECT ", StringComparison.OrdinalIgnoreCase)) s = "PERFORM " + s.Substring(7);
                b.Append(s).Append("; ");
            }
            return "CREATE OR REPLACE FUNCTION " + Name(st.GetRange(2, ni - 2)) + "(" + Params(ps) + ") RETURNS refcursor LANGUAGE plpgsql AS $p$DECLARE \"@@c\" refcursor; BEGIN "
                + b + "RETURN \"@@c\"; END $p$";
        }

        static string PgType(string n, List<T> a, bool conv, out bool str, out string len)
        {
            n = n.ToLowerInvariant();
            string arg = a == null ? null : string.Join(",", a.Where(t => t.K != 'o').Select(t => t.S));
            str = n.EndsWith("char") || n.EndsWith("text");
            len = str && !n.EndsWith("text") && !"max".Equals(arg, StringComparison.OrdinalIgnoreCase) ? arg ?? (conv ? "30" : "1") : null;
            switch (n)
            {
                case "int": case "integer": return "integer";
                // tinyint becomes smallint, which takes negative numbers and values above 255 that
                // SQL Server's tinyint rejects.
                case "tinyint": case "smallint": return "smallint";
                case "bit": return "boolean";
                case "money": case "smallmoney": return "numeric(19,4)";
                case "decimal": case "numeric": return "numeric(" + (arg ?? "18,0") + ")";
                case "float": return "double precision";
                case "datetime": case "datetime2": case "smalldatetime": return "timestamp";
                case "char": case "nchar": return "char(" + len + ")";
                case "varchar": case "nvarchar": case "text": case "ntext": return len == null ? "text" : "varchar(" + len + ")";
            }
            return arg == null ? n : n + "(" + arg + ")";
        }

        // CONVERT/CAST: to a character type through t_cvt (date styles, truncation), else CAST.
        static string Conv(List<T> ty, List<T> ex, string style, bool rt)
        {
            string p = PgType(ty[0].S, At(ty, 1)?.L, true, out bool str, out string len);
            string e = E(X(ex, rt), rt);
            return str ? "t_cvt(" + e + ", " + style + ", " + (len ?? "NULL") + ")" : "CAST(" + e + " AS " + p + ")";
        }

        // Rewrites one level (a statement or a parenthesised group) and the groups inside it.
        static List<T> X(List<T> l, bool rt = false)
        {
            Aliases(l);
            var o = new List<T>();
            T lim = null;
            for (int i = 0; i < l.Count; i++)
            {
                T t = l[i], g = At(l, i + 1);
                if (W(t, "TOP") && (W(At(l, i - 1), "SELECT") || W(At(l, i - 1), "DISTINCT")))
                {
                    lim = l[++i];
                    // TOP n PERCENT drops the limit entirely, so all rows come back rather than
                    // the share SQL Server would return.
                    if (W(At(l, i + 1), "PERCENT")) { i++; lim = null; }
                    continue;
                }
                if (t.K == 'w' && g?.K == 'g')
                {
                    var a = Args(g.L);
                    string rep = null, u = t.S.ToUpperInvariant();
                    if (u == "CONVERT") rep = Conv(a[0], a[1], a.Count > 2 ? E(X(a[2], rt), rt) : "NULL", rt);
                    else if (u == "CAST") { int k = g.L.FindLastIndex(x => W(x, "AS")); rep = Conv(g.L.Skip(k + 1).ToList(), g.L.Take(k).ToList(), "NULL", rt); }
                    else if (u == "ISNULL") rep = "t_isnull(" + E(X(g.L, rt), rt) + ")";
                    else if (u == "GETDATE") rep = "CAST(statement_timestamp() AS timestamp)";
                    else if (u == "GETUTCDATE") rep = "timezone('UTC', statement_timestamp())";
                    else if (u == "DATEADD") rep = "(CAST(" + E(X(a[2], rt), rt) + " AS timestamp) + trunc(" + E(X(a[1], rt), rt) + ") * INTERVAL '1 " + Units[a[0][0].S] + "')";
                    else if (u == "DATEPART") rep = "CAST(EXTRACT(" + Units[a[0][0].S] + " FROM CAST(" + E(X(a[1], rt), rt) + " AS timestamp)) AS int)";
                    if (rep != null) { o.Add(Raw(rep, t.Sp)); i++; continue; }
                }
                o.Add(t.K == 'g' ? new T { K = 'g', Sp = t.Sp, L = X(t.L, rt) } : t);
            }
            if (lim != null)
            {
                o.Add(Raw("LIMIT"));
                o.Add(lim.K == 'g' ? new T { K = 'g', Sp = true, L = X(lim.L, rt) } : new T { K = lim.K, S = lim.S, Sp = true });
            }
            return o;
        }

        // Gives the select list's items the names SQL Server returns (aliases and column names, case kept),
        // and points ORDER BY names at those aliases, as SQL Server resolves them.
        static void Aliases(List<T> l)
        {
            if (!W(At(l, 0), "SELECT")) return;
            int i = 1;
            if (W(At(l, i), "DISTINCT") || W(At(l, i), "ALL")) i++;
            if (W(At(l, i), "TOP")) i += W(At(l, i + 2), "PERCENT") ? 3 : 2;
            int end = l.FindIndex(i, t => t.K == 'w' && ListEnd.Contains(t.S));
            if (end < 0) end = l.Count;
            var names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            var items = Args(l.GetRange(i, end - i));
            int pos = end;
            for (int k = items.Count - 1; k >= 0; k--)
            {
                var it = items[k];
                int n = it.Count;
                T last = At(it, n - 1), prev = At(it, n - 2);
                bool ident = last != null && (last.K == 'q' || last.K == 'w' && !W(last, "END") && !W(last, "NULL"));
                if (n >= 2 && (W(prev, "AS") && (ident || last.K == 's') || ident && prev.K != 'o' && prev.K != 'p'))
                {
                    names[last.S] = last.S;
                    last.K = 'r'; last.S = Q(last.S);
                }
                else if (ident && Enumerable.Range(0, n).All(j => j % 2 == 1 ? O(it[j], ".") : it[j].K == 'w' || it[j].K == 'q'))
                {
                    names[last.S] = last.S;
                    l.Insert(pos, Raw("AS " + Q(last.S)));
                }
                pos -= n + 1;
            }
            int ob = l.FindIndex(t => W(t, "ORDER"));
            if (ob >= 0)
                for (int j = ob + 2; j < l.Count; j++)
                    if ((l[j].K == 'w' || l[j].K == 'q') && !O(At(l, j - 1), ".") && !O(At(l, j + 1), ".") && At(l, j + 1)?.K != 'g' && names.TryGetValue(l[j].S, out string a))
                        l[j] = Raw(Q(a), l[j].Sp);
        }

        static string Q(string s) => "\"" + s.Replace("\"", "\"\"") + "\"";

        static string E(List<T> l, bool rt = false)
        {
            var b = new StringBuilder();
            foreach (var t in l)
            {
                string s = t.K == 'q' ? Q(t.S.ToLowerInvariant())
                    : t.K == 's' ? "'" + t.S.Replace("'", "''") + "'"
                    : t.K == 'p' && rt ? Q(t.S.ToLowerInvariant())
                    : t.K == 'g' ? "(" + E(t.L, rt) + ")"
                    : t.S;
                if (b.Length > 0 && (t.Sp || Id(b[b.Length - 1]) && Id(s[0]))) b.Append(' ');
                b.Append(s);
            }
            return b.ToString();
        }
    }
}
