/*
 * Reads one customer by IdCliente with a parameterized query on its own short-lived connection and
 * copies the first row into read-only properties. When no row is found, the strings stay "", the
 * flags stay false and the two ids stay 0.
 */
using System;
using System.Data.SqlClient;

namespace SyviVel.Classi
{
    /// <summary>
    /// The data of one customer of Tab_Clienti that a document takes over: address, tax codes,
    /// contacts, the PA flag, the warnings and the default agent and payment type. A missing
    /// customer leaves every field empty.
    /// </summary>
    class clsClienti
    {
        /// <summary>
        /// The strings start as "" so callers can compare or join them without null checks even
        /// when the customer is missing.
        /// </summary>
        public string Ragione { get; private set; } = "";
        public string Indirizzo { get; private set; } = "";
        public string Cap { get; private set; } = "";
        public string Localita { get; private set; } = "";
        public string Provincia { get; private set; } = "";
        public string PIva { get; private set; } = "";
        public string CodFiscale { get; private set; } = "";
        public string Destina { get; private set; } = "";
        public string Mail { get; private set; } = "";
        public string Tel { get; private set; } = "";
        public bool PA { get; private set; }
        public bool Problemi { get; private set; }
        public bool Blocco { get; private set; }
        public int IdAgente { get; private set; }
        public int TabTipoPag { get; private set; }

        public clsClienti(int idCliente)
        {
            using (SqlConnection cn = new SqlConnection(Utility.ConString))
            using (SqlCommand cmd = new SqlCommand("SELECT Ragione, Indirizzo, Cap, Localita, Provincia, PIva, CodFiscale, Destina, Mail, Tel, PA, Problemi, Blocco, idAgente, TabTipoPag FROM Tab_Clienti WHERE IdCliente = @IdCliente", cn))
            {
                cmd.Parameters.AddWithValue("@IdCliente", idCliente);
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read()) return;
                    // Convert.ToString turns a NULL column (DBNull) into "", so the string
                    // properties are never null, whether or not the row exists.
                    Ragione = Convert.ToString(dr["Ragione"]);
                    Indirizzo = Convert.ToString(dr["Indirizzo"]);
                    Cap = Convert.ToString(dr["Cap"]);
                    Localita = Convert.ToString(dr["Localita"]);
                    Provincia = Convert.ToString(dr["Provincia"]);
                    PIva = Convert.ToString(dr["PIva"]);
                    CodFiscale = Convert.ToString(dr["CodFiscale"]);
                    Destina = Convert.ToString(dr["Destina"]);
                    Mail = Convert.ToString(dr["Mail"]);
                    Tel = Convert.ToString(dr["Tel"]);
                    // Unlike the two ids below, the three flags get no NULL check, so a NULL in
                    // PA, Problemi or Blocco makes the constructor throw InvalidCastException.
                    PA = Convert.ToBoolean(dr["PA"]);
                    Problemi = Convert.ToBoolean(dr["Problemi"]);
                    Blocco = Convert.ToBoolean(dr["Blocco"]);
                    // A NULL agent or payment type becomes 0, the same value a missing customer
                    // leaves. These two fields alone cannot tell the two cases apart.
                    IdAgente = dr["idAgente"] == DBNull.Value ? 0 : Convert.ToInt32(dr["idAgente"]);
                    TabTipoPag = dr["TabTipoPag"] == DBNull.Value ? 0 : Convert.ToInt32(dr["TabTipoPag"]);
                }
            }
        }
    }
}
