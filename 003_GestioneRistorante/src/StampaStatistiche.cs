/*
 * Prints a multi-page sales statistics report to a named printer, or to the default one when no
 * name is given. The summary figures appear only on the first page, then seven sections follow in
 * fixed order: products, categories, combo menus, customers, waiters, weekdays and months. The
 * PrintPage handler runs once per page and resumes where the previous page stopped through the
 * captured sezione and indice counters, requesting another page until all seven sections are done.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public static class StampaStatistiche
    {
        public static void Stampa(RiepilogoStatistiche riepilogo, System.Collections.Generic.IList<StatisticaArticolo> prodotti, System.Collections.Generic.IList<StatisticaCategoria> categorie, System.Collections.Generic.IList<StatisticaMenuCombo> menuCombo, System.Collections.Generic.IList<StatisticaCliente> clienti, System.Collections.Generic.IList<StatisticaCameriere> camerieri, System.Collections.Generic.IList<StatisticaGiornoSettimana> giorni, System.Collections.Generic.IList<StatisticaMese> mesi, DateTime da, DateTime a, string nomeStampante)
        {
            PrintDocument documento = new PrintDocument();
            // Without a name the document keeps the system default printer; an unknown name makes
            // IsValid false, and the check below throws before anything is printed.
            if (!string.IsNullOrWhiteSpace(nomeStampante)) documento.PrinterSettings.PrinterName = nomeStampante;
            // Margins are in hundredths of an inch, so 40 is 0.4 inch on each side; MarginBounds
            // in the handler is derived from them.
            documento.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            if (!documento.PrinterSettings.IsValid) throw new InvalidOperationException("La stampante selezionata non è disponibile.");
            // These counters live outside the handler so they survive between pages: sezione is
            // the section being printed, 0 to 6, with 7 meaning finished, and indice is the next
            // row within it.
            int sezione = 0;
            int indice = 0;
            // Cleared after the first page so the totals block is not repeated.
            bool primaPagina = true;
            documento.PrintPage += (sender, e) =>
            {
                // The fonts are created and disposed again on every page.
                using (Font titolo = new Font("Arial", 15, FontStyle.Bold))
                using (Font intestazione = new Font("Arial", 9, FontStyle.Bold))
                using (Font testo = new Font("Arial", 9))
                {
                    // All positions come from MarginBounds, so drawing stays inside the margins;
                    // xDestra is the right edge that anchors the right-aligned columns.
                    int x = e.MarginBounds.Left;
                    int xDestra = e.MarginBounds.Right;
                    int y = e.MarginBounds.Top;
                    e.Graphics.DrawString("STATISTICHE VENDITE", titolo, Brushes.Black, x, y);
                    // The title and period lines are repeated at the top of every page.
                    y += 26;
                    e.Graphics.DrawString("Periodo: " + da.ToString("dd/MM/yyyy") + " - " + a.ToString("dd/MM/yyyy"), testo, Brushes.Black, x, y);
                    y += 18;
                    if (primaPagina)
                    {
                        // C2 formats with the current culture's currency symbol and two decimals.
                        e.Graphics.DrawString("Documenti: " + riepilogo.NumeroDocumenti + "     Incasso: " + riepilogo.Incasso.ToString("C2") + "     Imponibile: " + riepilogo.Imponibile.ToString("C2"), intestazione, Brushes.Black, x, y);
                        y += 16;
                        e.Graphics.DrawString("Contanti: " + riepilogo.IncassoContanti.ToString("C2") + "     Elettronico: " + riepilogo.IncassoElettronico.ToString("C2") + "     Costi: " + riepilogo.Costi.ToString("C2") + "     Margine: " + riepilogo.Margine.ToString("C2"), intestazione, Brushes.Black, x, y);
                        // The extra gap separates the summary from the first section.
                        y += 21;
                        primaPagina = false;
                    }
                    // A new row or heading starts only if more than 20 units remain above the
                    // bottom margin, and the loop stops once all seven sections are done.
                    while (y + 20 < e.MarginBounds.Bottom && sezione < 7)
                    {
                        // indice 0 means the section is just starting, so the rule line and
                        // heading are drawn; an empty list still gets its heading before the check
                        // below moves on to the next section.
                        if (indice == 0)
                        {
                            // The ternary decides only the titles of sections 0 and 1; the if/else
                            // chain below sets the final title for sections 2 to 6.
                            string titoloSezione = sezione == 0 ? "PRODOTTI PIÙ RICHIESTI" : sezione == 1 ? "VENDITE PER CATEGORIA" : sezione == 2 ? "VENDITE PER CAMERIERE" : "REDDITIVITÀ PER GIORNO DELLA SETTIMANA";
                            if (sezione == 2) titoloSezione = "MENU COMBO";
                            else if (sezione == 3) titoloSezione = "VENDITE PER CLIENTE";
                            else if (sezione == 4) titoloSezione = "VENDITE PER CAMERIERE";
                            else if (sezione == 5) titoloSezione = "REDDITIVITÀ PER GIORNO DELLA SETTIMANA";
                            else if (sezione == 6) titoloSezione = "REDDITIVITÀ MENSILE";
                            e.Graphics.DrawLine(Pens.Black, x, y, xDestra, y);
                            y += 5;
                            e.Graphics.DrawString(titoloSezione, intestazione, Brushes.Black, x, y);
                            y += 16;
                        }
                        if (sezione == 0)
                        {
                            // When the list is exhausted the section advances and indice resets,
                            // and continue checks the remaining space again before the next
                            // heading.
                            if (indice >= prodotti.Count) { sezione++; indice = 0; continue; }
                            var riga = prodotti[indice++];
                            // The description is clipped to a rectangle that leaves 220 units free
                            // for the three numeric columns on the right.
                            e.Graphics.DrawString(riga.Descrizione, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 220, 16));
                            StringFormat formato = new StringFormat();
                            // Far alignment with a point makes the text end at that x, so each
                            // number is right-aligned at xDestra-210, xDestra-115 and the right
                            // margin.
                            formato.Alignment = StringAlignment.Far;
                            e.Graphics.DrawString(riga.Quantita.ToString("N2"), testo, Brushes.Black, xDestra - 210, y, formato);
                            e.Graphics.DrawString(riga.Vendite.ToString("C2"), testo, Brushes.Black, xDestra - 115, y, formato);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                        else if (sezione == 1)
                        {
                            if (indice >= categorie.Count) { sezione++; indice = 0; continue; }
                            var riga = categorie[indice++];
                            // Same layout with 205 units kept for the numbers, right-aligned at
                            // xDestra-190, xDestra-95 and the margin.
                            e.Graphics.DrawString(riga.Categoria, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 205, 16));
                            StringFormat formato = new StringFormat();
                            formato.Alignment = StringAlignment.Far;
                            e.Graphics.DrawString(riga.Quantita.ToString("N2"), testo, Brushes.Black, xDestra - 190, y, formato);
                            e.Graphics.DrawString(riga.Vendite.ToString("C2"), testo, Brushes.Black, xDestra - 95, y, formato);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                        else if (sezione == 2)
                        {
                            if (indice >= menuCombo.Count) { sezione++; indice = 0; continue; }
                            var riga = menuCombo[indice++];
                            e.Graphics.DrawString(riga.Descrizione, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 205, 16));
                            StringFormat formato = new StringFormat();
                            formato.Alignment = StringAlignment.Far;
                            e.Graphics.DrawString(riga.Quantita.ToString("N2"), testo, Brushes.Black, xDestra - 190, y, formato);
                            // Combo menus have only quantity and sales, so sales sits at the right
                            // margin.
                            e.Graphics.DrawString(riga.Vendite.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                        else if (sezione == 3)
                        {
                            if (indice >= clienti.Count) { sezione++; indice = 0; continue; }
                            var riga = clienti[indice++];
                            e.Graphics.DrawString(riga.Cliente, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 205, 16));
                            StringFormat formato = new StringFormat();
                            formato.Alignment = StringAlignment.Far;
                            // Customers show the document count, takings and margin in the same
                            // three columns as categories.
                            e.Graphics.DrawString(riga.Documenti.ToString(), testo, Brushes.Black, xDestra - 190, y, formato);
                            e.Graphics.DrawString(riga.Incasso.ToString("C2"), testo, Brushes.Black, xDestra - 95, y, formato);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                        else if (sezione == 4)
                        {
                            if (indice >= camerieri.Count) { sezione++; indice = 0; break; }
                            var riga = camerieri[indice++];
                            e.Graphics.DrawString(riga.Cameriere, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 205, 16));
                            StringFormat formato = new StringFormat();
                            formato.Alignment = StringAlignment.Far;
                            e.Graphics.DrawString(riga.Documenti.ToString(), testo, Brushes.Black, xDestra - 190, y, formato);
                            e.Graphics.DrawString(riga.Incasso.ToString("C2"), testo, Brushes.Black, xDestra - 95, y, formato);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                        else if (sezione == 5)
                        {
                            if (indice >= giorni.Count) { sezione++; indice = 0; continue; }
                            var riga = giorni[indice++];
                            // Five columns here, so the label leaves 335 units and the average
                            // receipt is right-aligned at the margin.
                            e.Graphics.DrawString(riga.Giorno, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 335, 16));
                            StringFormat formato = new StringFormat();
                            formato.Alignment = StringAlignment.Far;
                            e.Graphics.DrawString(riga.Documenti.ToString(), testo, Brushes.Black, xDestra - 325, y, formato);
                            e.Graphics.DrawString(riga.Incasso.ToString("C2"), testo, Brushes.Black, xDestra - 215, y, formato);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), testo, Brushes.Black, xDestra - 105, y, formato);
                            e.Graphics.DrawString(riga.ScontrinoMedio.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                        else
                        {
                            if (indice >= mesi.Count) { sezione++; continue; }
                            var riga = mesi[indice++];
                            e.Graphics.DrawString(riga.Descrizione, testo, Brushes.Black, new RectangleF(x, y, xDestra - x - 335, 16));
                            StringFormat formato = new StringFormat();
                            formato.Alignment = StringAlignment.Far;
                            e.Graphics.DrawString(riga.Documenti.ToString(), testo, Brushes.Black, xDestra - 325, y, formato);
                            e.Graphics.DrawString(riga.Incasso.ToString("C2"), testo, Brushes.Black, xDestra - 215, y, formato);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), testo, Brushes.Black, xDestra - 105, y, formato);
                            e.Graphics.DrawString(riga.ScontrinoMedio.ToString("C2"), testo, Brushes.Black, xDestra, y, formato);
                            y += 18;
                        }
                    }
                    // Another page is requested while any section remains; once sezione reaches 7,
                    // printing ends.
                    e.HasMorePages = sezione < 7;
                }
            };
            // Print calls the handler page by page until HasMorePages is false.
            documento.Print();
        }
    }
}
