/*
 * Reads every row of table Azienda into AziendaModel objects over a connection the caller
 * supplies. NULL text columns become empty strings and a NULL SocietaADE becomes false. The PIN
 * and both passwords are stored encrypted and pass through SicurezzaPaasword.Decrypt, so a value
 * that cannot be decrypted also arrives as an empty string.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel.Classi
{
    public class AziendaModel
    {
        public string CodFiscale { get; set; }
        public string PinAgenzia { get; set; }
        public string PwdAgenzia { get; set; }
        public string PwdInizialeAgenzia { get; set; }
        public string PIva { get; set; }
        public bool SocietaADE { get; set; }
    }



    public class AziendaRepository
    {
        private readonly SqlConnection _conn;

        /// <summary>
        /// The connection is borrowed, not opened or closed here; it must already be open when
        /// LeggiAziende runs, since SqlCommand.ExecuteReader throws on a closed connection.
        /// </summary>
        public AziendaRepository(SqlConnection conn)
        {
            if (conn == null) throw new ArgumentNullException(nameof(conn));
            _conn = conn;
        }

        public List<AziendaModel> LeggiAziende()
        {
            var lista = new List<AziendaModel>();

            string sql = "SELECT CodFiscale, PinAgenzia, PwdAgenzia, PwdInizialeAgenzia,Piva,SocietaADE FROM Azienda";
            using (var cmd = new SqlCommand(sql, _conn))
            using (var rd = cmd.ExecuteReader())
            {
                while (rd.Read())
                {
                    // Each column name used in the indexer must appear in the SELECT list, Piva
                    // included, or the reader throws IndexOutOfRangeException.
                    var row = new AziendaModel
                    {
                        CodFiscale = rd["CodFiscale"] != DBNull.Value ? rd["CodFiscale"].ToString() : "",
                        PIva = rd["Piva"] != DBNull.Value ? rd["Piva"].ToString() : "",
                        PinAgenzia = rd["PinAgenzia"] != DBNull.Value ? SicurezzaPaasword.Decrypt(rd["PinAgenzia"].ToString()) : "",
                        PwdAgenzia = rd["PwdAgenzia"] != DBNull.Value ? SicurezzaPaasword.Decrypt(rd["PwdAgenzia"].ToString()) : "",
                        PwdInizialeAgenzia = rd["PwdInizialeAgenzia"] != DBNull.Value ? SicurezzaPaasword.Decrypt(rd["PwdInizialeAgenzia"].ToString()) : "",
                        SocietaADE = rd["SocietaADE"] != DBNull.Value && Convert.ToBoolean(rd["SocietaADE"])
                    };
                    lista.Add(row);
                }
            }
            return lista;
        }

    }

}
