using System.Globalization;

namespace GestioneRistorante.Models
{
    /// <summary>
    /// Combo menu category with a maximum price and a quantity.
    /// </summary>
    public class RigaComboCategoria
    {
        public int IdCategoria { get; set; }
        public string Descrizione { get; set; }
        public decimal PrezzoMassimo { get; set; }
        public int Quantita { get; set; }

        public string PrezzoMassimoTesto
        {
            // Always two decimals in Italian format, e.g. "4,50".
            get => PrezzoMassimo.ToString( "0.00", CultureInfo.GetCultureInfo( "it-IT" ) );
            set
            {
                // Text that does not parse leaves the price unchanged.
                // A dot with no comma is read as the decimal mark, e.g. "4.50".
                string testo = value != null && value.Contains( "." ) && !value.Contains( "," ) ? value.Replace( '.', ',' ) : value;
                if ( decimal.TryParse( testo, NumberStyles.Number, CultureInfo.GetCultureInfo( "it-IT" ), out decimal prezzo ) )
                    PrezzoMassimo = prezzo;
            }
        }
    }
}
