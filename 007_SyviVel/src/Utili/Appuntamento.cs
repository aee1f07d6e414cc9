/*
 * Holds the appointment data shape and a static repository that reads, inserts and deletes rows of
 * the Appuntamenti table through parameterized SQL. The connection string is read once from the
 * application configuration. Each repository method opens its own SqlConnection, runs a single
 * command and disposes everything through using blocks, so calls share no connection state.
 * Appuntamento objects built from rows are what the planner forms list and edit, and what they
 * pass back here.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Configuration;

namespace SyviVel.Utili
{
    // --- Classe Cliente ---
    public class Cliente
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    // --- Classe Appuntamento ---
    public class Appuntamento
    {
        public int Id { get; set; }
        /// <summary>
        /// Neither GetByDate nor Aggiungi touches this column, so objects loaded here keep the
        /// default 0.
        /// </summary>
        public int IdCliente { get; set; }
        public DateTime DataOra { get; set; }
        public string Titolo { get; set; }
        public string Descrizione { get; set; }
        public string DescrEseguito { get; set; }
        /// <summary>
        /// The ListBox in frmPlanning shows its items through this. The date is left out because
        /// that list holds one day only, e.g. "09:30 - Visita (controllo)".
        /// </summary>
        public override string ToString()
        {
            // Come visualizzare l'appuntamento nella lista

            return $"{DataOra:HH:mm} - {Titolo} ({Descrizione})";
        }
    }
    // --- Repository di accesso al database ---
    public static class AppuntamentoRepository
    {
        // Stringa di connessione presa dal Settings.settings
        private static readonly string connStr =
            ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"].ConnectionString;

        // 🔹 Recupera appuntamenti per una data
        public static List<Appuntamento> GetByDate(DateTime date)
        {
            var lista = new List<Appuntamento>();

            using (var conn = new SqlConnection(connStr))
            {
                conn.Open();

                // Matches on the day only: CAST drops the stored time and date.Date drops the
                // argument's, so passing 14 March 17:45 returns every row of 14 March. With no
                // ORDER BY, rows come back in whatever order the server returns them.
                string sql = "SELECT * FROM Appuntamenti WHERE CAST(DataOra AS DATE) = @Data";
                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@Data", date.Date);

                    using (var rdr = cmd.ExecuteReader())
                    {
                        while (rdr.Read())
                        {
                            lista.Add(new Appuntamento
                            {
                                Id = (int)rdr["Id"],
                                
                                DataOra = (DateTime)rdr["DataOra"],
                                Titolo = rdr["Titolo"].ToString(),
                                Descrizione = rdr["Descrizione"].ToString(),
                                DescrEseguito = rdr["DescrEseguito"].ToString()
                            });
                        }
                    }
                }
            }

            return lista;
        }

        // 🔹 Aggiungi un appuntamento
        public static void Aggiungi(Appuntamento a)
        {
            // Id is not in the column list, so the new row's key is left to the table. Each string
            // property must be non-null: AddWithValue with a C# null supplies no value and
            // ExecuteNonQuery fails, while an empty string is stored as is.
            using (var conn = new SqlConnection(connStr))
            {
                conn.Open();

                string sql = @"INSERT INTO Appuntamenti (DataOra, Titolo, Descrizione,DescrEseguito)
                               VALUES (@DataOra, @Titolo, @Descrizione,@DescrEseguito)";
                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@DataOra", a.DataOra);
                    cmd.Parameters.AddWithValue("@Titolo", a.Titolo);
                    cmd.Parameters.AddWithValue("@Descrizione", a.Descrizione);
                    cmd.Parameters.AddWithValue("@DescrEseguito", a.DescrEseguito);

                    cmd.ExecuteNonQuery();
                }
            }
        }

        
        /// <summary>
        /// An Id with no matching row deletes nothing and raises no error.
        /// </summary>
        public static void Elimina(int id)
        {
            using (var conn = new SqlConnection(connStr))
            {
                conn.Open();

                string sql = "DELETE FROM Appuntamenti WHERE Id = @Id";
                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@Id", id);
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
