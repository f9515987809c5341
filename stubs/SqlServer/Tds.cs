// Stands in for SQL Server's TDS wire protocol: packets, request parsing and response tokens.
using System.Numerics;
using System.Text;
using NpgsqlTypes;

namespace SqlServer;

class Param
{
    public string Name;
    public object Value;
    public NpgsqlDbType Type;
}

class Packets
{
    readonly Stream s;
    public int Size = 4096;
    public Packets(Stream s) { this.s = s; }

    void Fill(byte[] b, int n)
    {
        for (int o = 0, k; o < n; o += k)
            if ((k = s.Read(b, o, n - o)) <= 0) throw new EndOfStreamException();
    }

    public (byte Type, byte[] Data) Read()
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        byte type;
        do
        {
            Fill(h, 8);
            type = h[0];
            var b = new byte[(h[2] << 8 | h[3]) - 8];
            Fill(b, b.Length);
            ms.Write(b);
        } while ((h[1] & 1) == 0);
        return (type, ms.ToArray());
    }

    public void Send(byte[] data)
    {
        int max = Size - 8, off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - off);
            var p = new byte[n + 8];
            p[0] = 4; p[1] = (byte)(off + n == data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[5] = 51; p[6] = id++;
            Array.Copy(data, off, p, 8, n);
            s.Write(p);
            off += n;
        } while (off < data.Length);
        s.Flush();
    }
}

class Req
{
    readonly byte[] b;
    int p;
    public Req(byte[] b, bool headers) { this.b = b; if (headers && b.Length >= 4) p = BitConverter.ToInt32(b, 0); }
    public bool More => p < b.Length;
    public byte U8() => b[p++];
    public ushort U16() { p += 2; return BitConverter.ToUInt16(b, p - 2); }
    public int I32() { p += 4; return BitConverter.ToInt32(b, p - 4); }
    public long I64() { p += 8; return BitConverter.ToInt64(b, p - 8); }
    public byte[] Bytes(int n) { p += n; return b[(p - n)..p]; }
    public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
    public string Rest() => Encoding.Unicode.GetString(b, p, b.Length - p);

    // One RPC request: procedure name (or id) and its parameters.
    public (string Proc, List<Param> Params) Rpc()
    {
        int n = U16();
        string proc = n == 0xFFFF ? U16().ToString() : Str(n);
        U16();
        var ps = new List<Param>();
        while (More && b[p] != 0x80 && b[p] != 0xFF)
        {
            var q = new Param { Name = Str(U8()).TrimStart('@') };
            U8();
            q.Value = Value(out q.Type);
            ps.Add(q);
        }
        if (More) p++;
        return (proc, ps);
    }

    static readonly DateTime Base = new DateTime(1900, 1, 1);

    object Fixed(byte t, int len, out NpgsqlDbType nt)
    {
        nt = NpgsqlDbType.Unknown;
        switch (t)
        {
            case 0x30: nt = NpgsqlDbType.Smallint; return (short)U8();
            case 0x32: case 0x68: nt = NpgsqlDbType.Boolean; return U8() != 0;
            case 0x34: nt = NpgsqlDbType.Smallint; return BitConverter.ToInt16(Bytes(2));
            case 0x38: nt = NpgsqlDbType.Integer; return I32();
            case 0x7F: nt = NpgsqlDbType.Bigint; return I64();
            case 0x26:
                return len == 1 ? Fixed(0x30, 1, out nt) : len == 2 ? Fixed(0x34, 2, out nt) : len == 4 ? Fixed(0x38, 4, out nt) : Fixed(0x7F, 8, out nt);
            case 0x3B: nt = NpgsqlDbType.Real; return BitConverter.ToSingle(Bytes(4));
            case 0x3E: nt = NpgsqlDbType.Double; return BitConverter.ToDouble(Bytes(8));
            case 0x6D: return Fixed(len == 4 ? (byte)0x3B : (byte)0x3E, len, out nt);
            case 0x7A: nt = NpgsqlDbType.Numeric; return I32() / 10000m;
            case 0x3C: nt = NpgsqlDbType.Numeric; { long hi = I32(); return (hi << 32 | (uint)I32()) / 10000m; }
            case 0x6E: return Fixed(len == 4 ? (byte)0x7A : (byte)0x3C, len, out nt);
            case 0x3A: nt = NpgsqlDbType.Timestamp; return Base.AddDays(U16()).AddMinutes(U16());
            case 0x3D: nt = NpgsqlDbType.Timestamp; return Base.AddDays(I32()).AddTicks((long)Math.Round((uint)I32() * 100000.0 / 3));
            case 0x6F: return Fixed(len == 4 ? (byte)0x3A : (byte)0x3D, len, out nt);
        }
        throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
    }

    // TYPE_INFO followed by the value; strings become untyped so PostgreSQL converts them as SQL Server would.
    public object Value(out NpgsqlDbType nt)
    {
        byte t = U8();
        nt = NpgsqlDbType.Unknown;
        switch (t)
        {
            case 0x1F: return DBNull.Value;
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F:
                { U8(); int len = U8(); return len == 0 ? DBNull.Value : Fixed(t, len, out nt); }
            case 0x37: case 0x3F: case 0x6A: case 0x6C:
                {
                    U8(); U8(); int scale = U8(), len = U8();
                    nt = NpgsqlDbType.Numeric;
                    if (len == 0) return DBNull.Value;
                    bool pos = U8() == 1;
                    decimal d = (decimal)new BigInteger(Bytes(len - 1), true);
                    for (int i = 0; i < scale; i++) d /= 10;
                    return pos ? d : -d;
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF:
                {
                    int max = U16();
                    Bytes(5);
                    byte[] v;
                    if (max == 0xFFFF)
                    {
                        if (I64() == -1) v = null;
                        else { var ms = new MemoryStream(); for (int n; (n = I32()) != 0;) ms.Write(Bytes(n)); v = ms.ToArray(); }
                    }
                    else { int n = U16(); v = n == 0xFFFF ? null : Bytes(n); }
                    return Decode(t, v);
                }
            case 0x23: case 0x63:
                {
                    I32();
                    Bytes(5);
                    int n = I32();
                    return Decode(t, n == -1 ? null : Bytes(n));
                }
        }
        throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
    }

    static object Decode(byte t, byte[] v)
    {
        if (v == null) return DBNull.Value;
        return (t == 0xE7 || t == 0xEF || t == 0x63 ? Encoding.Unicode : Encoding.Latin1).GetString(v);
    }
}

class Tokens
{
    readonly MemoryStream ms = new MemoryStream();
    public readonly BinaryWriter W;
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public Tokens() { W = new BinaryWriter(ms, Encoding.Unicode); }
    public byte[] ToArray() => ms.ToArray();
    public long Pos { get => ms.Length; set { ms.SetLength(value); ms.Position = value; } }

    public void BStr(string s) { W.Write((byte)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }
    public void UsStr(string s) { W.Write((ushort)s.Length); W.Write(Encoding.Unicode.GetBytes(s)); }

    public void EnvChange(byte type, string nv, string old)
    {
        W.Write((byte)0xE3); W.Write((ushort)(3 + 2 * (nv.Length + old.Length)));
        W.Write(type); BStr(nv); BStr(old);
    }

    public void Login(string db, int packet)
    {
        EnvChange(1, db, "master");
        W.Write((byte)0xE3); W.Write((ushort)8); W.Write((byte)7); W.Write((byte)5); W.Write(Collation); W.Write((byte)0);
        EnvChange(4, packet.ToString(), "4096");
        const string prog = "Microsoft SQL Server";
        W.Write((byte)0xAD); W.Write((ushort)(10 + 2 * prog.Length));
        W.Write((byte)1); W.Write(new byte[] { 0x74, 0, 0, 4 }); BStr(prog); W.Write(new byte[] { 11, 0, 0x0C, 0x1C });
        Done(0xFD, 0, 0, -1);
    }

    public const ushort More = 1, Error = 2, Attn = 0x20;

    public void Done(byte token, ushort status, ushort cmd, long count)
    {
        W.Write(token); W.Write((ushort)(status | (count >= 0 ? 0x10 : 0))); W.Write(cmd); W.Write(Math.Max(count, 0));
    }

    public void Err(string msg)
    {
        msg = msg.Length > 4000 ? msg[..4000] : msg;
        const string srv = "SqlServer";
        W.Write((byte)0xAA); W.Write((ushort)(4 + 1 + 1 + 2 + 2 * msg.Length + 1 + 2 * srv.Length + 1 + 4));
        W.Write(50000); W.Write((byte)1); W.Write((byte)16); UsStr(msg); BStr(srv); BStr(""); W.Write(0);
    }
}
