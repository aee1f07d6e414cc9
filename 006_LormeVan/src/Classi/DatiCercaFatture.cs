/*
 * Loads company credentials for the tax services from the Azienda table into AziendaModel objects.
 * AziendaRepository uses a SqlConnection supplied by the caller, and PIN and password columns are
 * decrypted with SicurezzaPaasword.Decrypt as they are read.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace LormeVan.Classi
{
	// Modello dati per l'azienda
	public class AziendaModel
	{
		public string CodFiscale { get; set; }
		public string PinAgenzia { get; set; }
		public string PwdAgenzia { get; set; }
		public string PwdInizialeAgenzia { get; set; }
		public string PIva { get; set; }
		public bool SocietaADE { get; set; }
	}

	// Repository per la gestione di Azienda
	public class AziendaRepository
	{
		private readonly SqlConnection _conn;

		/// <summary>
		/// The connection must already be open, because ExecuteReader runs on it directly and the
		/// repository never opens or closes it.
		/// </summary>
		public AziendaRepository(SqlConnection conn)
		{
			if (conn == null) throw new ArgumentNullException(nameof(conn));
			_conn = conn;
		}

		// Metodo per leggere tutte le aziende
		public List<AziendaModel> LeggiAziende()
		{
			var lista = new List<AziendaModel>();

			string sql = @"SELECT CodFiscale, PinAgenzia, PwdAgenzia, PwdInizialeAgenzia,Piva,SocietaADE FROM Azienda";

			using (SqlCommand cmd = new SqlCommand(sql, _conn))
			using (SqlDataReader rdr = cmd.ExecuteReader())
			{
				while (rdr.Read())
				{
					// NULL columns become empty strings and a NULL SocietaADE becomes false, so no
					// property is ever null. Decrypt is skipped for NULL values.
					var az = new AziendaModel
					{
						CodFiscale = rdr["CodFiscale"] != DBNull.Value ? rdr["CodFiscale"].ToString() : "",
						PIva = rdr["Piva"] != DBNull.Value ? rdr["Piva"].ToString() : "",
						// Decif PIN e password
						PinAgenzia = rdr["PinAgenzia"] != DBNull.Value ? SicurezzaPaasword.Decrypt(rdr["PinAgenzia"].ToString()) : "",
						PwdAgenzia = rdr["PwdAgenzia"] != DBNull.Value ? SicurezzaPaasword.Decrypt(rdr["PwdAgenzia"].ToString()) : "",
						PwdInizialeAgenzia = rdr["PwdInizialeAgenzia"] != DBNull.Value ? SicurezzaPaasword.Decrypt(rdr["PwdInizialeAgenzia"].ToString()) : "",
						SocietaADE = (rdr["SocietaADE"] != DBNull.Value) && Convert.ToBoolean(rdr["SocietaADE"])
					};

					lista.Add(az);
				}
			}

			return lista;
		}
	}
}
