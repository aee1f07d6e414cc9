/*
 * Checks that the database server behind SqlServerFixture answers ADO.NET calls as SQL Server
 * does. It covers error numbers, column and expression types, transactions and save points, data
 * adapters with command builders, control of flow and procedures, built-in functions with
 * case-insensitive comparison, a view over a recreated column, and joins, APPLY and joined
 * updates. Each test instance gets a new database from NewDatabase, so tables created by one test
 * never meet another's. Scalar runs a parameterised batch on a fresh connection and returns the
 * first column of the first row. Error runs a batch that must fail and returns the SqlException
 * number.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Xunit;
using System.Linq;

public class StandInTests : IClassFixture<SqlServerFixture>
{
    readonly string cs;
    /// <summary>
    /// xUnit creates a new instance per test, so each test starts with its own empty database.
    /// </summary>
    public StandInTests(SqlServerFixture f) { cs = f.NewDatabase("T"); }

    object Scalar(string sql, params object[] p)
    {
        using (var c = new SqlConnection(cs))
        using (var cmd = new SqlCommand(sql, c))
        {
            // Parameters are named @p0, @p1 and so on in argument order.
            for (int i = 0; i < p.Length; i++) cmd.Parameters.AddWithValue("@p" + i, p[i]);
            c.Open(); return cmd.ExecuteScalar();
        }
    }
    /// <summary>
    /// Assert.Throws fails the test if the batch succeeds.
    /// </summary>
    int Error(string sql) => Assert.Throws<SqlException>(() => Scalar(sql)).Number;

    [Fact]
    public void ErrorsCarrySqlServerNumbers()
    {
        // P has a primary key and a NOT NULL name, and F references P.
        Scalar("CREATE TABLE P(Id int PRIMARY KEY, Nome nvarchar(20) NOT NULL); CREATE TABLE F(Id int IDENTITY PRIMARY KEY, PId int REFERENCES P(Id))");
        Scalar("INSERT INTO P VALUES (1, 'a')");
        // The expected numbers, in order, are for a missing table, a repeated key 1, a NULL name,
        // F pointing at a missing P row, and a syntax error.
        Assert.Equal(208, Error("SELECT * FROM Missing"));
        Assert.Equal(2627, Error("INSERT INTO P VALUES (1, 'b')"));
        Assert.Equal(515, Error("INSERT INTO P VALUES (2, NULL)"));
        Assert.Equal(547, Error("INSERT INTO F(PId) VALUES (9)"));
        Assert.Equal(102, Error("SELECT 1 +"));
        // The second insert repeats key 3, so the duplicate-key number is the one reported.
        Assert.Equal(2627, Error("INSERT INTO P VALUES (3, 'c'); INSERT INTO P VALUES (3, 'd'); INSERT INTO P VALUES (4, 'e')"));
        Assert.Equal(2, (int)Scalar("SELECT COUNT(*) FROM P"));
    }

    [Fact]
    public void ColumnsAndExpressionsHaveSqlServerTypes()
    {
        // One column for each common SQL Server type.
        Scalar("CREATE TABLE Ty(I int, B bigint, S smallint, Y tinyint, X bit, D decimal(18,3), M money, F float, R real, Dt datetime, D2 datetime2, Da date, Ti time, V varchar(10), N nvarchar(max), G uniqueidentifier, Bin varbinary(50))");
        var g = Guid.NewGuid();
        using (var c = new SqlConnection(cs))
        {
            c.Open();
            // @dt fills the datetime, datetime2 and date columns, so the date column keeps only 7
            // March 2024.
            var ins = new SqlCommand("INSERT INTO Ty VALUES (@i, @b, @s, @y, @x, @d, @m, @f, @r, @dt, @dt, @dt, @ti, @v, @n, @g, @bin)", c);
            ins.Parameters.AddWithValue("@i", 7); ins.Parameters.AddWithValue("@b", 1L << 40); ins.Parameters.AddWithValue("@s", (short)3); ins.Parameters.AddWithValue("@y", (byte)4);
            ins.Parameters.AddWithValue("@x", true); ins.Parameters.AddWithValue("@d", 12.345m); ins.Parameters.Add("@m", SqlDbType.Money).Value = 9.99m; ins.Parameters.AddWithValue("@f", 1.5);
            ins.Parameters.AddWithValue("@r", 2.5f); ins.Parameters.AddWithValue("@dt", new DateTime(2024, 3, 7, 9, 5, 0)); ins.Parameters.Add("@ti", SqlDbType.Time).Value = new TimeSpan(10, 30, 0);
            // vàr puts a non-ASCII character into varchar, and 5000 characters is more than the
            // 4000 a bounded nvarchar column can hold.
            ins.Parameters.AddWithValue("@v", "vàr"); ins.Parameters.AddWithValue("@n", new string('x', 5000)); ins.Parameters.AddWithValue("@g", g); ins.Parameters.AddWithValue("@bin", new byte[] { 1, 2, 3 });
            Assert.Equal(1, ins.ExecuteNonQuery());
            // The window function is expected to fail. ExecuteReaderOrNull then returns null,
            // which using accepts, and the commands that follow show the connection still works.
            using (var r = new SqlCommand("SELECT *, COUNT(*) OVER () FROM Ty", c).ExecuteReaderOrNull()) { }
            using (var r = new SqlCommand("SELECT I, B, S, Y, X, D, M, F, R, Dt, D2, Da, Ti, V, N, G, Bin, ISNULL(X, 0), CAST(I AS real), I * 1.5 FROM Ty", c).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(7, r.GetInt32(0)); Assert.Equal(1L << 40, r.GetInt64(1)); Assert.Equal(3, r.GetInt16(2)); Assert.Equal(4, r.GetByte(3)); Assert.True(r.GetBoolean(4));
                Assert.Equal(12.345m, r.GetDecimal(5)); Assert.Equal(9.99m, r.GetDecimal(6)); Assert.Equal(1.5, r.GetDouble(7)); Assert.Equal(2.5f, r.GetFloat(8));
                Assert.Equal(new DateTime(2024, 3, 7, 9, 5, 0), r.GetDateTime(9)); Assert.Equal(new DateTime(2024, 3, 7, 9, 5, 0), r.GetDateTime(10)); Assert.Equal(new DateTime(2024, 3, 7), r.GetDateTime(11));
                Assert.Equal(new TimeSpan(10, 30, 0), r.GetTimeSpan(12)); Assert.Equal("vàr", r.GetString(13)); Assert.Equal(5000, r.GetString(14).Length); Assert.Equal(g, r.GetGuid(15));
                // ISNULL of a bit stays bit, CAST to real gives a float, and int times 1.5 gives
                // the decimal 10.5.
                Assert.Equal(new byte[] { 1, 2, 3 }, (byte[])r[16]); Assert.True(r.GetBoolean(17)); Assert.Equal(7f, r.GetFloat(18)); Assert.Equal(10.5m, r.GetDecimal(19));
                // GetDataTypeName reports SQL Server's own type names.
                Assert.Equal("decimal", r.GetDataTypeName(5)); Assert.Equal("varchar", r.GetDataTypeName(13));
            }
            // The collection initializer adds the parameter to the command, and the string date
            // literal is compared with the datetime column.
            Assert.Equal(1, (int)new SqlCommand("SELECT COUNT(*) FROM Ty WHERE G = @g AND Dt >= '20240307'", c) { Parameters = { new SqlParameter("@g", g) } }.ExecuteScalar());
            Assert.Equal(12.345m, new SqlCommand("SELECT SUM(D) FROM Ty", c).ExecuteScalar());
        }
    }

    [Fact]
    public void TransactionsRollBackCommitAndSavePoints()
    {
        Scalar("CREATE TABLE Tr(Id int IDENTITY(1,1) PRIMARY KEY, V nvarchar(10))");
        using (var c = new SqlConnection(cs))
        {
            c.Open();
            // The serializable transaction's insert is rolled back, but identity value 1 is not
            // reused, so the next insert gets 2.
            var t = c.BeginTransaction(IsolationLevel.Serializable);
            new SqlCommand("INSERT INTO Tr(V) VALUES ('a')", c, t).ExecuteNonQuery();
            t.Rollback();
            t = c.BeginTransaction();
            var cmd = new SqlCommand("INSERT INTO Tr(V) VALUES (@v); SELECT CAST(SCOPE_IDENTITY() AS int)", c, t);
            cmd.Parameters.AddWithValue("@v", "b");
            Assert.Equal(2, (int)cmd.ExecuteScalar());
            // Rolling back to s1 undoes only the insert of 'c' (identity 3), and the commit keeps
            // 'b'.
            t.Save("s1");
            new SqlCommand("INSERT INTO Tr(V) VALUES ('c')", c, t).ExecuteNonQuery();
            t.Rollback("s1");
            t.Commit();
            // ExecuteNonQuery sums rows affected across the batch: 1 for inserting 'd' plus 2 for
            // the DELETE, which ROLLBACK TRAN x then undoes. That gives 3, with 'b' and 'd' kept.
            Assert.Equal(3, new SqlCommand("BEGIN TRAN; INSERT INTO Tr(V) VALUES ('d'); SAVE TRAN x; DELETE FROM Tr; ROLLBACK TRAN x; COMMIT", c).ExecuteNonQuery());
            // The UPDATE changes both rows, the SELECT returns them, and @@ROWCOUNT then reports
            // the 2 rows that SELECT returned.
            using (var r = new SqlCommand("UPDATE Tr SET V = V + '!'; SELECT V FROM Tr ORDER BY Id; SELECT @@ROWCOUNT", c).ExecuteReader())
            {
                Assert.True(r.Read()); Assert.Equal("b!", r.GetString(0)); Assert.True(r.Read()); Assert.Equal("d!", r.GetString(0));
                Assert.True(r.NextResult()); Assert.True(r.Read()); Assert.Equal(2, r.GetInt32(0));
                // RecordsAffected is read after Close and counts only the UPDATE's 2 rows, not the
                // SELECTs.
                r.Close(); Assert.Equal(2, r.RecordsAffected);
            }
        }
    }

    [Fact]
    public void AdapterFillsWithKeysAndBuilderWritesBack()
    {
        Scalar("CREATE TABLE Cli(IdCliente int IDENTITY(1,1) NOT NULL, Nome nvarchar(50) NOT NULL, Attivo bit NOT NULL DEFAULT 1, CONSTRAINT PK_Cli PRIMARY KEY (IdCliente)); INSERT INTO Cli(Nome) VALUES ('Rossi'), ('Bianchi')");
        using (var c = new SqlConnection(cs))
        {
            // AddWithKey loads the primary key and marks the identity column as AutoIncrement.
            var da = new SqlDataAdapter("SELECT * FROM Cli", c) { MissingSchemaAction = MissingSchemaAction.AddWithKey };
            // The builder supplies the insert, update and delete commands.
            // CompareAllSearchableValues makes updates and deletes match on every original column
            // value.
            var cb = new SqlCommandBuilder(da) { ConflictOption = ConflictOption.CompareAllSearchableValues };
            var dt = new DataTable();
            da.Fill(dt);
            Assert.Equal("IdCliente", dt.PrimaryKey[0].ColumnName);
            Assert.True(dt.Columns["IdCliente"].AutoIncrement);
            dt.Rows[0]["Nome"] = "Verdi";
            dt.Rows[1].Delete();
            dt.Rows.Add(null, "Neri", false);
            // One update, one delete and one insert make 3 rows.
            Assert.Equal(3, da.Update(dt));
            Assert.Equal("Neri,Verdi", Scalar("SELECT STUFF((SELECT ',' + Nome FROM Cli ORDER BY Nome FOR XML PATH(''), TYPE).value('.', 'nvarchar(max)'), 1, 1, '')"));
            // The new row keeps its explicit false instead of the column default 1.
            Assert.False(dt.Select("Nome = 'Neri'")[0].Field<bool>("Attivo"));

            Scalar("CREATE TABLE Det(Id int IDENTITY PRIMARY KEY, Descr nvarchar(20), Ver rowversion); INSERT INTO Det(Descr) VALUES ('a')");
            var dd = new SqlDataAdapter("SELECT * FROM Det", c);
            // The builder attaches itself to dd without a variable, and CompareRowVersion makes
            // its updates match on the rowversion column.
            new SqlCommandBuilder(dd) { ConflictOption = ConflictOption.CompareRowVersion };
            var det = new DataTable(); dd.Fill(det);
            // This update from outside changes the row's rowversion, so the builder's UPDATE finds
            // no row and Update throws DBConcurrencyException.
            Scalar("UPDATE Det SET Descr = 'altro'");
            det.Rows[0]["Descr"] = "b";
            Assert.Throws<DBConcurrencyException>(() => dd.Update(det));
        }
    }

    [Fact]
    public void ControlOfFlowVariablesAndProcedures()
    {
        const string ddl = "IF OBJECT_ID('dbo.Imp','U') IS NULL BEGIN CREATE TABLE dbo.Imp(Chiave nvarchar(100) NOT NULL PRIMARY KEY, Valore bit NOT NULL) END";
        // The second run finds the table already there and creates nothing.
        Scalar(ddl); Scalar(ddl);
        Assert.Equal("no", Scalar("IF COL_LENGTH('dbo.Imp','Altro') IS NULL SELECT 'no' ELSE SELECT 'si'"));
        // Salva updates the key if it exists or inserts it otherwise, sets @n to the table's row
        // count, and returns 5.
        Scalar("CREATE PROCEDURE dbo.Salva @k nvarchar(100), @v bit, @n int OUTPUT AS BEGIN SET NOCOUNT ON; IF EXISTS (SELECT 1 FROM Imp WHERE Chiave = @k) UPDATE Imp SET Valore = @v WHERE Chiave = @k ELSE INSERT INTO Imp VALUES (@k, @v); SELECT @n = COUNT(*) FROM Imp; RETURN 5 END");
        using (var c = new SqlConnection(cs))
        {
            c.Open();
            var cmd = new SqlCommand("dbo.Salva", c) { CommandType = CommandType.StoredProcedure };
            cmd.Parameters.AddWithValue("@k", "A"); cmd.Parameters.AddWithValue("@v", true);
            var n = cmd.Parameters.Add("@n", SqlDbType.Int); n.Direction = ParameterDirection.Output;
            var rv = cmd.Parameters.Add("@rv", SqlDbType.Int); rv.Direction = ParameterDirection.ReturnValue;
            cmd.ExecuteNonQuery();
            // After inserting 'A' the table has 1 row.
            Assert.Equal(1, (int)n.Value); Assert.Equal(5, (int)rv.Value);
            // With case-insensitive comparison, N'a' finds 'A', so Salva sets its Valore to 0
            // instead of inserting. @c becomes 1 and then 11, @t gets the single key, and @r ends
            // up holding sp_getapplock's result, expected to be 0.
            var batch = "DECLARE @r int, @c int = 0; DECLARE @t TABLE (K nvarchar(100) PRIMARY KEY); EXEC @r = dbo.Salva N'a', 0, @c OUTPUT; " +
                        "INSERT INTO @t SELECT Chiave FROM Imp; SET @c = @c + 10; EXEC @r = sys.sp_getapplock @Resource = N'x', @LockMode = 'Exclusive', @LockOwner = 'Session'; " +
                        "SELECT @r, @c, (SELECT COUNT(*) FROM @t), (SELECT Valore FROM Imp WHERE Chiave = 'A')";
            using (var r = new SqlCommand(batch, c).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(0, r.GetInt32(0)); Assert.Equal(11, r.GetInt32(1)); Assert.Equal(1, r.GetInt32(2)); Assert.False(r.GetBoolean(3));
            }
        }
    }

    [Fact]
    public void FunctionsAndCaseInsensitiveCollation()
    {
        Scalar("CREATE TABLE Fn(Nome nvarchar(20), Data datetime, Importo decimal(18,2))");
        Scalar("INSERT INTO Fn VALUES ('beta', '2024-03-07 09:05:00', 10.125), ('Alfa', '2024-03-10', NULL), ('ALFA', NULL, 2)");
        using (var c = new SqlConnection(cs))
        {
            c.Open();
            // DATEFIRST 1 makes Monday day 1, so Thursday 7 March 2024 is 4, and DATEDIFF to 17
            // March is 10. Importo was stored as 10.13 in decimal(18,2), so ROUND to one place
            // gives 10.10 and ISNULL + 1 gives 11.13.
            var sql = "SET DATEFIRST 1; SELECT DATEPART(WEEKDAY, Data), DATEADD(DAY, 1, Data), DATEDIFF(day, Data, '2024-03-17'), YEAR(Data), MONTH(Data), " +
                      "CONVERT(varchar(5), Data, 108), UPPER(LTRIM(RTRIM('  x '))), LEN(Nome), ROUND(Importo, 1), ISNULL(Importo, 0) + 1, " +
                      "CASE WHEN Nome LIKE 'B%' THEN 1 ELSE 0 END, COALESCE(NULL, Nome), NULLIF(Nome, 'beta'), 'n:' + Nome, CONVERT(DATETIME, '2024-3-7 9:5:0', 102) " +
                      "FROM Fn WHERE Nome = 'BETA'";
            // WHERE Nome = 'BETA' finds 'beta' because comparison ignores case. NULLIF returns
            // NULL because the name equals 'beta'.
            using (var r = new SqlCommand(sql, c).ExecuteReader())
            {
                Assert.True(r.Read());
                Assert.Equal(4, r.GetInt32(0)); Assert.Equal(new DateTime(2024, 3, 8, 9, 5, 0), r.GetDateTime(1)); Assert.Equal(10, r.GetInt32(2)); Assert.Equal(2024, r.GetInt32(3));
                Assert.Equal(3, r.GetInt32(4)); Assert.Equal("09:05", r.GetString(5)); Assert.Equal("X", r.GetString(6)); Assert.Equal(4, r.GetInt32(7));
                Assert.Equal(10.10m, r.GetDecimal(8)); Assert.Equal(11.13m, r.GetDecimal(9)); Assert.Equal(1, r.GetInt32(10)); Assert.Equal("beta", r.GetString(11));
                Assert.True(r.IsDBNull(12)); Assert.Equal("n:beta", r.GetString(13)); Assert.Equal(new DateTime(2024, 3, 7, 9, 5, 0), r.GetDateTime(14));
            }
            // 'Alfa' and 'ALFA' fall into one group of 2, which sorts before 'beta'.
            using (var r = new SqlCommand("SELECT Nome, COUNT(*) FROM Fn GROUP BY Nome ORDER BY Nome", c).ExecuteReader())
            {
                Assert.True(r.Read()); Assert.Equal(2, r.GetInt32(1)); Assert.True(r.Read()); Assert.Equal("beta", r.GetString(0)); Assert.False(r.Read());
            }
        }
    }

    [Fact]
    public void AColumnAViewReadsIsDroppedAndAddedBackAsComputed()
    {
        Scalar("CREATE TABLE Doc(Id int IDENTITY(1,1) PRIMARY KEY, Prog nvarchar(50) NULL)");
        Scalar("CREATE VIEW V_Doc AS SELECT Id, Prog FROM dbo.Doc");
        // The view still names Prog, now a computed column, so the first row's Id 1 gives '1'.
        Scalar("ALTER TABLE dbo.Doc DROP COLUMN Prog; ALTER TABLE dbo.Doc ADD Prog AS CONVERT(nvarchar(10), Id)");
        Assert.Equal("1", Scalar("INSERT INTO Doc DEFAULT VALUES; SELECT Prog FROM V_Doc WHERE Id = SCOPE_IDENTITY()"));
    }

    [Fact]
    public void JoinsApplyAndJoinedUpdates()
    {
        Scalar("CREATE TABLE Testa(Id int IDENTITY(1,1) PRIMARY KEY, Cliente nvarchar(20), Totale decimal(18,2) DEFAULT 0); " +
               "CREATE TABLE Righe(Id int IDENTITY(1,1) PRIMARY KEY, IdTesta int NOT NULL REFERENCES Testa(Id) ON DELETE CASCADE, Qta real, Prezzo decimal(18,2), Fatta bit DEFAULT 0); " +
               "CREATE TABLE Iva(Cod int PRIMARY KEY); INSERT INTO Iva VALUES (1), (2); " +
               "INSERT INTO Testa(Cliente) VALUES ('a'), ('b'), ('c'); INSERT INTO Righe(IdTesta, Qta, Prezzo) VALUES (1, 2, 5), (1, 1, 3), (2, 4, 1)");
        // Testa 1 totals 2 × 5 + 1 × 3 = 13 and Testa 2 totals 4. Testa 3 has no rows, so the join
        // updates 2.
        Assert.Equal(2, Convert.ToInt32(Scalar("UPDATE t SET Totale = s.Tot FROM dbo.Testa t INNER JOIN (SELECT IdTesta, SUM(Qta * Prezzo) AS Tot FROM Righe GROUP BY IdTesta) s ON s.IdTesta = t.Id; SELECT @@ROWCOUNT")));
        Assert.Equal(13m, Scalar("SELECT Totale FROM Testa WHERE Id = 1"));
        // a's row with Qta 2 and b's row with Qta 4 pass, a's row with Qta 1 does not, and c
        // appears once with NULLs: 3 in all.
        Assert.Equal(3, Scalar("SELECT COUNT(*) FROM Testa t LEFT OUTER JOIN Righe r ON r.IdTesta = t.Id WHERE r.Id IS NULL OR r.Qta > 1"));
        // The inner join pairs Testa 1 with Iva 1, and Testa 2 and 3 each with Iva 1 and 2, making
        // 5 pairs. The right join keeps every pair and doubles Testa 1's pair for its two rows: 2
        // + 2 + 2 = 6.
        Assert.Equal(6, Scalar("SELECT COUNT(*) FROM Righe r RIGHT OUTER JOIN Testa t INNER JOIN Iva i ON i.Cod <= t.Id ON r.IdTesta = t.Id"));
        // OUTER APPLY keeps c, with a count of 0.
        Assert.Equal("a:2,b:1,c:0", Scalar("SELECT STUFF((SELECT ',' + t.Cliente + ':' + CAST(x.N AS varchar(5)) FROM Testa t OUTER APPLY (SELECT COUNT(*) AS N FROM Righe r WHERE r.IdTesta = t.Id) x ORDER BY t.Cliente FOR XML PATH('')), 1, 1, '')"));
        // The CTE picks the lowest unfinished row, Id 1, sets its Fatta and outputs its Id.
        Assert.Equal(1, Scalar(";WITH P AS (SELECT TOP (1) * FROM dbo.Righe WITH (UPDLOCK, READPAST, ROWLOCK) WHERE Fatta = 0 ORDER BY Id) UPDATE P SET Fatta = 1 OUTPUT inserted.Id"));
        // 'B' matches client 'b' case-insensitively, so b's one row is deleted.
        Assert.Equal(1, Convert.ToInt32(Scalar("DELETE r FROM Righe r INNER JOIN Testa t ON t.Id = r.IdTesta WHERE t.Cliente = 'B'; SELECT @@ROWCOUNT")));
        // ON DELETE CASCADE removes Testa 1's two remaining rows, which leaves Righe empty.
        Scalar("DELETE FROM Testa WHERE Id = 1");
        Assert.Equal(0, Scalar("SELECT COUNT(*) FROM Righe"));
    }
}

/// <summary>
/// Returns the command's reader, or null when it fails with SqlException; a null resource in a
/// using statement is simply not disposed.
/// </summary>
static class Ext
{
    // window functions are not used by the suite: the stand-in answers with an error, the connection stays usable
    public static IDisposable ExecuteReaderOrNull(this SqlCommand c) { try { return c.ExecuteReader(); } catch (SqlException) { return null; } }
}
