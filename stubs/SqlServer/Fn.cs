// Stand-in for SQL Server: the T-SQL built-in functions and the case-insensitive collation, registered on each SQLite connection.
using System.Collections.Concurrent;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn;

static class Fn
{
    static readonly CultureInfo CI = CultureInfo.InvariantCulture;
    static long version = DateTime.UtcNow.Ticks / 1000;
    static readonly ConcurrentDictionary<string, Regex> Likes = new();
    static DateTime? D(object v) => TType.ParseDt(v);
    static string S(object v) => v is null or DBNull ? null : v is double d ? d.ToString("R", CI) : Convert.ToString(v, CI);
    static object Dt(DateTime? d) => d == null ? null : TType.Dt(d.Value);
    // The clock as a datetime holds it: in 1/300 s steps, so a row's default reads back equal to what is stored.
    static string Now(DateTime d) => TType.Dt(d.Date.AddTicks((long)Math.Round(Math.Round((d - d.Date).Ticks * 300.0 / 10000000) * 10000000 / 300)));
    static bool Null(params object[] a) => a.Any(x => x is null or DBNull);

    public static void Register(SqliteConnection c, Session s)
    {
        // Text is compared with case folded by code point after trailing spaces are trimmed, so
        // sorting follows ordinal order, unlike SQL Server's case-insensitive collations, which
        // sort by linguistic rules.
        c.CreateCollation("CI", (a, b) => string.Compare(a.TrimEnd(), b.TrimEnd(), StringComparison.OrdinalIgnoreCase));
        c.CreateFunction("getdate", () => Now(DateTime.Now), false);
        c.CreateFunction("getutcdate", () => Now(DateTime.UtcNow), false);
        c.CreateFunction("nextver", () => { var b = BitConverter.GetBytes(Interlocked.Increment(ref version)); Array.Reverse(b); return b; }, false);
        c.CreateFunction("nz", (object y) => y is long l && l == 0 || y is double d && d == 0 ? throw new SqlError(8134, "Divide by zero error encountered.") : y, true);
        // The result is a lowercase GUID string, unlike SQL Server's NEWID, which gives a
        // uniqueidentifier whose text form is uppercase.
        c.CreateFunction("newid", () => Guid.NewGuid().ToString(), false);
        c.CreateFunction("dateadd", (string p, object n, object d) => Null(n, d) ? null : Dt(Add(p, Convert.ToDouble(n, CI), D(d).Value)), true);
        c.CreateFunction("datediff", (string p, object a, object b) => Null(a, b) ? null : (object)Diff(p, D(a).Value, D(b).Value), true);
        c.CreateFunction("datepart", (string p, object d, long df) => Null(d) ? null : (object)Part(p, D(d).Value, (int)df), true);
        c.CreateFunction("datename", (string p, object d) => Null(d) ? null : p is "month" or "mm" or "m" ? CI.DateTimeFormat.GetMonthName(D(d).Value.Month) : p is "weekday" or "dw" ? D(d).Value.DayOfWeek.ToString() : Part(p, D(d).Value, 7).ToString(), true);
        c.CreateFunction("eomonth", (object d) => Null(d) ? null : Dt(new DateTime(D(d).Value.Year, D(d).Value.Month, 1).AddMonths(1).AddDays(-1)), true);
        c.CreateFunction("eomonth", (object d, object n) => Null(d) ? null : Dt(new DateTime(D(d).Value.Year, D(d).Value.Month, 1).AddMonths(1 + Convert.ToInt32(n ?? 0L)).AddDays(-1)), true);
        c.CreateFunction("todt", (object x, string t, object style) => ToDt(x, t, style), true);
        c.CreateFunction("tostr", (object x, string from, long scale, object style, long len) => ToStr(x, from, (int)scale, style, (int)len), true);
        c.CreateFunction("tobit", (object x) => Null(x) ? null : (object)((bool)new TType("bit").Net(x) ? 1L : 0L), true);
        c.CreateFunction("right_", (string x, object n) => x == null || n == null ? null : x.Substring(Math.Max(0, x.Length - (int)Math.Min(x.Length, Convert.ToInt64(n)))), true);
        c.CreateFunction("replace_", (string x, string a, string b) => x == null || a == null || b == null ? null : a == "" ? x : Regex.Replace(x, Regex.Escape(a), b.Replace("$", "$$"), RegexOptions.IgnoreCase), true);
        c.CreateFunction("replicate", (string x, object n) => x == null || n == null ? null : string.Concat(Enumerable.Repeat(x, Math.Max(0, Convert.ToInt32(n)))), true);
        c.CreateFunction("charindex", (string a, string b) => a == null || b == null ? null : (object)(long)(b.IndexOf(a, StringComparison.OrdinalIgnoreCase) + 1), true);
        c.CreateFunction("charindex", (string a, string b, long st) => a == null || b == null ? null : (object)(long)(st - 1 >= b.Length ? 0 : b.IndexOf(a, (int)Math.Max(0, st - 1), StringComparison.OrdinalIgnoreCase) + 1), true);
        // The pattern's leading and trailing % are stripped, and Like anchors the regex at both
        // ends. So here the pattern must match the whole string, and the result is only 1 or 0,
        // unlike SQL Server, which finds the pattern anywhere and returns its position.
        c.CreateFunction("patindex", (string p, string x) => p == null || x == null ? null : (object)(long)(Like(p.Trim('%') , null) is var r && r.Match(x) is { Success: true } m ? m.Index + 1 : 0), true);
        c.CreateFunction("stuff", (string x, long st, long n, string r) => x == null || st < 1 || st > x.Length ? null : x.Remove((int)st - 1, (int)Math.Min(n, x.Length - st + 1)).Insert((int)st - 1, r ?? ""), true);
        c.CreateFunction("concat_", (object[] a) => string.Concat(a.Select(S)), true);
        c.CreateFunction("abs_", (object x) => Num(x, Math.Abs, Math.Abs), true);
        c.CreateFunction("floor_", (object x) => Num(x, l => l, Math.Floor), true);
        c.CreateFunction("ceiling_", (object x) => Num(x, l => l, Math.Ceiling), true);
        c.CreateFunction("sign_", (object x) => Num(x, l => Math.Sign(l), d => Math.Sign(d)), true);
        c.CreateFunction("round_", (object x, long n) => Null(x) ? null : x is long l ? (n >= 0 ? l : (object)(long)(Math.Round(l / Math.Pow(10, -n), MidpointRounding.AwayFromZero) * Math.Pow(10, -n))) : (object)(n >= 0 ? (double)Math.Round((decimal)Convert.ToDouble(x, CI), (int)n, MidpointRounding.AwayFromZero) : Math.Round(Convert.ToDouble(x, CI) / Math.Pow(10, -n), MidpointRounding.AwayFromZero) * Math.Pow(10, -n)), true);
        c.CreateFunction("trunc_", (object x, long n) => Null(x) ? null : x is long l ? l : (object)(Math.Truncate(Convert.ToDouble(x, CI) * Math.Pow(10, n)) / Math.Pow(10, n)), true);
        c.CreateFunction("power_", (object x, object y) => Null(x, y) ? null : x is long l && y is long e && e >= 0 ? (object)(long)Math.Pow(l, e) : Math.Pow(Convert.ToDouble(x, CI), Convert.ToDouble(y, CI)), true);
        // A negative argument to sqrt_, or a zero or negative one to log_ or log10_, gives NaN or
        // negative infinity here, unlike SQL Server, which raises an invalid floating point
        // operation error.
        c.CreateFunction("sqrt_", (double? x) => x == null ? null : (double?)Math.Sqrt(x.Value), true);
        c.CreateFunction("exp_", (double? x) => x == null ? null : (double?)Math.Exp(x.Value), true);
        c.CreateFunction("log_", (double? x) => x == null ? null : (double?)Math.Log(x.Value), true);
        c.CreateFunction("log10_", (double? x) => x == null ? null : (double?)Math.Log10(x.Value), true);
        c.CreateFunction("like_", (string p, object x) => p == null || Null(x) ? null : (object)(Like(p, null).IsMatch(S(x)) ? 1L : 0L), true);
        c.CreateFunction("like_", (string p, object x, string e) => p == null || Null(x) ? null : (object)(Like(p, e).IsMatch(S(x)) ? 1L : 0L), true);
        c.CreateFunction("isnumeric", (object x) => x is long or double ? 1L : double.TryParse(S(x), NumberStyles.Any, CI, out _) ? 1L : 0L, true);
        c.CreateFunction("isdate", (object x) => { try { return x is string && D(x) != null ? 1L : 0L; } catch (SqlError) { return 0L; } }, true);
        c.CreateFunction("xmltext", (object x, string t) => Null(x) ? null : XmlText(x, t), true);
        c.CreateFunction("xmlvalue", (string x) => x == null ? null : WebUtility.HtmlDecode(x), true);
        c.CreateFunction("toxml", (string x) => { if (x != null) Doc(x, out _); return x; }, true);
        c.CreateFunction("xml_iso", (string x) => x == null || Regex.IsMatch(x, @"^\d{4}-\d{2}-\d{2}([T ]\d{2}:\d{2}(:\d{2}(\.\d+)?)?)?(Z|[+-]\d{2}:\d{2})?$") ? x?.Replace('T', ' ').TrimEnd('Z') : throw new SqlError(241, "Conversion failed when converting date and/or time from character string."), true);
        c.CreateFunction("tonum", (object x, string k) => ToNum(x, k), true);
        c.CreateFunction("xml_value", (string x, string p) => x == null ? null : XPathValue(x, p), true);
        c.CreateFunction("xml_exist", (string x, string p) => x == null ? null : (object)(Eval(x, p) is System.Xml.XPath.XPathNodeIterator it ? (it.MoveNext() ? 1L : 0L) : 1L), true);
        c.CreateFunction("xml_query", (string x, string p) => x == null ? null : Eval(x, p) is System.Xml.XPath.XPathNodeIterator it ? string.Concat(Iter(it).Select(n => n.OuterXml)) : null, true);
    }

    // xml type: XQuery paths of the suite (wildcard namespaces, [n], text()) evaluated as XPath 1.0 over the text
    static object ToNum(object x, string k)
    {
        if (x is not string s) return x is null ? null : k == "int" ? Convert.ToInt64(x is double dd ? Math.Truncate(dd) : x, CI) : Convert.ToDouble(x, CI);
        s = s.Trim();
        if (k == "int" && long.TryParse(s, NumberStyles.AllowLeadingSign, CI, out var l)) return l;
        if (k != "int" && double.TryParse(s, NumberStyles.Float, CI, out var d)) return d;
        throw k == "numeric" ? new SqlError(8114, "Error converting data type nvarchar to numeric.") : new SqlError(245, $"Conversion failed when converting the nvarchar value '{s}' to data type {k}.");
    }
    static System.Xml.XPath.XPathNavigator Doc(string x, out bool single)
    {
        var d = new System.Xml.XmlDocument();
        try { d.LoadXml("<__r>" + Regex.Replace(x, @"^\s*<\?xml[^>]*\?>", "") + "</__r>"); }
        catch (System.Xml.XmlException e) { throw new SqlError(9400, $"XML parsing: line {e.LineNumber}, character {e.LinePosition}, {e.Message}"); }
        single = d.DocumentElement.ChildNodes.Count == 1 && d.DocumentElement.FirstChild is System.Xml.XmlElement;
        return d.CreateNavigator();
    }
    static object Eval(string x, string path)
    {
        var nav = Doc(x, out bool single);
        path = Regex.Replace(path, @"\*:([\w\-\.]+)", "*[local-name()='$1']");
        path = Regex.Replace(path, @"(^|\()\s*/(?!/)", "$1/__r/");
        var ctx = nav.SelectSingleNode(single && !path.StartsWith("/") && !path.StartsWith("(/") ? "/__r/*" : "/__r");
        return ctx.Evaluate(path);
    }
    static IEnumerable<System.Xml.XPath.XPathNavigator> Iter(System.Xml.XPath.XPathNodeIterator it) { while (it.MoveNext()) yield return it.Current.Clone(); }
    static string XPathValue(string x, string p) => Eval(x, p) switch
    {
        System.Xml.XPath.XPathNodeIterator it => it.MoveNext() ? it.Current.Value : null,
        double d => d.ToString("R", CI), bool b => b ? "true" : "false", var o => o?.ToString()
    };
    public static List<string> Nodes(string x, string p) => x == null ? new() : Eval(x, p) is System.Xml.XPath.XPathNodeIterator it ? Iter(it).Select(n => n.OuterXml).ToList() : new();

    static object Num(object x, Func<long, long> fl, Func<double, double> fd) => Null(x) ? null : x is long l ? fl(l) : fd(Convert.ToDouble(x, CI));

    static Regex Like(string p, string esc)
    {
        return Likes.GetOrAdd(p + "\u0001" + esc, _ =>
        {
            var sb = new System.Text.StringBuilder("^");
            for (int i = 0; i < p.Length; i++)
            {
                char ch = p[i];
                if (esc != null && esc.Length > 0 && ch == esc[0] && i + 1 < p.Length) { sb.Append(Regex.Escape(p[++i].ToString())); continue; }
                if (ch == '%') sb.Append(".*");
                else if (ch == '_') sb.Append('.');
                else if (ch == '[')
                {
                    int j = p.IndexOf(']', i + 1);
                    if (j < 0) { sb.Append("\\["); continue; }
                    var set = p.Substring(i + 1, j - i - 1);
                    sb.Append('[').Append(set.StartsWith("^") ? "^" + Regex.Escape(set[1..]).Replace("\\-", "-") : Regex.Escape(set).Replace("\\-", "-")).Append(']');
                    i = j;
                }
                else sb.Append(Regex.Escape(ch.ToString()));
            }
            return new Regex(sb.Append("$").ToString(), RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant);
        });
    }

    static string Unit(string p) => p switch
    {
        "yy" or "yyyy" or "year" => "year", "qq" or "q" or "quarter" => "quarter", "mm" or "m" or "month" => "month", "dy" or "y" or "dayofyear" => "dayofyear",
        "dd" or "d" or "day" => "day", "wk" or "ww" or "week" => "week", "dw" or "w" or "weekday" => "weekday", "hh" or "hour" => "hour",
        "mi" or "n" or "minute" => "minute", "ss" or "s" or "second" => "second", "ms" or "millisecond" => "millisecond", _ => p
    };
    /// <summary>
    /// A datepart that is not recognized falls through to adding days here, as it also does in
    /// Diff. SQL Server raises error 155 instead, as Part does.
    /// </summary>
    static DateTime Add(string p, double n, DateTime d) => Unit(p) switch
    {
        "year" => d.AddYears((int)n), "quarter" => d.AddMonths(3 * (int)n), "month" => d.AddMonths((int)n), "week" => d.AddDays(7 * (int)n),
        "hour" => d.AddHours((int)n), "minute" => d.AddMinutes((int)n), "second" => d.AddSeconds((int)n), "millisecond" => d.AddMilliseconds((int)n),
        _ => d.AddDays((int)n)
    };
    static long Diff(string p, DateTime a, DateTime b) => Unit(p) switch
    {
        "year" => b.Year - a.Year, "quarter" => (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3, "month" => (b.Year - a.Year) * 12 + b.Month - a.Month,
        "week" => ((b.Date - a.Date).Days + (int)a.DayOfWeek - (int)b.DayOfWeek) / 7,
        "hour" => (long)(Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour,
        "minute" => (long)(Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute,
        "second" => (long)(Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond,
        "millisecond" => (long)(Trunc(b, TimeSpan.TicksPerMillisecond) - Trunc(a, TimeSpan.TicksPerMillisecond)) / TimeSpan.TicksPerMillisecond,
        _ => (b.Date - a.Date).Days
    };
    static long Trunc(DateTime d, long unit) => d.Ticks / unit * unit;
    static long Part(string p, DateTime d, int df) => Unit(p) switch
    {
        "year" => d.Year, "quarter" => (d.Month - 1) / 3 + 1, "month" => d.Month, "dayofyear" => d.DayOfYear, "day" => d.Day,
        "week" => CI.Calendar.GetWeekOfYear(d, CalendarWeekRule.FirstDay, DayOfWeek.Sunday), "weekday" => ((int)d.DayOfWeek - df % 7 + 7) % 7 + 1,
        "hour" => d.Hour, "minute" => d.Minute, "second" => d.Second, "millisecond" => d.Millisecond, _ => throw new SqlError(155, $"'{p}' is not a recognized datepart option.")
    };

    static object ToDt(object x, string t, object style)
    {
        if (Null(x)) return null;
        DateTime d;
        var st = style is long l ? (int)l : 0;
        if (x is string s && st is 103 or 104 or 105 && DateTime.TryParseExact(s.Trim(), new[] { "d/M/yyyy", "d.M.yyyy", "d-M-yyyy", "d/M/yyyy H:m:s", "d.M.yyyy H:m:s" }, CI, DateTimeStyles.None, out var r)) d = r;
        else if (x is string s2 && st == 101 && DateTime.TryParseExact(s2.Trim(), new[] { "M/d/yyyy", "M/d/yyyy H:m:s" }, CI, DateTimeStyles.None, out var r2)) d = r2;
        else d = D(x).Value;
        // For smalldatetime the seconds are cut off, so 12:00:59 gives 12:00, unlike SQL Server,
        // which rounds to the nearest minute and gives 12:01.
        return TType.Dt(t == "date" ? d.Date : t == "time" ? new DateTime(1900, 1, 1).Add(d.TimeOfDay) : t == "smalldatetime" ? new DateTime(d.Ticks / TimeSpan.TicksPerMinute * TimeSpan.TicksPerMinute) : d);
    }

    static string ToStr(object x, string from, int scale, object style, int len)
    {
        if (Null(x)) return null;
        int st = style is long l ? (int)l : -1;
        string r;
        var tf = string.IsNullOrEmpty(from) ? null : new TType(from);
        if (tf != null && tf.IsDate)
        {
            var d = D(x).Value;
            r = st switch
            {
                108 or 8 => d.ToString("HH:mm:ss", CI), 102 => d.ToString("yyyy.MM.dd", CI), 103 => d.ToString("dd/MM/yyyy", CI), 104 => d.ToString("dd.MM.yyyy", CI),
                105 => d.ToString("dd-MM-yyyy", CI), 112 => d.ToString("yyyyMMdd", CI), 101 => d.ToString("MM/dd/yyyy", CI), 23 => d.ToString("yyyy-MM-dd", CI),
                120 or 20 => d.ToString("yyyy-MM-dd HH:mm:ss", CI), 121 or 21 => d.ToString("yyyy-MM-dd HH:mm:ss.fff", CI), 126 => d.ToString("yyyy-MM-ddTHH:mm:ss.fff", CI),
                114 => d.ToString("HH:mm:ss:fff", CI),
                _ => from switch
                {
                    "date" => d.ToString("yyyy-MM-dd", CI), "time" => d.ToString("HH:mm:ss.fffffff", CI), "datetime2" => d.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CI),
                    _ => d.ToString("MMM ", CI) + d.Day.ToString(CI).PadLeft(2) + d.ToString(" yyyy ", CI) + d.ToString("h:mm", CI).PadLeft(5) + d.ToString("tt", CI)
                }
            };
        }
        else if (tf?.N == "uniqueidentifier") r = S(x).ToUpperInvariant();
        else if (tf?.N is "decimal" or "money" or "smallmoney" && x is not string) r = Convert.ToDecimal(x, CI).ToString("F" + (tf.N == "decimal" ? scale : st == 1 || st == 2 ? 4 : 2), CI);
        else if (tf?.N is "float" or "real" && x is not string) r = Convert.ToDouble(x, CI).ToString(st == 2 || st == 3 ? "R" : "G6", CI);
        else r = S(x);
        return len > 0 && r.Length > len ? r[..len] : r;
    }

    static string XmlText(object x, string t)
    {
        string s = t switch
        {
            "datetime" or "datetime2" or "smalldatetime" => D(x).Value.ToString("yyyy-MM-ddTHH:mm:ss.FFF", CI),
            "date" => D(x).Value.ToString("yyyy-MM-dd", CI), "time" => D(x).Value.ToString("HH:mm:ss.FFFFFFF", CI),
            "decimal" or "money" => Convert.ToDecimal(x, CI).ToString(CI),
            _ => x is byte[] b ? Convert.ToBase64String(b) : S(x)
        };
        return s.Replace("&", "&amp;").Replace("<", "&lt;").Replace(">", "&gt;").Replace("\"", "&quot;").Replace("\r", "&#x0D;");
    }
}
