/*
 * A data row for a tax code whose Aliquota is a whole percent, with nullable Indetraibile and Plu
 * values.
 */
namespace GestioneRistorante.Models
{
    public class Iva
    {
        public int IdCodIva { get; set; }
        public string Codice { get; set; }
        public int Aliquota { get; set; }
        public string Descrizione { get; set; }
        public string Note { get; set; }
        public int? Indetraibile { get; set; }
        public int? Plu { get; set; }
        public int Natura { get; set; }
        public string RiferimentoNormativo { get; set; }
        /// <summary>
        /// For example, Codice "22", Descrizione "Ordinaria" and Aliquota 22 give "22 - Ordinaria
        /// (22%)".
        /// </summary>
        public string Etichetta => Codice + " - " + Descrizione + " (" + Aliquota + "%)";
    }
}
