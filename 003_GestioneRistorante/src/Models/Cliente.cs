namespace GestioneRistorante.Models
{
    public class Cliente
    {
        public int IdCliente { get; set; }

        public string Ragione { get; set; }

        public string PartitaIva { get; set; }

        public string CodiceFiscale { get; set; }

        public bool ClienteAttivo { get; set; }

        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Localita { get; set; }
        public string Provincia { get; set; }
        public string Telefono { get; set; }
        public string Cellulare { get; set; }
        public string Mail { get; set; }
        public string Commento { get; set; }

        /// <summary>
        /// Indirizzo PEC per fatturazione elettronica.
        /// </summary>
        public string MailPec { get; set; }

        public int? IdAgente { get; set; }

        /// <summary>
        /// Indica se il cliente è una pubblica amministrazione.
        /// </summary>
        public bool PubblicaAmministrazione { get; set; }

        /// <summary>
        /// Codice destinatario o ufficio da utilizzare per la fatturazione elettronica.
        /// </summary>
        public string CodiceDestinatario { get; set; }
        /// <summary>
        /// Business name, then mobile and VAT number only when they are not blank, e.g. "Rossi -
        /// Cell. 333 - P.IVA 0123".
        /// </summary>
        public string Etichetta => Ragione + ( string.IsNullOrWhiteSpace( Cellulare ) ? string.Empty : " - Cell. " + Cellulare ) + ( string.IsNullOrWhiteSpace( PartitaIva ) ? string.Empty : " - P.IVA " + PartitaIva );
    }
}
