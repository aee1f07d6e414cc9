// Stand-in for SQL Server: turns parsed T-SQL (ScriptDom) into SQLite SQL, working out the SQL Server type of every result.
using System.Globalization;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

class Src
{
    public string Alias, Table; public List<Col> Cols; public Dictionary<string, string> Lat; public bool Bare;
    public Col Find(string n) => Cols.FirstOrDefault(c => c.Name.Equals(n, StringComparison.OrdinalIgnoreCase));
}

class Tr
{
    readonly Session S;
    public readonly List<object> Args = new();
    readonly List<List<Src>> scopes = new();
    public Dictionary<string, List<Col>> Ctes = new(StringComparer.OrdinalIgnoreCase);
    public Dictionary<string, QueryExpression> CteAst = new(StringComparer.OrdinalIgnoreCase);
    public Col LastRef;
    List<string> pendingWhere;
    static readonly CultureInfo CI = CultureInfo.InvariantCulture;
    public Tr(Session s) { S = s; }

    public static string Q(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";
    public string Arg(object v) { Args.Add(v); return "@a" + (Args.Count - 1); }
    public List<Src> Scope => scopes[^1];
    public void Push(params Src[] s) => scopes.Add(new List<Src>(s));
    public void Pop() => scopes.RemoveAt(scopes.Count - 1);

    // ---------------- queries ----------------
    public string Ctes_(WithCtesAndXmlNamespaces w)
    {
        if (w == null) return "";
        var parts = new List<string>();
        foreach (var c in w.CommonTableExpressions)
        {
            var sql = Query(c.QueryExpression, out var cols);
            if (c.Columns.Count > 0) for (int i = 0; i < cols.Count && i < c.Columns.Count; i++) cols[i] = Rename(cols[i], c.Columns[i].Value);
            Ctes[c.ExpressionName.Value] = cols; CteAst[c.ExpressionName.Value] = c.QueryExpression;
            parts.Add(Q(c.ExpressionName.Value) + " AS (" + sql + ")");
        }
        return "WITH " + string.Join(", ", parts) + " ";
    }
    static Col Rename(Col c, string n) => new(n, c.T) { Nullable = c.Nullable, Identity = c.Identity, Key = c.Key, Computed = c.Computed, BaseTable = c.BaseTable, BaseCol = c.BaseCol };

    public string Query(QueryExpression q, out List<Col> cols, List<(VariableReference, TType)> setVars = null)
    {
        switch (q)
        {
            case QueryParenthesisExpression p: return Query(p.QueryExpression, out cols);
            case BinaryQueryExpression b:
                {
                    var a = Query(b.FirstQueryExpression, out cols);
                    var c = Query(b.SecondQueryExpression, out var cols2);
                    for (int i = 0; i < cols.Count && i < cols2.Count; i++) cols[i] = new Col(cols[i].Name, TType.Max(cols[i].T, cols2[i].T));
                    var op = b.BinaryQueryExpressionType switch { BinaryQueryExpressionType.Union => b.All ? "UNION ALL" : "UNION", BinaryQueryExpressionType.Except => "EXCEPT", _ => "INTERSECT" };
                    var sql = "SELECT * FROM (" + a + ") " + op + " SELECT * FROM (" + c + ")";
                    // An ORDER BY item after a set operation that is neither a column name nor a
                    // position sorts by the first column here, unlike SQL Server, which sorts by
                    // that expression.
                    if (b.OrderByClause != null)
                    {
                        var cc = cols;
                        sql += " ORDER BY " + string.Join(", ", b.OrderByClause.OrderByElements.Select(o =>
                            (o.Expression is ColumnReferenceExpression cr ? Q(cr.MultiPartIdentifier.Identifiers[^1].Value) : o.Expression is IntegerLiteral il ? il.Value : Q(cc[0].Name))
                            + (o.SortOrder == SortOrder.Descending ? " DESC" : "")));
                    }
                    return sql;
                }
            case QuerySpecification qs: return Spec(qs, out cols, setVars);
        }
        throw new SqlError(102, "Unsupported query: " + q.GetType().Name);
    }

    string Spec(QuerySpecification qs, out List<Col> cols, List<(VariableReference, TType)> setVars)
    {
        Push();
        var savedPending = pendingWhere; pendingWhere = new List<string>();
        try
        {
            var from = qs.FromClause == null ? "" : " FROM " + string.Join(", ", qs.FromClause.TableReferences.Select(From));
            cols = new List<Col>();
            var items = new List<string>();
            foreach (var e in qs.SelectElements)
            {
                switch (e)
                {
                    case SelectStarExpression star:
                        {
                            var qual = star.Qualifier?.Identifiers[^1].Value;
                            foreach (var src in Scope.Where(s => qual == null || s.Alias.Equals(qual, StringComparison.OrdinalIgnoreCase)))
                                foreach (var c in src.Cols) { items.Add(ColSql(src, c) + " AS " + Q(c.Name)); cols.Add(c); }
                            break;
                        }
                    case SelectScalarExpression se:
                        {
                            LastRef = null;
                            var sql = Expr(se.Expression, out var t);
                            var name = se.ColumnName?.Value ?? (LastRef != null && se.Expression is ColumnReferenceExpression ? LastRef.Name : "");
                            var col = LastRef != null && se.Expression is ColumnReferenceExpression ? Rename(LastRef, name) : new Col(name, t);
                            items.Add(sql + " AS " + Q(name == "" ? "c" + items.Count : name)); cols.Add(col);
                            break;
                        }
                    case SelectSetVariable sv:
                        {
                            var sql = Expr(sv.Expression, out var t);
                            // Every compound assignment other than += becomes subtraction in this
                            // stub, while SQL Server gives *=, /=, %=, &=, |= and ^= their own
                            // operators.
                            if (sv.AssignmentKind != AssignmentKind.Equals)
                            {
                                var cur = S.GetVar(sv.Variable.Name);
                                sql = "(" + Arg(cur.V) + (sv.AssignmentKind == AssignmentKind.AddEquals ? (cur.T.IsStr ? " || " : " + ") : " - ") + sql + ")";
                            }
                            items.Add(sql + " AS " + Q("v" + items.Count)); cols.Add(new Col("", t)); setVars?.Add((sv.Variable, t));
                            break;
                        }
                }
            }
            if (items.Count == 0) throw new SqlError(102, "Incorrect syntax near 'SELECT'.");
            var sb = "SELECT " + (qs.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + string.Join(", ", items) + from;
            var where = new List<string>(pendingWhere);
            if (qs.WhereClause != null) where.Add(Bool(qs.WhereClause.SearchCondition));
            if (where.Count > 0) sb += " WHERE " + string.Join(" AND ", where.Select(w => "(" + w + ")"));
            // Only plain expressions are grouped here, and ROLLUP, CUBE and GROUPING SETS are left
            // out without an error, whereas SQL Server groups by them.
            if (qs.GroupByClause != null)
                sb += " GROUP BY " + string.Join(", ", qs.GroupByClause.GroupingSpecifications.OfType<ExpressionGroupingSpecification>().Select(g => { var x = Expr(g.Expression, out var gt); return gt?.IsStr == true ? x + " COLLATE CI" : x; }));
            if (qs.HavingClause != null) sb += " HAVING " + Bool(qs.HavingClause.SearchCondition);
            if (qs.OrderByClause != null) sb += OrderBy(qs.OrderByClause, cols);
            // TOP ... PERCENT adds no limit and WITH TIES is ignored in this stub, unlike SQL
            // Server, which returns that percentage of rows or the tied rows.
            if (qs.TopRowFilter != null && !(qs.TopRowFilter.Percent))
                sb += " LIMIT " + Expr(qs.TopRowFilter.Expression, out _);
            else if (qs.OffsetClause != null)
                sb += " LIMIT " + Expr(qs.OffsetClause.FetchExpression, out _) + " OFFSET " + Expr(qs.OffsetClause.OffsetExpression, out _);
            if (qs.ForClause is XmlForClause xf) sb = ForXml(sb, cols, xf, out cols);
            return sb;
        }
        finally { pendingWhere = savedPending; Pop(); }
    }

    string OrderBy(OrderByClause ob, List<Col> cols) => " ORDER BY " + string.Join(", ", ob.OrderByElements.Select(o =>
    {
        string x; TType t;
        if (o.Expression is ColumnReferenceExpression cr && cr.MultiPartIdentifier.Count == 1 && cols.Any(c => c.Name.Equals(cr.MultiPartIdentifier[0].Value, StringComparison.OrdinalIgnoreCase)) && Resolve(cr.MultiPartIdentifier[0].Value, null, false) == null)
        { var c = cols.First(c => c.Name.Equals(cr.MultiPartIdentifier[0].Value, StringComparison.OrdinalIgnoreCase)); x = Q(c.Name); t = c.T; }
        else x = Expr(o.Expression, out t);
        return x + (t?.IsStr == true ? " COLLATE CI" : "") + (o.SortOrder == SortOrder.Descending ? " DESC" : "");
    }));

    string ForXml(string inner, List<Col> cols, XmlForClause xf, out List<Col> outCols)
    {
        outCols = new List<Col> { new Col("XML_F52E2B61-18A1-11d1-B105-00805F49916B", TType.NVarMax) };
        // Only the PATH option is read: AUTO and RAW both produce row elements with attributes,
        // and ROOT, ELEMENTS and TYPE are ignored, unlike SQL Server, where AUTO names elements
        // after tables and ROOT wraps the result.
        var path = xf.Options.FirstOrDefault(o => o.OptionKind == XmlForClauseOptions.Path);
        var names = cols.Select((c, i) => Q(c.Name == "" ? "c" + i : c.Name)).ToList();
        if (path != null)
        {
            var parts = cols.Select((c, i) => c.Name == "" ? $"ifnull(xmltext({names[i]}, '{c.T?.N}'),'')" : $"ifnull('<{c.Name}>' || xmltext({names[i]}, '{c.T?.N}') || '</{c.Name}>','')");
            var row = string.Join(" || ", parts);
            var el = (path.Value as StringLiteral)?.Value ?? "row";
            if (el != "") row = $"'<{el}>' || {row} || '</{el}>'";
            return $"SELECT group_concat({row}, '') FROM ({inner})";
        }
        var rowx = "'<row' || " + string.Join(" || ", cols.Select((c, i) => $"ifnull(' {c.Name}=\"' || xmltext({names[i]}, '{c.T?.N}') || '\"','')")) + " || '/>'";
        return $"SELECT group_concat({rowx}, '') FROM ({inner})";
    }

    // ---------------- FROM ----------------
    public string From(TableReference r)
    {
        switch (r)
        {
            case NamedTableReference n:
                {
                    var src = Table(n.SchemaObject, n.Alias?.Value);
                    Scope.Add(src);
                    return Q(TableName(n.SchemaObject)) + " AS " + Q(src.Alias);
                }
            case VariableTableReference v:
                {
                    var name = S.TableVar(v.Variable.Name);
                    var src = new Src { Alias = v.Alias?.Value ?? v.Variable.Name, Table = name, Cols = S.TableCols(name, true) };
                    Scope.Add(src);
                    return Q(name) + " AS " + Q(src.Alias);
                }
            case QueryDerivedTable d:
                {
                    var sql = Query(d.QueryExpression, out var cols);
                    if (d.Columns.Count > 0) for (int i = 0; i < cols.Count && i < d.Columns.Count; i++) cols[i] = Rename(cols[i], d.Columns[i].Value);
                    Scope.Add(new Src { Alias = d.Alias.Value, Cols = cols });
                    return "(" + sql + ") AS " + Q(d.Alias.Value);
                }
            case VariableMethodCallTableReference vm:
                {
                    var xml = S.GetVar(vm.Variable.Name).V as string;
                    var col = vm.Columns.Count > 0 ? vm.Columns[0].Value : "c";
                    var tname = "__nodes_" + vm.Alias.Value;
                    S.Exec($"DROP TABLE IF EXISTS temp.{Q(tname)}");
                    S.Exec($"CREATE TEMP TABLE {Q(tname)} ({Q(col)} TEXT)");
                    foreach (var n in Fn.Nodes(xml, ((StringLiteral)vm.Parameters[0]).Value)) S.Exec($"INSERT INTO temp.{Q(tname)} VALUES (@a0)", n);
                    Scope.Add(new Src { Alias = vm.Alias.Value, Cols = new List<Col> { new Col(col, new TType("xml")) } });
                    return "temp." + Q(tname) + " AS " + Q(vm.Alias.Value);
                }
            case JoinParenthesisTableReference jp: return "(" + From(jp.Join) + ")";
            case QualifiedJoin j:
                {
                    var a = From(j.FirstTableReference); var b = From(j.SecondTableReference);
                    var kind = j.QualifiedJoinType switch { QualifiedJoinType.LeftOuter => "LEFT JOIN", QualifiedJoinType.RightOuter => "RIGHT JOIN", QualifiedJoinType.FullOuter => "FULL JOIN", _ => "JOIN" };
                    if (j.SecondTableReference is QualifiedJoin) b = "(" + b + ")";
                    return a + " " + kind + " " + b + " ON " + Bool(j.SearchCondition);
                }
            case UnqualifiedJoin u:
                {
                    var a = From(u.FirstTableReference);
                    if (u.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin) return a + " CROSS JOIN " + From(u.SecondTableReference);
                    // APPLY accepts only a derived table here, while SQL Server also applies
                    // table-valued functions.
                    if (u.SecondTableReference is not QueryDerivedTable d) throw new SqlError(102, "APPLY needs a derived table");
                    var sql = Query(d.QueryExpression, out var cols);
                    var lat = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    // Each applied column is read with LIMIT 1, so APPLY yields at most one row
                    // per outer row in this stub, where SQL Server returns every row the applied
                    // query produces.
                    foreach (var c in cols) lat[c.Name] = $"(SELECT {Q(c.Name)} FROM ({sql}) LIMIT 1)";
                    Scope.Add(new Src { Alias = d.Alias.Value, Cols = cols, Lat = lat });
                    if (u.UnqualifiedJoinType == UnqualifiedJoinType.CrossApply) pendingWhere.Add("EXISTS (" + sql + ")");
                    return a;
                }
        }
        throw new SqlError(102, "Unsupported table source " + r.GetType().Name);
    }

    public static string TableName(SchemaObjectName o)
    {
        var n = o.BaseIdentifier.Value;
        var sch = o.SchemaIdentifier?.Value?.ToLowerInvariant();
        if (sch == "sys" || sch == "information_schema") return sch + "_" + n.ToLowerInvariant();
        return n;
    }
    public Src Table(SchemaObjectName o, string alias)
    {
        var name = TableName(o);
        if (o.SchemaIdentifier == null && Ctes.TryGetValue(name, out var cc)) return new Src { Alias = alias ?? name, Cols = cc };
        return new Src { Alias = alias ?? name, Table = name, Cols = S.TableCols(name, true) };
    }

    string ColSql(Src s, Col c) => s.Lat != null ? s.Lat[c.Name] : s.Bare ? Q(c.Name) : Q(s.Alias) + "." + Q(c.Name);

    (Src, Col)? Resolve(string col, string qual, bool outer = true)
    {
        for (int i = scopes.Count - 1; i >= 0; i--)
        {
            foreach (var s in scopes[i])
            {
                if (qual != null && !s.Alias.Equals(qual, StringComparison.OrdinalIgnoreCase)) continue;
                var c = s.Find(col);
                if (c != null) return (s, c);
            }
            if (!outer) break;
        }
        return null;
    }

    // ---------------- expressions ----------------
    public string Expr(ScalarExpression e, out TType t)
    {
        t = null;
        switch (e)
        {
            case null: return "NULL";
            case ColumnReferenceExpression cr:
                {
                    if (cr.ColumnType == ColumnType.Wildcard) { t = TType.Int; return "*"; }
                    var ids = cr.MultiPartIdentifier.Identifiers;
                    var name = ids[^1].Value; var qual = ids.Count > 1 ? ids[^2].Value : null;
                    var r = Resolve(name, qual);
                    if (r == null)
                    {
                        if (qual == null && name.Equals("NULL", StringComparison.OrdinalIgnoreCase)) return "NULL";
                        throw new SqlError(qual == null ? 207 : 4104, qual == null ? $"Invalid column name '{name}'." : $"The multi-part identifier \"{qual}.{name}\" could not be bound.");
                    }
                    LastRef = r.Value.Item2; t = LastRef.T;
                    return ColSql(r.Value.Item1, r.Value.Item2);
                }
            case IntegerLiteral il:
                {
                    var v = long.Parse(il.Value, CI);
                    // A literal beyond the int range is typed bigint here, whereas SQL Server
                    // types such an integer constant as decimal.
                    t = v > int.MaxValue || v < int.MinValue ? TType.BigInt : TType.Int; return il.Value;
                }
            case NumericLiteral nl:
                {
                    var i = nl.Value.IndexOf('.'); int sc = i < 0 ? 0 : nl.Value.Length - i - 1;
                    t = new TType("decimal", 0, (byte)Math.Max(nl.Value.Replace(".", "").TrimStart('0', '-').Length, 1), (byte)sc);
                    return nl.Value.StartsWith(".") ? "0" + nl.Value : nl.Value;
                }
            case RealLiteral rl: t = TType.Float; return rl.Value;
            case MoneyLiteral ml: t = new TType("money"); return ml.Value.TrimStart('$');
            case StringLiteral sl: t = TType.Str(sl.IsNational, sl.Value.Length); return "'" + sl.Value.Replace("'", "''") + "'";
            case NullLiteral: return "NULL";
            case BinaryLiteral bl: t = new TType("varbinary", Math.Max(1, (bl.Value.Length - 2) / 2)); return "X'" + bl.Value[2..] + "'";
            case DefaultLiteral: return "DEFAULT";
            case VariableReference vr:
                {
                    var v = S.GetVar(vr.Name); t = v.T; return Arg(v.V);
                }
            case GlobalVariableExpression g:
                switch (g.Name.ToUpperInvariant())
                {
                    case "@@IDENTITY": t = TType.Dec380; return Arg(S.Identity);
                    case "@@ROWCOUNT": t = TType.Int; return Arg(S.RowCount);
                    case "@@TRANCOUNT": t = TType.Int; return S.TranCount.ToString();
                    case "@@ERROR": t = TType.Int; return S.LastError.ToString();
                    // @@SPID is always 52 here, and @@FETCH_STATUS on the next line is always -1,
                    // whereas SQL Server reports the current session id and the result of the last
                    // FETCH.
                    case "@@SPID": t = new TType("smallint"); return "52";
                    case "@@FETCH_STATUS": t = TType.Int; return "-1";
                    case "@@DATEFIRST": t = new TType("tinyint"); return S.DateFirst.ToString();
                    // These three give one fixed text in this stub instead of the server's version
                    // string, server name or service name.
                    case "@@VERSION": case "@@SERVERNAME": case "@@SERVICENAME": t = TType.Str(true, 128); return "'Microsoft SQL Server stand-in'";
                }
                throw new SqlError(137, $"Must declare the scalar variable \"{g.Name}\".");
            case ParenthesisExpression p: { var x = Expr(p.Expression, out t); return "(" + x + ")"; }
            case UnaryExpression u:
                {
                    var x = Expr(u.Expression, out t);
                    return u.UnaryExpressionType switch { UnaryExpressionType.Negative => "(-" + x + ")", UnaryExpressionType.BitwiseNot => "(~" + x + ")", _ => x };
                }
            case BinaryExpression b: return Binary(b, out t);
            case ScalarSubquery sq:
                {
                    var sql = Query(sq.QueryExpression, out var cols);
                    t = cols.Count > 0 ? cols[0].T : null;
                    // LIMIT 1 keeps the first row when the subquery returns several, where SQL
                    // Server raises error 512.
                    return "(" + sql + (sq.QueryExpression is QuerySpecification { TopRowFilter: null, ForClause: null } ? " LIMIT 1" : "") + ")";
                }
            case CastCall c: return Convert(c.DataType, c.Parameter, null, out t);
            case ConvertCall c: return Convert(c.DataType, c.Parameter, c.Style, out t);
            // TRY_CAST and TRY_CONVERT take the same path as CAST and CONVERT here, while SQL
            // Server gives NULL instead of an error for a failed conversion.
            case TryCastCall c: return Convert(c.DataType, c.Parameter, null, out t);
            case TryConvertCall c: return Convert(c.DataType, c.Parameter, c.Style, out t);
            case SearchedCaseExpression sc:
                {
                    var parts = new List<string>();
                    foreach (var w in sc.WhenClauses) { parts.Add("WHEN " + Bool(w.WhenExpression) + " THEN " + Expr(w.ThenExpression, out var tt)); t = TType.Max(t, tt); }
                    if (sc.ElseExpression != null) { parts.Add("ELSE " + Expr(sc.ElseExpression, out var te)); t = TType.Max(t, te); }
                    return "CASE " + string.Join(" ", parts) + " END";
                }
            case SimpleCaseExpression sc:
                {
                    var input = Expr(sc.InputExpression, out var it);
                    var parts = new List<string>();
                    foreach (var w in sc.WhenClauses) { parts.Add("WHEN " + Expr(w.WhenExpression, out _) + " THEN " + Expr(w.ThenExpression, out var tt)); t = TType.Max(t, tt); }
                    if (sc.ElseExpression != null) { parts.Add("ELSE " + Expr(sc.ElseExpression, out var te)); t = TType.Max(t, te); }
                    return "CASE " + input + (it?.IsStr == true ? " COLLATE CI " : " ") + string.Join(" ", parts) + " END";
                }
            case IIfCall ii:
                {
                    var a = Expr(ii.ThenExpression, out var ta); var b = Expr(ii.ElseExpression, out var tb); t = TType.Max(ta, tb);
                    return "CASE WHEN " + Bool(ii.Predicate) + " THEN " + a + " ELSE " + b + " END";
                }
            case CoalesceExpression ce:
                {
                    TType ct = null;
                    var xs = ce.Expressions.Select(x => { var s = Expr(x, out var tx); ct = TType.Max(ct, tx); return s; }).ToList();
                    t = ct;
                    return xs.Count == 1 ? xs[0] : "coalesce(" + string.Join(", ", xs) + ")";
                }
            case NullIfExpression ni: return "nullif(" + Expr(ni.FirstExpression, out t) + ", " + Expr(ni.SecondExpression, out _) + ")";
            case LeftFunctionCall lf: { var a = Expr(lf.Parameters[0], out t); return "substr(" + a + ", 1, " + Expr(lf.Parameters[1], out _) + ")"; }
            case RightFunctionCall rf: { var a = Expr(rf.Parameters[0], out t); return "right_(" + a + ", " + Expr(rf.Parameters[1], out _) + ")"; }
            case ParameterlessCall pc:
                if (pc.ParameterlessCallType == ParameterlessCallType.CurrentTimestamp) { t = TType.DateTime_; return "getdate()"; }
                // USER, SESSION_USER and SYSTEM_USER all give the fixed name 'sa' here, rather
                // than the current user or login as in SQL Server.
                t = TType.Str(true, 128); return "'sa'";
            case FunctionCall f: return Func(f, out t);
        }
        throw new SqlError(102, "Unsupported expression " + e.GetType().Name);
    }

    string Binary(BinaryExpression b, out TType t)
    {
        var x = Expr(b.FirstExpression, out var tx); var y = Expr(b.SecondExpression, out var ty);
        t = TType.Max(tx, ty);
        if (b.BinaryExpressionType == BinaryExpressionType.Add && (tx == null || tx.IsStr) && (ty == null || ty.IsStr) && (tx != null || ty != null))
        {
            int l = (tx?.L ?? 0) < 0 || (ty?.L ?? 0) < 0 ? -1 : (tx?.L ?? 0) + (ty?.L ?? 0);
            t = TType.Str(tx?.IsUni == true || ty?.IsUni == true, l < 0 ? 99999 : l);
            return "(" + x + " || " + y + ")";
        }
        if (t != null && t.IsDate && (tx?.IsDate != true || ty?.IsDate != true))
        {
            var (d, n) = tx?.IsDate == true ? (x, y) : (y, x);
            return $"dateadd('day', {(b.BinaryExpressionType == BinaryExpressionType.Subtract ? "-" : "")}({n}), {d})";
        }
        if (t?.N == "decimal" && tx != null && ty != null)
        {
            var (p1, s1) = tx.PS; var (p2, s2) = ty.PS; int p, s;
            switch (b.BinaryExpressionType)
            {
                case BinaryExpressionType.Multiply: s = s1 + s2; p = p1 + p2 + 1; break;
                case BinaryExpressionType.Divide: s = Math.Max(6, s1 + p2 + 1); p = p1 - s1 + s2 + s; break;
                default: s = Math.Max(s1, s2); p = Math.Max(p1 - s1, p2 - s2) + s + 1; break;
            }
            if (p > 38) { s = Math.Max(Math.Min(s, 6), s - (p - 38)); p = 38; }
            t = new TType("decimal", 0, (byte)p, (byte)s);
        }
        var op = b.BinaryExpressionType switch
        {
            BinaryExpressionType.Add => "+", BinaryExpressionType.Subtract => "-", BinaryExpressionType.Multiply => "*", BinaryExpressionType.Divide => "/",
            BinaryExpressionType.Modulo => "%", BinaryExpressionType.BitwiseAnd => "&", BinaryExpressionType.BitwiseOr => "|", _ => "^"
        };
        if (op == "^") return $"(({x}) | ({y})) - (({x}) & ({y}))";
        if (op is "/" or "%") y = "nz(" + y + ")";
        // Division with a non-integer result type goes through SQLite REAL (a double) here, so
        // decimal and money quotients are not exact as they are in SQL Server.
        if (op == "/" && t != null && !t.IsInt) return "(CAST(" + x + " AS REAL) / " + y + ")";
        return "(" + x + " " + op + " " + y + ")";
    }

    public static TType TypeOf(DataTypeReference d)
    {
        if (d is SqlDataTypeReference s)
        {
            var name = s.Name.BaseIdentifier.Value.ToLowerInvariant();
            var ps = s.Parameters.Select(p => p.Value.Equals("max", StringComparison.OrdinalIgnoreCase) ? "max" : p.Value).ToList();
            return TType.Parse(name + (ps.Count > 0 ? "(" + string.Join(",", ps) + ")" : ""));
        }
        if (d is XmlDataTypeReference) return new TType("xml");
        return TType.Parse(d.Name.BaseIdentifier.Value);
    }

    string Convert(DataTypeReference dt, ScalarExpression arg, ScalarExpression style, out TType t)
    {
        t = TypeOf(dt);
        if (dt is SqlDataTypeReference { Parameters.Count: 0 } && (t.IsStr || t.IsBin) && t.L == 1) t = new TType(t.N, 30); // CAST/CONVERT default length
        var x = Expr(arg, out var from);
        var st = style == null ? "NULL" : Expr(style, out _);
        return Cast(x, from, t, st);
    }
    public static string Cast(string x, TType from, TType t, string style = "NULL")
    {
        if (t.N == "xml") return $"toxml({x})";
        if (t.IsStr) return $"tostr({x}, '{from?.N}', {from?.S ?? 0}, {style}, {t.L})";
        if (t.IsDate) return $"todt({x}, '{t.N}', {style})";
        // Decimal, money and smallmoney targets become a rounded SQLite REAL in this stub, so
        // digits beyond a double's precision are lost where SQL Server keeps exact decimals.
        return t.N switch
        {
            "bit" => $"tobit({x})",
            "int" or "bigint" or "smallint" or "tinyint" => from?.IsStr == true ? $"tonum({x}, 'int')" : $"CAST({x} AS INTEGER)",
            "decimal" or "money" or "smallmoney" => $"round({(from?.IsStr == true ? $"tonum({x}, 'numeric')" : $"CAST({x} AS REAL)")}, {(t.N == "decimal" ? t.S : 4)})",
            "float" or "real" => from?.IsStr == true ? $"tonum({x}, 'float')" : $"CAST({x} AS REAL)",
            "xml" => $"toxml({x})",
            "uniqueidentifier" => $"lower({x})",
            _ when t.IsBin => $"CAST({x} AS BLOB)",
            _ => x
        };
    }
    // value coerced to a target column/variable type where SQLite would keep the wrong form
    public static string Coerce(string x, TType from, TType to)
    {
        if (to == null || x == "NULL" || x == "DEFAULT") return x;
        if (to.IsDate && (from == null || !from.IsDate || from.N != to.N)) return $"todt({x}, '{to.N}', NULL)";
        if (to.N == "bit" && from?.N != "bit") return $"tobit({x})";
        if (to.N == "uniqueidentifier" && from?.N != "uniqueidentifier") return $"lower({x})";
        if (to.IsStr && from != null && from.IsNum && from.N != "bit" && !from.IsInt) return Cast(x, from, to);
        return x;
    }

    string Func(FunctionCall f, out TType t)
    {
        var name = f.FunctionName.Value.ToLowerInvariant();
        var ps = f.Parameters;
        if (f.CallTarget != null && name is "value" or "query" or "exist")
        {
            string target = f.CallTarget switch
            {
                ExpressionCallTarget ect => Expr(ect.Expression, out _),
                MultiPartIdentifierCallTarget mc => Expr(new ColumnReferenceExpression { MultiPartIdentifier = mc.MultiPartIdentifier }, out _),
                _ => throw new SqlError(102, "Unsupported method call")
            };
            var path = ps.Count > 0 ? Expr(ps[0], out _) : "'.'";
            if (name == "exist") { t = TType.Bit; return $"xml_exist({target}, {path})"; }
            if (name == "query") { t = new TType("xml"); return $"xml_query({target}, {path})"; }
            t = ps.Count > 1 && ps[1] is StringLiteral tl ? TType.Parse(tl.Value) : TType.NVarMax;
            return Cast(t.IsDate ? $"xml_iso(xml_value({target}, {path}))" : $"xml_value({target}, {path})", TType.NVarMax, t);
        }
        string Id(int i) => ps[i] is ColumnReferenceExpression c ? c.MultiPartIdentifier[^1].Value.ToLowerInvariant() : ((Literal)ps[i]).Value.ToLowerInvariant();
        var ts = new TType[ps.Count];
        string A(int i) => Expr(ps[i], out ts[i]);
        string All(int from = 0) => string.Join(", ", Enumerable.Range(from, ps.Count - from).Select(A));
        switch (name)
        {
            case "count": t = TType.Int; return "count(" + (f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + (ps.Count == 0 || ps[0] is ColumnReferenceExpression { ColumnType: ColumnType.Wildcard } ? "*" : A(0)) + ")";
            // COUNT_BIG ignores DISTINCT in this stub, unlike SQL Server, where COUNT_BIG(DISTINCT
            // x) counts only distinct values.
            case "count_big": t = TType.BigInt; return "count(" + (ps[0] is ColumnReferenceExpression { ColumnType: ColumnType.Wildcard } ? "*" : A(0)) + ")";
            case "sum": case "avg":
                {
                    var x = A(0); var a = ts[0];
                    t = a == null ? TType.Int : a.N switch
                    {
                        "tinyint" or "smallint" or "int" or "bit" => TType.Int, "bigint" => TType.BigInt, "money" or "smallmoney" => new TType("money"),
                        "decimal" => new TType("decimal", 0, 38, name == "avg" ? (byte)Math.Max(a.S, (byte)6) : a.S), _ => TType.Float
                    };
                    var d = f.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
                    return name == "avg" && t.IsInt ? $"CAST(avg({d}{x}) AS INTEGER)" : $"{name}({d}{x})";
                }
            case "min": case "max": { var x = A(0); t = ts[0]; return name + "(" + x + (t?.IsStr == true ? " COLLATE CI" : "") + ")"; }
            case "isnull": { var a = A(0); var b = A(1); t = ts[0] ?? ts[1]; return "ifnull(" + a + ", " + Coerce(b, ts[1], t?.IsDate == true || t?.N == "bit" ? t : null) + ")"; }
            case "getdate": case "current_timestamp": t = TType.DateTime_; return "getdate()";
            case "sysdatetime": t = new TType("datetime2"); return "getdate()";
            case "getutcdate": t = TType.DateTime_; return "getutcdate()";
            case "sysutcdatetime": t = new TType("datetime2"); return "getutcdate()";
            case "dateadd": { var x = A(2); t = ts[2]?.IsDate == true ? ts[2] : TType.DateTime_; return $"dateadd('{Id(0)}', {A(1)}, {x})"; }
            case "datediff": t = TType.Int; return $"datediff('{Id(0)}', {A(1)}, {A(2)})";
            case "datediff_big": t = TType.BigInt; return $"datediff('{Id(0)}', {A(1)}, {A(2)})";
            case "datepart": t = TType.Int; return $"datepart('{Id(0)}', {A(1)}, {S.DateFirst})";
            case "datename": t = TType.Str(true, 30); return $"datename('{Id(0)}', {A(1)})";
            case "year": case "month": case "day": t = TType.Int; return $"datepart('{name}', {A(0)}, 7)";
            case "eomonth": t = new TType("date"); return $"eomonth({All()})";
            case "datefromparts": t = new TType("date"); return $"todt(printf('%04d-%02d-%02d', {All()}), 'date', NULL)";
            case "isdate": t = TType.Int; return $"isdate({A(0)})";
            case "isnumeric": t = TType.Int; return $"isnumeric({A(0)})";
            case "len": t = TType.Int; return $"length(rtrim({A(0)}))";
            case "datalength": { var x = A(0); t = TType.Int; return ts[0]?.IsUni == true ? $"(length({x}) * 2)" : $"length(CAST({x} AS BLOB))"; }
            case "ltrim": case "rtrim": case "trim": case "upper": case "lower": case "reverse": { var x = A(0); t = ts[0]; return $"{name}({x})"; }
            case "substring": { var x = A(0); t = ts[0]; return $"substr({x}, {A(1)}, {A(2)})"; }
            case "replace": { var x = A(0); t = ts[0]?.IsStr == true ? new TType(ts[0].N, -1) : TType.NVarMax; return $"replace_({x}, {A(1)}, {A(2)})"; }
            case "replicate": { var x = A(0); t = ts[0]; return $"replicate({x}, {A(1)})"; }
            case "space": t = TType.Str(false, 8000); return $"replicate(' ', {A(0)})";
            case "charindex": t = TType.Int; return $"charindex({All()})";
            case "patindex": t = TType.Int; return $"patindex({All()})";
            case "stuff": { var x = A(0); t = ts[0]; return $"stuff({x}, {A(1)}, {A(2)}, {A(3)})"; }
            case "concat": t = TType.NVarMax; return $"concat_({All()})";
            // STR is a plain printf here, so a number wider than the length is not replaced by
            // asterisks as SQL Server does.
            case "str": { int len = ps.Count > 1 && ps[1] is IntegerLiteral l1 ? int.Parse(l1.Value) : 10, dec = ps.Count > 2 && ps[2] is IntegerLiteral l2 ? int.Parse(l2.Value) : 0; t = TType.Str(false, len); return $"printf('%{len}.{dec}f', {A(0)})"; }
            case "newid": t = new TType("uniqueidentifier"); return "newid()";
            case "abs": case "floor": case "ceiling": case "sign": { var x = A(0); t = ts[0]; return $"{name}_({x})"; }
            case "round": { var x = A(0); t = ts[0]; return ps.Count > 2 ? $"CASE WHEN {A(2)} <> 0 THEN trunc_({x}, {A(1)}) ELSE round_({x}, {A(1)}) END" : $"round_({x}, {A(1)})"; }
            // POWER keeps int for integer input but turns every other type into float here, while
            // SQL Server returns the first argument's type, such as decimal(38, s) for decimal
            // input.
            case "power": { var x = A(0); t = ts[0]?.IsInt == true ? TType.Int : TType.Float; return $"power_({x}, {A(1)})"; }
            case "sqrt": case "exp": case "log": case "log10": t = TType.Float; return $"{name}_({A(0)})";
            case "scope_identity": case "ident_current": t = TType.Dec380; return Arg(name == "scope_identity" ? S.Identity : S.IdentCurrent(Lit(ps[0])));
            case "object_id": t = TType.Int; return Arg(S.ObjectId(Lit(ps[0]), ps.Count > 1 ? Lit(ps[1]) : null));
            case "col_length": t = new TType("smallint"); return Arg(S.ColLength(Lit(ps[0]), Lit(ps[1])));
            // DB_ID gives 1 for any database with a data file, and for no argument, where SQL
            // Server returns each database's own id.
            case "db_id": t = new TType("smallint"); return ps.Count == 0 || File.Exists(Path.Combine(Program.DataDir, Lit(ps[0]) + ".sqlite")) ? "1" : "NULL";
            // SERVERPROPERTY answers four properties with fixed values and gives NULL for any
            // other, whereas SQL Server reports many more from the running instance.
            case "serverproperty": t = null; return Lit(ps[0])?.ToString().ToLowerInvariant() switch { "engineedition" => "3", "productversion" => "'16.0.4096.0'", "edition" => "'Developer Edition (64-bit)'", "collation" => "'SQL_Latin1_General_CP1_CI_AS'", _ => "NULL" };
            case "db_name": t = TType.Str(true, 128); return "'" + S.DbName.Replace("'", "''") + "'";
            case "object_name": t = TType.Str(true, 128); return Arg(S.ObjectName(Lit(ps[0])));
            // These login, user, host and application functions all give 'sa' in this stub, unlike
            // SQL Server, which returns the actual names.
            case "suser_sname": case "user_name": case "suser_name": case "host_name": case "app_name": t = TType.Str(true, 128); return "'sa'";
            case "error_message": t = TType.Str(true, 4000); return Arg(S.LastErrorMessage);
            case "error_number": t = TType.Int; return Arg(S.LastError);
        }
        throw new SqlError(195, $"'{f.FunctionName.Value}' is not a recognized built-in function name.");
    }
    object Lit(ScalarExpression e) => e switch { StringLiteral s => s.Value, IntegerLiteral i => long.Parse(i.Value), VariableReference v => S.GetVar(v.Name).V, _ => null };

    // ---------------- predicates ----------------
    public string Bool(BooleanExpression b)
    {
        switch (b)
        {
            case BooleanParenthesisExpression p: return "(" + Bool(p.Expression) + ")";
            case BooleanNotExpression n: return "NOT (" + Bool(n.Expression) + ")";
            case BooleanBinaryExpression bb: return "(" + Bool(bb.FirstExpression) + (bb.BinaryExpressionType == BooleanBinaryExpressionType.And ? " AND " : " OR ") + Bool(bb.SecondExpression) + ")";
            case BooleanIsNullExpression isn: return Expr(isn.Expression, out _) + (isn.IsNot ? " IS NOT NULL" : " IS NULL");
            case BooleanComparisonExpression c:
                {
                    var (x, y, coll) = Pair(c.FirstExpression, c.SecondExpression);
                    var op = c.ComparisonType switch
                    {
                        BooleanComparisonType.Equals => "=", BooleanComparisonType.GreaterThan => ">", BooleanComparisonType.LessThan => "<",
                        BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
                        BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=", _ => "<>"
                    };
                    return x + " " + op + " " + y + coll;
                }
            case BooleanTernaryExpression bt:
                {
                    var x = Expr(bt.FirstExpression, out var tx);
                    var lo = Coerce(Expr(bt.SecondExpression, out var t2), t2, tx?.IsDate == true ? tx : null);
                    var hi = Coerce(Expr(bt.ThirdExpression, out var t3), t3, tx?.IsDate == true ? tx : null);
                    return x + (bt.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? " NOT" : "") + " BETWEEN " + lo + " AND " + hi;
                }
            case LikePredicate l:
                {
                    var x = Expr(l.FirstExpression, out _); var p = Expr(l.SecondExpression, out _);
                    var esc = l.EscapeExpression != null ? ", " + Expr(l.EscapeExpression, out _) : "";
                    return (l.NotDefined ? "NOT " : "") + "like_(" + p + ", " + x + esc + ")";
                }
            case InPredicate ip:
                {
                    var x = Expr(ip.Expression, out var tx);
                    string list;
                    if (ip.Subquery != null) list = Query(ip.Subquery.QueryExpression, out _);
                    else list = string.Join(", ", ip.Values.Select(v => { var s = Expr(v, out var tv); return Coerce(s, tv, tx?.IsDate == true || tx?.N == "uniqueidentifier" ? tx : null); }));
                    return x + (tx?.IsStr == true ? " COLLATE CI" : "") + (ip.NotDefined ? " NOT IN (" : " IN (") + list + ")";
                }
            case ExistsPredicate ep: return "EXISTS (" + Query(ep.Subquery.QueryExpression, out _) + ")";
        }
        throw new SqlError(102, "Unsupported predicate " + b.GetType().Name);
    }
    (string, string, string) Pair(ScalarExpression a, ScalarExpression b)
    {
        var x = Expr(a, out var tx); var y = Expr(b, out var ty);
        if (tx?.IsDate == true || tx?.N == "uniqueidentifier" || tx?.N == "bit") y = Coerce(y, ty, tx);
        else if (ty?.IsDate == true || ty?.N == "uniqueidentifier" || ty?.N == "bit") x = Coerce(x, tx, ty);
        return (x, y, (tx?.IsStr == true || tx == null) && (ty?.IsStr == true || ty == null) && (tx != null || ty != null) ? " COLLATE CI" : "");
    }
}
