/*
 * A component row with an article id, a description, and a float quantity that can also be read
 * and set as Italian-format text.
 */
using System;
using System.Globalization;

namespace GestioneRistorante.Models
{
    public class RigaDistinta
    {
        public int IdArticoloDistinta { get; set; }
        public string Descrizione { get; set; }
        public float Quantita { get; set; }

        public string QuantitaTesto
        {
            // Shows up to three decimals with a comma, e.g. 0.25 shows as "0,25" and 2 shows as
            // "2".
            get => Quantita.ToString( "0.###", CultureInfo.GetCultureInfo( "it-IT" ) );
            set
            {
                // Null becomes empty and every dot turns into a comma, so "1.5" and "1,5" both
                // read as 1.5, but "1.000" reads as 1. Text that fails to parse leaves Quantita
                // unchanged.
                string valore = ( value ?? string.Empty ).Trim().Replace( '.', ',' );
                if ( float.TryParse( valore, NumberStyles.Number, CultureInfo.GetCultureInfo( "it-IT" ), out float quantita ) )
                    Quantita = quantita;
            }
        }
    }
}
