/*
 * These classes mirror the invoice's XML tree. FatturaElettronica holds a header (transmission
 * data, supplier, customer) and a body (general data, lines with VAT summaries, payment). Each
 * property becomes a child element named after the property, in declaration order. Amounts, dates
 * and quantities are strings, so the code that fills them sets their exact text. Lists marked
 * XmlElement are written as repeated sibling elements with no wrapping element.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

// FatturaPA invoice model (format 1.2, "FPR12"/"FPA12"), serialized by Classi.clsXMLPA with
// XmlSerializer: elements in the order of the format's schema, the blocks left null are omitted,
// the inner elements are unqualified. Only the elements the export fills are modelled.
namespace FatturaEL.v13
{
    public class FatturaElettronica
    {
        /// <summary>
        /// versione is written as an attribute of the root element rather than as a child, and only
        /// when it is not null.
        /// </summary>
        [XmlAttribute] public string versione { get; set; }
        public FatturaElettronicaHeader FatturaElettronicaHeader { get; set; }
        public FatturaElettronicaBody FatturaElettronicaBody { get; set; }
    }

    public class FatturaElettronicaHeader
    {
        public DatiTrasmissione DatiTrasmissione { get; set; }
        public CedentePrestatore CedentePrestatore { get; set; }
        public CessionarioCommittente CessionarioCommittente { get; set; }
    }

    public class DatiTrasmissione
    {
        public IdTrasmittente IdTrasmittente { get; set; }
        public string ProgressivoInvio { get; set; }
        public string FormatoTrasmissione { get; set; }
        /// <summary>
        /// Both recipient fields are separate elements; whichever is left null is simply omitted.
        /// </summary>
        public string CodiceDestinatario { get; set; }
        public string PECDestinatario { get; set; }
    }

    public class IdTrasmittente
    {
        public string IdPaese { get; set; }
        public string IdCodice { get; set; }
    }

    /// <summary>
    /// It has the same two fields as IdTrasmittente. The element name comes from the property
    /// holding it, not from this class.
    /// </summary>
    public class IdFiscaleIVA
    {
        public string IdPaese { get; set; }
        public string IdCodice { get; set; }
    }

    public class CedentePrestatore
    {
        public DatiAnagrafici DatiAnagrafici { get; set; }
        public Sede Sede { get; set; }
        public Contatti Contatti { get; set; }
        /// <summary>
        /// Declared after Contatti, so it is serialized after the contact block.
        /// </summary>
        public string RiferimentoAmministrazione { get; set; }
    }

    public class CessionarioCommittente
    {
        public DatiAnagrafici DatiAnagrafici { get; set; }
        public Sede Sede { get; set; }
    }

    /// <summary>
    /// The same class serves supplier and customer; a RegimeFiscale left null, as for a customer,
    /// writes no element.
    /// </summary>
    public class DatiAnagrafici
    {
        public IdFiscaleIVA IdFiscaleIVA { get; set; }
        public string CodiceFiscale { get; set; }
        public Anagrafica Anagrafica { get; set; }
        public string RegimeFiscale { get; set; }
    }

    public class Anagrafica
    {
        public string Denominazione { get; set; }
    }

    public class Sede
    {
        public string Indirizzo { get; set; }
        public string CAP { get; set; }
        public string Comune { get; set; }
        public string Provincia { get; set; }
        public string Nazione { get; set; }
    }

    public class Contatti
    {
        public string Telefono { get; set; }
        public string Email { get; set; }
    }

    public class FatturaElettronicaBody
    {
        public DatiGenerali DatiGenerali { get; set; }
        public DatiBeniServizi DatiBeniServizi { get; set; }
        public DatiPagamento DatiPagamento { get; set; }
    }

    public class DatiGenerali
    {
        public DatiGeneraliDocumento DatiGeneraliDocumento { get; set; }
        /// <summary>
        /// Each item becomes one element named after the property, placed directly inside
        /// DatiGenerali. A null or empty list writes nothing.
        /// </summary>
        [XmlElement] public List<DatiOrdineAcquisto> DatiOrdineAcquisto { get; set; }
        [XmlElement] public List<DatiContratto> DatiContratto { get; set; }
        [XmlElement] public List<DatiConvenzione> DatiConvenzione { get; set; }
        [XmlElement] public List<DatiRicezione> DatiRicezione { get; set; }
        [XmlElement] public List<DatiFattureCollegate> DatiFattureCollegate { get; set; }
        [XmlElement] public List<DatiDDT> DatiDDT { get; set; }
    }

    public class DatiGeneraliDocumento
    {
        public string TipoDocumento { get; set; }
        public string Divisa { get; set; }
        public string Data { get; set; }
        public string Numero { get; set; }
        /// <summary>
        /// DatiRitenuta and DatiBollo are written between Numero and ImportoTotaleDocumento; moving
        /// a property here changes the element order in the output.
        /// </summary>
        public DatiRitenuta DatiRitenuta { get; set; }
        public DatiBollo DatiBollo { get; set; }
        /// <summary>
        /// The string is written unchanged, so its decimal separator and number of decimals are
        /// whatever the filling code produced.
        /// </summary>
        public string ImportoTotaleDocumento { get; set; }
        public string Causale { get; set; }
    }

    public class DatiRitenuta
    {
        public string TipoRitenuta { get; set; }
        public string ImportoRitenuta { get; set; }
        public string AliquotaRitenuta { get; set; }
        public string CausalePagamento { get; set; }
    }

    public class DatiBollo
    {
        public string BolloVirtuale { get; set; }
        public string ImportoBollo { get; set; }
    }

    /// <summary>
    /// A document the invoice refers to (order, contract, agreement, receipt, linked invoice).
    /// </summary>
    public class DatiDocumentiCorrelati
    {
        public string IdDocumento { get; set; }
        public string Data { get; set; }
        public string CodiceCUP { get; set; }
        public string CodiceCIG { get; set; }
    }

    /// <summary>
    /// These subclasses add nothing to the four shared fields; each item's element name comes from
    /// the DatiGenerali list that holds it.
    /// </summary>
    public class DatiOrdineAcquisto : DatiDocumentiCorrelati { }
    public class DatiContratto : DatiDocumentiCorrelati { }
    public class DatiConvenzione : DatiDocumentiCorrelati { }
    public class DatiRicezione : DatiDocumentiCorrelati { }
    public class DatiFattureCollegate : DatiDocumentiCorrelati { }

    /// <summary>
    /// A DDT reference has its own two fields rather than the shared related-document shape.
    /// </summary>
    public class DatiDDT
    {
        public string NumeroDDT { get; set; }
        public string DataDDT { get; set; }
    }

    public class DatiBeniServizi
    {
        /// <summary>
        /// All DettaglioLinee elements are written before all DatiRiepilogo elements, because the
        /// two lists serialize in declaration order.
        /// </summary>
        [XmlElement] public List<DettaglioLinee> DettaglioLinee { get; set; }
        [XmlElement] public List<DatiRiepilogo> DatiRiepilogo { get; set; }
    }

    public class DettaglioLinee
    {
        public string NumeroLinea { get; set; }
        public CodiceArticolo CodiceArticolo { get; set; }
        public string Descrizione { get; set; }
        public string Quantita { get; set; }
        public string UnitaMisura { get; set; }
        public string PrezzoUnitario { get; set; }
        public string PrezzoTotale { get; set; }
        public string AliquotaIVA { get; set; }
        /// <summary>
        /// Ritenuta and Natura appear on a line only when set.
        /// </summary>
        public string Ritenuta { get; set; }
        public string Natura { get; set; }
    }

    public class CodiceArticolo
    {
        public string CodiceTipo { get; set; }
        public string CodiceValore { get; set; }
    }

    public class DatiRiepilogo
    {
        public string AliquotaIVA { get; set; }
        public string Natura { get; set; }
        public string ImponibileImporto { get; set; }
        public string Imposta { get; set; }
        public string EsigibilitaIVA { get; set; }
        public string RiferimentoNormativo { get; set; }
    }

    public class DatiPagamento
    {
        public string CondizioniPagamento { get; set; }
        /// <summary>
        /// A single object, so at most one payment detail is written per DatiPagamento.
        /// </summary>
        public DettaglioPagamento DettaglioPagamento { get; set; }
    }

    public class DettaglioPagamento
    {
        public string Beneficiario { get; set; }
        public string ModalitaPagamento { get; set; }
        public string ImportoPagamento { get; set; }
        public string IstitutoFinanziario { get; set; }
        public string IBAN { get; set; }
    }
}
