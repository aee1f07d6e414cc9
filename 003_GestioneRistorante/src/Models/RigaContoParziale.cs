/*
 * One bill line with its child lines in Figli. The Documentata and Selezionata flags decide which
 * lines can still be picked, and top-level lines and child lines get different labels.
 */
using System.Collections.Generic;

namespace GestioneRistorante.Models
{
    public class RigaContoParziale
    {
        public int IdMovimento { get; set; }
        public int? IdRigaPadre { get; set; }
        public int IdArticolo { get; set; }
        public string Descrizione { get; set; }
        public float Quantita { get; set; }
        public float QuantitaResidua { get; set; }
        public float QuantitaDaDocumentare { get; set; }
        public decimal PrezzoUnitario { get; set; }
        public decimal Costo { get; set; }
        public decimal Totale { get; set; }
        public decimal ImportoIva { get; set; }
        public string Iva { get; set; }
        public string Codice { get; set; }
        public bool Aggiunta { get; set; }
        public string Categoria { get; set; }
        /// <summary>
        /// Starts as an empty list, so HaFigliDocumentati can call Exists without a null check;
        /// assigning null would make that call throw.
        /// </summary>
        public List<RigaContoParziale> Figli { get; set; } = new List<RigaContoParziale>();
        public bool ComponenteCombo { get; set; }
        public decimal ImportoStatistico { get; set; }
        public bool Selezionata { get; set; }
        public bool Documentata { get; set; }

        /// <summary>
        /// A line that is already documented cannot be selected again; this check ignores
        /// Selezionata and the children.
        /// </summary>
        public bool Selezionabile => !Documentata;
        /// <summary>
        /// True when an addition or combo component under this line is already documented.
        /// </summary>
        public bool HaFigliDocumentati => Figli.Exists(f => f.Documentata);
        public string Etichetta => Descrizione;
        /// <summary>
        /// Combo components get the prefix "(MC) ". Other children get "+ ", or "− Senza " when
        /// Quantita is exactly 0, so a quantity of 0 on "Cipolla" gives "− Senza Cipolla".
        /// </summary>
        public string EtichettaFiglia => ComponenteCombo ? "(MC) " + Descrizione : ( Quantita == 0 ? "− Senza " : "+ " ) + Descrizione;
    }
}
