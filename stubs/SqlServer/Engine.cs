// Stand-in for SQL Server: one client session; runs T-SQL batches, RPCs and transactions on the database's SQLite file.
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn;

class Var { public TType T; public object V; }
enum Flow { Next, Break, Continue, Return }

partial class Session : IDisposable
{
    public SqliteConnection Db; public string DbName;
    Tok W; bool inProc, noCount, fmtOnly, browse;
    readonly List<Dictionary<string, Var>> frames = new() { new(StringComparer.OrdinalIgnoreCase) };
    public object Identity; public long RowCount; public int TranCount, DateFirst = 7, LastError; public string LastErrorMessage;
    long tranId; int returnValue; readonly List<SemaphoreSlim> appLocks = new();
    static readonly Dictionary<string, SemaphoreSlim> AppLocks = new();
    static long nextTran;
    Dictionary<string, Var> Frame => frames[^1];

    public void Dispose() { ReleaseLocks(); Db?.Dispose(); }

    string loginDb;
    // a pooled connection handed out again (RESETCONNECTION): session state back to that of a new login
    public void Reset()
    {
        noCount = fmtOnly = browse = false; DateFirst = 7; Identity = null; RowCount = 0;
        frames.Clear(); frames.Add(new(StringComparer.OrdinalIgnoreCase));
        foreach (var r in Rows("SELECT name FROM temp.sqlite_master WHERE type = 'table' AND name <> 'sys_databases' AND name NOT LIKE 'sqlite%'", null, out _))
            Exec("DROP TABLE temp." + Tr.Q((string)r[0]));
        if (!DbName.Equals(loginDb, StringComparison.OrdinalIgnoreCase) && TranCount == 0) Use(loginDb, new Tok());
    }

    public void Use(string db, Tok w)
    {
        loginDb ??= db;
        if (Regex.IsMatch(db, @"[\\/:*?""<>|]")) throw new SqlError(911, $"Database '{db}' does not exist.");
        var c = new SqliteConnection($"Data Source={Path.Combine(Program.DataDir, db + ".sqlite")};Pooling=False;Default Timeout=30");
        c.Open();
        Fn.Register(c, this);
        using (var cmd = c.CreateCommand())
        {
            cmd.CommandText = "PRAGMA busy_timeout=30000; PRAGMA journal_mode=WAL; PRAGMA foreign_keys=ON;" +
                "CREATE TABLE IF NOT EXISTS __procs(name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT);" +
                "CREATE TABLE IF NOT EXISTS __viewcols(view TEXT COLLATE NOCASE, col TEXT, type TEXT);" +
                "CREATE TEMP VIEW sysobjects AS SELECT name, rowid AS id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS xtype, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, 0 AS uid FROM main.sqlite_master WHERE type IN ('table','view') AND name NOT LIKE '\\_\\_%' ESCAPE '\\' AND name NOT LIKE 'sqlite%' UNION ALL SELECT name, 1000000 + rowid, 'P', 'P', 0 FROM main.__procs;" +
                "CREATE TEMP VIEW sys_objects AS SELECT name, id AS object_id, xtype AS type, CASE xtype WHEN 'U' THEN 'USER_TABLE' WHEN 'V' THEN 'VIEW' ELSE 'SQL_STORED_PROCEDURE' END AS type_desc, 1 AS schema_id FROM sysobjects;" +
                "CREATE TEMP VIEW sys_tables AS SELECT name, object_id, 1 AS schema_id FROM sys_objects WHERE type = 'U';" +
                "CREATE TEMP VIEW sys_views AS SELECT name, object_id, 1 AS schema_id FROM sys_objects WHERE type = 'V';" +
                "CREATE TEMP VIEW sys_procedures AS SELECT name, object_id, 1 AS schema_id FROM sys_objects WHERE type = 'P';" +
                "CREATE TEMP VIEW sys_columns AS SELECT o.id AS object_id, p.name AS name, p.cid + 1 AS column_id FROM sysobjects o JOIN pragma_table_info(o.name) p WHERE o.xtype IN ('U','V');" +
                "CREATE TEMP VIEW information_schema_tables AS SELECT '" + db.Replace("'", "''") + "' AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, CASE xtype WHEN 'U' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE FROM sysobjects WHERE xtype IN ('U','V');" +
                "CREATE TEMP VIEW information_schema_columns AS SELECT 'dbo' AS TABLE_SCHEMA, o.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, CASE WHEN p.type = 'INTEGER' THEN 'int' WHEN instr(p.type,'(') > 0 THEN substr(p.type, 1, instr(p.type,'(') - 1) ELSE p.type END AS DATA_TYPE, CASE WHEN p.\"notnull\" THEN 'NO' ELSE 'YES' END AS IS_NULLABLE FROM sysobjects o JOIN pragma_table_info(o.name) p WHERE o.xtype IN ('U','V');";
            cmd.ExecuteNonQuery();
            cmd.CommandText = "CREATE TEMP TABLE sys_databases(name TEXT COLLATE CI, database_id INTEGER)"; cmd.ExecuteNonQuery();
            int id = 1;
            foreach (var f in Directory.GetFiles(Program.DataDir, "*.sqlite").Select(Path.GetFileNameWithoutExtension).Prepend("master").Distinct(StringComparer.OrdinalIgnoreCase))
            { cmd.CommandText = "INSERT INTO sys_databases VALUES (@n, " + id++ + ")"; cmd.Parameters.Clear(); cmd.Parameters.AddWithValue("@n", f); cmd.ExecuteNonQuery(); }
        }
        var old = DbName; Db?.Dispose(); Db = c; DbName = db;
        w.EnvChange(1, db, old ?? "master");
    }

    // ---------------- entry points ----------------
    public void Batch(string sql, Tok w)
    {
        W = w; inProc = false;
        bool ok = RunText(sql);
        W.Done(ok ? 0 : 2, 0, 0);
    }

    static readonly Regex SetMode = new(@"^\s*SET\s+(FMTONLY|NO_BROWSETABLE)\s+(ON|OFF)\s*;?", RegexOptions.IgnoreCase);
    bool RunText(string sql)
    {
        for (Match m; (m = SetMode.Match(sql)).Success; sql = sql[m.Length..])
        {
            bool on = m.Groups[2].Value.Equals("ON", StringComparison.OrdinalIgnoreCase);
            if (m.Groups[1].Value.Equals("FMTONLY", StringComparison.OrdinalIgnoreCase)) fmtOnly = on; else browse = on;
        }
        if (sql.Trim() == "") return true;
        var parser = new TSql160Parser(true);
        var script = (TSqlScript)parser.Parse(new StringReader(sql), out var errs);
        if (errs.Count > 0)
        {
            var e = errs[0];
            W.Error(102, e.Message.StartsWith("Incorrect") ? e.Message : $"Incorrect syntax near '{Near(sql, e.Offset)}'.", 15, 1, e.Line);
            LastError = 102; return false;
        }
        try
        {
            foreach (var b in script.Batches)
                foreach (var st in b.Statements) if (Stmt(st, sql) == Flow.Return) return true;
            return true;
        }
        catch (SqlError e) { Fail(e); return false; }
        catch (Exception e) when (e is not IOException) { Fail(new SqlError(50000, "SQL Server stand-in: " + e.Message)); return false; }
    }
    static string Near(string sql, int off) { var m = Regex.Match(sql[Math.Min(off, sql.Length)..], @"^\s*(\w+|\S)"); return m.Success ? m.Groups[1].Value : ""; }
    void Fail(SqlError e) { LastError = e.Number; LastErrorMessage = e.Message; W.Error(e.Number, e.Message, e.Class); }

    public void Rpc(string name, List<Param> ps, Tok w)
    {
        W = w;
        var saved = (fmtOnly, browse, noCount, DateFirst); // SET options made inside a module end with it
        try { Rpc_(name, ps); } finally { (fmtOnly, browse, noCount, DateFirst) = saved; }
    }
    void Rpc_(string name, List<Param> ps)
    {
        bool ok = true; int status = 0;
        try
        {
            if (name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                frames.Add(new(StringComparer.OrdinalIgnoreCase));
                try
                {
                    foreach (var p in ps.Skip(2)) Frame[p.Name] = new Var { T = p.Type, V = ConvVar(TType.ToDb(p.Value), p.Type) };
                    inProc = true;
                    ok = RunText((string)ps[0].Value);
                    int ord = 0;
                    W.ReturnStatus(0); status = -1;
                    foreach (var p in ps) { if (p.Output) W.ReturnValue(ord, p.Name, p.Type, p.Type.Net(Frame[p.Name].V)); ord++; }
                }
                finally { frames.RemoveAt(frames.Count - 1); }
            }
            else
            {
                inProc = true;
                var args = ps.Select(p => (p.Name, TType.ToDb(p.Value), p.Output, p.Type)).ToList();
                status = CallProc(name, args, out var outs);
                W.ReturnStatus(status); status = -1;
                for (int i = 0; i < ps.Count; i++) if (ps[i].Output) W.ReturnValue(i, ps[i].Name, ps[i].Type, ps[i].Type.Net(outs[i]));
            }
        }
        catch (SqlError e) { Fail(e); ok = false; }
        catch (SqliteException e) { Fail(Map(e)); ok = false; }
        catch (Exception e) when (e is not IOException) { Fail(new SqlError(50000, "SQL Server stand-in: " + e.Message)); ok = false; }
        if (status != -1) W.ReturnStatus(status);
        W.Done(ok ? 0 : 2, 0, 0, 0xFE);
        inProc = false;
    }

    // ---------------- statements ----------------
    void Done(int cmd, long? count) => W.Done(1 | (count != null && !noCount ? 0x10 : 0), cmd, count ?? 0, (byte)(inProc ? 0xFF : 0xFD));

    Flow Stmt(TSqlStatement st, string text)
    {
        try { return Stmt_(st, text); }
        catch (SqliteException e) { throw Map(e); }
    }
    Flow Stmts(StatementList l, string text)
    {
        foreach (var s in l.Statements) { var f = Stmt(s, text); if (f != Flow.Next) return f; }
        return Flow.Next;
    }

    Flow Stmt_(TSqlStatement st, string text)
    {
        switch (st)
        {
            case SelectStatement s: Select(s); break;
            case InsertStatement s: Insert(s); break;
            case UpdateStatement s: Update(s); break;
            case DeleteStatement s: Delete(s); break;
            case BeginEndBlockStatement b: return Stmts(b.StatementList, text);
            case IfStatement i:
                return Truth(i.Predicate) ? Stmt(i.ThenStatement, text) : i.ElseStatement != null ? Stmt(i.ElseStatement, text) : Flow.Next;
            case WhileStatement wh:
                for (int guard = 0; Truth(wh.Predicate); guard++)
                {
                    var f = Stmt(wh.Statement, text);
                    if (f == Flow.Break) break;
                    if (f == Flow.Return) return f;
                }
                break;
            case BreakStatement: return Flow.Break;
            case ContinueStatement: return Flow.Continue;
            case ReturnStatement r: returnValue = r.Expression == null ? 0 : Convert.ToInt32(Eval(r.Expression, TType.Int) ?? 0L); return Flow.Return;
            case DeclareVariableStatement d:
                foreach (var e in d.Declarations)
                {
                    var t = Tr.TypeOf(e.DataType);
                    Frame[e.VariableName.Value] = new Var { T = t, V = e.Value == null ? null : Eval(e.Value, t) };
                }
                break;
            case DeclareTableVariableStatement dt:
                {
                    var name = TableVarName(dt.Body.VariableName.Value);
                    Frame[dt.Body.VariableName.Value] = new Var { T = new TType("table"), V = name };
                    Exec("DROP TABLE IF EXISTS temp." + Tr.Q(name));
                    CreateTable(name, dt.Body.Definition, true);
                    break;
                }
            case SetVariableStatement sv:
                {
                    var v = GetVar(sv.Variable.Name);
                    var tr = new Tr(this);
                    var x = tr.Expr(sv.Expression, out var tx);
                    if (sv.AssignmentKind != AssignmentKind.Equals)
                        x = "(" + tr.Arg(v.V) + (sv.AssignmentKind == AssignmentKind.AddEquals ? (v.T.IsStr ? " || " : " + ") : sv.AssignmentKind == AssignmentKind.SubtractEquals ? " - " : " * ") + x + ")";
                    v.V = ConvVar(Scalar("SELECT " + x, tr), v.T);
                    break;
                }
            case PrintStatement p: W.Info(Convert.ToString(Eval(p.Expression, TType.NVarMax)) ?? ""); break;
            case RaiseErrorStatement re:
                {
                    var msg = Convert.ToString(Eval(re.FirstParameter, TType.NVarMax));
                    var args = re.OptionalParameters.Select(o => Eval(o, null)).ToArray();
                    // Each % specifier gets the next argument's plain string form, and any flags
                    // or width are ignored (a missing argument gives an empty string), whereas SQL
                    // Server's RAISERROR pads and formats by width, precision and flags.
                    int ai = 0; msg = Regex.Replace(msg ?? "", @"%[-+ 0#]*\d*[dsiuxX]", _ => Convert.ToString(ai < args.Length ? args[ai++] : ""));
                    int sev = Convert.ToInt32(Eval(re.SecondParameter, TType.Int));
                    if (sev >= 11) throw new SqlError(50000, msg, sev);
                    W.Info(msg); break;
                }
            case ThrowStatement th:
                // A THROW without arguments re-raises the last error anywhere in the batch here,
                // while SQL Server accepts it only inside a CATCH block.
                if (th.ErrorNumber == null) throw new SqlError(LastError, LastErrorMessage ?? "");
                throw new SqlError(Convert.ToInt32(Eval(th.ErrorNumber, TType.Int)), Convert.ToString(Eval(th.Message, TType.NVarMax)));
            case TryCatchStatement tc:
                {
                    var savedW = W;
                    try { return Stmts(tc.TryStatements, text); }
                    catch (SqlError e) { LastError = e.Number; LastErrorMessage = e.Message; return Stmts(tc.CatchStatements, text); }
                }
            case BeginTransactionStatement: BeginT(); break;
            case CommitTransactionStatement: Commit(W); break;
            case RollbackTransactionStatement rb:
                {
                    var n = rb.Name?.Value;
                    // A ROLLBACK TRANSACTION naming something that is not a known savepoint rolls
                    // back the whole transaction here, while SQL Server raises an error unless the
                    // name is that of the outermost transaction.
                    if (n != null && savepoints.Contains(n)) RollbackTo(n, W); else Rollback(W);
                    break;
                }
            case SaveTransactionStatement sv: Save(sv.Name.Value); break;
            case PredicateSetStatement ps:
                if ((ps.Options & SetOptions.NoCount) != 0) noCount = ps.IsOn;
                if ((ps.Options & SetOptions.FmtOnly) != 0) fmtOnly = ps.IsOn;
                if (text.Substring(ps.StartOffset, ps.FragmentLength).Contains("NO_BROWSETABLE", StringComparison.OrdinalIgnoreCase)) browse = ps.IsOn;
                break;
            case SetCommandStatement sc:
                foreach (var c in sc.Commands.OfType<GeneralSetCommand>())
                    if (c.CommandType == GeneralSetCommandType.DateFirst) DateFirst = Convert.ToInt32(Eval(c.Parameter, TType.Int));
                break;
            // These SET statements are accepted and have no effect in this stub, unlike SQL
            // Server, which applies them; for example, SET ROWCOUNT caps affected rows and SET
            // IDENTITY_INSERT governs explicit identity values.
            case SetTransactionIsolationLevelStatement: case SetIdentityInsertStatement: case SetStatisticsStatement:
            case SetErrorLevelStatement: case SetRowCountStatement: case SetTextSizeStatement: break;
            case UseStatement u: if (TranCount == 0) Use(u.DatabaseName.Value, W); break;
            case ExecuteStatement ex: ExecStmt(ex.ExecuteSpecification); break;
            case CreateTableStatement ct:
                {
                    var name = Tr.TableName(ct.SchemaObjectName);
                    if (name.StartsWith("#")) Exec("DROP TABLE IF EXISTS temp." + Tr.Q(name));
                    CreateTable(name, ct.Definition, name.StartsWith("#")); break;
                }
            case ViewStatementBody v: CreateView(v); break;
            case ProcedureStatementBody p:
                {
                    var name = p.ProcedureReference.Name.BaseIdentifier.Value;
                    var body = text.Substring(p.StartOffset, p.FragmentLength);
                    if (p is CreateProcedureStatement && Scalar("SELECT count(*) FROM __procs WHERE name = @a0", null, name) is long n && n > 0)
                        throw new SqlError(2714, $"There is already an object named '{name}' in the database.");
                    Exec("INSERT OR REPLACE INTO __procs(name, body) VALUES (@a0, @a1)", name, body);
                    break;
                }
            case AlterTableAddTableElementStatement at: AlterAdd(at); break;
            case AlterTableDropTableElementStatement ad:
                // SQL Server drops a column a view reads (the view fails until the column is back or the view altered):
                // SQLite checks the views after a drop unless in legacy mode
                Exec("PRAGMA legacy_alter_table = ON");
                try
                {
                    foreach (var e in ad.AlterTableDropTableElements.Where(e => e.TableElementType == TableElementType.Column))
                        Exec($"ALTER TABLE {Tr.Q(Tr.TableName(ad.SchemaObjectName))} DROP COLUMN {Tr.Q(e.Name.Value)}");
                }
                finally { Exec("PRAGMA legacy_alter_table = OFF"); }
                break;
            case AlterTableAlterColumnStatement ac: AlterColumn(ac); break;
            // Constraint enabling or disabling (CHECK or NOCHECK CONSTRAINT) and ALTER TABLE ...
            // SET are accepted and ignored here, while SQL Server applies them to the table.
            case AlterTableConstraintModificationStatement: case AlterTableSetStatement: break;
            case DropTableStatement d: foreach (var o in d.Objects) Drop("TABLE", Tr.TableName(o), d.IsIfExists); break;
            case DropViewStatement d: foreach (var o in d.Objects) { Drop("VIEW", Tr.TableName(o), d.IsIfExists); Exec("DELETE FROM __viewcols WHERE view = @a0", Tr.TableName(o)); } break;
            case DropProcedureStatement d:
                foreach (var o in d.Objects)
                    if (Exec("DELETE FROM __procs WHERE name = @a0", o.BaseIdentifier.Value) == 0 && !d.IsIfExists)
                        throw new SqlError(3701, $"Cannot drop the procedure '{o.BaseIdentifier.Value}', because it does not exist or you do not have permission.");
                break;
            case CreateIndexStatement ci:
                // IF NOT EXISTS makes a CREATE INDEX with an index name already in use a silent
                // no-op here, whereas SQL Server raises an error for a duplicate index name on the
                // table.
                Exec($"CREATE {(ci.Unique ? "UNIQUE " : "")}INDEX IF NOT EXISTS {Tr.Q(ci.Name.Value)} ON {Tr.Q(Tr.TableName(ci.OnName))} ({string.Join(", ", ci.Columns.Select(c => Tr.Q(c.Column.MultiPartIdentifier[^1].Value) + (c.SortOrder == SortOrder.Descending ? " DESC" : "")))})");
                break;
            // IF EXISTS is always added, so dropping an index that does not exist succeeds here
            // even without DROP INDEX IF EXISTS, unlike SQL Server, which raises an error.
            case DropIndexStatement di: foreach (var c in di.DropIndexClauses.OfType<DropIndexClause>()) Exec("DROP INDEX IF EXISTS " + Tr.Q(c.Index.Value)); break;
            case TruncateTableStatement tt:
                {
                    var n = Tr.TableName(tt.TableName); TableCols(n, true);
                    Exec($"DELETE FROM {Tr.Q(n)}"); Exec("DELETE FROM sqlite_sequence WHERE name = @a0", n); break;
                }
            // CREATE DATABASE just opens (and so creates) the SQLite file and switches back, so an
            // existing database name raises no error here, unlike SQL Server; the throwaway Tok
            // keeps the two database-change notices from reaching the client.
            case CreateDatabaseStatement cd: { var w = new Tok(); var cur = DbName; Use(cd.DatabaseName.Value, w); Use(cur, w); break; }
            // GOTO and labels are skipped, so control never jumps here, unlike SQL Server; CREATE
            // SCHEMA and CHECKPOINT likewise do nothing.
            case CreateSchemaStatement: case GoToStatement: case LabelStatement: case CheckpointStatement: break;
            default: throw new SqlError(102, $"The SQL Server stand-in does not support {st.GetType().Name.Replace("Statement", "")}.");
        }
        return Flow.Next;
    }

    // ---------------- helpers over SQLite ----------------
    SqliteCommand Cmd(string sql, IList<object> args)
    {
        var c = Db.CreateCommand(); c.CommandText = sql;
        if (args != null) for (int i = 0; i < args.Count; i++) c.Parameters.AddWithValue("@a" + i, args[i] ?? DBNull.Value);
        return c;
    }
    public int Exec(string sql, params object[] args) { using var c = Cmd(sql, args); return c.ExecuteNonQuery(); }
    public object Scalar(string sql, Tr tr, params object[] args)
    {
        using var c = Cmd(sql, tr?.Args ?? (IList<object>)args);
        var v = c.ExecuteScalar(); return v is DBNull ? null : v;
    }
    List<object[]> Rows(string sql, IList<object> args, out int changes)
    {
        using var c = Cmd(sql, args);
        using var r = c.ExecuteReader();
        var rows = new List<object[]>();
        while (r.Read()) { var a = new object[r.FieldCount]; r.GetValues(a); for (int i = 0; i < a.Length; i++) if (a[i] is DBNull) a[i] = null; rows.Add(a); }
        r.Close(); changes = r.RecordsAffected;
        return rows;
    }

    public Var GetVar(string name)
    {
        if (Frame.TryGetValue(name, out var v)) return v;
        throw new SqlError(137, $"Must declare the scalar variable \"{name}\".");
    }
    string TableVarName(string v) => v + "_" + frames.Count;
    public string TableVar(string v) => GetVar(v).V as string ?? throw new SqlError(1087, $"Must declare the table variable \"{v}\".");

    object Eval(ScalarExpression e, TType t)
    {
        var tr = new Tr(this);
        var x = tr.Expr(e, out var tx);
        return ConvVar(Scalar("SELECT " + x, tr), t ?? tx);
    }
    bool Truth(BooleanExpression b)
    {
        var tr = new Tr(this);
        return Scalar("SELECT CASE WHEN " + tr.Bool(b) + " THEN 1 ELSE 0 END", tr) is long l && l == 1;
    }
    public static object ConvVar(object v, TType t)
    {
        if (v == null || t == null) return v;
        if (t.IsDate)
        {
            var d = TType.ParseDt(v).Value;
            return TType.Dt(t.N == "date" ? d.Date : t.N == "time" ? new DateTime(1900, 1, 1).Add(d.TimeOfDay) : d);
        }
        if (t.IsInt) return t.N == "bit" ? ((bool)t.Net(v) ? 1L : 0L) : Convert.ToInt64(t.Net(v));
        if (t.IsNum) return Convert.ToDouble(t.Net(v));
        if (t.N == "uniqueidentifier") return v.ToString().ToLowerInvariant();
        if (t.IsStr) { var s = (string)t.Net(v); return t.L > 0 && s.Length > t.L ? s[..t.L] : s; }
        return v;
    }

    static SqlError Map(SqliteException e)
    {
        if (SqlError.Last is { } last && e.Message.Contains(last.Message)) return last;
        var m = e.Message; var obj = Regex.Match(m, @"failed: (\S+)").Groups[1].Value; var tbl = obj.Split('.')[0];
        return e.SqliteExtendedErrorCode switch
        {
            1555 => new SqlError(2627, $"Violation of PRIMARY KEY constraint. Cannot insert duplicate key in object 'dbo.{tbl}'.", 14),
            2067 => new SqlError(2601, $"Cannot insert duplicate key row in object with unique index ({obj}).", 14),
            1299 => new SqlError(515, $"Cannot insert the value NULL into column '{obj.Split('.')[^1]}', table 'dbo.{tbl}'; column does not allow nulls. INSERT fails."),
            787 => new SqlError(547, "The statement conflicted with the FOREIGN KEY constraint."),
            275 => new SqlError(547, "The statement conflicted with the CHECK constraint."),
            _ when e.SqliteErrorCode is 5 or 6 => new SqlError(1222, "Lock request time out period exceeded."),
            _ when m.Contains("Divide by zero") => new SqlError(8134, "Divide by zero error encountered."),
            _ when m.Contains("Conversion failed") => new SqlError(245, Regex.Match(m, @"Conversion failed.*").Value.TrimEnd('\'', '.') + "."),
            _ when m.Contains("no such table") => new SqlError(208, $"Invalid object name '{Regex.Match(m, @"no such table: (?:main\.|temp\.)?(\S+)").Groups[1].Value}'."),
            _ when m.Contains("no such column") => new SqlError(207, $"Invalid column name '{Regex.Match(m, @"no such column: (\S+)").Groups[1].Value}'."),
            _ when m.Contains("already exists") => new SqlError(2714, $"There is already an object named '{Regex.Match(m, @"(\S+) already exists").Groups[1].Value.Trim('"')}' in the database."),
            _ when m.Contains("duplicate column") => new SqlError(2705, "Column names in each table must be unique. " + m),
            _ => new SqlError(50000, m)
        };
    }

    // ---------------- transactions ----------------
    readonly List<string> savepoints = new();
    readonly Dictionary<string, long> identities = new(StringComparer.OrdinalIgnoreCase);
    // as in SQL Server, identity values handed out in a transaction stay used when it rolls back
    void KeepIdentities()
    {
        foreach (var (t, v) in identities.Where(x => x.Key[0] != '@' && x.Key[0] != '#'))
        {
            if (Exec("UPDATE main.sqlite_sequence SET seq = @a1 WHERE name = @a0 AND seq < @a1", t, v) == 0)
                Exec("INSERT INTO main.sqlite_sequence(name, seq) SELECT @a0, @a1 WHERE NOT EXISTS (SELECT 1 FROM main.sqlite_sequence WHERE name = @a0)", t, v);
        }
    }
    byte[] TranBytes => BitConverter.GetBytes(tranId);
    public void Begin(Tok w) { W = w; BeginT(); }
    void BeginT()
    {
        if (TranCount++ > 0) return;
        Exec("BEGIN IMMEDIATE");
        tranId = Interlocked.Increment(ref nextTran);
        W.EnvChange(8, TranBytes, new byte[0]);
    }
    public void Commit(Tok w)
    {
        if (TranCount == 0) throw new SqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        if (--TranCount > 0) return;
        Exec("COMMIT"); savepoints.Clear(); identities.Clear(); ReleaseLocks();
        w.EnvChange(9, new byte[0], TranBytes);
    }
    public void Rollback(Tok w)
    {
        if (TranCount == 0) throw new SqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
        TranCount = 0; savepoints.Clear();
        if (!Db.AutoCommit()) Exec("ROLLBACK");
        KeepIdentities(); identities.Clear();
        ReleaseLocks();
        w.EnvChange(10, new byte[0], TranBytes);
    }
    public void RollbackTo(string name, Tok w)
    {
        // With no savepoint of that name, the whole transaction is rolled back here, where SQL
        // Server raises an error for an unknown savepoint or transaction name.
        if (!savepoints.Contains(name)) { Rollback(w); return; }
        Exec("ROLLBACK TO " + Tr.Q(name)); KeepIdentities();
        savepoints.RemoveRange(savepoints.LastIndexOf(name) + 1, savepoints.Count - savepoints.LastIndexOf(name) - 1);
    }
    public void Save(string name)
    {
        if (TranCount == 0) throw new SqlError(628, "Cannot issue SAVE TRANSACTION when there is no active transaction.");
        Exec("SAVEPOINT " + Tr.Q(name)); savepoints.Add(name);
    }
    void ReleaseLocks() { foreach (var l in appLocks) l.Release(); appLocks.Clear(); }
}

static class SqliteExt
{
    public static bool AutoCommit(this SqliteConnection c) => SQLitePCL.raw.sqlite3_get_autocommit(c.Handle) != 0;
}
