/*
 * Splits T-SQL scripts into batches at GO separator lines and executes them against SQL Server.
 * DividiBatch does the splitting and is shared with DatabaseUpdater, which wraps the batches in
 * its own transaction. ExecuteSqlScript runs a file's batches in order on one connection without a
 * transaction, so batches that ran before a failure stay applied.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Text.RegularExpressions;

namespace Updater
{
    public static class ScriptRunner
    {
        public static void ExecuteSqlScript(string connectionString, string filePath)
        {
            // Leggi tutto il contenuto dello script
            string script = File.ReadAllText(filePath);

            string[] batches = DividiBatch(script);

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                // Every piece is counted, empty ones included, so the reported number matches the
                // piece's position in the split. For example, a script that begins with GO reports
                // its first statement as batch 2.
                int batchNumber = 0;
                foreach (var batch in batches)
                {
                    batchNumber++;

                    string cmdText = batch.Trim();
                    if (string.IsNullOrWhiteSpace(cmdText))
                        continue;

                    // The failing batch's number and text are wrapped into a new exception, with
                    // the original kept as the inner exception, and it propagates to the caller.
                    try
                    {
                        using (SqlCommand cmd = new SqlCommand(cmdText, conn))
                        {
                            cmd.CommandTimeout = 0; // no timeout
                            cmd.ExecuteNonQuery();
                        }
                    }
                    catch (Exception exBatch)
                    {
                        // 👇 Qui individui ESATTAMENTE il comando che dà problemi
                        throw new Exception(
                            $"Errore nel batch SQL n. {batchNumber}:" +
                            $"{Environment.NewLine}{cmdText}{Environment.NewLine}{Environment.NewLine}" +
                            $"Dettaglio: {exBatch.Message}",
                            exBatch
                        );
                    }
                }
            }
        }

        // Dividi i batch usando "GO" come separatore (case-insensitive)
        internal static string[] DividiBatch(string script)
        {
            // With Multiline, ^ and $ match at line boundaries, so only a line holding GO alone,
            // optionally followed by a -- comment, splits the script. For example, "CREATE TABLE T
            // (A INT)\nGO -- next\nINSERT INTO T VALUES (1)" yields two pieces. GO inside a line,
            // or followed by anything else, stays in the batch. Pieces keep their surrounding line
            // breaks and can be empty, so callers trim or skip blank ones.
            return Regex.Split(
                script,
                @"^\s*GO\s*(?:$|\-\-.*$)",
                RegexOptions.Multiline | RegexOptions.IgnoreCase
            );
        }

        /// <summary>
        /// Same flow and split pattern as ExecuteSqlScript, but batches run untrimmed and errors
        /// propagate without being wrapped.
        /// </summary>
        public static void ExecuteSqlScript_OLD(string connectionString, string filePath)
        {
            string script = File.ReadAllText(filePath);

            string[] batches = Regex.Split(
                script,
                @"^\s*GO\s*(?:$|\-\-.*$)",
                RegexOptions.Multiline | RegexOptions.IgnoreCase
            );

            using (SqlConnection conn = new SqlConnection(connectionString))
            {
                conn.Open();

                foreach (var batch in batches)
                {
                    if (string.IsNullOrWhiteSpace(batch))
                        continue;

                    using (SqlCommand cmd = new SqlCommand(batch, conn))
                    {
                        cmd.CommandTimeout = 0;
                        cmd.ExecuteNonQuery();
                    }
                }
            }
        }
    }
}
