// Stand-in for SQL Server: the TDS protocol side (packets, PRELOGIN, LOGIN7, batches, RPC, transaction requests, tokens).
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn;

class Conn
{
    readonly TcpClient client; readonly NetworkStream ns; int packetSize = 4096; Session s;
    public Conn(TcpClient c) { client = c; ns = c.GetStream(); }

    byte[] ReadMessage(out byte type, out bool reset)
    {
        var ms = new MemoryStream(); type = 0; var h = new byte[8]; reset = false;
        while (true)
        {
            if (!ReadFull(h, 8)) return null;
            type = h[0]; int len = (h[2] << 8) | h[3];
            if (ms.Length == 0) reset = (h[1] & 0x18) != 0;
            var b = new byte[len - 8];
            if (!ReadFull(b, b.Length)) return null;
            ms.Write(b);
            if ((h[1] & 1) != 0) return ms.ToArray();
        }
    }
    bool ReadFull(byte[] b, int n)
    {
        int o = 0;
        while (o < n) { int r = ns.Read(b, o, n - o); if (r <= 0) return false; o += r; }
        return true;
    }
    void Send(byte type, byte[] data)
    {
        int max = packetSize - 8, o = 0; byte id = 1;
        do
        {
            int n = Math.Min(max, data.Length - o);
            var p = new byte[n + 8];
            p[0] = type; p[1] = (byte)(o + n >= data.Length ? 1 : 0); p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8);
            // Every connection reports session id 52 in each packet header here, unlike SQL
            // Server, which puts each session's own id there.
            p[5] = 52; p[6] = id++;
            Array.Copy(data, o, p, 8, n);
            ns.Write(p); o += n;
        } while (o < data.Length);
    }

    public void Run()
    {
        try
        {
            while (true)
            {
                var m = ReadMessage(out var type, out var reset);
                if (m == null) break;
                if (reset) s?.Reset();
                var w = new Tok();
                switch (type)
                {
                    case 18: Send(4, PreLogin()); continue;
                    case 16: Login(m, w); break;
                    case 1: { int o = Headers(m); s.Batch(Encoding.Unicode.GetString(m, o, m.Length - o), w); break; }
                    case 3: Rpc(m, w); break;
                    case 14: Tm(m, w); break;
                    // Batches run to completion before the next message is read, so an attention
                    // only gets a done token marked as acknowledged and stops nothing, unlike SQL
                    // Server, which cancels the running request.
                    case 6: w.Done(0x20, 0, 0); break;
                    default: w.Error(4002, "Unsupported packet type " + type); w.Done(2, 0, 0); break;
                }
                Send(4, w.ToArray());
            }
        }
        catch (IOException) { }
        catch (Exception e) { Console.Error.WriteLine(e); }
        finally { s?.Dispose(); client.Close(); }
    }

    static byte[] PreLogin()
    {
        // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS (off)
        var opts = new (byte tok, byte[] data)[] { (0, new byte[] { 16, 0, 0x10, 0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
        var ms = new MemoryStream(); int off = opts.Length * 5 + 1;
        foreach (var (tok, d) in opts) { ms.WriteByte(tok); ms.WriteByte((byte)(off >> 8)); ms.WriteByte((byte)off); ms.WriteByte(0); ms.WriteByte((byte)d.Length); off += d.Length; }
        ms.WriteByte(0xFF);
        foreach (var (_, d) in opts) ms.Write(d);
        return ms.ToArray();
    }

    /// <summary>
    /// Only the packet size and the database name are read from LOGIN7. The user name and password
    /// are never checked, unlike SQL Server, which authenticates the login.
    /// </summary>
    void Login(byte[] m, Tok w)
    {
        packetSize = Math.Clamp(BitConverter.ToInt32(m, 8), 512, 32767);
        string Str(int at) { int off = BitConverter.ToUInt16(m, at), len = BitConverter.ToUInt16(m, at + 2); return Encoding.Unicode.GetString(m, off, len * 2); }
        var db = Str(68);
        if (db == "") db = "master";
        s = new Session();
        try { s.Use(db, w); }
        catch (Exception e) { w.Error(4060, "Cannot open database \"" + db + "\" requested by the login. " + e.Message, 11); w.Done(2, 0, 0); return; }
        w.EnvChange(7, Tok.Collation, new byte[0]);
        w.EnvChange(4, packetSize.ToString(), packetSize.ToString());
        var prog = Encoding.Unicode.GetBytes("Microsoft SQL Server");
        w.B(0xAD); w.U16(1 + 4 + 1 + prog.Length + 4); w.B(1); w.Bytes(new byte[] { 0x74, 0, 0, 4 });
        w.B((byte)(prog.Length / 2)); w.Bytes(prog); w.Bytes(new byte[] { 16, 0, 0x10, 0 });
        w.Done(0, 0, 0);
    }

    static int Headers(byte[] m) => m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;

    void Rpc(byte[] m, Tok w)
    {
        var r = new Rd(m) { P = Headers(m) };
        while (r.P < m.Length)
        {
            int nl = r.U16(); string name;
            if (nl == 0xFFFF) { int id = r.U16(); name = id switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "sp_" + id }; }
            else name = r.Str(nl);
            r.U16();
            var ps = new List<Param>();
            while (r.P < m.Length && m[r.P] != 0x80 && m[r.P] != 0xFF)
            {
                var p = new Param { Name = r.Str(r.B()) };
                p.Output = (r.B() & 1) != 0;
                p.Type = r.TypeInfo();
                p.Value = r.Value(p.Type);
                ps.Add(p);
            }
            s.Rpc(name, ps, w);
            if (r.P < m.Length) r.P++;
        }
    }

    void Tm(byte[] m, Tok w)
    {
        var r = new Rd(m) { P = Headers(m) };
        int req = r.U16();
        try
        {
            switch (req)
            {
                case 5: s.Begin(w); break;
                case 7: s.Commit(w); break;
                case 8: { int n = r.B(); var name = r.Str(n / 2); if (name != "") s.RollbackTo(name, w); else s.Rollback(w); break; }
                case 9: { int n = r.B(); s.Save(r.Str(n / 2)); break; }
            }
            w.Done(0, 0, 0);
        }
        catch (Exception e) { w.Error(3902, e.Message); w.Done(2, 0, 0); }
    }
}

class Param { public string Name; public bool Output; public TType Type; public object Value; }

// Reader of client data (RPC parameters)
class Rd
{
    readonly byte[] m; public int P;
    public Rd(byte[] b) { m = b; }
    public int B() => m[P++];
    public int U16() { int v = BitConverter.ToUInt16(m, P); P += 2; return v; }
    public int I32() { int v = BitConverter.ToInt32(m, P); P += 4; return v; }
    public string Str(int chars) { var s = Encoding.Unicode.GetString(m, P, chars * 2); P += chars * 2; return s; }
    byte[] Take(int n) { var b = new byte[n]; Array.Copy(m, P, b, 0, n); P += n; return b; }

    public TType TypeInfo()
    {
        int t = B();
        switch (t)
        {
            case 0x30: return new TType("tinyint") { Fx = true }; case 0x32: return new TType("bit") { Fx = true }; case 0x34: return new TType("smallint") { Fx = true };
            case 0x38: return new TType("int") { Fx = true }; case 0x7F: return new TType("bigint") { Fx = true }; case 0x3B: return new TType("real") { Fx = true };
            case 0x3E: return new TType("float") { Fx = true }; case 0x3C: return new TType("money") { Fx = true }; case 0x3D: return new TType("datetime") { Fx = true };
            case 0x26: { int l = B(); return new TType(l == 1 ? "tinyint" : l == 2 ? "smallint" : l == 4 ? "int" : "bigint"); }
            case 0x68: B(); return new TType("bit");
            case 0x6D: return new TType(B() == 4 ? "real" : "float");
            case 0x6E: B(); return new TType("money");
            case 0x6F: return new TType(B() == 4 ? "smalldatetime" : "datetime");
            case 0x24: B(); return new TType("uniqueidentifier");
            case 0x6A: case 0x6C: { B(); var p = (byte)B(); return new TType("decimal", 0, p, (byte)B()); }
            case 0x28: return new TType("date");
            case 0x29: return new TType("time", 0, 0, (byte)B());
            case 0x2A: return new TType("datetime2", 0, 0, (byte)B());
            case 0x2B: return new TType("datetimeoffset", 0, 0, (byte)B());
            case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                {
                    // The five collation bytes are skipped, and varchar and char values are later
                    // decoded as code page 1252 whatever collation the client sent, unlike SQL
                    // Server, which uses that collation's code page.
                    int l = U16(); P += 5; bool n = t == 0xE7 || t == 0xEF;
                    return new TType((t == 0xAF ? "char" : t == 0xEF ? "nchar" : n ? "nvarchar" : "varchar"), l == 0xFFFF ? -1 : n ? l / 2 : l);
                }
            case 0x23: case 0x63: case 0x22: { I32(); if (t != 0x22) P += 5; return new TType(t == 0x23 ? "text" : t == 0x63 ? "ntext" : "image") { Fx = true }; }
            case 0xA5: case 0xAD: { int l = U16(); return new TType(t == 0xA5 ? "varbinary" : "binary", l == 0xFFFF ? -1 : l); }
            default: throw new NotSupportedException("parameter type 0x" + t.ToString("X2"));
        }
    }

    public object Value(TType t)
    {
        if (t.N is "text" or "ntext" or "image")
        {
            int n = I32(); if (n == -1) return null;
            var d = Take(n);
            return t.N == "image" ? d : t.N == "ntext" ? Encoding.Unicode.GetString(d) : Encoding.GetEncoding(1252).GetString(d);
        }
        switch (t.N)
        {
            case "varchar": case "nvarchar": case "char": case "nchar": case "varbinary": case "binary":
                {
                    byte[] d;
                    if (t.L == -1)
                    {
                        long tot = BitConverter.ToInt64(m, P); P += 8;
                        if (tot == -1) return null;
                        var ms = new MemoryStream();
                        for (int n; (n = I32()) != 0;) ms.Write(Take(n));
                        d = ms.ToArray();
                    }
                    else { int n = U16(); if (n == 0xFFFF) return null; d = Take(n); }
                    return t.N.Contains("binary") ? d : t.N[0] == 'n' ? Encoding.Unicode.GetString(d) : Encoding.GetEncoding(1252).GetString(d);
                }
        }
        int len = t.N switch
        {
            _ when IsFixed(t) => t.N switch { "tinyint" or "bit" => 1, "smallint" => 2, "int" or "real" => 4, _ => 8 },
            _ => B()
        };
        if (len == 0) return null;
        var b = Take(len);
        switch (t.N)
        {
            case "tinyint": case "smallint": case "int": case "bigint":
                return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b) : len == 4 ? BitConverter.ToInt32(b) : BitConverter.ToInt64(b);
            case "bit": return b[0] != 0;
            case "real": return len == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case "float": return len == 4 ? (double)BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
            case "money": return len == 4 ? BitConverter.ToInt32(b) / 10000m : ((long)BitConverter.ToInt32(b, 0) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
            case "smalldatetime": return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2));
            case "datetime": return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) * 10000000.0 / 300));
            case "uniqueidentifier": return new Guid(b);
            case "decimal":
                {
                    var mag = new System.Numerics.BigInteger(b.AsSpan(1), true);
                    var d = (decimal)mag / (decimal)Math.Pow(10, t.S);
                    return b[0] == 0 ? -d : d;
                }
            case "date": return DateTime.MinValue.AddDays(b[0] | b[1] << 8 | b[2] << 16);
            case "time": return new DateTime(1900, 1, 1).AddTicks(TimeTicks(b, b.Length, t.S));
            case "datetime2": return DateTime.MinValue.AddDays(b[^3] | b[^2] << 8 | b[^1] << 16).AddTicks(TimeTicks(b, b.Length - 3, t.S));
            case "datetimeoffset":
                {
                    // The UTC value plus the offset minutes becomes a plain local DateTime, so the
                    // offset itself is lost, unlike SQL Server, which keeps datetimeoffset values
                    // with their offset.
                    var utc = DateTime.MinValue.AddDays(b[^5] | b[^4] << 8 | b[^3] << 16).AddTicks(TimeTicks(b, b.Length - 5, t.S));
                    return utc.AddMinutes(BitConverter.ToInt16(b, b.Length - 2));
                }
        }
        throw new NotSupportedException(t.N);
    }
    static bool IsFixed(TType t) => t.Fx;
    static long TimeTicks(byte[] b, int n, int scale)
    {
        long v = 0; for (int i = n - 1; i >= 0; i--) v = v << 8 | b[i];
        for (int i = scale; i < 7; i++) v *= 10;
        return v;
    }
}

// Writer of server tokens
class Tok
{
    readonly MemoryStream ms = new();
    public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    public byte[] ToArray() => ms.ToArray();
    public long Mark => ms.Length;
    public void Truncate(long mark) => ms.SetLength(mark);
    public void B(int b) => ms.WriteByte((byte)b);
    public void U16(int v) { B(v); B(v >> 8); }
    public void I32(int v) => Bytes(BitConverter.GetBytes(v));
    public void I64(long v) => Bytes(BitConverter.GetBytes(v));
    public void Bytes(byte[] b) => ms.Write(b);
    public void BVar(string s) { B(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
    public void UsVar(string s) { U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }

    public void Done(int status, int cmd, long count, byte token = 0xFD) { B(token); U16(status); U16(cmd); I64(count); }
    public void EnvChange(int type, string nv, string ov)
    {
        B(0xE3); U16(1 + 1 + nv.Length * 2 + 1 + ov.Length * 2); B(type); BVar(nv); BVar(ov);
    }
    public void EnvChange(int type, byte[] nv, byte[] ov)
    {
        B(0xE3); U16(1 + 1 + nv.Length + 1 + ov.Length); B(type); B(nv.Length); Bytes(nv); B(ov.Length); Bytes(ov);
    }
    public void Error(int number, string msg, int cls = 16, int state = 1, int line = 1, byte token = 0xAA, string proc = "")
    {
        B(token); U16(4 + 1 + 1 + 2 + msg.Length * 2 + 1 + 12 + 1 + proc.Length * 2 + 4);
        I32(number); B(state); B(cls); UsVar(msg); BVar("STANDIN"); BVar(proc); I32(line);
    }
    public void Info(string msg) => Error(0, msg, 0, 1, 1, 0xAB);
    public void ReturnStatus(int v) { B(0x79); I32(v); }
    public void ReturnValue(int ord, string name, TType t, object v)
    {
        B(0xAC); U16(ord); BVar(name); B(1); I32(0); U16(1); t.WriteInfo(this); t.WriteValue(this, v);
    }

    public void ColMeta(List<Col> cols, bool browse)
    {
        B(0x81); U16(cols.Count);
        foreach (var c in cols)
        {
            I32(c.T.N == "timestamp" ? 80 : 0);
            int f = (c.Nullable ? 1 : 0) | (c.BaseTable != null && !c.Identity && !c.Computed ? 8 : 0) | (c.Identity ? 0x10 : 0) | (c.Computed ? 0x20 : 0);
            U16(f); c.T.WriteInfo(this); BVar(c.Name ?? "");
        }
        if (!browse) return;
        var tabs = cols.Where(c => c.BaseTable != null).Select(c => c.BaseTable).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
        var tm = new Tok();
        foreach (var t in tabs) { tm.B(1); tm.UsVar(t); }
        var tb = tm.ToArray(); B(0xA4); U16(tb.Length); Bytes(tb);
        var ci = new Tok(); int i = 1;
        foreach (var c in cols)
        {
            int ti = c.BaseTable == null ? 0 : tabs.FindIndex(t => t.Equals(c.BaseTable, StringComparison.OrdinalIgnoreCase)) + 1;
            bool diff = c.BaseCol != null && c.BaseCol != c.Name;
            ci.B(i++); ci.B(ti); ci.B((ti == 0 ? 4 : 0) | (c.Key ? 8 : 0) | (c.Hidden ? 0x10 : 0) | (diff ? 0x20 : 0));
            if (diff) ci.BVar(c.BaseCol);
        }
        var cb = ci.ToArray(); B(0xA5); U16(cb.Length); Bytes(cb);
    }
    public void Row(List<Col> cols, object[] vals)
    {
        B(0xD1);
        for (int i = 0; i < cols.Count; i++) cols[i].T.WriteValue(this, vals[i], !cols[i].Nullable);
    }
}

class Col
{
    public string Name; public TType T; public bool Nullable = true, Identity, Key, Hidden, Computed; public string BaseTable, BaseCol;
    public Col(string n, TType t) { Name = n; T = t; }
}
