/*
 * One line for ticket printing: movement id, optional parent line, brand id and name, quantity,
 * description, flags for additions and combo rows, priority, note and category.
 */
namespace GestioneRistorante.Models
{
    public class RigaStampaComanda
    {
        public int IdMovimento { get; set; }
        public int? IdRigaPadre { get; set; }
        public int IdMarca { get; set; }
        public string NomeMarca { get; set; }
        public float Quantita { get; set; }
        public string Descrizione { get; set; }
        public bool Aggiunta { get; set; }
        public bool MenuCombo { get; set; }
        public bool ComponenteCombo { get; set; }
        public int Priorita { get; set; }
        public string Nota { get; set; }
        public string Categoria { get; set; }
    }
}
