/*
 * Sends pending commercial documents to ADE and records each outcome in a repository.
 * DocumentoCommercialeService takes an id from DocumentoRepository, locks and loads the document,
 * maps it with DocumentoMapper and passes both forms to an IAdeSender. It marks the document sent
 * only when the result carries success, a progressive and a transaction id; every other outcome,
 * including an exception, marks it for a retry. AdeSenderAdapter is that sender: it builds a
 * DC.RootObject from company data and the document, sends it over a saved cookie session,
 * downloads the PDF and has DocumentoCommercialePrinter print a text receipt. The printer keeps
 * the receipt text in a static reader that its page handler reads line by line, so the reader must
 * be set before printing starts.
 */
using Esiti;
using SyviVel.Classi;
using SyviVel.Core;
using SyviVel.POS_Classi;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;

namespace SyviVel.DC
{
    /// <summary>
    /// Runs one document at a time through lock, load, checks, mapping and send, and reports every
    /// outcome back to the repository as either sent or to be retried.
    /// </summary>
    public class DocumentoCommercialeService
    {
        private readonly DocumentoRepository _repository;
        private readonly IAdeSender _adeSender;

        public DocumentoCommercialeService(DocumentoRepository repository, IAdeSender adeSender)
        {
            _repository = repository;
            _adeSender = adeSender;
        }

        /// <summary>
        /// Handles a single pending document per call and does nothing when the repository returns
        /// no id.
        /// </summary>
        public void ElaboraProssimoDocumento()
        {
            int? idFattura = _repository.TrovaProssimoDocumentoDaInviare();
            if (!idFattura.HasValue)
                return;

            ElaboraDocumento(idFattura.Value);
        }

        /// <summary>
        /// Only this method changes a document's state, and it ends on exactly one repository mark
        /// on every path after the lock. If the lock is refused it returns with no mark at all.
        /// </summary>
        public void ElaboraDocumento(int idFattura)
        {
            // The lock is taken before loading, so the checks below read the document only after
            // it has been claimed.
            bool lockOk = _repository.ProvaABloccareDocumento(idFattura);
            if (!lockOk)
                return;

            try
            {
                DocumentoDaInviare documentoDb = _repository.CaricaDocumento(idFattura);

                if (documentoDb == null)
                {
                    _repository.MarcaPerNuovoTentativo(idFattura, "Documento non trovato.");
                    return;
                }

                // The flag is read again on the loaded data, so a document whose flag was cleared
                // after it was picked as pending is not sent.
                if (!documentoDb.Testata.InsertDaPalm)
                {
                    _repository.MarcaPerNuovoTentativo(
                        idFattura,
                        "Documento non più marcato come InsertDaPalm.");
                    return;
                }

                // A null model and a model with no rows are treated as separate failures, each
                // with its own retry message.
                DocumentoCommercialeAde documentoAde =
                    DocumentoMapper.ToAdeModel(documentoDb);

                if (documentoAde == null)
                {
                    _repository.MarcaPerNuovoTentativo(
                        idFattura,
                        "Errore nella creazione del modello ADE.");
                    return;
                }

                if (documentoAde.Righe == null || documentoAde.Righe.Count == 0)
                {
                    _repository.MarcaPerNuovoTentativo(
                        idFattura,
                        "Documento senza righe valide.");
                    return;
                }

                AdeInvioResult risultato =
                    _adeSender.InviaDocumento(documentoDb, documentoAde);

                // Success alone is not enough. The agency progressive and the transaction id must
                // both be non-blank before the document is marked as sent. Either missing one sends
                // it back for a retry.
                if (ConfermaAdeValida(risultato))
                {
                    _repository.MarcaComeInviato(
                        idFattura,
                        risultato);
                }
                else
                {
                    // The sender's own message is stored when there is one; a null result or a
                    // blank message falls back to a generic text.
                    string motivo =
                        risultato == null || string.IsNullOrWhiteSpace(risultato.Messaggio)
                            ? "Invio ADE non confermato."
                            : risultato.Messaggio;

                    _repository.MarcaPerNuovoTentativo(
                        idFattura,
                        motivo);
                }
            }
            catch (Exception ex)
            {
                // The full exception text, stack trace included, becomes the retry reason, so no
                // exception from loading, mapping or sending escapes this method.
                _repository.MarcaPerNuovoTentativo(
                    idFattura,
                    ex.ToString());
            }
        }

        public void ElaboraTuttiIDocumenti()
        {
            // The loop stops when the repository returns no id, or an id already handled in this
            // call: a document marked for a retry is left for a later call.
            HashSet<int> giaElaborati = new HashSet<int>();
            while (true)
            {
                int? idFattura = _repository.TrovaProssimoDocumentoDaInviare();
                // HashSet.Add returns false for an id already in the set, so a repeated id ends
                // the loop in the same test as a missing one.
                if (!idFattura.HasValue || !giaElaborati.Add(idFattura.Value))
                    break;

                ElaboraDocumento(idFattura.Value);
            }
        }

        /// <summary>
        /// The checks run in order and the first one that fails returns false. A result built by
        /// AdeSenderAdapter.Errore always fails at Successo, because that method sets it to false.
        /// </summary>
        private bool ConfermaAdeValida(AdeInvioResult result)
        {
            if (result == null)
                return false;

            if (!result.Successo)
                return false;

            if (string.IsNullOrWhiteSpace(result.ProgDC))
                return false;

            if (string.IsNullOrWhiteSpace(result.IdTrx))
                return false;

            return true;
        }
    }

    /// <summary>
    /// Implements IAdeSender for one document per call. Each failure is returned as an error result
    /// rather than thrown.
    /// </summary>
    public class AdeSenderAdapter : IAdeSender
    {
        /// <summary>
        /// The returned IdTrx and ProgDC come from ADE's reply, not from the id generated here. A
        /// result counts as success only once ADE has accepted the document; the PDF download and
        /// the printing afterwards cannot turn it into a failure.
        /// </summary>
        public AdeInvioResult InviaDocumento(
            DocumentoDaInviare documentoDb,
            DocumentoCommercialeAde documentoAde)
        {
            try
            {
                // Format "N" gives 32 hex digits with no hyphens.
                string idtrx = Guid.NewGuid().ToString("N");

                // Only the first company entry is used; an empty array gives null and an error
                // result.
                Utility.AziendaInUso az = Utility.ArrayAziendaInUso.FirstOrDefault();
                if (az == null)
                    return Errore("Dati azienda non disponibili.");

                // dataOra uses the local clock with InvariantCulture, so it is always
                // day/month/year with slashes and colons whatever the machine culture is.
                // importoTotaleIva is stored as a float, while the other totals are copied from
                // the header as they are.
                DC.RootObject dc = new DC.RootObject
                {
                    datiTrasmissione = new DC.DatiTrasmissione
                    {
                        formato = "DCW10"
                    },
                    cedentePrestatore = new DC.CedentePrestatore
                    {
                        identificativiFiscali = new DC.IdentificativiFiscali
                        {
                            codicePaese = "IT",
                            partitaIva = Utility.Piva,
                            codiceFiscale = Utility.CF
                        },
                        altriDatiIdentificativi = new DC.AltriDatiIdentificativi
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
                    },
                    documentoCommerciale = new DC.DocumentoCommerciale
                    {
                        flagDocCommPerRegalo = false,
                        progressivoCollegato = null,
                        dataOra = DateTime.Now.ToString(
                            "dd/MM/yyyy HH:mm:ss",
                            CultureInfo.InvariantCulture),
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
                        cfCessionarioCommittente = null
                    },
                    flagIdentificativiModificati = false,
                    idtrx = idtrx
                };

                string cookiePath = "cookie_ade.json";
                // No login happens here: if TestInfoMe rejects the saved session, nothing is sent.
                CookieContainer cookie = CookieHelper.CaricaCookie(cookiePath);

                if (!SessioneHelper.TestInfoMe(cookie))
                    return Errore("Sessione ADE scaduta o non valida.");

                // The document is wrapped in a one-item list, and only the first esito is read.
                List<DC.RootObject> dcList = new List<DC.RootObject> { dc };
                SendService service = new SendService();
                List<Esito> esiti = service.SendDC_DopoLogin(dcList, cookie);

                if (esiti == null || esiti.Count == 0)
                    return Errore("Nessun esito restituito da ADE.");

                Esito esito = esiti[0];
                if (esito == null)
                    return Errore("Esito ADE nullo.");

                if (!esito.esito)
                {
                    string msg = "Invio ADE fallito.";
                    if (esito.errori != null && esito.errori.Count > 0)
                    {
                        // Null errors are skipped and each code and description pair is trimmed.
                        // With a null code and description "x", null concatenates as empty, giving
                        // " x" and then "x". Two errors "A a" and "B b" give "A a | B b".
                        msg = string.Join(" | ",
                            esito.errori
                                .Where(e => e != null)
                                .Select(e => (e.codice + " " + e.descrizione).Trim()));
                    }

                    return Errore(msg);
                }

                // Null values become empty strings before the blank checks, so a missing value and
                // a whitespace value fail the same way.
                string progressivo = (esito.progressivo ?? "").Trim();
                string idTrxAde = (esito.idtrx ?? "").Trim();

                if (string.IsNullOrWhiteSpace(progressivo))
                    return Errore("Progressivo ADE vuoto.");

                if (string.IsNullOrWhiteSpace(idTrxAde))
                    return Errore("idtrx ADE vuoto.");

                // The PDF folder sits under the application base directory and is created on first
                // use.
                string pDownload = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DownloadPDF");
                if (!Directory.Exists(pDownload))
                    Directory.CreateDirectory(pDownload);

                string nomeFile = null;
                try
                {
                    nomeFile = PdfHelper.ScaricaPdfDocumento(idTrxAde, cookie, pDownload, false);
                }
                catch (Exception)
                {
                    // The document is already accepted by ADE, so a failed download keeps it sent.
                }

                // Only the bare file name is kept, not the folder, for storing and printing. A
                // null or blank download result leaves the file name blank on a sent document.
                string nomePdf = Path.GetFileName(nomeFile ?? "");

                string messaggio = "Documento inviato correttamente.";
                if (string.IsNullOrWhiteSpace(nomePdf))
                    messaggio = "Documento inviato, PDF non scaricato.";

                // DocumentoInviato carries the exact payload that was sent, alongside ADE's
                // progressive and transaction id.
                AdeInvioResult nm = new AdeInvioResult();
                nm.Successo = true;
                nm.Esito = "OK";
                nm.Messaggio = messaggio;
                nm.ProgDC = progressivo;
                nm.IdTrx = idTrxAde;
                nm.NomeFileDC = nomePdf;
                nm.DocumentoInviato = dc;

                // Printing runs only after the send has succeeded. An exception thrown here does
                // not change the result, because the document is already sent.
                try
                {
                    // aEmail is false, so this call always takes the print branch and never the
                    // email branch.
                    DocumentoCommercialePrinter.InvioSTampa(
                        dc,
                        nm.ProgDC,
                        nm.NomeFileDC,
                        documentoAde.IdTipoPagamento,
                        false,
                        ""
                    )
                    ;
                }
                catch (Exception)
                {
                }

                return nm;
            }
            catch (Exception ex)
            {
                // Any unexpected exception, for instance from building the payload, becomes an
                // error result carrying the full exception text.
                return Errore(ex.ToString());
            }
        }

        /// <summary>
        /// Blank strings rather than nulls are used for ProgDC and IdTrx, and ConfermaAdeValida
        /// rejects them as well.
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
        /// Rows that are null, have a quantity of zero or less, or have a blank description are
        /// dropped. Ids count only the kept rows, so with three rows where the second is dropped
        /// the ids are "1" and "2".
        /// </summary>
        private List<DC.ElementiContabili> CreaElementiContabili(DocumentoDaInviare documentoDb)
        {
            List<DC.ElementiContabili> elementi = new List<DC.ElementiContabili>();
            int progressivo = 1;

            foreach (DocumentoDettaglio det in documentoDb.Dettagli
                .Where(d => d != null
                         && d.Quantita > 0
                         && !string.IsNullOrWhiteSpace(d.Descrizione)))
            {
                // Amounts round midpoints away from zero, so 0.125 becomes 0.13 rather than 0.12.
                // totale rounds the sum rather than adding rounded parts: Importo 0.125 and
                // ImportoIVA 0.125 give imponibile 0.13 and importoIVA 0.13 but totale 0.25.
                elementi.Add(new DC.ElementiContabili
                {
                    idElementoContabile = progressivo.ToString(),
                    resiPregressi = 0,
                    reso = 0,
                    quantita = det.Quantita,
                    descrizioneProdotto = det.Descrizione.Trim(),
                    aliquotaIVA = det.Iva.ToString(),
                    prezzoLordo = det.UnitarioIva,
                    prezzoUnitario = det.Unitario,
                    scontoUnitario = 0,
                    scontoLordo = 0,
                    importoIVA = Math.Round(det.ImportoIVA, 2, MidpointRounding.AwayFromZero),
                    imponibile = Math.Round(det.Importo, 2, MidpointRounding.AwayFromZero),
                    imponibileNetto = Math.Round(det.Importo, 2, MidpointRounding.AwayFromZero),
                    totale = Math.Round(det.Importo + det.ImportoIVA, 2, MidpointRounding.AwayFromZero),
                    omaggio = "N",
                    codiceLotteria = null
                });

                progressivo++;
            }

            return elementi;
        }

        /// <summary>
        /// All six payment types are always listed. Only the mapped one gets the gross total and
        /// the rest stay at 0. With id 2, "PE" gets TotaleLordo and the other five get 0.
        /// </summary>
        private List<DC.Vendita> CreaVendite(DocumentoCommercialeAde documentoAde)
        {
            decimal total = documentoAde.TotaleLordo;
            string tipo = MappaTipoPagamento(documentoAde.IdTipoPagamento);

            List<DC.Vendita> vendite = new List<DC.Vendita>
            {
                new DC.Vendita { tipo = "PC", importo = 0 },
                new DC.Vendita { tipo = "PE", importo = 0 },
                new DC.Vendita { tipo = "TR", importo = 0 },
                new DC.Vendita { tipo = "NR_EF", importo = 0 },
                new DC.Vendita { tipo = "NR_PS", importo = 0 },
                new DC.Vendita { tipo = "NR_CS", importo = 0 }
            };

            // MappaTipoPagamento always returns one of the six listed types, so v is found for
            // every id.
            DC.Vendita v = vendite.FirstOrDefault(x => x.tipo == tipo);
            if (v != null)
                v.importo = total;

            return vendite;
        }

        /// <summary>
        /// Ids 1 to 6 map in order to the six payment types; any other id, including 0 or a
        /// negative one, maps to "PC".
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

    /// <summary>
    /// The receipt text is shared through a static field. InvioSTampa sets it and closes it, and
    /// Pd_PrintPage reads it while Print runs, so one print must finish before the next starts.
    /// </summary>
    public static class DocumentoCommercialePrinter
    {
        private static StringReader _streamToPrint;

        /// <summary>
        /// Builds the receipt as plain text from the sent payload: a header, one line per element
        /// and a footer. The text is then either printed or passed on for email. Header lines are
        /// centred with a width of 40.
        /// </summary>
        public static void InvioSTampa(DC.RootObject dC, string progressivoDC, string nomeFileDC, int pagoTipo = 1, bool aEmail = false, string indEmail = "")
        {
            RegSettings impostazioni = new RegSettings();
            // A non-null resoAnnullo switches the title to annulment, adds the referenced
            // progressive, and adds the "Lotteria: " label to the electronic payment line.
            string annulloMsg = dC.documentoCommerciale.resoAnnullo == null ? "di vendita o prestazione" : "emesso per ANNULLAMENTO";
            string AnnulloDim = dC.documentoCommerciale.resoAnnullo == null ? "" : Extension.centeredString("Doc. di rif. N. " + dC.documentoCommerciale.resoAnnullo.progressivo, 40);
            string lotteria = dC.documentoCommerciale.resoAnnullo == null ? "" : "Lotteria: ";
            string payType = "";
            // Only 1, 2 and 3 have their own labels; every other value prints the cash label.
            switch (pagoTipo)
            {
                case 1: payType = "Pagamento contante"; break;
                case 2: payType = "Pagamento Elettronico     " + lotteria; break;
                case 3: payType = "Non Riscosso"; break;
                default: payType = "Pagamento contante"; break;
            }

            string header = string.Concat(
                    Extension.centeredString(dC.cedentePrestatore.altriDatiIdentificativi.denominazione, 40), Environment.NewLine,
                    Extension.centeredString("Partita IVA/CF:" + dC.cedentePrestatore.identificativiFiscali.partitaIva, 40), Environment.NewLine,
                    Extension.centeredString(dC.cedentePrestatore.altriDatiIdentificativi.indirizzo + ", " + dC.cedentePrestatore.altriDatiIdentificativi.numeroCivico, 40), Environment.NewLine,
                    Extension.centeredString(dC.cedentePrestatore.altriDatiIdentificativi.comune + " (" + dC.cedentePrestatore.altriDatiIdentificativi.provincia + "), " + dC.cedentePrestatore.altriDatiIdentificativi.cap, 40), Environment.NewLine, Environment.NewLine,
                    Extension.centeredString("DOCUMENTO COMMERCIALE", 40), Environment.NewLine,
                    Extension.centeredString(annulloMsg, 40), Environment.NewLine,
                    AnnulloDim, Environment.NewLine, Environment.NewLine, Environment.NewLine
                );

            string elementi = "Q.t" + (char)224 + " Descrizione       IVA Prezzo  SC" + Environment.NewLine;
            // Element columns use widths of 4, 16 and 8, with the VAT rate placed between them
            // unpadded.
            for (int i = 0; i < dC.documentoCommerciale.elementiContabili.Count; i++)
            {
                var el = dC.documentoCommerciale.elementiContabili[i];
                elementi += Extension.RetriveLeft(el.quantita.ToString(), 4) + " ";
                elementi += Extension.RetriveLeft(el.descrizioneProdotto, 16) + "  ";
                elementi += el.aliquotaIVA + "  ";
                // These roundings use the default midpoint rule of Math.Round, not the
                // away-from-zero rule used when the elements were built.
                elementi += Extension.RetriveLeft(Math.Round(el.prezzoLordo, 2).ToString(), 8);
                elementi += Extension.RetriveLeft(Math.Round(el.scontoLordo, 2).ToString(), 8) + Environment.NewLine;
            }
            string footer = Environment.NewLine + Environment.NewLine + payType + Environment.NewLine +
                           "Totale imponibile: " + Math.Round(dC.documentoCommerciale.totaleImponibile, 2) + Environment.NewLine +
                           "Totale IVA: " + Math.Round((decimal)dC.documentoCommerciale.importoTotaleIva, 2) + Environment.NewLine +
                           "Totale Complessivo: € " + Math.Round(dC.documentoCommerciale.ammontareComplessivo, 2) + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                           "------------------------------------------------" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                           progressivoDC + " del " + dC.documentoCommerciale.dataOra;

            string body = header + elementi + footer;
            // The reader must hold the text before Print is called, because Pd_PrintPage reads
            // from it during that call.
            _streamToPrint = new StringReader(body);

            try
            {
                if (aEmail)
                {
                    CreateTestMessage(indEmail, body, nomeFileDC);
                }
                else
                {
                    // Printing happens only when ConfermaPRT is set. A blank printer name keeps
                    // the system default printer, and an invalid printer prints nothing and raises
                    // no error.
                    if (impostazioni.ConfermaPRT)
                    {
                        PrintDocument pd = new PrintDocument();
                        if (impostazioni.PRTPREDEFINITADC != "")
                            pd.PrinterSettings.PrinterName = impostazioni.PRTPREDEFINITADC;
                        pd.PrintPage += new PrintPageEventHandler(Pd_PrintPage);
                        if (pd.PrinterSettings.IsValid)
                            pd.Print();
                    }
                }
            }
            finally
            {
                // The reader is closed even when Print throws; the exception still reaches the
                // caller, where AdeSenderAdapter catches it.
                _streamToPrint.Close();
            }
        }

        /// <summary>
        /// Called once per page by PrintDocument. It draws lines until the page is full or the text
        /// runs out, then asks for another page if needed.
        /// </summary>
        private static void Pd_PrintPage(Object sender, PrintPageEventArgs ev)
        {
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            // Moves drawing left by the printer's hard margin, so text starts at the physical left
            // edge instead of the printable area's edge.
            float leftMargin = -ev.PageSettings.HardMarginX;
            float topMargin = 50;
            string line = null;
            using (Font printFont = new Font("Consolas", 10))
            {
                // The line count uses the whole page height. For example, a height of 1100 with a
                // line height of 20 allows 55 lines, drawn from y = 50 in steps of 20.
                linesPerPage = ev.PageBounds.Height / printFont.GetHeight(ev.Graphics);
                // count is tested before ReadLine, so once the page is full no line is read from
                // the reader and then left undrawn.
                while (count < linesPerPage && ((line = _streamToPrint.ReadLine()) != null))
                {
                    yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                    ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
                    count++;
                }
                // When the loop stops on a full page, line still holds the last drawn line, so
                // another page is requested. The next call then draws from the following line, or
                // reads null and ends the job.
                ev.HasMorePages = line != null;
            }
        }

        private static void CreateTestMessage(string indEmail, string corpo, string nomeFileDC)
        {
        }
    }

} // fine namespace SyviVel.DC
