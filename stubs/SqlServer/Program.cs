// Stand-in for SQL Server: speaks the TDS that Mono's SqlClient uses and runs the T-SQL on PostgreSQL.
using System.Data;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Npgsql;
using NpgsqlTypes;

/// <summary>
/// Accepts TDS connections on loopback, one background thread per client. Each Session reassembles
/// packets into messages, answers prelogin and login with fixed tokens, runs SQL batches and
/// sp_executesql calls on PostgreSQL after TSql.Translate, and sends the rows back as TDS tokens.
/// With --apply it instead runs one translated script file and exits.
/// </summary>
static class Program
{
    static int Main(string[] a)
    {
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        if (a.Length == 3 && a[0] == "--apply")
        {
            try
            {
                using var c = new NpgsqlConnection(a[2]);
                c.Open();
                using var cmd = new NpgsqlCommand(TSql.Translate(File.ReadAllText(a[1])), c);
                cmd.ExecuteNonQuery();
                return 0;
            }
            catch (Exception e) { Console.Error.WriteLine(e.Message); return 1; }
        }
        if (a.Length != 2 || !int.TryParse(a[0], out var port))
        {
            Console.Error.WriteLine("usage: SqlServer PORT PGCONNSTRING | SqlServer --apply FILE PGCONNSTRING");
            return 2;
        }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => new Session(client, a[1]).Run()) { IsBackground = true }.Start();
        }
    }
}

class Out : MemoryStream
{
    public void B(params byte[] b) => Write(b);
    public void U16(int v) => Write(BitConverter.GetBytes((ushort)v));
    public void U32(long v) => Write(BitConverter.GetBytes((uint)v));
    public void U64(long v) => Write(BitConverter.GetBytes(v));
    public void BVar(string s) { WriteByte((byte)s.Length); Write(Encoding.Unicode.GetBytes(s)); }
    public void USVar(string s) { U16(s.Length); Write(Encoding.Unicode.GetBytes(s)); }
    public void Done(int token, int status, int cmd, long rows) { WriteByte((byte)token); U16(status); U16(cmd); U64(rows); }
    public void Token(int token, Out body) { WriteByte((byte)token); U16((int)body.Length); body.WriteTo(this); }
}

class In(byte[] b)
{
    public int P;
    public bool More => P < b.Length;
    public byte U8() => b[P++];
    public int U16() { P += 2; return BitConverter.ToUInt16(b, P - 2); }
    public int I32() { P += 4; return BitConverter.ToInt32(b, P - 4); }
    public long I64() { P += 8; return BitConverter.ToInt64(b, P - 8); }
    public byte[] Take(int n) { P += n; return b[(P - n)..P]; }
    public string Str(int bytes) => Encoding.Unicode.GetString(Take(bytes));

    public object Value()
    {
        byte t = U8();
        if (t == 0xE7)
        {
            int max = U16();
            P += 5;
            byte[] d;
            if (max == 0xFFFF)
            {
                if (I64() == -1) return null;
                var ms = new MemoryStream();
                for (int n; (n = I32()) != 0;) ms.Write(Take(n));
                d = ms.ToArray();
            }
            else
            {
                int n = U16();
                if (n == 0xFFFF) return null;
                d = Take(n);
            }
            return Encoding.Unicode.GetString(d);
        }
        if (t is 0x6A or 0x6C)
        {
            U8(); U8();
            byte scale = U8();
            int n = U8();
            if (n == 0) return null;
            bool positive = U8() == 1;
            var m = new byte[16];
            Take(n - 1).CopyTo(m, 0);
            return new decimal(BitConverter.ToInt32(m, 0), BitConverter.ToInt32(m, 4), BitConverter.ToInt32(m, 8), !positive, scale);
        }
        if (t is not (0x26 or 0x68 or 0x6D or 0x6F or 0x24)) throw new NotSupportedException($"parameter type 0x{t:X2}");
        U8();
        int len = U8();
        if (len == 0) return null;
        var v = Take(len);
        return t switch
        {
            0x26 => len switch { 1 => (short)v[0], 2 => BitConverter.ToInt16(v), 4 => (object)BitConverter.ToInt32(v), _ => BitConverter.ToInt64(v) },
            0x68 => v[0] != 0,
            0x6D => len == 4 ? BitConverter.ToSingle(v) : BitConverter.ToDouble(v),
            0x24 => new Guid(v),
            _ => new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(v)).AddMilliseconds((int)(BitConverter.ToUInt32(v, 4) / 0.3 + 0.5)),
        };
    }
}

class Session(TcpClient tcp, string pgConn)
{
    static readonly byte[] Collation = [0x09, 0x04, 0xD0, 0x00, 0x34];
    /// <summary>
    /// Cell sends short values as 4-byte ints and float and decimal values as 8-byte doubles, so
    /// decimals reach the client with double precision; SQL Server sends smallint, real and decimal
    /// columns with their own types.
    /// </summary>
    static readonly Dictionary<Type, byte[]> TypeInfo = new()
    {
        [typeof(int)] = [0x26, 4], [typeof(short)] = [0x26, 4], [typeof(long)] = [0x26, 8], [typeof(DateTime)] = [0x6F, 8],
        [typeof(Guid)] = [0x24, 16], [typeof(double)] = [0x6D, 8], [typeof(float)] = [0x6D, 8], [typeof(decimal)] = [0x6D, 8],
        [typeof(bool)] = [0x68, 1],
    };
    readonly NetworkStream ns = tcp.GetStream();
    NpgsqlConnection db;

    public void Run()
    {
        try
        {
            while (Read() is var (type, msg) && msg != null) Handle(type, msg);
        }
        catch (IOException) { }
        finally { db?.Dispose(); tcp.Dispose(); }
    }

    (byte, byte[]) Read()
    {
        var ms = new MemoryStream();
        var h = new byte[8];
        while (true)
        {
            if (!Fill(h)) return (0, null);
            var body = new byte[(h[2] << 8 | h[3]) - 8];
            if (!Fill(body)) return (0, null);
            ms.Write(body);
            if ((h[1] & 1) != 0) return (h[0], ms.ToArray());
        }
    }

    bool Fill(byte[] b)
    {
        for (int n = 0, r; n < b.Length; n += r)
            if ((r = ns.Read(b, n, b.Length - n)) == 0) return false;
        return true;
    }

    void Send(byte[] data)
    {
        int off = 0;
        byte id = 1;
        do
        {
            int n = Math.Min(4096 - 8, data.Length - off);
            var p = new byte[n + 8];
            p[0] = 4;
            p[1] = (byte)(off + n == data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8);
            p[3] = (byte)(n + 8);
            p[6] = id++;
            Buffer.BlockCopy(data, off, p, 8, n);
            ns.Write(p);
            off += n;
        } while (off < data.Length);
    }

    void Handle(byte type, byte[] m)
    {
        var o = new Out();
        try
        {
            switch (type)
            {
                case 0x12: o.B(0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 15, 0, 7, 0xD0, 0, 0, 2); break;
                case 0x10: Login(m, o); break;
                case 0x01:
                    int h = BitConverter.ToInt32(m);
                    Exec(Encoding.Unicode.GetString(m, h, m.Length - h), [], o, false);
                    break;
                case 0x03: Rpc(m, o); break;
                case 0x06: o.Done(0xFD, 0x20, 0, 0); break;
                default: throw new NotSupportedException($"TDS request type {type}");
            }
        }
        catch (Exception e)
        {
            o.SetLength(0);
            Error(o, e.Message);
            o.Done(0xFD, 2, 0, 0);
        }
        Send(o.ToArray());
    }

    /// <summary>
    /// The user and password are never checked, and the requested database is only echoed in the
    /// environment change while every session opens the same PostgreSQL connection string; SQL
    /// Server authenticates the login and switches to that database.
    /// </summary>
    void Login(byte[] m, Out o)
    {
        var r = new In(m) { P = 68 };
        int off = r.U16(), len = r.U16();
        string dbName = len > 0 ? Encoding.Unicode.GetString(m, off, len * 2) : "master";
        db = new NpgsqlConnection(pgConn);
        db.Open();
        var ack = new Out();
        ack.B(1, 0x74, 0, 0, 4);
        ack.BVar("Microsoft SQL Server");
        ack.B(15, 0, 7, 0xD0);
        o.Token(0xAD, ack);
        var env = new Out();
        env.B(1);
        env.BVar(dbName);
        env.BVar("master");
        o.Token(0xE3, env);
        env = new Out();
        env.B(7, 5);
        env.B(Collation);
        env.B(0);
        o.Token(0xE3, env);
        o.Done(0xFD, 0, 0, 0);
    }

    /// <summary>
    /// The declarations in the second sp_executesql argument are skipped, so each value is typed
    /// only from its TDS encoding, and strings go as Unknown for PostgreSQL to infer; SQL Server
    /// uses the declared types.
    /// </summary>
    void Rpc(byte[] m, Out o)
    {
        var r = new In(m);
        r.P = r.I32();
        int name = r.U16();
        if (name != 0xFFFF) throw new NotSupportedException("stored procedure " + r.Str(name * 2));
        if (r.U16() != 10) throw new NotSupportedException("only sp_executesql is served");
        r.U16();
        string sql = null;
        var ps = new List<NpgsqlParameter>();
        for (int i = 0; r.More; i++)
        {
            string pn = r.Str(r.U8() * 2);
            r.U8();
            object v = r.Value();
            if (i == 0) sql = (string)v;
            else if (i > 1)
            {
                var p = new NpgsqlParameter(pn, v ?? DBNull.Value);
                if (v is string) p.NpgsqlDbType = NpgsqlDbType.Unknown;
                ps.Add(p);
            }
        }
        Exec(sql, ps, o, true);
    }

    void Exec(string sql, List<NpgsqlParameter> ps, Out o, bool rpc)
    {
        int token = rpc ? 0xFF : 0xFD, status = 0;
        long affected = -1;
        try
        {
            if (db.State != ConnectionState.Open) { db.Close(); db.Open(); }
            using var cmd = new NpgsqlCommand(TSql.Translate(sql), db);
            cmd.Parameters.AddRange(ps.ToArray());
            using var r = cmd.ExecuteReader();
            do
            {
                if (r.FieldCount == 0) continue;
                var types = new Type[r.FieldCount];
                o.WriteByte(0x81);
                o.U16(r.FieldCount);
                for (int i = 0; i < r.FieldCount; i++)
                {
                    o.U32(0);
                    o.U16(1);
                    if (TypeInfo.TryGetValue(types[i] = r.GetFieldType(i), out var ti)) o.B(ti);
                    else { o.WriteByte(0xE7); o.U16(8000); o.B(Collation); }
                    o.BVar(r.GetName(i));
                }
                long n = 0;
                for (; r.Read(); n++)
                {
                    o.WriteByte(0xD1);
                    for (int i = 0; i < types.Length; i++) Cell(o, types[i], r.IsDBNull(i) ? null : r.GetValue(i));
                }
                o.Done(token, 0x11, 0xC1, n);
            } while (r.NextResult());
            r.Close();
            affected = r.RecordsAffected;
        }
        catch (Exception e)
        {
            Error(o, e is PostgresException pe ? pe.MessageText : e.Message);
            status = 2;
        }
        if (affected >= 0) o.Done(token, 0x11, 0, affected);
        if (rpc) { o.B(0x79, 0, 0, 0, 0); o.Done(0xFE, status, 0, 0); }
        else o.Done(0xFD, status, 0, 0);
    }

    static void Cell(Out o, Type t, object v)
    {
        if (TypeInfo.ContainsKey(t))
        {
            if (v == null) { o.WriteByte(0); return; }
            byte[] b = v switch
            {
                long l => BitConverter.GetBytes(l),
                Guid g => g.ToByteArray(),
                DateTime d => DateBytes(d),
                bool x => [(byte)(x ? 1 : 0)],
                short or int => BitConverter.GetBytes(Convert.ToInt32(v)),
                _ => BitConverter.GetBytes(Convert.ToDouble(v, CultureInfo.InvariantCulture)),
            };
            o.WriteByte((byte)b.Length);
            o.B(b);
            return;
        }
        if (v == null) { o.U16(0xFFFF); return; }
        var s = Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
        o.U16(s.Length);
        o.B(s);
    }

    static byte[] DateBytes(DateTime d)
    {
        long units = (long)Math.Round((d - new DateTime(1900, 1, 1)).Ticks * 3 / 100000.0);
        long days = (long)Math.Floor(units / 25920000.0);
        return [.. BitConverter.GetBytes((int)days), .. BitConverter.GetBytes((uint)(units - days * 25920000))];
    }

    static void Error(Out o, string msg)
    {
        var e = new Out();
        // Every error carries number 50000, state 1 and class 16 whatever failed; SQL Server
        // reports each error's own number.
        e.U32(50000);
        e.B(1, 16);
        e.USVar(msg);
        e.BVar("SqlServer");
        e.BVar("");
        e.U32(1);
        o.Token(0xAA, e);
    }
}
