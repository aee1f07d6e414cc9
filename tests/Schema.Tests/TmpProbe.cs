using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;
public class TmpProbe : IClassFixture<SchemaDb>
{
    readonly SchemaDb db; public TmpProbe(SchemaDb d) { db = d; }
    [Fact] public void Probe()
    {
        var report = new System.Text.StringBuilder();
        int doc = db.Id("INSERT INTO dbo.Tab_testa (Nfattura, TipoDoc, ImpRata, IdTab_Cliente) VALUES (1, 'F', 12.20, @p0)", db.Id("INSERT INTO dbo.Tab_Clienti (Ragione) VALUES ('X')"));
        int art = db.Id("INSERT INTO dbo.Tab_Articoli (DescrArt, ArtIva) VALUES ('A', '22')");
        db.Scalar("INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, CodArticolo, Descrizione, Quantita, Unitario, Importo, Iva) VALUES (@p0, @p1, 'A', 1, 10, 10, '22')", doc, art);
        db.Scalar("INSERT INTO dbo.Rate (IdTabTesta, ImportoRata, ImportoPagato) VALUES (@p0, 12.20, 2)", doc);
        db.Scalar("INSERT INTO dbo.PNota (DescrPN, EC) VALUES ('x', 5)");
        foreach (var rec in File.ReadAllText("/tmp/sx/sqls.txt").Split(new[] { "\n<<<SEP>>>\n" }, StringSplitOptions.None))
        {
            int nl = rec.IndexOf('\n'); string where = rec.Substring(0, nl), sql = rec.Substring(nl + 1);
            using (var c = new SqlConnection(db.ConnectionString))
            {
                c.Open();
                var t = c.BeginTransaction();
                var cmd = new SqlCommand(sql, c, t);
                foreach (var p in Regex.Matches(sql, @"@\w+").Cast<Match>().Select(m => m.Value).Distinct(StringComparer.OrdinalIgnoreCase))
                    if (!Regex.IsMatch(sql, "DECLARE\\s+" + p + "\\b", RegexOptions.IgnoreCase) && !p.StartsWith("@@")) cmd.Parameters.AddWithValue(p, DBNull.Value);
                try { using (var r = cmd.ExecuteReader()) { do { while (r.Read()) { } if (where.StartsWith("view")) report.AppendLine(where + " OK " + r.FieldCount + " dup:" + string.Join(",", Enumerable.Range(0, r.FieldCount).Select(i => r.GetName(i).ToLowerInvariant()).GroupBy(n => n).Where(g => g.Count() > 1).Select(g => g.Key))); } while (r.NextResult()); } }
                catch (Exception ex) { report.AppendLine(where + " | " + ex.Message.Replace("\n", " ")); }
                try { t.Rollback(); } catch { }
            }
        }
        File.WriteAllText("/tmp/sx/probe.txt", report.ToString());
    }
}
