/*
 * Builds WPF FlowDocuments for the salon agenda and prints them. One path prints a single
 * appointment reminder straight to the configured receipt printer, with no dialog. The other
 * prints a day-by-day agenda, grouped by operator, through a print dialog. Both paths check the
 * page size, stack paragraphs through the shared Aggiungi helper, and pass the document's
 * paginator to PrintDialog.PrintDocument. Crea builds the agenda for any page size it is given.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Markup;
using BeautySalon.Models;
using BeautySalon.Services;

namespace BeautySalon.Payment
{
    public static class StampaAgenda
    {
        public static void StampaPromemoria(BeautySeduta seduta, string cliente, string operatore)
        {
            // The reminder never opens a dialog, so without a configured printer name it has no
            // target and fails with a message for the user.
            string stampante = ImpostazioniProgramma.StampantePreconto;
            if (string.IsNullOrWhiteSpace(stampante))
                throw new System.InvalidOperationException("Seleziona la stampante 80x80 nelle impostazioni programma.");

            using var server = new System.Printing.LocalPrintServer();
            using var queue = server.GetPrintQueue(stampante);
            var dialog = new PrintDialog { PrintQueue = queue, PrintTicket = queue.DefaultPrintTicket };

            // 80 mm in device-independent pixels is 80 × 96 / 25.4 ≈ 302.4, so a wider printable
            // area is capped at roll width and a narrower one is used as is.
            double larghezza = System.Math.Min(80 * 96 / 25.4, dialog.PrintableAreaWidth), altezza = dialog.PrintableAreaHeight;
            // A non-finite size, or one under 100 units, is treated as an unusable paper setting,
            // and printing stops before a collapsed page is produced.
            if (double.IsNaN(larghezza) || double.IsInfinity(larghezza) || larghezza < 100 || double.IsNaN(altezza) || double.IsInfinity(altezza) || altezza < 100)
                throw new System.InvalidOperationException("Verificare il formato carta nelle proprietà della stampante.");

            // Setting ColumnWidth to the page width keeps the text in one column instead of
            // letting WPF split the page.
            var documento = new FlowDocument { PageWidth = larghezza, PageHeight = altezza, PagePadding = new System.Windows.Thickness(8),
                ColumnWidth = larghezza, FontFamily = new System.Windows.Media.FontFamily("Arial"), FontSize = 12,
                Foreground = System.Windows.Media.Brushes.Black, Language = System.Windows.Markup.XmlLanguage.GetLanguage("it-IT") };
            Aggiungi(documento, "PROMEMORIA APPUNTAMENTO", true, 14);
            Aggiungi(documento, seduta.DataOraInizio.ToString("dddd dd/MM/yyyy", System.Globalization.CultureInfo.GetCultureInfo("it-IT")), true);
            Aggiungi(documento, "Ore " + seduta.DataOraInizio.ToString("HH:mm"), true, 16);
            Aggiungi(documento, "Cliente: " + cliente);
            Aggiungi(documento, "Operatore: " + operatore);
            Aggiungi(documento, "Trattamenti", true);
            // Only detail rows with a positive duration are listed, so a null or zero Durata is
            // skipped. The format 0.### drops trailing zeros, so 2 prints as 2 and 1.5 prints as
            // 1,5.
            foreach (var riga in seduta.Dettagli.Where(r => (r.Durata ?? 0) > 0))
                Aggiungi(documento, riga.Quantita.ToString("0.###", System.Globalization.CultureInfo.GetCultureInfo("it-IT")) + " × " + riga.Descrizione);
            Aggiungi(documento, "Promemoria #" + seduta.IdSeduta + " · " + seduta.Stato);

            dialog.PrintDocument(((System.Windows.Documents.IDocumentPaginatorSource)documento).DocumentPaginator, "Promemoria appuntamento #" + seduta.IdSeduta);
        }

        public static void Stampa(AgendaGiorno agenda, IList<Cliente> clienti, DateTime da, int giorni, int operatore)
        {
            // If the configured queue can't be opened, the exception is swallowed and the dialog
            // keeps its default printer, so the user can still pick one.
            var dialog = new PrintDialog();
            string stampante = ImpostazioniProgramma.StampantePreconto;
            if (!string.IsNullOrWhiteSpace(stampante))
            {
                try { dialog.PrintQueue = new System.Printing.LocalPrintServer().GetPrintQueue(stampante); }
                catch { }
            }
            // Cancelling prints nothing. The agenda is built after the dialog closes because its
            // page size comes from the printer that was chosen.
            if (dialog.ShowDialog() != true) return;
            var documento = Crea(agenda, clienti, da, giorni, operatore, dialog.PrintableAreaWidth, dialog.PrintableAreaHeight);
            dialog.PrintDocument(((System.Windows.Documents.IDocumentPaginatorSource)documento).DocumentPaginator, "Agenda salone " + da.ToString("dd-MM-yyyy"));
        }

        public static System.Windows.Documents.FlowDocument Crea(AgendaGiorno agenda, IList<Cliente> clienti, DateTime da, int giorni, int operatore, double larghezza, double altezza)
        {
            // Pages narrower than 400 units, such as a receipt roll, get smaller padding, fonts
            // and title.
            var compatta = larghezza < 400;
            if (double.IsNaN(larghezza) || double.IsInfinity(larghezza) || larghezza < 100 || double.IsNaN(altezza) || double.IsInfinity(altezza) || altezza < 100)
                throw new System.InvalidOperationException("Il formato della stampante non è valido. Verificare le proprietà della carta.");
            var doc = new FlowDocument
            {
                PageWidth = larghezza,
                PageHeight = altezza,
                PagePadding = new System.Windows.Thickness(compatta ? 8 : 24),
                ColumnWidth = larghezza,
                FontFamily = new System.Windows.Media.FontFamily("Arial"),
                FontSize = compatta ? 11 : 13,
                Foreground = System.Windows.Media.Brushes.Black,
                Background = System.Windows.Media.Brushes.White,
                Language = System.Windows.Markup.XmlLanguage.GetLanguage("it-IT")
            };
            Aggiungi(doc, "AGENDA SALONE", true, compatta ? 14 : 20);
            // With giorni = 3 the range shown ends at da plus 2 days, so the last day is included.
            Aggiungi(doc, giorni == 1 ? da.ToString("dd/MM/yyyy") : da.ToString("dd/MM/yyyy") + " – " + da.AddDays(giorni - 1).ToString("dd/MM/yyyy"));
            // An operatore of 0 means every operator. Any other value keeps only that Id, and the
            // seduta filter below applies the same rule to IdUtente.
            var operatori = agenda.Operatori.Where(o => operatore == 0 || o.Id == operatore).ToList();
            // A seduta is kept when it overlaps the range: it starts before the day after the last
            // one, and its end, as given by TimelineRules.FineVisiva, falls after da.
            var sedute = agenda.Sedute.Where(s => (operatore == 0 || s.IdUtente == operatore) && s.Inizio < da.AddDays(giorni) && TimelineRules.FineVisiva(s) > da).ToList();
            Aggiungi(doc, sedute.Count + " sedute" + (operatore == 0 || operatori.Count <= 0 ? "" : " · " + operatori[0].Nome));
            for (int giornoIndice = 0; giornoIndice < giorni; giornoIndice++)
            {
                var giorno = da.Date.AddDays(giornoIndice);
                Aggiungi(doc, giorno.ToString("dddd dd/MM/yyyy", CultureInfo.GetCultureInfo("it-IT")), true);
                foreach (var op in operatori)
                {
                    // The same per-day overlap test lists a seduta that crosses midnight under
                    // each day it touches. Sorting by IdSeduta after Inizio fixes the order when
                    // start times are equal.
                    var righe = sedute.Where(s => s.IdUtente == op.Id && s.Inizio < giorno.AddDays(1) && TimelineRules.FineVisiva(s) > giorno)
                        .OrderBy(s => s.Inizio).ThenBy(s => s.IdSeduta).ToList();
                    Aggiungi(doc, op.Nome, true);
                    if (righe.Count == 0)
                    {
                        Aggiungi(doc, "Nessuna seduta");
                        continue;
                    }
                    foreach (var s in righe)
                    {
                        var cliente = clienti.FirstOrDefault(c => c.Id == s.IdCliente);
                        // Times alone are enough when start and end share a date. Otherwise day
                        // and month are added to both ends.
                        var orario = s.Inizio.Date == s.Fine.Date
                            ? s.Inizio.ToString("HH:mm") + " – " + s.Fine.ToString("HH:mm")
                            : s.Inizio.ToString("dd/MM HH:mm") + " – " + s.Fine.ToString("dd/MM HH:mm");
                        var par = new Paragraph { Margin = new System.Windows.Thickness(0, 2, 0, 9) };
                        par.Inlines.Add(new Bold(new Run(orario + " · " + (cliente?.Nome ?? "Cliente #" + s.IdCliente))));
                        par.Inlines.Add(new LineBreak());
                        par.Inlines.Add(new Run(s.Stato ?? ""));
                        if (!string.IsNullOrWhiteSpace(s.Trattamenti))
                        {
                            par.Inlines.Add(new LineBreak());
                            par.Inlines.Add(new Run(s.Trattamenti));
                        }
                        if (!string.IsNullOrWhiteSpace(s.Note))
                        {
                            par.Inlines.Add(new LineBreak());
                            par.Inlines.Add(new Run("Note: " + s.Note));
                        }
                        doc.Blocks.Add(par);
                    }
                }
            }
            return doc;
        }

        /// <summary>
        /// Bold headings get a larger top margin and KeepWithNext, so a title is not left alone at
        /// the bottom of a page. A dimensione of 0 keeps the document font size.
        /// </summary>
        private static void Aggiungi(FlowDocument doc, string testo, bool grassetto = false, double dimensione = 0)
        {
            var par = new Paragraph { Margin = new System.Windows.Thickness(0, grassetto ? 8 : 2, 0, 4), KeepWithNext = grassetto };
            if (dimensione > 0) par.FontSize = dimensione;
            par.Inlines.Add(!grassetto ? new Run(testo) : new System.Windows.Documents.Bold(new Run(testo)));
            doc.Blocks.Add(par);
        }
    }
}
