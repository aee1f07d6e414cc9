/*
 * A plain property bag for the company's own details: identity, address and contacts, plus the
 * SMTP host, port, password and SSL flag used for email. It does no validation, so PortaSmtp
 * starts at 0 and the strings start as null.
 */
namespace GestioneRistorante.Models
{
    public class DatiAzienda
    {
        public string Ragione { get; set; }
        public string Indirizzo { get; set; }
        public string Localita { get; set; }
        public string Cap { get; set; }
        public string Provincia { get; set; }
        public string Cellulare { get; set; }
        public string Telefono { get; set; }
        public string PartitaIva { get; set; }
        public string Email { get; set; }
        public string Smtp { get; set; }
        public string PasswordEmail { get; set; }
        public int PortaSmtp { get; set; }
        public bool UsaSslEmail { get; set; }
    }
}
