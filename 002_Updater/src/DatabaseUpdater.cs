/*
 * Applies pending SQL migration scripts from a folder to a SQL Server database, recording each
 * applied file name in a DBVersion table so that a script runs only once. All the work shares one
 * open connection. The tracking table is created if it is absent, and the names already applied
 * are loaded into a set. Each unapplied .sql file is then split by ScriptRunner.DividiBatch and
 * run in its own transaction together with its DBVersion row. The user sees the outcome, success
 * or the first error, in a message box; nothing is thrown to the caller.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace Updater
{
    public static class DatabaseUpdater
    {
        public static void AggiornaDatabase(string connectionString, string scriptsFolder)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    // Crea tabella di controllo se non esiste
                    string checkTableSql = @"IF NOT EXISTS (SELECT * FROM sysobjects WHERE name='DBVersion' AND xtype='U') CREATE TABLE DBVersion (Id INT IDENTITY(1,1) PRIMARY KEY, ScriptName NVARCHAR(255), DataEsecuzione DATETIME DEFAULT GETDATE())";
                    new SqlCommand(checkTableSql, conn).ExecuteNonQuery();

                    // Ottieni script già eseguiti
                    var eseguiti = new System.Collections.Generic.HashSet<string>();
                    using (SqlCommand cmd = new SqlCommand("SELECT ScriptName FROM DBVersion", conn))
                    using (SqlDataReader reader = cmd.ExecuteReader())
                        while (reader.Read()) eseguiti.Add(reader.GetString(0));

                    // Esegui script non ancora applicati in ordine alfabetico
                    var files = Directory.GetFiles(scriptsFolder, "*.sql").OrderBy(f => f);
                    foreach (var file in files)
                    {
                        string nomeFile = Path.GetFileName(file);
                        // Matching uses the file name only, so a renamed file counts as new and
                        // runs again.
                        if (eseguiti.Contains(nomeFile)) continue;

                        string script = File.ReadAllText(file);
                        // A script's batches and its DBVersion insert commit together. If a batch
                        // throws, the transaction is disposed without a commit and rolled back,
                        // and the loop stops. Later files stay pending, while files already
                        // committed remain applied.
                        using (SqlTransaction tx = conn.BeginTransaction())
                        {
                            foreach (string batch in ScriptRunner.DividiBatch(script))
                                if (batch.Trim().Length > 0)
                                    using (SqlCommand cmd = new SqlCommand(batch, conn, tx))
                                        cmd.ExecuteNonQuery();

                            using (SqlCommand cmdInsert = new SqlCommand("INSERT INTO DBVersion (ScriptName) VALUES (@n)", conn, tx))
                            {
                                cmdInsert.Parameters.AddWithValue("@n", nomeFile);
                                cmdInsert.ExecuteNonQuery();
                            }
                            tx.Commit();
                        }
                    }

                    MessageBox.Show("Aggiornamento database completato con successo.", "Updater", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore durante l'aggiornamento del database:\n" + ex.Message, "Updater", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
