using System;
using System.Collections.Generic;

namespace LormeVan.DC
{
    /// <summary>
    /// The receipt in the form checked before sending: gross lines with their rate or nature code.
    /// </summary>
    public class DocumentoCommercialeAde
    {
        public int IdFattura { get; set; }
        public int NumeroDocumento { get; set; }
        public DateTime DataDocumento { get; set; }
        public int IdTipoPagamento { get; set; }
        public decimal TotaleLordo { get; set; }
        public List<RigaDocumentoAde> Righe { get; set; }
    }

    public class RigaDocumentoAde
    {
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal PrezzoUnitarioLordo { get; set; }
        public string AliquotaIva { get; set; }
    }
}
