/*
 * Loads one article row into read-only properties. The two public constructors each pass a fixed
 * WHERE clause and one value to the private constructor. That constructor opens its own connection
 * from Utility.ConString, runs the query and closes the connection before returning.
 */
using System;
using System.Data.SqlClient;

namespace SyviVel.Classi
{
    /// <summary>
    /// One article of Tab_Articoli, looked up by its code (or one of its barcodes) or by its id.
    /// ArticoloTrovato tells whether a row was found; otherwise the fields keep their defaults.
    /// </summary>
    class clsArticoli
    {
        public bool ArticoloTrovato { get; private set; }
        public int idArticolo { get; private set; }
        public string Cod { get; private set; }
        public string DescrArt { get; private set; }
        public string IdUnita { get; private set; }
        public string ArtIva { get; private set; }
        public decimal PrezzoForn { get; private set; }
        public decimal ListA { get; private set; }
        public bool ConRitAcc { get; private set; }

        /// <summary>
        /// A code can match the article code or any of the three barcode columns. When several rows
        /// match, TOP 1 with ORDER BY IdArticolo takes the lowest id, so an article whose code
        /// equals another article's barcode is chosen only if its id is lower.
        /// </summary>
        public clsArticoli(string codice) : this("Cod = @valore OR CodBarre = @valore OR CodBarre2 = @valore OR CodBarre3 = @valore", codice) { }

        public clsArticoli(int idArticolo) : this("IdArticolo = @valore", idArticolo) { }

        private clsArticoli(string filtro, object valore)
        {
            using (SqlConnection cn = new SqlConnection(Utility.ConString))
            using (SqlCommand cmd = new SqlCommand("SELECT TOP 1 IdArticolo, Cod, DescrArt, IdUnita, ArtIva, PrezzoForn, ListA, ConRitAcc FROM Tab_Articoli WHERE " + filtro + " ORDER BY IdArticolo", cn))
            {
                cmd.Parameters.AddWithValue("@valore", valore);
                cn.Open();
                using (SqlDataReader dr = cmd.ExecuteReader())
                {
                    if (!dr.Read()) return;
                    ArticoloTrovato = true;
                    idArticolo = dr.GetInt32(0);
                    Cod = dr["Cod"] as string;
                    DescrArt = dr["DescrArt"] as string;
                    IdUnita = dr["IdUnita"] as string;
                    ArtIva = dr["ArtIva"] as string;
                    // A NULL supplier price becomes 0.
                    PrezzoForn = dr["PrezzoForn"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["PrezzoForn"]);
                    ListA = Convert.ToDecimal(dr["ListA"]);
                    ConRitAcc = Convert.ToBoolean(dr["ConRitAcc"]);
                }
            }
        }
    }
}
