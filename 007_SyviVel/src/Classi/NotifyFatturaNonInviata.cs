/*
 * Lists invoices of type F for the current year whose EsitoSdi is NS, whose XMLInviato is 0 or
 * NULL, and whose date is at least ten days before today, ordered by date and then number.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace SyviVel.Classi
{
    public class NotifyFatturaNonInviata
    {
        public List<FatturaNonInviata> GetFattureNonInviateSDI(string connectionString)
        {
            List<FatturaNonInviata> lista = new List<FatturaNonInviata>();

            int annoCorrente = DateTime.Now.Year;
            DateTime dataLimite = DateTime.Today.AddDays(-10);

            // The ten-day cutoff comes from the database server's date through GETDATE, while the
            // year parameter comes from this machine's clock.
            string query = @"
                SELECT NFattura, DataFattura
                FROM Tab_Testa
                  WHERE DataFattura <= DATEADD(DAY, -10, CAST(GETDATE() AS date))
                  AND (XMLInviato = 0 OR XMLInviato Is Null)
                    AND(EsitoSdi='NS')
                  AND TipoDoc = 'F'
                  AND Anno = @Anno
                ORDER BY DataFattura, NFattura";

            // Each call opens and closes its own connection from the given string.
            using (SqlConnection conn = new SqlConnection(connectionString))
            using (SqlCommand cmd = new SqlCommand(query, conn))
            {

                cmd.Parameters.AddWithValue("@Anno", annoCorrente);

                conn.Open();

                using (SqlDataReader reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        FatturaNonInviata record = new FatturaNonInviata
                        {
                            NFattura = Convert.ToInt32(reader["NFattura"]),
                            DataFattura = Convert.ToDateTime(reader["DataFattura"])
                        };

                        lista.Add(record);
                    }
                }
            }

            return lista;
        }
    }
}
