// Stands in for Microsoft SQL Server: a TDS listener running T-SQL on PostgreSQL, and a loader for T-SQL script files.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

namespace SqlServer;

static class Program
{
    static int Main(string[] args)
    {
        const string pg = "Host=127.0.0.1;Port=5432;Username=briberix;Password=briberix;Database=briberix";
        if (args.Length > 0 && args[0] == "--load") return Load(pg, args.Skip(1));
        var l = new TcpListener(IPAddress.Loopback, 1433);
        l.Start();
        while (true)
        {
            var c = l.AcceptTcpClient();
            new Thread(() => Serve(c, pg)) { IsBackground = true }.Start();
        }
    }

    static void Serve(TcpClient c, string pg)
    {
        using var _ = c;
        c.NoDelay = true;
        var io = new Packets(c.GetStream());
        Executor ex = null;
        try
        {
            io.Read();
            var t = new Tokens();
            var opts = new (byte Id, byte[] Data)[] { (0, new byte[] { 11, 0, 0x0C, 0x1C, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
            int off = opts.Length * 5 + 1;
            foreach (var o in opts) { t.W.Write(o.Id); t.W.Write((byte)(off >> 8)); t.W.Write((byte)off); t.W.Write((byte)0); t.W.Write((byte)o.Data.Length); off += o.Data.Length; }
            t.W.Write((byte)0xFF);
            foreach (var o in opts) t.W.Write(o.Data);
            io.Send(t.ToArray());

            var (_, login) = io.Read();
            int size = Math.Clamp(BitConverter.ToInt32(login, 8), 512, 32767);
            // The requested database name is only echoed back, and the login's user name and
            // password are never checked; SQL Server rejects bad credentials and an unknown
            // database, while here every session runs against the one PostgreSQL database.
            var db = Encoding.Unicode.GetString(login, BitConverter.ToUInt16(login, 68), 2 * BitConverter.ToUInt16(login, 70));
            t = new Tokens();
            try { ex = new Executor(pg); }
            catch (Exception e) { t.Err(e.Message); t.Done(0xFD, Tokens.Error, 0, -1); io.Send(t.ToArray()); return; }
            t.Login(db == "" ? "master" : db, size);
            io.Send(t.ToArray());
            io.Size = size;

            var q = new BlockingCollection<(byte Type, byte[] Data)>();
            new Thread(() =>
            {
                try { while (true) { var m = io.Read(); if (m.Type == 6) ex.Cancel(); q.Add(m); } }
                catch (Exception) { ex.Cancel(); q.CompleteAdding(); }
            }) { IsBackground = true }.Start();
            foreach (var (type, data) in q.GetConsumingEnumerable())
            {
                t = new Tokens();
                try
                {
                    if (type == 6) { ex.Cancelled = false; t.Done(0xFD, Tokens.Attn, 0, -1); }
                    else if (type == 1) ex.Batch(new Req(data, true).Rest(), new List<Param>(), t, 0xFD);
                    else if (type == 3)
                    {
                        var r = new Req(data, true);
                        while (r.More) { var (proc, ps) = r.Rpc(); ex.Rpc(proc, ps, t); }
                    }
                    else throw new NotSupportedException("TDS message type " + type);
                }
                catch (Exception e)
                {
                    t = new Tokens(); t.Err(e.Message); t.Done(0xFD, Tokens.Error, 0, -1);
                }
                io.Send(t.ToArray());
            }
        }
        catch (Exception) { }
        finally { ex?.Dispose(); }
    }

    // --load: the prelude once on a fresh database, then each file's GO-separated batches through the translator.
    static int Load(string pg, IEnumerable<string> files)
    {
        using var db = new NpgsqlConnection(pg);
        db.Open();
        void Exec(string sql) { using var c = new NpgsqlCommand(sql, db) { CommandTimeout = 0 }; c.ExecuteNonQuery(); }
        using (var c = new NpgsqlCommand("SELECT to_regclass('public.tds_names') IS NULL", db))
            if ((bool)c.ExecuteScalar())
            {
                var prelude = Path.Combine(AppContext.BaseDirectory, "prelude.sql");
                if (File.Exists(prelude)) Exec(File.ReadAllText(prelude));
                Exec("CREATE TABLE public.tds_names (lname text PRIMARY KEY, name text NOT NULL)");
            }
        Exec("SET DateStyle='ISO, MDY'; SET search_path=dbo,public");
        var names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var f in files)
            foreach (var batch in Regex.Split(File.ReadAllText(f), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
            {
                if (batch.Trim() == "") continue;
                try
                {
                    foreach (var s in TSql.Translate(batch)) Exec(s);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine($"{f}: {(e is PostgresException pe ? pe.MessageText : e.Message)}\n{batch.Trim()}");
                    return 1;
                }
                Executor.Identifiers(batch, names);
            }
        using (var c = new NpgsqlCommand("INSERT INTO public.tds_names SELECT lower(n), n FROM unnest(@n) n ON CONFLICT DO NOTHING", db))
        {
            c.Parameters.AddWithValue("n", names.Values.ToArray());
            c.ExecuteNonQuery();
        }
        return 0;
    }
}
