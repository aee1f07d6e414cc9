/*
 * Converts a loaded invoice into the reduced model the sender uses and resolves each row's VAT
 * field for ADE. RisolviAliquotaONatura is called per row both here and when the sender builds
 * accounting elements. For anything it cannot map, it throws InvalidOperationException prefixed
 * with the row id and VAT code.
 */
using System;
using System.Globalization;
using System.Linq;

namespace LormeVan.DC
{
    public static class DocumentoMapper
    {
        /// <summary>
        /// A positive rate must be 4, 5, 10 or 22 and is returned without decimals, so 22.00 gives
        /// "22". A zero rate needs a NaturaDC of N1 to N6, trimmed and upper-cased, so " n2 " gives
        /// "N2", and a zero ImportoIVA. A missing code or rate, a negative rate, or any other
        /// nature throws.
        /// </summary>
        public static string RisolviAliquotaONatura(DocumentoDettaglio riga)
        {
            string prefisso = "Riga " + riga.IdDettaglioFattura + " (codice IVA '" + riga.Iva + "'): ";
            if (string.IsNullOrWhiteSpace(riga.Iva) || riga.AliquotaAnagrafica == null)
                throw new InvalidOperationException(prefisso + "codice IVA assente o aliquota non configurata in Tab_Iva.");

            decimal aliquota = riga.AliquotaAnagrafica.Value;

            if (aliquota > 0)
            {
                if (aliquota != 4m && aliquota != 5m && aliquota != 10m && aliquota != 22m)
                    throw new InvalidOperationException(prefisso + "aliquota non supportata per questo invio DCW10.");

                return aliquota.ToString("0", CultureInfo.InvariantCulture);
            }

            if (aliquota < 0)
                throw new InvalidOperationException(prefisso + "aliquota negativa.");

            var codiceNatura = (riga.NaturaDC ?? "").Trim().ToUpperInvariant();
            switch (codiceNatura)
            {
                case "N1":
                case "N2":
                case "N3":
                case "N4":
                case "N5":
                case "N6":
                    if (riga.ImportoIVA != 0m)
                        throw new InvalidOperationException(prefisso + "natura IVA con ImportoIVA diverso da zero.");
                    return codiceNatura;
                default:
                    throw new InvalidOperationException(prefisso + "aliquota zero: configurare NaturaDC con N1, N2, N3, N4, N5 o N6; valore attuale '" + codiceNatura + "'.");
            }
        }

        /// <summary>
        /// Returns null for a missing document or header. Kept rows must also have UnitarioIva of
        /// at least zero, a filter the sender's accounting elements do not apply. Every kept row is
        /// resolved, so a bad VAT code throws here and ElaboraDocumento marks the invoice for
        /// retry.
        /// </summary>
        public static DocumentoCommercialeAde ToAdeModel(DocumentoDaInviare documento)
        {
            if (documento == null || documento.Testata == null)
                return null;

            return new DocumentoCommercialeAde
            {
                IdFattura = documento.Testata.IdFattura,
                NumeroDocumento = documento.Testata.NFattura,
                DataDocumento = documento.Testata.DataFattura,
                IdTipoPagamento = documento.Testata.IdTab_TipoPagamento,
                TotaleLordo = documento.Testata.ImpRata,
                Righe = documento.Dettagli
                    .Where(d => d != null
                                && d.Quantita > 0
                                && d.UnitarioIva >= 0
                                && !string.IsNullOrWhiteSpace(d.Descrizione))
                    .Select(d => new RigaDocumentoAde
                    {
                        Descrizione = d.Descrizione.Trim(),
                        Quantita = d.Quantita,
                        PrezzoUnitarioLordo = d.UnitarioIva,
                        AliquotaIva = RisolviAliquotaONatura(d)
                    })
                    .ToList()
            };
        }
    }
}
