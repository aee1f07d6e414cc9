/*
 * Builds a DCW10 commercial-document request from a loaded invoice and its ADE model. It can
 * submit the request to ADE over a saved cookie session, download the receipt PDF and print it.
 * InviaDocumento fills a RootObject with the seller from the first company record, totals from the
 * invoice header, one accounting element per qualifying detail row and a six-entry payment
 * breakdown. When EnableDC is true it checks the session, sends the single request, validates the
 * returned outcome, progressive and idtrx, then tries the PDF download; any rejection returns
 * through Errore. Printing runs last, and an unexpected exception becomes an error result carrying
 * the exception text.
 */
using Esiti;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using LormeVan;
using LormeVan.DC;
using static LormeVan.Utility;


namespace LormeVan.DC
{
    /// <summary>
    /// Implements IAdeSender and keeps no fields, so each call builds and sends its own request.
    /// </summary>
    public class AdeSenderAdapter : IAdeSender
    {
        /// <summary>
        /// documentoDb supplies the header totals and raw detail rows; documentoAde supplies the
        /// document number, payment type and gross total. With EnableDC false nothing is sent, so
        /// ProgDC, IdTrx and NomeFileDC stay as the new result left them and only printing happens.
        /// </summary>
        public AdeInvioResult InviaDocumento(DocumentoDaInviare documentoDb,
                                             DocumentoCommercialeAde documentoAde, bool EnableDC=true)
        {
            AdeInvioResult result = new AdeInvioResult();

            try
            {
                // Fresh id of hex digits without hyphens for this request; the idtrx read back
                // from the outcome is the one returned and used for the PDF.
                string idtrxCorrente = Guid.NewGuid().ToString("N");

                // Only the first company record is used; with none loaded the call stops before
                // anything is built or sent.
                AziendaInUso az = Utility.ArrayAziendaInUso.FirstOrDefault();
                if (az == null)
                    return Errore("Dati azienda non disponibili.");

                RootObject root = new RootObject();
                root.datiTrasmissione = new DatiTrasmissione
                {
                    formato = "DCW10"
                };

                // Tax ids come from Utility and address fields from the company record; null
                // fields become empty strings and all are trimmed.
                root.cedentePrestatore = new CedentePrestatore
                {
                    identificativiFiscali = new IdentificativiFiscali
                    {
                        codicePaese = "IT",
                        partitaIva = Utility.Piva,
                        codiceFiscale = Utility.CF
                    },
                    altriDatiIdentificativi = new AltriDatiIdentificativi
                    {
                        denominazione = (az.Ragione ?? "").Trim(),
                        indirizzo = (az.Indirizzo ?? "").Trim(),
                        numeroCivico = (az.NCivico ?? "").Trim(),
                        cap = (az.CAP ?? "").Trim(),
                        comune = (az.Localita ?? "").Trim(),
                        provincia = (az.PR ?? "").Trim(),
                        nazione = "IT",
                        modificati = false,
                        defAliquotaIVA = "22",
                        nuovoUtente = false
                    }
                };

                // The timestamp uses the local clock and invariant culture in dd/MM/yyyy HH:mm:ss
                // form. Total VAT is sent as a single-precision value, while the taxable total and
                // the overall amount (ImpRata) pass through as read from the header.
                root.documentoCommerciale = new DocumentoCommerciale
                {
                    flagDocCommPerRegalo = false,
                    progressivoCollegato = null,
                    dataOra = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture),
                    importoTotaleIva = Convert.ToSingle(documentoDb.Testata.TotIva),
                    scontoTotale = 0,
                    scontoTotaleLordo = 0,
                    totaleImponibile = documentoDb.Testata.TotImponibile,
                    ammontareComplessivo = documentoDb.Testata.ImpRata,
                    totaleNonRiscosso = 0,
                    elementiContabili = CreaElementiContabili(documentoDb),
                    vendita = CreaVendite(documentoAde),
                    scontoAbbuono = 0,
                    importoDetraibileDeducibile = 0,
                    resoAnnullo = null,
                    numeroProgressivo = documentoAde.NumeroDocumento.ToString(),
                    cfCessionarioCommittente=null
                };

                root.flagIdentificativiModificati = false;
                root.idtrx = idtrxCorrente;

                if (EnableDC)
                {
                    // The cookie file name is relative, and the session is tested before sending,
                    // so an expired session returns an error with no submission made.
                    string tokenfilepath = "cookie_ade.json";
                    System.Net.CookieContainer cookies = CookieHelper.CaricaCookie(tokenfilepath);
                    if (!SessioneHelper.TestInfoMe(cookies))
                        return Errore("Sessione ADE scaduta o non valida.");

                    List<RootObject> lista = new List<RootObject>
                {
                    root
                };

                    var sendService = new SendService();
                    // The list holds only this request, so only the first outcome is read below.
                    List<Esito> esiti = sendService.SendDC_DopoLogin(lista, cookies);

                    if (esiti == null || esiti.Count == 0)
                        return Errore("Nessun esito restituito da ADE.");

                    Esito esito = esiti[0];

                    if (esito == null)
                        return Errore("Esito ADE nullo.");

                    // Each non-null error becomes "codice descrizione", joined by " | ", so codes
                    // E1 and E2 give "E1 desc1 | E2 desc2". Without an error list the generic text
                    // stays.
                    if (!esito.esito)
                    {
                        string msgErr = "Invio ADE fallito.";
                        if (esito.errori != null && esito.errori.Count > 0)
                        {
                            msgErr = string.Join(" | ",
                                esito.errori
                                    .Where(e => e != null)
                                    .Select(e => (e.codice + " " + e.descrizione).Trim()));
                        }

                        return Errore(msgErr);
                    }

                    // Both values are required even after an accepted outcome; a blank one is
                    // returned as an error, and ElaboraDocumento then queues the invoice for
                    // retry.
                    string progDC = (esito.progressivo ?? "").Trim();
                    string idTrx = (esito.idtrx ?? "").Trim();

                    if (string.IsNullOrWhiteSpace(progDC))
                        return Errore("Progressivo ADE vuoto.");

                    if (string.IsNullOrWhiteSpace(idTrx))
                        return Errore("idtrx ADE vuoto.");

                    // PDFs go to DownloadPDF under the application base directory, which is
                    // created on first use.
                    string pdfCartella = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DownloadPDF");

                    if (!Directory.Exists(pdfCartella))
                        Directory.CreateDirectory(pdfCartella);

                    string pdfFullPath = null;
                    try
                    {
                        pdfFullPath = PdfHelper.ScaricaPdfDocumento(
                            idTrx,
                            cookies,
                            pdfCartella,
                            false
                        );
                    }
                    catch (Exception)
                    {
                        // The document is already accepted by ADE, so a failed download keeps it sent.
                    }

                    // The result keeps only the file name, not the full path. An empty or null
                    // path leaves the file name blank on a sent document.
                    string nomeFilePdf = Path.GetFileName(pdfFullPath ?? "");

                    result.Successo = true;
                    result.Esito = "OK";
                    result.Messaggio = string.IsNullOrWhiteSpace(nomeFilePdf) ? "Documento inviato, PDF non scaricato." : "Documento inviato correttamente.";

                    result.ProgDC = progDC;
                    result.IdTrx = idTrx;
                    result.NomeFileDC = nomeFilePdf;
                    result.DocumentoInviato = root;
                }

                // Printing runs after a confirmed send and also when EnableDC is false. A print
                // exception after an accepted submission keeps the successful result and only
                // notes the print failure in the message.
                try
                {
                    // Printing takes the progressive and file name from the result, which only a
                    // confirmed send fills in, plus the payment type id.
                    DocumentoCommercialePrinter.InvioSTampa(root, result.ProgDC, result.NomeFileDC, documentoAde.IdTipoPagamento,false,"");
                }
                catch (Exception exStampa) when (result.Successo)
                {
                    result.Messaggio = "Documento inviato correttamente. Stampa non riuscita: " + exStampa.Message;
                }

                return result;
            }
            catch (Exception ex)
            {
                return Errore(ex.ToString());
            }
        }

        /// <summary>
        /// Builds the failure result with empty strings rather than nulls for ProgDC, IdTrx and
        /// NomeFileDC.
        /// </summary>
        private AdeInvioResult Errore(string msg)
        {
            return new AdeInvioResult
            {
                Successo = false,
                Esito = "ERRORE",
                Messaggio = msg,
                ProgDC = "",
                IdTrx = "",
                NomeFileDC = ""
            };
        }

        /// <summary>
        /// Each detail row with quantity above zero and a non-blank description becomes one
        /// accounting element, numbered 1, 2, 3 in row order; skipped rows use no number. Discounts
        /// are per unit: Unitario 10 with Sconto 20 gives scontoUnitario 2. imponibile is Unitario
        /// times Quantita unrounded, while VAT, net and total are rounded to two decimals with
        /// midpoints away from zero, so 1.005 becomes 1.01. A row whose VAT code cannot be resolved
        /// throws and fails the whole send.
        /// </summary>
        private List<ElementiContabili> CreaElementiContabili(DocumentoDaInviare documentoDb)
        {
            List<ElementiContabili> lista = new List<ElementiContabili>();

            int progressivo = 1;

            foreach (var riga in documentoDb.Dettagli
                     .Where(d => d != null
                                 && d.Quantita > 0
                                 && !string.IsNullOrWhiteSpace(d.Descrizione)))
            {
                lista.Add(new ElementiContabili
                {
                    idElementoContabile = progressivo.ToString(),
                    resiPregressi = 0,
                    reso = 0,
                    quantita = riga.Quantita,
                    descrizioneProdotto = riga.Descrizione.Trim(),
                    prezzoLordo = riga.UnitarioIva,
                    prezzoUnitario = riga.Unitario,
                    scontoUnitario = riga.Unitario * riga.Sconto / 100,
                    scontoLordo = riga.UnitarioIva * riga.Sconto / 100,
                    aliquotaIVA = DocumentoMapper.RisolviAliquotaONatura(riga),
                    importoIVA = Math.Round(riga.ImportoIVA, 2, MidpointRounding.AwayFromZero),
                    imponibile = riga.Unitario * riga.Quantita,
                    imponibileNetto = Math.Round(riga.Importo, 2, MidpointRounding.AwayFromZero),
                    totale = Math.Round(riga.Importo + riga.ImportoIVA, 2, MidpointRounding.AwayFromZero),
                    omaggio = "N",
                    codiceLotteria = null
                });

                progressivo++;
            }

            return lista;
        }
        /// <summary>
        /// Returns all six payment entries at zero except the mapped one, which carries
        /// TotaleLordo; IdTipoPagamento 2 puts the whole amount on PE.
        /// </summary>
        private List<Vendita> CreaVendite(DocumentoCommercialeAde documentoAde)
        {
            decimal importo = documentoAde.TotaleLordo;
            string tipo = MappaTipoPagamento(documentoAde.IdTipoPagamento);

            List<Vendita> vendite = new List<Vendita>
            {
                new Vendita { tipo = "PC", importo = 0 },
                new Vendita { tipo = "PE", importo = 0 },
                new Vendita { tipo = "TR", importo = 0 },
                new Vendita { tipo = "NR_EF", importo = 0 },
                new Vendita { tipo = "NR_PS", importo = 0 },
                new Vendita { tipo = "NR_CS", importo = 0 }
            };

            var voceScelta = vendite.FirstOrDefault(v => v.tipo == tipo);
            if (voceScelta != null)
                voceScelta.importo = importo;

            return vendite;
        }

        /// <summary>
        /// Ids 1 to 6 map in order to PC, PE, TR, NR_EF, NR_PS and NR_CS; any other id, including
        /// 0, falls back to PC.
        /// </summary>
        private string MappaTipoPagamento(int id)
        {
            switch (id)
            {
                case 1: return "PC";
                case 2: return "PE";
                case 3: return "TR";
                case 4: return "NR_EF";
                case 5: return "NR_PS";
                case 6: return "NR_CS";
                default: return "PC";
            }
        }
    }
}
