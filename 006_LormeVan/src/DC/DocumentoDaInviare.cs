/*
 * Plain data holders: a header with payment type, totals and send-status fields, plus the list of
 * its detail lines. The types carry no logic, so filling them and keeping totals consistent with
 * the lines is left to the code that reads and sends them.
 */
using System;
using System.Collections.Generic;

namespace LormeVan.DC
{
    /// <summary>
    /// A receipt as read from Tab_Testa and its Tab_Dettagli lines.
    /// </summary>
    public class DocumentoDaInviare
    {
        public DocumentoTestata Testata { get; set; }
        public List<DocumentoDettaglio> Dettagli { get; set; }
    }

    public class DocumentoTestata
    {
        public int IdFattura { get; set; }
        public int NFattura { get; set; }
        public int IdTab_TipoPagamento { get; set; }
        public DateTime DataFattura { get; set; }
        public string TipoDoc { get; set; }
        public decimal ImpRata { get; set; }
        public decimal TotImponibile { get; set; }
        public decimal TotIva { get; set; }
        public bool InsertDaPalm { get; set; }
        /// <summary>
        /// ProgDC, IdTrx and NomeFileDC share their names with AdeInvioResult's fields, which carry
        /// the outcome of a send.
        /// </summary>
        public string ProgDC { get; set; }
        public string IdTrx { get; set; }
        public string NomeFileDC { get; set; }
        public string StatoSdi { get; set; }
        /// <summary>
        /// Nullable so a header never updated stays distinguishable from a real date.
        /// </summary>
        public DateTime? DataUltimoAggiornamento { get; set; }
        public string DescrEsitoSdi { get; set; }
    }

    public class DocumentoDettaglio
    {
        public int IdDettaglioFattura { get; set; }
        public int IdTab_Fattura { get; set; }
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal Unitario { get; set; }
        public decimal UnitarioIva { get; set; }
        public decimal Sconto { get; set; }
        public decimal ImportoIVA { get; set; }
        public string Iva { get; set; }
        /// <summary>
        /// Nullable, unlike the string Iva, so a missing registry rate stays distinct from a rate
        /// of zero.
        /// </summary>
        public decimal? AliquotaAnagrafica { get; set; }
        public string NaturaDC { get; set; }
        public decimal Importo { get; set; }
    }
}
