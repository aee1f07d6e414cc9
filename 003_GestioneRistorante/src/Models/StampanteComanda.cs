/*
 * Links a printer to a brand, with flags for cash desk, disabled state, print and email sending,
 * stub printing and selection, plus an email address.
 */
namespace GestioneRistorante.Models
{
    public class StampanteComanda
    {
        public int Id { get; set; }
        public int IdStampante { get; set; }
        public string NomeStampante { get; set; }
        public int IdMarca { get; set; }
        public string NomeMarca { get; set; }
        public bool Cassa { get; set; }
        public bool Disabilitata { get; set; }
        public string Email { get; set; }
        public bool InviaStampa { get; set; }
        public bool InviaEmail { get; set; }
        public bool StampaTalloncino { get; set; }
        public bool Selezionata { get; set; }
    }
}
