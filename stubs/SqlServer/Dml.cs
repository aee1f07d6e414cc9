// Stand-in for SQL Server: queries, data changes, DDL, catalog look-ups and procedures of a session.
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

partial class Session
{
    // ---------------- results ----------------
    void Result(List<Col> cols, List<object[]> rows, int cmd = 0xC1)
    {
        for (int i = 0; i < cols.Count; i++)
        {
            if (cols[i].T != null) continue;
            var v = rows.Select(r => r[i]).FirstOrDefault(x => x != null);
            // A column the translation left untyped takes its type from its first non-null value:
            // a long outside the int range becomes bigint, any other long int, a double float,
            // bytes varbinary, a string a string type sized 4000 or larger past 4000 characters;
            // an all-null column is sent as int, where SQL Server reports the expression's own
            // type.
            cols[i].T = v switch
            {
                long l => l > int.MaxValue || l < int.MinValue ? TType.BigInt : TType.Int, double => TType.Float,
                byte[] => new TType("varbinary", -1), string s => TType.Str(true, s.Length > 4000 ? 99999 : 4000), _ => TType.Int
            };
        }
        for (int i = 0; i < cols.Count; i++) if (!cols[i].Nullable && rows.Any(r => r[i] == null)) cols[i] = new Col(cols[i].Name, cols[i].T) { Identity = cols[i].Identity, Key = cols[i].Key, BaseTable = cols[i].BaseTable, BaseCol = cols[i].BaseCol };
        var vals = rows.Select(r => cols.Select((c, i) => c.T.Net(r[i])).ToArray()).ToList();
        var mark = W.Mark;
        try
        {
            W.ColMeta(cols, browse);
            foreach (var v in vals) W.Row(cols, v);
        }
        catch (Exception e) when (e is not SqlError) { W.Truncate(mark); throw new SqlError(8115, "Arithmetic overflow or conversion error: " + e.Message); }
        Done(cmd, rows.Count);
    }

    void Select(SelectStatement s)
    {
        var tr = new Tr(this);
        var setVars = new List<(VariableReference, TType)>();
        var sql = tr.Ctes_(s.WithCtesAndXmlNamespaces) + tr.Query(s.QueryExpression, out var cols, setVars);
        if (s.Into != null)
        {
            var name = Tr.TableName(s.Into);
            // The new table's columns carry only the declared type of each select item, so an
            // IDENTITY column of the source arrives as a plain column, while SQL Server's SELECT
            // INTO keeps the identity property.
            Exec($"CREATE {(name.StartsWith("#") ? "TEMP " : "")}TABLE {Tr.Q(name)} ({string.Join(", ", cols.Select(c => Tr.Q(c.Name) + " " + (c.T?.Decl ?? "") + (c.T?.IsStr == true ? " COLLATE CI" : "")))})");
            using var c = Cmd($"INSERT INTO {Tr.Q(name)} {sql}", tr.Args);
            RowCount = c.ExecuteNonQuery(); Done(0xC3, RowCount); return;
        }
        if (fmtOnly && setVars.Count == 0) { Result(cols, new List<object[]>()); return; }
        var rows = Rows(sql, tr.Args, out _);
        RowCount = rows.Count;
        if (setVars.Count > 0)
        {
            if (rows.Count > 0)
                for (int i = 0; i < setVars.Count; i++) { var v = GetVar(setVars[i].Item1.Name); v.V = ConvVar(rows[^1][i], v.T); }
            return;
        }
        Result(cols, rows);
    }

    string Returning(Tr tr, OutputClause oc, string table, out List<Col> cols)
    {
        cols = null;
        if (oc == null) return "";
        var tcols = TableCols(table, true);
        tr.Push(new Src { Alias = "inserted", Cols = tcols, Bare = true }, new Src { Alias = "deleted", Cols = tcols, Bare = true });
        var items = new List<string>(); cols = new List<Col>();
        foreach (var e in oc.SelectColumns)
        {
            if (e is SelectStarExpression) { foreach (var c in tcols) { items.Add(Tr.Q(c.Name)); cols.Add(c); } continue; }
            var se = (SelectScalarExpression)e; tr.LastRef = null;
            var x = tr.Expr(se.Expression, out var t);
            var n = se.ColumnName?.Value ?? tr.LastRef?.Name ?? "";
            items.Add(x + " AS " + Tr.Q(n)); cols.Add(new Col(n, t));
        }
        tr.Pop();
        return " RETURNING " + string.Join(", ", items);
    }
    void Changed(string sql, Tr tr, List<Col> outCols, int cmd, string table)
    {
        if (fmtOnly) return;
        var rows = Rows(sql, tr.Args, out var n);
        RowCount = outCols != null ? rows.Count : n;
        if (cmd == 0xC3 && RowCount > 0 && TableCols(table, true).Any(c => c.Identity))
        {
            Identity = Scalar("SELECT last_insert_rowid()", null);
            if (TranCount > 0) identities[table] = (long)Identity;
        }
        if (outCols != null) Result(outCols, rows, cmd);
        else Done(cmd, RowCount);
    }

    void Insert(InsertStatement ins)
    {
        var spec = ins.InsertSpecification; var tr = new Tr(this);
        var with = tr.Ctes_(ins.WithCtesAndXmlNamespaces);
        var table = spec.Target switch
        {
            NamedTableReference n => Tr.TableName(n.SchemaObject), VariableTableReference v => TableVar(v.Variable.Name),
            _ => throw new SqlError(102, "Unsupported INSERT target")
        };
        var tcols = TableCols(table, true);
        var cols = spec.Columns.Count > 0 ? spec.Columns.Select(c => Find(tcols, c.MultiPartIdentifier[^1].Value, table)).ToList() : tcols.Where(c => !c.Identity && !c.Computed && c.T?.N != "timestamp").ToList();
        string src;
        switch (spec.InsertSource)
        {
            case ValuesInsertSource vs when vs.IsDefaultValues: src = "DEFAULT VALUES"; break;
            case ValuesInsertSource vs:
                {
                    var rows = vs.RowValues.Select(r => r.ColumnValues.Select((e, i) => { var x = tr.Expr(e, out var t); return i < cols.Count ? Tr.Coerce(x, t, cols[i].T) : x; }).ToList()).ToList();
                    if (rows.Any(r => r.Count != cols.Count)) throw new SqlError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause.");
                    if (rows.Count == 1 && rows[0].Contains("DEFAULT"))
                    {
                        var keep = Enumerable.Range(0, cols.Count).Where(i => rows[0][i] != "DEFAULT").ToList();
                        cols = keep.Select(i => cols[i]).ToList(); rows[0] = keep.Select(i => rows[0][i]).ToList();
                    }
                    src = cols.Count == 0 ? "DEFAULT VALUES" : "VALUES " + string.Join(", ", rows.Select(r => "(" + string.Join(", ", r) + ")"));
                    break;
                }
            case SelectInsertSource ss:
                {
                    var q = tr.Query(ss.Select, out var qc);
                    if (qc.Count != cols.Count) throw new SqlError(120, "The select list for the INSERT statement contains fewer items than the insert list.");
                    var co = qc.Select((c, i) => Tr.Coerce("__q.column" + (i + 1), c.T, cols[i].T)).ToList();
                    src = co.Select((c, i) => c == "__q.column" + (i + 1)).All(x => x) ? q
                        : "SELECT " + string.Join(", ", co) + " FROM (VALUES(" + string.Join(",", qc.Select(_ => "NULL")) + ") UNION ALL SELECT * FROM (" + q + ")) AS __q LIMIT -1 OFFSET 1";
                    break;
                }
            // SQL Server accepts INSERT ... EXEC; here any source other than VALUES, DEFAULT
            // VALUES or a query is refused.
            default: throw new SqlError(102, "INSERT ... EXEC is not supported by the stand-in.");
        }
        var ret = Returning(tr, spec.OutputClause, table, out var oc);
        var sql = with + $"INSERT INTO {Tr.Q(table)} " + (src == "DEFAULT VALUES" ? "" : "(" + string.Join(", ", cols.Select(c => Tr.Q(c.Name))) + ") ") + src + ret;
        Changed(sql, tr, oc, 0xC3, table);
    }
    static Col Find(List<Col> cols, string n, string table) =>
        cols.FirstOrDefault(c => c.Name.Equals(n, StringComparison.OrdinalIgnoreCase)) ?? throw new SqlError(207, $"Invalid column name '{n}'.");

    // target of UPDATE/DELETE: (table, alias in FROM or null, where/limit for a CTE target)
    (string table, Src src, string fromSql, string cteFilter) Target(Tr tr, TableReference target, FromClause from, TopRowFilter top)
    {
        string name = target switch { NamedTableReference n => Tr.TableName(n.SchemaObject), VariableTableReference v => v.Variable.Name, _ => throw new SqlError(102, "Unsupported target") };
        if (target is NamedTableReference nt && nt.SchemaObject.SchemaIdentifier == null && tr.CteAst.TryGetValue(name, out var cq) && cq is QuerySpecification qs
            && qs.FromClause?.TableReferences.Count == 1 && qs.FromClause.TableReferences[0] is NamedTableReference bt)
        {
            var table = Tr.TableName(bt.SchemaObject);
            var alias = bt.Alias?.Value ?? table;
            tr.Push(new Src { Alias = alias, Table = table, Cols = TableCols(table, true) });
            var f = $"rowid IN (SELECT {Tr.Q(alias)}.rowid FROM {Tr.Q(table)} AS {Tr.Q(alias)}" + (qs.WhereClause != null ? " WHERE " + tr.Bool(qs.WhereClause.SearchCondition) : "")
                + (qs.OrderByClause != null ? " ORDER BY " + string.Join(", ", qs.OrderByClause.OrderByElements.Select(o => tr.Expr(o.Expression, out _) + (o.SortOrder == SortOrder.Descending ? " DESC" : ""))) : "")
                + (qs.TopRowFilter != null ? " LIMIT " + tr.Expr(qs.TopRowFilter.Expression, out _) : "") + ")";
            tr.Pop();
            var s = new Src { Alias = table, Table = table, Cols = TableCols(table, true) };
            tr.Push(s);
            return (table, s, null, f);
        }
        if (target is VariableTableReference vt) name = TableVar(vt.Variable.Name);
        if (from == null)
        {
            var s = new Src { Alias = name, Table = name, Cols = TableCols(name, true) };
            tr.Push(s);
            return (name, s, null, null);
        }
        tr.Push();
        var fromSql = string.Join(", ", from.TableReferences.Select(tr.From));
        var srcs = SrcList(tr);
        var t = srcs.FirstOrDefault(x => x.Alias.Equals(name, StringComparison.OrdinalIgnoreCase) && x.Table != null)
             ?? srcs.FirstOrDefault(x => name.Equals(x.Table, StringComparison.OrdinalIgnoreCase))
             ?? throw new SqlError(208, $"Invalid object name '{name}'.");
        return (t.Table, t, fromSql, null);
    }
    static List<Src> SrcList(Tr tr) => tr.Scope;

    void Update(UpdateStatement u)
    {
        var spec = u.UpdateSpecification; var tr = new Tr(this);
        var with = tr.Ctes_(u.WithCtesAndXmlNamespaces);
        var (table, src, fromSql, cteFilter) = Target(tr, spec.Target, spec.FromClause, spec.TopRowFilter);
        var sets = new List<(string col, string val)>();
        foreach (var sc in spec.SetClauses)
        {
            if (sc is not AssignmentSetClause a) throw new SqlError(102, "Unsupported SET clause");
            var x = tr.Expr(a.NewValue, out var t);
            // SQL Server allows SET @v = expression inside an UPDATE; here every SET must name a
            // column of the target.
            if (a.Column == null) throw new SqlError(102, "SET @variable in UPDATE is not supported by the SQL Server stand-in.");
            var col = Find(src.Cols, a.Column.MultiPartIdentifier[^1].Value, table);
            if (a.AssignmentKind != AssignmentKind.Equals) x = Tr.Q(src.Alias) + "." + Tr.Q(col.Name) + (a.AssignmentKind == AssignmentKind.AddEquals ? (col.T.IsStr ? " || " : " + ") : " - ") + x;
            sets.Add((col.Name, Tr.Coerce(x, t, col.T)));
        }
        var where = spec.WhereClause != null ? tr.Bool(spec.WhereClause.SearchCondition) : null;
        var top = spec.TopRowFilter != null ? tr.Expr(spec.TopRowFilter.Expression, out _) : null;
        string sql;
        if (fromSql == null)
        {
            var conds = new List<string>();
            if (where != null) conds.Add(where);
            if (cteFilter != null) conds.Add(cteFilter);
            if (top != null) conds.Add($"rowid IN (SELECT rowid FROM {Tr.Q(table)}{(where != null ? " WHERE " + where : "")} LIMIT {top})");
            sql = with + $"UPDATE {Tr.Q(table)} SET " + string.Join(", ", sets.Select(s => Tr.Q(s.col) + " = " + s.val)) + (conds.Count > 0 ? " WHERE " + string.Join(" AND ", conds.Select(c => "(" + c + ")")) : "");
        }
        else
        {
            var inner = $"SELECT {Tr.Q(src.Alias)}.rowid AS __rid" + string.Concat(sets.Select((s, i) => $", {s.val} AS v{i}")) + " FROM " + fromSql + (where != null ? " WHERE " + where : "") + (top != null ? " LIMIT " + top : "");
            sql = with + $"UPDATE {Tr.Q(table)} AS __t SET " + string.Join(", ", sets.Select((s, i) => Tr.Q(s.col) + " = __s.v" + i)) + $" FROM ({inner}) AS __s WHERE __t.rowid = __s.__rid";
        }
        tr.Pop();
        sql += Returning(tr, spec.OutputClause, table, out var oc);
        Changed(sql, tr, oc, 0xC5, table);
    }

    void Delete(DeleteStatement d)
    {
        var spec = d.DeleteSpecification; var tr = new Tr(this);
        var with = tr.Ctes_(d.WithCtesAndXmlNamespaces);
        var (table, src, fromSql, cteFilter) = Target(tr, spec.Target, spec.FromClause, spec.TopRowFilter);
        var where = spec.WhereClause != null ? tr.Bool(spec.WhereClause.SearchCondition) : null;
        var top = spec.TopRowFilter != null ? tr.Expr(spec.TopRowFilter.Expression, out _) : null;
        string sql;
        if (fromSql == null)
        {
            var conds = new List<string>();
            if (where != null) conds.Add(where);
            if (cteFilter != null) conds.Add(cteFilter);
            if (top != null) conds.Add($"rowid IN (SELECT rowid FROM {Tr.Q(table)}{(where != null ? " WHERE " + where : "")} LIMIT {top})");
            sql = with + $"DELETE FROM {Tr.Q(table)}" + (conds.Count > 0 ? " WHERE " + string.Join(" AND ", conds.Select(c => "(" + c + ")")) : "");
        }
        else sql = with + $"DELETE FROM {Tr.Q(table)} WHERE rowid IN (SELECT {Tr.Q(src.Alias)}.rowid FROM {fromSql}{(where != null ? " WHERE " + where : "")}{(top != null ? " LIMIT " + top : "")})";
        tr.Pop();
        sql += Returning(tr, spec.OutputClause, table, out var oc);
        Changed(sql, tr, oc, 0xC4, table);
    }

    // ---------------- DDL ----------------
    void CreateTable(string name, TableDefinition def, bool temp)
    {
        var identity = def.ColumnDefinitions.FirstOrDefault(c => c.IdentityOptions != null);
        var tpk = def.TableConstraints.OfType<UniqueConstraintDefinition>().FirstOrDefault(u => u.IsPrimaryKey);
        var parts = new List<string>();
        var tr = new Tr(this);
        tr.Push(new Src { Alias = name, Bare = true, Cols = def.ColumnDefinitions.Where(c => c.DataType != null).Select(x => new Col(x.ColumnIdentifier.Value, Tr.TypeOf(x.DataType))).ToList() });
        foreach (var cd in def.ColumnDefinitions) parts.Add(ColumnDef(tr, cd, identity, tpk));
        tr.Pop();
        foreach (var c in def.TableConstraints)
        {
            switch (c)
            {
                case UniqueConstraintDefinition u:
                    var cols = u.Columns.Select(x => x.Column.MultiPartIdentifier[^1].Value).ToList();
                    if (u.IsPrimaryKey && identity != null && cols.Count == 1 && cols[0].Equals(identity.ColumnIdentifier.Value, StringComparison.OrdinalIgnoreCase)) break;
                    parts.Add((u.IsPrimaryKey && identity == null ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(", ", cols.Select(Tr.Q)) + ")"); break;
                case ForeignKeyConstraintDefinition fk:
                    parts.Add("FOREIGN KEY (" + string.Join(", ", fk.Columns.Select(x => Tr.Q(x.Value))) + ") " + References(fk)); break;
                case CheckConstraintDefinition ck:
                    tr.Push(new Src { Alias = name, Cols = def.ColumnDefinitions.Select(x => new Col(x.ColumnIdentifier.Value, x.DataType == null ? null : Tr.TypeOf(x.DataType))).ToList(), Bare = true });
                    parts.Add("CHECK (" + tr.Bool(ck.CheckCondition) + ")"); tr.Pop(); break;
            }
        }
        if (tr.Args.Count > 0) throw new SqlError(102, "Variables are not allowed in CREATE TABLE.");
        Exec($"CREATE {(temp ? "TEMP " : "")}TABLE {Tr.Q(name)} ({string.Join(", ", parts)})");
        foreach (var rv in def.ColumnDefinitions.Where(c => c.DataType != null && Tr.TypeOf(c.DataType).N == "timestamp").Select(c => Tr.Q(c.ColumnIdentifier.Value)))
            Exec($"CREATE TRIGGER {Tr.Q("__rv_" + name)} AFTER UPDATE ON {Tr.Q(name)} FOR EACH ROW WHEN NEW.{rv} IS OLD.{rv} BEGIN UPDATE {Tr.Q(name)} SET {rv} = nextver() WHERE rowid = NEW.rowid; END");
        var seed = identity?.IdentityOptions.IdentitySeed;
        // Only the seed is carried over, through the AUTOINCREMENT counter: IDENTITY(1000, 5)
        // stores 999, so the first row gets 1000 and the next 1001; the increment is ignored,
        // whereas SQL Server would give 1005 next.
        if (seed != null && seed is IntegerLiteral il && il.Value != "1")
            Exec($"INSERT INTO {(temp ? "temp." : "")}sqlite_sequence(name, seq) VALUES (@a0, @a1)", name, long.Parse(il.Value) - 1);
    }
    string References(ForeignKeyConstraintDefinition fk) =>
        "REFERENCES " + Tr.Q(Tr.TableName(fk.ReferenceTableName)) + (fk.ReferencedTableColumns.Count > 0 ? " (" + string.Join(", ", fk.ReferencedTableColumns.Select(x => Tr.Q(x.Value))) + ")" : "")
        + Action("DELETE", fk.DeleteAction) + Action("UPDATE", fk.UpdateAction);
    static string Action(string on, DeleteUpdateAction a) => a switch
    {
        DeleteUpdateAction.Cascade => $" ON {on} CASCADE", DeleteUpdateAction.SetNull => $" ON {on} SET NULL", DeleteUpdateAction.SetDefault => $" ON {on} SET DEFAULT", _ => ""
    };
    string ColumnDef(Tr tr, ColumnDefinition cd, ColumnDefinition identity, UniqueConstraintDefinition tpk, bool alter = false)
    {
        var n = Tr.Q(cd.ColumnIdentifier.Value);
        if (cd.ComputedColumnExpression != null)
        {
            var x = tr.Expr(cd.ComputedColumnExpression, out var ct);
            return n + " " + (ct?.Decl ?? "") + (ct?.IsStr == true ? " COLLATE CI" : "") + " GENERATED ALWAYS AS (" + x + ") VIRTUAL";
        }
        var t = Tr.TypeOf(cd.DataType);
        // An IDENTITY column always becomes the rowid primary key here, even where SQL Server's
        // table has no key on it, and a PRIMARY KEY declared on any other column of that table
        // then turns into UNIQUE.
        if (cd == identity) return n + " INTEGER PRIMARY KEY AUTOINCREMENT NOT NULL";
        if (t.N == "timestamp") return n + " timestamp DEFAULT (nextver())";
        var s = n + " " + t.Decl + (t.IsStr ? " COLLATE CI" : "");
        bool pkHere = false;
        foreach (var c in cd.Constraints)
        {
            switch (c)
            {
                case NullableConstraintDefinition nc: if (!nc.Nullable) s += " NOT NULL"; break;
                case UniqueConstraintDefinition u: s += u.IsPrimaryKey && identity == null ? " PRIMARY KEY" : " UNIQUE"; pkHere |= u.IsPrimaryKey; break;
                // ALTER TABLE ... ADD drops a column's REFERENCES clause, so a column added that
                // way has no foreign key, unlike SQL Server.
                case ForeignKeyConstraintDefinition fk: if (!alter) s += " " + References(fk); break;
            }
        }
        if (pkHere && !s.Contains("NOT NULL")) s += " NOT NULL";
        if (tpk != null && tpk.Columns.Any(x => x.Column.MultiPartIdentifier[^1].Value.Equals(cd.ColumnIdentifier.Value, StringComparison.OrdinalIgnoreCase)) && !s.Contains("NOT NULL")) s += " NOT NULL";
        if (cd.DefaultConstraint != null)
        {
            var x = tr.Expr(cd.DefaultConstraint.Expression, out var dt);
            s += " DEFAULT (" + Tr.Coerce(x, dt, t) + ")";
        }
        return s;
    }
    void AlterAdd(AlterTableAddTableElementStatement at)
    {
        var table = Tr.TableName(at.SchemaObjectName); TableCols(table, true);
        var tr = new Tr(this);
        tr.Push(new Src { Alias = table, Bare = true, Cols = TableCols(table, true) });
        foreach (var cd in at.Definition.ColumnDefinitions)
        {
            var def = ColumnDef(tr, cd, null, null, true);
            try { Exec($"ALTER TABLE {Tr.Q(table)} ADD COLUMN {def}"); }
            catch (Microsoft.Data.Sqlite.SqliteException e) when (e.Message.Contains("non-constant default") || e.Message.Contains("NOT NULL"))
            {
                // SQLite refuses these defaults on ALTER: add the column, then give existing rows the default
                var dflt = System.Text.RegularExpressions.Regex.Match(def, @" DEFAULT \((.*)\)$").Groups[1].Value;
                // The column added on this path keeps neither NOT NULL nor its default: existing
                // rows get the default once, but later inserts that omit the column store null,
                // where SQL Server would apply the default.
                Exec($"ALTER TABLE {Tr.Q(table)} ADD COLUMN {System.Text.RegularExpressions.Regex.Replace(def, @" NOT NULL| DEFAULT \(.*\)$", "")}");
                if (dflt != "") Exec($"UPDATE {Tr.Q(table)} SET {Tr.Q(cd.ColumnIdentifier.Value)} = {dflt}");
            }
        }
        foreach (var c in at.Definition.TableConstraints)
        {
            switch (c)
            {
                case UniqueConstraintDefinition u:
                    Exec($"CREATE UNIQUE INDEX IF NOT EXISTS {Tr.Q(u.ConstraintIdentifier?.Value ?? "UQ_" + table + "_" + Guid.NewGuid().ToString("N"))} ON {Tr.Q(table)} ({string.Join(", ", u.Columns.Select(x => Tr.Q(x.Column.MultiPartIdentifier[^1].Value)))})");
                    break;
                case DefaultConstraintDefinition d:
                    {
                        var col = TableCols(table, true).First(x => x.Name.Equals(d.Column.Value, StringComparison.OrdinalIgnoreCase));
                        var x = Tr.Coerce(tr.Expr(d.Expression, out var dt), dt, col.T);
                        EditTable(table, parts => parts.Select(p => ColOf(p, col.Name) ? System.Text.RegularExpressions.Regex.Replace(p, @" DEFAULT \(.*\)$", "") + " DEFAULT (" + x + ")" : p).ToList());
                        break;
                    }
                case ForeignKeyConstraintDefinition fk:
                    EditTable(table, parts => parts.Append("FOREIGN KEY (" + string.Join(", ", fk.Columns.Select(x => Tr.Q(x.Value))) + ") " + References(fk)).ToList());
                    break;
                case CheckConstraintDefinition ck:
                    tr.Push(new Src { Alias = table, Cols = TableCols(table, true), Bare = true });
                    var chk = "CHECK (" + tr.Bool(ck.CheckCondition) + ")"; tr.Pop();
                    EditTable(table, parts => parts.Append(chk).ToList());
                    break;
            }
        }
    }
    static bool ColOf(string part, string col) => part.StartsWith(Tr.Q(col) + " ", StringComparison.OrdinalIgnoreCase) || part.Equals(Tr.Q(col), StringComparison.OrdinalIgnoreCase);
    // SQLite cannot alter a table's constraints: its CREATE TABLE text is edited in place (columns and constraints split at top-level commas)
    void EditTable(string table, Func<List<string>, List<string>> edit)
    {
        var sql = (string)Scalar("SELECT sql FROM sqlite_master WHERE type = 'table' AND name = @a0 COLLATE NOCASE", null, table);
        int open = sql.IndexOf('('), depth = 0, start = open + 1; bool q = false;
        var parts = new List<string>();
        for (int i = open + 1; i < sql.Length - 1; i++)
        {
            char ch = sql[i];
            if (ch == '\'' || ch == '"') q = !q;
            else if (!q && ch == '(') depth++;
            else if (!q && ch == ')') depth--;
            else if (!q && depth == 0 && ch == ',') { parts.Add(sql[start..i].Trim()); start = i + 1; }
        }
        parts.Add(sql[start..^1].Trim());
        // A constraint added by editing the stored CREATE TABLE text is not tested against rows
        // already in the table, whereas SQL Server checks existing rows for an added CHECK or
        // FOREIGN KEY unless told WITH NOCHECK.
        var nsql = sql[..(open + 1)] + string.Join(", ", edit(parts)) + ")";
        var ver = (long)Scalar("PRAGMA schema_version", null);
        Exec("PRAGMA writable_schema = ON");
        try { Exec("UPDATE sqlite_master SET sql = @a0 WHERE type = 'table' AND name = @a1 COLLATE NOCASE", nsql, table); Exec($"PRAGMA schema_version = {ver + 1}"); }
        finally { Exec("PRAGMA writable_schema = OFF"); }
    }
    void AlterColumn(AlterTableAlterColumnStatement ac)
    {
        var table = Tr.TableName(ac.SchemaObjectName); TableCols(table, true);
        if (ac.DataType == null) return;
        var t = Tr.TypeOf(ac.DataType);
        var n = Tr.Q(ac.ColumnIdentifier.Value);
        // Only the declared type in the stored text changes: rows keep their stored values
        // unconverted and the column keeps its old NOT NULL, default and other clauses, while SQL
        // Server converts the data and takes nullability from the ALTER COLUMN statement.
        EditTable(table, parts => parts.Select(p => !ColOf(p, ac.ColumnIdentifier.Value) || p.Contains(" INTEGER PRIMARY KEY") ? p
            : n + " " + t.Decl + (t.IsStr ? " COLLATE CI" : "") + (ac.AlterTableAlterColumnOption == AlterTableAlterColumnOption.NoOptionDefined && !p.Contains(" NOT NULL") ? "" : "")
              + System.Text.RegularExpressions.Regex.Replace(p.Substring(n.Length), @"^ \S+( COLLATE CI)?", "")).ToList());
    }
    void CreateView(ViewStatementBody v)
    {
        var name = Tr.TableName(v.SchemaObjectName);
        var tr = new Tr(this);
        var sql = tr.Ctes_(v.SelectStatement.WithCtesAndXmlNamespaces) + tr.Query(v.SelectStatement.QueryExpression, out var cols);
        if (tr.Args.Count > 0) throw new SqlError(102, "Variables are not allowed in views.");
        if (v.Columns.Count > 0) for (int i = 0; i < cols.Count && i < v.Columns.Count; i++) cols[i].Name = v.Columns[i].Value;
        if (v is not CreateViewStatement) { Exec($"DROP VIEW IF EXISTS {Tr.Q(name)}"); Exec("DELETE FROM __viewcols WHERE view = @a0", name); }
        Exec($"CREATE VIEW {Tr.Q(name)} ({string.Join(", ", cols.Select((c, i) => Tr.Q(c.Name == "" ? "c" + i : c.Name)))}) AS {sql}");
        foreach (var c in cols) Exec("INSERT INTO __viewcols(view, col, type) VALUES (@a0, @a1, @a2)", name, c.Name, c.T?.ToString());
    }
    void Drop(string kind, string name, bool ifExists)
    {
        if (ifExists) { Exec($"DROP {kind} IF EXISTS {Tr.Q(name)}"); return; }
        var k = Scalar("SELECT type FROM sqlite_master WHERE name = @a0 COLLATE NOCASE UNION ALL SELECT type FROM temp.sqlite_master WHERE name = @a0 COLLATE NOCASE", null, name) as string;
        if (k == null || !k.Equals(kind, StringComparison.OrdinalIgnoreCase))
            throw new SqlError(3701, $"Cannot drop the {kind.ToLower()} '{name}', because it does not exist or you do not have permission.");
        Exec($"DROP {kind} {Tr.Q(name)}");
    }

    // ---------------- catalog ----------------
    public List<Col> TableCols(string name, bool must)
    {
        var cols = new List<Col>();
        var vt = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var r in Rows("SELECT col, type FROM __viewcols WHERE view = @a0", new object[] { name }, out _)) vt[(string)r[0]] = r[1] as string;
        var kind = Scalar("SELECT type FROM temp.sqlite_master WHERE name = @a0 COLLATE NOCASE UNION ALL SELECT type FROM main.sqlite_master WHERE name = @a0 COLLATE NOCASE", null, name) as string;
        if (kind != null)
            foreach (var r in Rows("SELECT name, type, \"notnull\", pk, hidden FROM pragma_table_xinfo(@a0) WHERE hidden <> 1", new object[] { name }, out _))
            {
                var cn = (string)r[0]; var ty = (string)r[1];
                bool ident = ty == "INTEGER" && (long)r[3] == 1;
                vt.TryGetValue(cn, out var vty);
                cols.Add(new Col(cn, TType.Parse(vty ?? (ident ? "int" : ty)))
                {
                    Nullable = (long)r[2] == 0 && !ident, Identity = ident, Key = (long)r[3] > 0, Computed = (long)r[4] > 1,
                    BaseTable = kind == "table" ? name : null, BaseCol = kind == "table" ? cn : null
                });
            }
        if (cols.Count == 0 && must) throw new SqlError(208, $"Invalid object name '{name}'.");
        return cols;
    }
    static string ObjName(object o)
    {
        var s = o?.ToString() ?? "";
        var parts = s.Replace("[", "").Replace("]", "").Split('.');
        var n = parts[^1];
        return parts.Length > 1 && parts[^2].Equals("sys", StringComparison.OrdinalIgnoreCase) ? "sys_" + n : n;
    }
    public object ObjectId(object name, object type)
    {
        var n = ObjName(name);
        if (n.StartsWith("#")) return Scalar("SELECT rowid FROM temp.sqlite_master WHERE name = @a0 COLLATE NOCASE AND type = 'table'", null, n);
        var t = type?.ToString().Trim().ToUpperInvariant();
        return Scalar("SELECT id FROM sysobjects WHERE name = @a0 COLLATE NOCASE" + (t != null ? " AND xtype = @a1" : ""), null, n, t);
    }
    public object ObjectName(object id) => Scalar("SELECT name FROM sysobjects WHERE id = @a0", null, id);
    public object ColLength(object table, object col)
    {
        var cols = TableCols(ObjName(table), false);
        var c = cols.FirstOrDefault(x => x.Name.Equals(col?.ToString(), StringComparison.OrdinalIgnoreCase));
        return c == null ? null : (object)(long)(c.T.ByteLen == 17 ? (c.T.P <= 9 ? 5 : c.T.P <= 19 ? 9 : c.T.P <= 28 ? 13 : 17) : c.T.ByteLen);
    }
    /// <summary>
    /// This reads the AUTOINCREMENT counter, which before the first insert is absent (null) for a
    /// seed of 1 or one below any other seed; SQL Server's IDENT_CURRENT gives the seed itself
    /// there.
    /// </summary>
    public object IdentCurrent(object table) => Scalar("SELECT seq FROM sqlite_sequence WHERE name = @a0 COLLATE NOCASE", null, ObjName(table));

    // ---------------- procedures ----------------
    void ExecStmt(ExecuteSpecification spec)
    {
        if (spec.ExecutableEntity is ExecutableStringList sl)
        {
            var text = string.Concat(sl.Strings.Select(s => Convert.ToString(Eval(s, TType.NVarMax))));
            frames.Add(new(StringComparer.OrdinalIgnoreCase));
            try { if (!RunText(text)) throw new SqlError(LastError, LastErrorMessage ?? "error"); }
            finally { frames.RemoveAt(frames.Count - 1); }
            return;
        }
        var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
        var name = pr.ProcedureReference.ProcedureReference?.Name.BaseIdentifier.Value ?? Convert.ToString(GetVar(pr.ProcedureReference.ProcedureVariable.Name).V);
        var args = pr.Parameters.Select(p =>
        {
            TType t = null; object v = null;
            if (p.ParameterValue is VariableReference vr && p.IsOutput) { var x = GetVar(vr.Name); t = x.T; v = x.V; }
            else if (p.ParameterValue is ColumnReferenceExpression cr) v = cr.MultiPartIdentifier[^1].Value;
            else if (p.ParameterValue is not DefaultLiteral) { var tr = new Tr(this); var x = tr.Expr(p.ParameterValue, out t); v = Scalar("SELECT " + x, tr); }
            return (p.Variable?.Name ?? "", v, p.IsOutput, t);
        }).ToList();
        bool wasProc = inProc; inProc = true;
        int rv;
        try { rv = CallProc(name, args, out var outs); for (int i = 0; i < args.Count; i++) if (args[i].IsOutput && pr.Parameters[i].ParameterValue is VariableReference vr) { var x = GetVar(vr.Name); x.V = ConvVar(outs[i], x.T); } }
        finally { inProc = wasProc; }
        if (spec.Variable != null) GetVar(spec.Variable.Name).V = (long)rv;
    }

    int CallProc(string name, List<(string name, object value, bool output, TType t)> args, out object[] outs)
    {
        outs = new object[args.Count];
        name = ObjName(name);
        object Arg(string n, int pos) { var i = args.FindIndex(a => a.name.Equals(n, StringComparison.OrdinalIgnoreCase)); return i >= 0 ? args[i].value : pos < args.Count && args[pos].name == "" ? args[pos].value : null; }
        switch (name.ToLowerInvariant())
        {
            // Every app lock is exclusive, as @LockMode and @LockOwner are not read; a repeated
            // request from a session already holding it returns 1 at once without counting, so one
            // release frees it, whereas SQL Server counts such requests, needs as many releases
            // and uses 1 for a lock granted after waiting.
            case "sp_getapplock":
                {
                    var key = DbName + "|" + Arg("@Resource", 0);
                    SemaphoreSlim sem; lock (AppLocks) { if (!AppLocks.TryGetValue(key, out sem)) AppLocks[key] = sem = new SemaphoreSlim(1, 1); }
                    if (appLocks.Contains(sem)) return 1;
                    var to = Arg("@LockTimeout", 3); int ms = to == null ? -1 : Convert.ToInt32(to);
                    if (!sem.Wait(ms < 0 ? Timeout.Infinite : ms)) return -1;
                    appLocks.Add(sem); return 0;
                }
            case "sp_releaseapplock":
                {
                    var key = DbName + "|" + Arg("@Resource", 0);
                    lock (AppLocks) if (AppLocks.TryGetValue(key, out var sem) && appLocks.Remove(sem)) sem.Release();
                    return 0;
                }
            case "sp_rename":
                {
                    var old = Convert.ToString(Arg("@objname", 0)).Replace("[", "").Replace("]", "").Split('.'); var nn = Convert.ToString(Arg("@newname", 1));
                    // Only columns and tables are renamed: any @objtype other than COLUMN is
                    // handled as renaming a table named by the last part of @objname.
                    if (old.Length >= 2 && Convert.ToString(Arg("@objtype", 2))?.ToUpperInvariant() == "COLUMN") Exec($"ALTER TABLE {Tr.Q(old[^2])} RENAME COLUMN {Tr.Q(old[^1])} TO {Tr.Q(nn)}");
                    else Exec($"ALTER TABLE {Tr.Q(old[^1])} RENAME TO {Tr.Q(nn)}");
                    return 0;
                }
            case "sp_executesql":
                {
                    frames.Add(new(StringComparer.OrdinalIgnoreCase));
                    try
                    {
                        var decl = Convert.ToString(Arg("@params", 1)) ?? "";
                        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(decl, @"(@\w+)\s+(\w+(?:\s*\([^)]*\))?)"))
                            Frame[m.Groups[1].Value] = new Var { T = TType.Parse(m.Groups[2].Value), V = null };
                        for (int i = 2; i < args.Count; i++)
                        {
                            var n = args[i].name != "" ? args[i].name : Frame.Keys.ElementAtOrDefault(i - 2);
                            if (n != null && Frame.TryGetValue(n, out var v)) v.V = ConvVar(args[i].value, v.T);
                        }
                        if (!RunText(Convert.ToString(Arg("@stmt", 0)))) throw new SqlError(LastError, LastErrorMessage ?? "error");
                        // Output values are copied back only for arguments passed by name; SQL
                        // Server also fills OUTPUT arguments passed by position.
                        for (int i = 2; i < args.Count; i++) if (args[i].output && Frame.TryGetValue(args[i].name, out var v)) outs[i] = v.V;
                    }
                    finally { frames.RemoveAt(frames.Count - 1); }
                    return 0;
                }
        }
        var body = Scalar("SELECT body FROM __procs WHERE name = @a0", null, name) as string
            ?? throw new SqlError(2812, $"Could not find stored procedure '{name}'.");
        var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(body), out var errs);
        var proc = script.Batches[0].Statements.OfType<ProcedureStatementBody>().First();
        var frame = new Dictionary<string, Var>(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < proc.Parameters.Count; i++)
        {
            var p = proc.Parameters[i]; var t = Tr.TypeOf(p.DataType);
            int ai = args.FindIndex(a => a.name.Equals(p.VariableName.Value, StringComparison.OrdinalIgnoreCase));
            if (ai < 0 && i < args.Count && args[i].name == "") ai = i;
            object v = ai >= 0 ? args[ai].value : p.Value != null ? Eval(p.Value, t) : throw new SqlError(201, $"Procedure or function '{name}' expects parameter '{p.VariableName.Value}', which was not supplied.");
            frame[p.VariableName.Value] = new Var { T = t, V = ConvVar(v, t) };
        }
        frames.Add(frame); returnValue = 0;
        var saved = (noCount, DateFirst);
        try
        {
            Stmts(proc.StatementList, body);
            for (int i = 0; i < proc.Parameters.Count; i++)
            {
                int ai = args.FindIndex(a => a.name.Equals(proc.Parameters[i].VariableName.Value, StringComparison.OrdinalIgnoreCase));
                if (ai < 0 && i < args.Count && args[i].name == "") ai = i;
                if (ai >= 0) outs[ai] = frame[proc.Parameters[i].VariableName.Value].V;
            }
            return returnValue;
        }
        finally { frames.RemoveAt(frames.Count - 1); (noCount, DateFirst) = saved; }
    }
}
