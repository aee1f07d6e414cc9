/*
 * Defines the object tree that is serialized to JSON for one commercial document: the root holds
 * the transmission data, the seller, the document itself, a flag and an id string. The document
 * part carries its lines in elementiContabili, the amounts collected per payment type in vendita,
 * and, for cancellations and returns, a ResoAnnullo reference. Types hold data only: every value,
 * including dates and VAT rates kept as text, is filled in by the code that builds the payload.
 */
using System.Collections.Generic;

namespace LormeVan.DC
{
    /// <summary>
    /// DCW10 payload of one commercial document, posted as JSON with these property names.
    /// </summary>
    public class RootObject
    {
        /// <summary>
        /// Each nested object starts as null, since no property has an initializer, so the builder
        /// must assign every part it wants in the JSON.
        /// </summary>
        public DatiTrasmissione datiTrasmissione { get; set; }
        public CedentePrestatore cedentePrestatore { get; set; }
        public DocumentoCommerciale documentoCommerciale { get; set; }
        public bool flagIdentificativiModificati { get; set; }
        public string idtrx { get; set; }
    }

    public class DatiTrasmissione
    {
        public string formato { get; set; }
    }

    public class CedentePrestatore
    {
        public IdentificativiFiscali identificativiFiscali { get; set; }
        public AltriDatiIdentificativi altriDatiIdentificativi { get; set; }
    }

    public class IdentificativiFiscali
    {
        public string codicePaese { get; set; }
        public string partitaIva { get; set; }
        public string codiceFiscale { get; set; }
    }

    public class AltriDatiIdentificativi
    {
        public string denominazione { get; set; }
        public string indirizzo { get; set; }
        public string numeroCivico { get; set; }
        public string cap { get; set; }
        public string comune { get; set; }
        public string provincia { get; set; }
        public string nazione { get; set; }
        public bool modificati { get; set; }
        /// <summary>
        /// Kept as text, like aliquotaIVA on each line, so whatever format the builder writes is
        /// what gets sent.
        /// </summary>
        public string defAliquotaIVA { get; set; }
        public bool nuovoUtente { get; set; }
    }

    public class DocumentoCommerciale
    {
        public bool flagDocCommPerRegalo { get; set; }
        public string progressivoCollegato { get; set; }
        /// <summary>
        /// A string, not a DateTime, so the date and time format is set by the builder and sent
        /// unchanged.
        /// </summary>
        public string dataOra { get; set; }
        /// <summary>
        /// Unlike the other amounts of this class, which are decimal, this one is a float.
        /// </summary>
        public float importoTotaleIva { get; set; }
        public decimal scontoTotale { get; set; }
        public decimal scontoTotaleLordo { get; set; }
        public decimal totaleImponibile { get; set; }
        public decimal ammontareComplessivo { get; set; }
        public decimal totaleNonRiscosso { get; set; }
        /// <summary>
        /// Both lists start as null; they must be created before lines or payments are added.
        /// </summary>
        public List<ElementiContabili> elementiContabili { get; set; }
        public List<Vendita> vendita { get; set; }
        public decimal scontoAbbuono { get; set; }
        public decimal importoDetraibileDeducibile { get; set; }
        /// <summary>
        /// Set only for a document that cancels or returns another; progressivo identifies that
        /// earlier document.
        /// </summary>
        public ResoAnnullo resoAnnullo { get; set; }
        public string numeroProgressivo { get; set; }
        public string cfCessionarioCommittente { get; set; }
    }

    /// <summary>
    /// Reference to the document a cancellation or return is issued for.
    /// </summary>
    public class ResoAnnullo
    {
        public string progressivo { get; set; }
    }

    public class ElementiContabili
    {
        public string idElementoContabile { get; set; }
        public decimal resiPregressi { get; set; }
        public decimal reso { get; set; }
        public decimal quantita { get; set; }
        public string descrizioneProdotto { get; set; }
        public decimal prezzoLordo { get; set; }
        public decimal prezzoUnitario { get; set; }
        public decimal scontoUnitario { get; set; }
        public decimal scontoLordo { get; set; }
        public string aliquotaIVA { get; set; }
        public decimal importoIVA { get; set; }
        public decimal imponibile { get; set; }
        public decimal imponibileNetto { get; set; }
        public decimal totale { get; set; }
        /// <summary>
        /// Kept as text rather than bool, so its value is written in whatever form the builder
        /// chooses.
        /// </summary>
        public string omaggio { get; set; }
        public string codiceLotteria { get; set; }
    }

    /// <summary>
    /// Amount collected per payment type (PC, PE, TR, NR_EF, NR_PS, NR_CS).
    /// </summary>
    public class Vendita
    {
        public string tipo { get; set; }
        public decimal importo { get; set; }
    }
}
