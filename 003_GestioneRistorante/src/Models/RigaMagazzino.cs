using System;

namespace GestioneRistorante.Models
{
    public class RigaMagazzino
    {
        /// <summary>
        /// Indica se la riga è selezionata.
        /// </summary>
        public bool Selezionato { get; set; }

        /// <summary>
        /// Identificativo dell’articolo.
        /// </summary>
        public int IdArticolo { get; set; }

        /// <summary>
        /// Descrizione dell’articolo.
        /// </summary>
        public string Articolo { get; set; }

        /// <summary>
        /// Quantità caricata.
        /// </summary>
        public decimal Caricato { get; set; }

        /// <summary>
        /// Quantità scaricata.
        /// </summary>
        public decimal Scaricato { get; set; }

        /// <summary>
        /// Giacenza calcolata come carichi meno scarichi.
        /// </summary>
        public decimal Giacenza => Caricato - Scaricato;

        /// <summary>
        /// Costo unitario dell’articolo.
        /// </summary>
        public decimal CostoUnitario { get; set; }

        /// <summary>
        /// Soglia minima: quando si scende sotto questa soglia l’articolo va ordinato.
        /// </summary>
        public int QuantitaRiordino { get; set; }

        /// <summary>
        /// Quantity already on order.
        /// </summary>
        public decimal Ordinato { get; set; }

        /// <summary>
        /// Quantità ideale di scorta: l’articolo va portato fino a questo totale quando va ordinato.
        /// </summary>
        public decimal QuantitaScortaIdeale { get; set; }

        /// <summary>
        /// Quantità aggiuntiva proposta fino alla soglia ideale di scorta.
        /// </summary>
        public decimal QuantitaProposta => DaOrdinare ? Math.Max( 0m, QuantitaScortaIdeale - Giacenza ) : 0m;

        /// <summary>
        /// Valore della giacenza sulla base del costo unitario.
        /// </summary>
        public decimal Valore => Giacenza * CostoUnitario;

        /// <summary>
        /// Indica se la giacenza è negativa.
        /// </summary>
        public bool GiacenzaNegativa => Giacenza < 0m;

        /// <summary>
        /// Only for non-negative stock and a positive threshold: with threshold 5, stock 3
        /// qualifies but 5 does not.
        /// </summary>
        public bool SottoRiordino => Giacenza >= 0m && QuantitaRiordino > 0 && Giacenza < QuantitaRiordino;
        /// <summary>
        /// Zero or negative stock always needs ordering, even with no threshold set.
        /// </summary>
        public bool DaOrdinare => Giacenza <= 0m || SottoRiordino;
    }
}
