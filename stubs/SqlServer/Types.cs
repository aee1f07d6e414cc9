// Stand-in for SQL Server: SQL Server data types (parsing, precedence, TDS encoding, storage form in SQLite).
using System.Globalization;
using System.Text;

namespace SqlServerStandIn;

sealed class TType
{
    public string N; public int L; public byte P, S; public bool Fx; // L = length in characters/bytes, -1 = max
    static readonly CultureInfo CI = CultureInfo.InvariantCulture;
    public TType(string n, int l = 0, byte p = 0, byte s = 0)
    {
        N = n switch { "numeric" => "decimal", "integer" => "int", "sysname" => "nvarchar", "rowversion" => "timestamp", "double" => "float", _ => n };
        L = n == "sysname" ? 128 : l; P = p; S = s;
        if (N == "decimal" && P == 0) P = 18;
        if ((N == "time" || N == "datetime2" || N == "datetimeoffset") && p == 0 && s == 0 && l == 0) S = 7;
        if (IsStr && L == 0 && !IsLob) L = 30;
        if (N is "text" or "ntext" or "image" or "xml") L = -1;
    }
    public static readonly TType Int = new("int"), BigInt = new("bigint"), Bit = new("bit"), Float = new("float"), DateTime_ = new("datetime"),
        NVarMax = new("nvarchar", -1), Dec380 = new("decimal", 0, 38, 0);
    public static TType Str(bool n, int l) => new(n ? "nvarchar" : "varchar", l > 8000 || (n && l > 4000) ? -1 : Math.Max(l, 1));

    public static TType Parse(string s)
    {
        if (string.IsNullOrWhiteSpace(s)) return null;
        s = s.Replace("[", "").Replace("]", "").Replace(" ", "").ToLowerInvariant();
        if (s.StartsWith("integer") && s.Length == 7) return Int;
        int i = s.IndexOf('(');
        var n = i < 0 ? s : s[..i];
        if (n.StartsWith("dbo.")) n = n[4..];
        var args = i < 0 ? new string[0] : s[(i + 1)..s.IndexOf(')')].Split(',');
        int a0 = args.Length > 0 ? (args[0] == "max" ? -1 : int.Parse(args[0])) : 0;
        int a1 = args.Length > 1 ? int.Parse(args[1]) : 0;
        return n switch
        {
            "decimal" or "numeric" => new TType(n, 0, (byte)(args.Length > 0 ? a0 : 18), (byte)a1),
            "time" or "datetime2" or "datetimeoffset" => new TType(n, 0, 0, (byte)(args.Length > 0 ? a0 : 7)),
            "float" => new TType(args.Length > 0 && a0 <= 24 ? "real" : "float"),
            _ => new TType(n, args.Length > 0 ? a0 : n is "char" or "nchar" or "binary" or "varchar" or "nvarchar" or "varbinary" ? 1 : 0)
        };
    }

    public bool IsStr => N is "varchar" or "nvarchar" or "char" or "nchar" or "text" or "ntext" or "xml";
    public bool IsUni => N is "nvarchar" or "nchar" or "ntext" or "xml";
    bool IsLob => N is "text" or "ntext" or "xml";
    public bool IsDate => N is "datetime" or "datetime2" or "date" or "time" or "smalldatetime" or "datetimeoffset";
    public bool IsInt => N is "int" or "bigint" or "smallint" or "tinyint" or "bit";
    public bool IsNum => IsInt || N is "decimal" or "money" or "smallmoney" or "float" or "real";
    public bool IsBin => N is "varbinary" or "binary" or "image" or "timestamp";
    public int Rank => Array.IndexOf(Order, N);
    /// <summary>
    /// A type missing from this list gets rank -1 and loses to every listed type. SQL Server ranks
    /// sql_variant above xml.
    /// </summary>
    static readonly string[] Order = { "binary", "varbinary", "char", "varchar", "nchar", "nvarchar", "uniqueidentifier", "timestamp", "image", "text", "ntext", "bit", "tinyint", "smallint", "int", "bigint", "smallmoney", "money", "decimal", "real", "float", "time", "date", "smalldatetime", "datetime", "datetime2", "datetimeoffset", "xml" };
    public static TType Max(TType a, TType b) => a == null ? b : b == null ? a : a.Rank >= b.Rank ? a : b;
    public (byte p, byte s) PS => N switch { "decimal" => (P, S), "money" => (19, 4), "smallmoney" => (10, 4), "bigint" => (19, 0), "int" => (10, 0), "smallint" => (5, 0), "tinyint" => (3, 0), "bit" => (1, 0), _ => (38, 6) };
    public int ByteLen => N switch
    {
        "int" or "real" or "smallmoney" or "smalldatetime" => 4, "bigint" or "float" or "money" or "datetime" => 8, "smallint" => 2, "tinyint" or "bit" => 1,
        "uniqueidentifier" => 16, "date" => 3, "decimal" => 17, _ => IsStr ? (L < 0 ? -1 : IsUni ? L * 2 : L) : L
    };

    public override string ToString() => N switch
    {
        "decimal" => $"decimal({P},{S})",
        "time" or "datetime2" or "datetimeoffset" => $"{N}({S})",
        _ when IsStr && !IsLob || N is "varbinary" or "binary" => $"{N}({(L < 0 ? "max" : L.ToString())})",
        _ => N
    };

    public string Decl => ToString().Replace("(max)", "(-1)");
    // ---- storage in SQLite ----
    public static string Dt(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CI);
    public static DateTime? ParseDt(object v)
    {
        switch (v)
        {
            case null or DBNull: return null;
            case DateTime d: return d;
            case DateTimeOffset o: return o.DateTime;
            case TimeSpan ts: return new DateTime(1900, 1, 1).Add(ts);
            case long or double or int: return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v, CI));
        }
        var s = v.ToString().Trim();
        if (s.Length == 8 && s.All(char.IsDigit)) return DateTime.ParseExact(s, "yyyyMMdd", CI);
        // "d/M/yyyy" reads 1/2/2020 as 1 February in this stub. SQL Server, under the default
        // us_english month-day-year order, reads it as 2 January.
        string[] f = { "yyyy-M-d H:m:s.FFFFFFF", "yyyy-M-d H:m:s", "yyyy-M-d H:m", "yyyy-M-d", "yyyy-M-dTH:m:s.FFFFFFF", "yyyy-M-dTH:m:s", "yyyy.M.d H:m:s", "yyyy.M.d", "yyyy.M.d h:m:s tt", "yyyy-M-d h:m:s tt", "yyyy/M/d H:m:s", "yyyy/M/d", "H:m:s.FFFFFFF", "H:m:s", "H:m", "d/M/yyyy H:m:s", "d/M/yyyy", "yyyyMMdd H:m:s" };
        if (DateTime.TryParseExact(s, f, CI, DateTimeStyles.AllowWhiteSpaces | DateTimeStyles.NoCurrentDateDefault, out var r))
            return r.Year == 1 && !s.Contains('-') && !s.Contains('/') && !s.Contains('.') ? new DateTime(1900, 1, 1).Add(r.TimeOfDay) : r.Year == 1 ? new DateTime(1900, 1, 1).Add(r.TimeOfDay) : r;
        if (DateTime.TryParse(s, CI, DateTimeStyles.None, out r)) return r;
        throw new SqlError(241, "Conversion failed when converting date and/or time from character string.");
    }
    // .NET value (from a parameter) into the form kept in SQLite
    public static object ToDb(object v) => v switch
    {
        null or DBNull => null,
        bool b => b ? 1L : 0L,
        DateTime d => Dt(d),
        DateTimeOffset o => Dt(o.DateTime),
        TimeSpan t => Dt(new DateTime(1900, 1, 1).Add(t)),
        Guid g => g.ToString(),
        decimal m => (double)m,
        float f => (double)f,
        byte or short or int or long => Convert.ToInt64(v),
        _ => v
    };
    // a SQLite value converted to this type's .NET value
    public object Net(object v)
    {
        if (v == null || v is DBNull) return null;
        try
        {
            switch (N)
            {
                // Any text other than "false", "0" or blank becomes true in this stub. SQL Server
                // fails to convert text such as 'abc' to bit.
                case "bit": return v is string bs ? (bs.Equals("true", StringComparison.OrdinalIgnoreCase) || (bs != "false" && bs != "0" && bs.Trim() != "")) : Convert.ToDouble(v, CI) != 0;
                case "tinyint": return (byte)Convert.ToInt64(Num(v), CI);
                case "smallint": return (short)Convert.ToInt64(Num(v), CI);
                case "int": return (int)Convert.ToInt64(Num(v), CI);
                case "bigint": return Convert.ToInt64(Num(v), CI);
                case "decimal": case "money": case "smallmoney": return Math.Round(Convert.ToDecimal(v is string ds ? decimal.Parse(ds, CI) : v, CI), N == "decimal" ? S : 4, MidpointRounding.AwayFromZero);
                case "float": return Convert.ToDouble(v, CI);
                case "real": return Convert.ToSingle(v, CI);
                case "uniqueidentifier": return v is byte[] gb ? new Guid(gb) : Guid.Parse(v.ToString());
                case "date": return ParseDt(v).Value.Date;
                case "time": return ParseDt(v).Value.TimeOfDay;
                // The offset is always zero in this stub, so the stored clock time comes back at
                // +00:00. SQL Server keeps the offset that was stored.
                case "datetimeoffset": return new DateTimeOffset(ParseDt(v).Value, TimeSpan.Zero);
            }
            if (IsDate) return ParseDt(v).Value;
            if (IsBin) return v is byte[] b ? b : Encoding.UTF8.GetBytes(Convert.ToString(v, CI));
            var str = v switch { double d => d.ToString("0.################", CI), byte[] bb => Encoding.UTF8.GetString(bb), _ => Convert.ToString(v, CI) };
            return str;
        }
        catch (SqlError) { throw; }
        catch (Exception) { throw new SqlError(245, $"Conversion failed when converting the value '{v}' to data type {N}."); }
    }
    static object Num(object v) => v is double d ? Math.Truncate(d) : v is string s ? (object)decimal.Truncate(decimal.Parse(s.Trim(), CI)) : v;

    // ---- TDS ----
    public void WriteInfo(Tok w)
    {
        switch (N)
        {
            case "tinyint": case "smallint": case "int": case "bigint": w.B(0x26); w.B(ByteLen); break;
            case "bit": w.B(0x68); w.B(1); break;
            case "decimal": w.B(0x6A); w.B(DecLen); w.B(P); w.B(S); break;
            case "money": case "smallmoney": w.B(0x6E); w.B(ByteLen); break;
            case "float": case "real": w.B(0x6D); w.B(ByteLen); break;
            case "datetime": case "smalldatetime": w.B(0x6F); w.B(ByteLen); break;
            case "date": w.B(0x28); break;
            case "time": w.B(0x29); w.B(S); break;
            case "datetime2": w.B(0x2A); w.B(S); break;
            case "datetimeoffset": w.B(0x2B); w.B(S); break;
            case "uniqueidentifier": w.B(0x24); w.B(16); break;
            default:
                if (IsBin) { w.B(N == "binary" || N == "timestamp" ? 0xAD : 0xA5); w.U16(N == "timestamp" ? 8 : L < 0 ? 0xFFFF : L); break; }
                w.B(N switch { "char" => 0xAF, "nchar" => 0xEF, "varchar" or "text" => 0xA7, _ => 0xE7 });
                w.U16(L < 0 ? 0xFFFF : IsUni ? L * 2 : L); w.Bytes(Tok.Collation); break;
        }
    }
    int DecLen => P <= 9 ? 5 : P <= 19 ? 9 : P <= 28 ? 13 : 17;
    public void WriteValue(Tok w, object v, bool notNull = false)
    {
        v = v is null or DBNull ? null : v;
        bool plp = (IsStr || IsBin) && L < 0 && N != "timestamp";
        if (v == null)
        {
            if (plp) w.I64(-1);
            else if (IsStr || IsBin) w.U16(0xFFFF);
            else if (N != "date" && N != "time" && N != "datetime2" && N != "datetimeoffset") w.B(0);
            else w.B(0);
            return;
        }
        bool fx = notNull && N is "tinyint" or "smallint" or "int" or "bigint" or "bit" or "float" or "real" or "money" or "smallmoney" or "datetime" or "smalldatetime";
        switch (N)
        {
            case "tinyint": if (!fx) w.B(1); w.B(Convert.ToByte(v)); return;
            case "smallint": if (!fx) w.B(2); w.Bytes(BitConverter.GetBytes(Convert.ToInt16(v))); return;
            case "int": if (!fx) w.B(4); w.I32(Convert.ToInt32(v)); return;
            case "bigint": if (!fx) w.B(8); w.I64(Convert.ToInt64(v)); return;
            case "bit": if (!fx) w.B(1); w.B((bool)v ? 1 : 0); return;
            case "float": if (!fx) w.B(8); w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v))); return;
            case "real": if (!fx) w.B(4); w.Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); return;
            case "money": { long m = (long)(Convert.ToDecimal(v) * 10000); if (!fx) w.B(8); w.I32((int)(m >> 32)); w.I32((int)m); return; }
            case "smallmoney": if (!fx) w.B(4); w.I32((int)(Convert.ToDecimal(v) * 10000)); return;
            case "decimal":
                {
                    var d = Math.Round(Convert.ToDecimal(v), S, MidpointRounding.AwayFromZero);
                    var mag = System.Numerics.BigInteger.Abs(new System.Numerics.BigInteger(d * (decimal)Math.Pow(10, S)));
                    var bytes = new byte[DecLen - 1]; mag.TryWriteBytes(bytes, out _, true);
                    w.B(DecLen); w.B(d < 0 ? 0 : 1); w.Bytes(bytes); return;
                }
            case "datetime":
                {
                    var d = (DateTime)v; var b = new DateTime(1900, 1, 1);
                    if (!fx) w.B(8); w.I32((int)(d.Date - b).TotalDays); w.I32((int)Math.Round((d - d.Date).Ticks * 300.0 / 10000000)); return;
                }
            case "smalldatetime":
                {
                    var d = (DateTime)v; if (!fx) w.B(4); w.U16((int)(d.Date - new DateTime(1900, 1, 1)).TotalDays); w.U16((int)(d - d.Date).TotalMinutes); return;
                }
            case "date": w.B(3); Date3(w, (DateTime)v); return;
            case "time": w.B(TimeLen); Time(w, ((TimeSpan)v).Ticks); return;
            case "datetime2": { var d = (DateTime)v; w.B(TimeLen + 3); Time(w, (d - d.Date).Ticks); Date3(w, d); return; }
            case "datetimeoffset": { var d = ((DateTimeOffset)v).UtcDateTime; w.B(TimeLen + 5); Time(w, (d - d.Date).Ticks); Date3(w, d); w.U16(0); return; }
            case "uniqueidentifier": w.B(16); w.Bytes(((Guid)v).ToByteArray()); return;
        }
        byte[] data;
        if (IsBin) data = (byte[])v;
        else
        {
            var s = (string)v;
            if ((N == "char" || N == "nchar") && L > 0 && s.Length < L) s = s.PadRight(L);
            data = IsUni ? Encoding.Unicode.GetBytes(s) : Encoding.GetEncoding(1252).GetBytes(s);
        }
        if (plp) { w.I64(data.Length); if (data.Length > 0) { w.I32(data.Length); w.Bytes(data); } w.I32(0); }
        else { w.U16(data.Length); w.Bytes(data); }
    }
    int TimeLen => S <= 2 ? 3 : S <= 4 ? 4 : 5;
    static void Date3(Tok w, DateTime d) { int days = (int)(d.Date - DateTime.MinValue).TotalDays; w.B(days); w.B(days >> 8); w.B(days >> 16); }
    void Time(Tok w, long ticks)
    {
        for (int i = S; i < 7; i++) ticks /= 10;
        for (int i = 0; i < TimeLen; i++) { w.B((int)(ticks & 0xFF)); ticks >>= 8; }
    }
}

class SqlError : Exception
{
    public int Number; public int Class;
    [ThreadStatic] public static SqlError Last; // raised inside a SQLite function: SQLite passes on only its text
    public SqlError(int n, string m, int cls = 16) : base(m) { Number = n; Class = cls; Last = this; }
}
