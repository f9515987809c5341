// Stands in for SQL Server's query execution: runs translated T-SQL on PostgreSQL and encodes the results as TDS.
using System.Numerics;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer;

class Executor : IDisposable
{
    readonly string cs;
    NpgsqlConnection db;
    public volatile NpgsqlCommand Current;
    public volatile bool Cancelled;
    static Dictionary<string, string> schemaNames = new(StringComparer.OrdinalIgnoreCase);

    public Executor(string cs) { this.cs = new NpgsqlConnectionStringBuilder(cs) { CommandTimeout = 0 }.ToString(); Open(); }

    void Open()
    {
        db?.Dispose();
        db = new NpgsqlConnection(cs);
        db.Open();
        using (var c = new NpgsqlCommand("SET DateStyle='ISO, MDY'; SET search_path=dbo,public", db)) c.ExecuteNonQuery();
        try
        {
            var d = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using var c = new NpgsqlCommand("SELECT lname, name FROM public.tds_names", db);
            using var r = c.ExecuteReader();
            while (r.Read()) d[r.GetString(0)] = r.GetString(1);
            schemaNames = d;
        }
        catch (PostgresException) { }
    }

    public void Dispose() => db.Dispose();

    public void Cancel() { Cancelled = true; try { Current?.Cancel(); } catch { } }

    static readonly Regex Ident = new(@"--[^\n]*|/\*[\s\S]*?\*/|'(?:[^']|'')*'|@[\w@#$]*|\[([^\]]+)\]|""([^""]+)""|([A-Za-z_#][\w#$]*)");

    // Identifiers of a T-SQL text in order of first appearance (spelling of the first one wins).
    public static Dictionary<string, string> Identifiers(string tsql, Dictionary<string, string> d = null)
    {
        d ??= new(StringComparer.OrdinalIgnoreCase);
        foreach (Match m in Ident.Matches(tsql))
        {
            var g = m.Groups[1].Success ? m.Groups[1] : m.Groups[2].Success ? m.Groups[2] : m.Groups[3];
            if (g.Success) d.TryAdd(g.Value, g.Value);
        }
        return d;
    }

    // RPC: sp_executesql (id 10) or a procedure called by name.
    public void Rpc(string proc, List<Param> ps, Tokens t)
    {
        if (proc == "10" || proc.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
        {
            Batch(ps.Count > 0 ? (string)ps[0].Value : "", ps.Skip(2).ToList(), t, 0xFF);
            return;
        }
        var name = proc.Replace("[", "").Replace("]", "").Split('.').Last();
        // A procedure called by name runs as a SELECT of the dbo function of that name, each
        // argument passed under its quoted, lower-cased @ name, where SQL Server would execute a
        // stored procedure.
        var sql = "SELECT dbo." + name + "(" + string.Join(", ", ps.Select(p => "\"@" + p.Name.ToLowerInvariant() + "\" => @" + p.Name)) + ")";
        Run(new List<string> { sql }, proc, ps, t, 0xFF);
    }

    public void Batch(string tsql, List<Param> ps, Tokens t, byte done)
    {
        List<string> stmts;
        try { stmts = TSql.Translate(tsql); }
        catch (Exception e) { t.Err(e.Message); t.Done(Final(done), Tokens.Error, 0, -1); return; }
        Run(stmts, tsql, ps, t, done);
    }

    void Run(List<string> stmts, string tsql, List<Param> ps, Tokens t, byte done)
    {
        var names = Identifiers(tsql);
        foreach (var s in stmts)
        {
            if (Cancelled) break;
            NpgsqlTransaction tx = null;
            long mark = t.Pos;
            try
            {
                tx = db.BeginTransaction();
                using var cmd = new NpgsqlCommand(s, db, tx);
                foreach (var p in ps)
                    cmd.Parameters.Add(new NpgsqlParameter(p.Name, p.Type) { Value = p.Value });
                Current = cmd;
                var cursors = new List<string>();
                bool rows = false;
                using (var r = cmd.ExecuteReader())
                {
                    do
                    {
                        if (r.FieldCount == 1 && r.GetDataTypeName(0) == "refcursor")
                            while (r.Read()) { rows = true; if (!r.IsDBNull(0)) cursors.Add(r.GetString(0)); }
                        else if (r.FieldCount > 0) { rows = true; Result(r, names, t, done); }
                    } while (r.NextResult());
                    r.Close();
                    if (!rows) t.Done(done, Tokens.More, 0xC3, r.RecordsAffected);
                }
                foreach (var c in cursors)
                {
                    using var f = new NpgsqlCommand("FETCH ALL FROM \"" + c.Replace("\"", "\"\"") + "\"", db, tx);
                    Current = f;
                    using var r = f.ExecuteReader();
                    Result(r, names, t, done);
                }
                tx.Commit();
            }
            catch (Exception e)
            {
                // The first failing statement is rolled back and ends the batch with an error
                // DONE, so later statements never run, unlike SQL Server, where most statement
                // errors let the batch go on.
                try { tx?.Rollback(); } catch { }
                if (db.FullState != System.Data.ConnectionState.Open) Open();
                t.Pos = mark;
                t.Err(e is PostgresException pe ? pe.MessageText : e.Message);
                t.Done(Final(done), Tokens.Error, 0, -1);
                return;
            }
            finally { Current = null; tx?.Dispose(); }
        }
        t.Done(Final(done), 0, 0, -1);
    }

    static byte Final(byte done) => done == 0xFF ? (byte)0xFE : (byte)0xFD;

    enum K { I2, I4, I8, Bit, Dec, Money, F4, F8, Date, Bin, Str }

    static K Kind(Type ft, string pg) =>
        ft == typeof(short) ? K.I2 : ft == typeof(int) ? K.I4 : ft == typeof(long) ? K.I8 : ft == typeof(bool) ? K.Bit :
        ft == typeof(decimal) ? (pg == "money" ? K.Money : K.Dec) : ft == typeof(float) ? K.F4 : ft == typeof(double) ? K.F8 :
        ft == typeof(DateTime) || ft == typeof(DateOnly) ? K.Date : ft == typeof(byte[]) ? K.Bin : K.Str;

    // One result set: COLMETADATA, ROWs, DONE with the row count.
    static void Result(NpgsqlDataReader r, Dictionary<string, string> names, Tokens t, byte done)
    {
        int n = r.FieldCount;
        var kinds = new K[n];
        for (int i = 0; i < n; i++) kinds[i] = Kind(r.GetFieldType(i), r.GetDataTypeName(i));
        var rows = new List<object[]>();
        while (r.Read())
        {
            var row = new object[n];
            for (int i = 0; i < n; i++)
                row[i] = r.IsDBNull(i) ? null : kinds[i] == K.Date ? r.GetFieldValue<DateTime>(i) : kinds[i] == K.Str ? Convert.ToString(r.GetValue(i), System.Globalization.CultureInfo.InvariantCulture) : r.GetValue(i);
            rows.Add(row);
        }
        var w = t.W;
        var scale = new byte[n];
        var max = new bool[n];
        w.Write((byte)0x81); w.Write((ushort)n);
        for (int i = 0; i < n; i++)
        {
            // Every column goes out as nullable (flags 1), unlike SQL Server, which reports each
            // column's own nullability.
            w.Write(0); w.Write((ushort)1);
            switch (kinds[i])
            {
                case K.I2: case K.I4: case K.I8: w.Write((byte)0x26); w.Write((byte)(kinds[i] == K.I2 ? 2 : kinds[i] == K.I4 ? 4 : 8)); break;
                case K.Bit: w.Write((byte)0x68); w.Write((byte)1); break;
                case K.Money: w.Write((byte)0x6E); w.Write((byte)8); break;
                case K.F4: case K.F8: w.Write((byte)0x6D); w.Write((byte)(kinds[i] == K.F4 ? 4 : 8)); break;
                // Dates and timestamps all go out as datetime, so a date column gets a midnight
                // time, unlike SQL Server's date type.
                case K.Date: w.Write((byte)0x6F); w.Write((byte)8); break;
                case K.Dec:
                    // Decimals always claim precision 38 and the largest scale among this result's
                    // rows, not the declared ones that SQL Server sends; 1.5 at scale 2 goes out
                    // as 150.
                    foreach (var row in rows) if (row[i] != null) scale[i] = Math.Max(scale[i], ((decimal)row[i]).Scale);
                    w.Write((byte)0x6A); w.Write((byte)17); w.Write((byte)38); w.Write(scale[i]); break;
                case K.Bin:
                    max[i] = rows.Any(x => x[i] != null && ((byte[])x[i]).Length > 8000);
                    w.Write((byte)0xA5); w.Write((ushort)(max[i] ? 0xFFFF : 8000)); break;
                default:
                    // All other types go out as nvarchar, of max length only when a value in this
                    // result passes 4000 characters, unlike SQL Server, which keeps each column's
                    // declared type.
                    max[i] = rows.Any(x => x[i] != null && ((string)x[i]).Length > 4000);
                    w.Write((byte)0xE7); w.Write((ushort)(max[i] ? 0xFFFF : 8000)); w.Write(Tokens.Collation); break;
            }
            var pg = r.GetName(i);
            t.BStr(names.TryGetValue(pg, out var nm) || schemaNames.TryGetValue(pg, out nm) ? nm : pg);
        }
        foreach (var row in rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < n; i++) Value(w, kinds[i], row[i], scale[i], max[i]);
        }
        t.Done(done, Tokens.More, 0xC1, rows.Count);
    }

    static void Value(BinaryWriter w, K k, object v, byte scale, bool max)
    {
        if (v == null)
        {
            if (max) w.Write(-1L);
            else if (k == K.Bin || k == K.Str) w.Write((ushort)0xFFFF);
            else w.Write((byte)0);
            return;
        }
        switch (k)
        {
            case K.I2: w.Write((byte)2); w.Write((short)v); break;
            case K.I4: w.Write((byte)4); w.Write((int)v); break;
            case K.I8: w.Write((byte)8); w.Write((long)v); break;
            case K.Bit: w.Write((byte)1); w.Write((bool)v ? (byte)1 : (byte)0); break;
            case K.F4: w.Write((byte)4); w.Write((float)v); break;
            case K.F8: w.Write((byte)8); w.Write((double)v); break;
            case K.Money:
                {
                    long m = (long)Math.Round((decimal)v * 10000);
                    w.Write((byte)8); w.Write((int)(m >> 32)); w.Write((int)m); break;
                }
            case K.Date:
                {
                    var d = (DateTime)v;
                    int days = (d.Date - new DateTime(1900, 1, 1)).Days;
                    long tk = (long)Math.Round(d.TimeOfDay.Ticks * 3 / 100000.0);
                    if (tk >= 25920000) { days++; tk = 0; }
                    w.Write((byte)8); w.Write(days); w.Write((uint)tk); break;
                }
            case K.Dec:
                {
                    var d = (decimal)v;
                    var bits = decimal.GetBits(d);
                    var u = new BigInteger((uint)bits[0]) | new BigInteger((uint)bits[1]) << 32 | new BigInteger((uint)bits[2]) << 64;
                    u *= BigInteger.Pow(10, scale - d.Scale);
                    var b = new byte[16];
                    u.TryWriteBytes(b, out _, true);
                    w.Write((byte)17); w.Write((byte)(d < 0 ? 0 : 1)); w.Write(b); break;
                }
            default:
                {
                    var b = k == K.Bin ? (byte[])v : Encoding.Unicode.GetBytes((string)v);
                    if (max) { w.Write((long)b.Length); if (b.Length > 0) { w.Write(b.Length); w.Write(b); } w.Write(0); }
                    else { w.Write((ushort)b.Length); w.Write(b); }
                    break;
                }
        }
    }
}
