/*
 * Prints a multi-page salon statistics report with System.Drawing, placing text at fixed offsets
 * from the page margins. One PrintPage handler runs once per page. It keeps its place through
 * three captured variables: the current section, the row within it, and whether the first page is
 * done. Each call draws the header, then rows until the page is full or every section is finished.
 * It then sets HasMorePages, so the next page resumes exactly where the last one stopped.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using BeautySalon.Models;

namespace BeautySalon.Payment
{
    public static class StampaStatistiche
    {
        public static void Stampa(RiepilogoStatistiche riepilogo, IList<StatisticaArticolo> prodotti,
            IList<StatisticaCategoria> categorie, IList<StatisticaCliente> clienti,
            IList<StatisticaCameriere> camerieri, IList<StatisticaGiornoSettimana> giorni,
            IList<StatisticaMese> mesi, DateTime da, DateTime a, string nomeStampante)
        {
            var document = new PrintDocument();
            // An empty name keeps the default printer. IsValid is checked after the name is set,
            // so an unknown printer fails before any page is drawn.
            if (!string.IsNullOrWhiteSpace(nomeStampante)) document.PrinterSettings.PrinterName = nomeStampante;
            document.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            if (!document.PrinterSettings.IsValid)
                throw new InvalidOperationException("La stampante selezionata non è disponibile.");

            // These live outside the handler so they survive between pages. sezione runs from 0 to
            // 7, where 7 means finished, and indice is the next row of the current section's list.
            var sezione = 0; var indice = 0; var primaPagina = true;
            document.PrintPage += (_, e) =>
            {
                // The handler runs once per page, so the fonts are created and disposed on each
                // page.
                using var titolo = new Font("Arial", 15, FontStyle.Bold);
                using var testo = new Font("Arial", 9, FontStyle.Bold);
                using var normale = new Font("Arial", 9);
                int sinistra = e.MarginBounds.Left, destra = e.MarginBounds.Right, y = e.MarginBounds.Top;
                e.Graphics.DrawString("STATISTICHE SALONE", titolo, Brushes.Black, sinistra, y);
                y += 26;
                e.Graphics.DrawString("Periodo: " + da.ToString("dd/MM/yyyy") + " - " + a.ToString("dd/MM/yyyy"), normale, Brushes.Black, sinistra, y);
                y += 18;
                // Every page repeats the title and period, but the money summary appears only on
                // the first page.
                if (primaPagina)
                {
                    e.Graphics.DrawString("Documenti: " + riepilogo.NumeroDocumenti + "     Incasso: " + riepilogo.Incasso.ToString("C2") + "     Imponibile: " + riepilogo.Imponibile.ToString("C2"), testo, Brushes.Black, sinistra, y);
                    y += 16;
                    e.Graphics.DrawString("Contanti: " + riepilogo.IncassoContanti.ToString("C2") + "     Elettronico: " + riepilogo.IncassoElettronico.ToString("C2") + "     Costi: " + riepilogo.Costi.ToString("C2") + "     Margine: " + riepilogo.Margine.ToString("C2"), testo, Brushes.Black, sinistra, y);
                    y += 21;
                    primaPagina = false;
                }

                // The loop stops once fewer than 20 units remain above the bottom margin, and the
                // remaining rows carry over to the next page.
                while (y + 20 < e.MarginBounds.Bottom && sezione < 7)
                {
                    // A separator line and title are drawn each time a section is entered at row
                    // 0, so an empty list still prints its heading before the section moves on.
                    if (indice == 0)
                    {
                        // Titles map 0 to products, 1 to categories, 3 to clients, 4 to operators,
                        // 5 to weekdays and 6 to months. Section 2 is skipped with no title or
                        // rows, and indice stays 0 so section 3 draws its own heading.
                        var titoloSezione = sezione == 0 ? "TRATTAMENTI E PRODOTTI" : sezione == 1 ? "VENDITE PER CATEGORIA" : sezione == 2 ? "VENDITE PER OPERATORE" : "REDDITIVITÀ PER GIORNO DELLA SETTIMANA";
                        if (sezione == 2) { sezione++; continue; }
                        if (sezione == 3) titoloSezione = "VENDITE PER CLIENTE"; else if (sezione == 4) titoloSezione = "VENDITE PER OPERATORE"; else if (sezione == 5) titoloSezione = "REDDITIVITÀ PER GIORNO DELLA SETTIMANA"; else if (sezione == 6) titoloSezione = "REDDITIVITÀ MENSILE";

                        e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);
                        y += 5;
                        e.Graphics.DrawString(titoloSezione, testo, Brushes.Black, sinistra, y); y += 16;
                    }

                    // Each pass draws one row and advances indice. When a list runs out, most
                    // branches move to the next section with indice reset, and that section's
                    // heading follows on the same page if space remains.
                    if (sezione == 0)
                    {
                        if (indice >= prodotti.Count) { sezione++; indice = 0; }
                        else
                        {
                            var p = prodotti[indice++];
                            // The description is clipped to one line ending 220 units before the
                            // right margin. That leaves room for three right-aligned amounts whose
                            // right edges sit at destra − 210, destra − 115 and destra.
                            e.Graphics.DrawString(p.Descrizione, normale, Brushes.Black, new RectangleF(sinistra, y, destra - sinistra - 220, 16));
                            var allineamento = new StringFormat { Alignment = StringAlignment.Far };
                            e.Graphics.DrawString(p.Quantita.ToString("N2"), normale, Brushes.Black, destra - 210, y, allineamento);
                            e.Graphics.DrawString(p.Vendite.ToString("C2"), normale, Brushes.Black, destra - 115, y, allineamento);
                            e.Graphics.DrawString(p.Margine.ToString("C2"), normale, Brushes.Black, destra, y, allineamento);
                            y += 18;
                        }
                    }
                    else if (sezione == 1)
                    {
                        if (indice >= categorie.Count) { sezione++; indice = 0; }
                        else
                        {
                            var c = categorie[indice++];
                            e.Graphics.DrawString(c.Categoria, normale, Brushes.Black, new RectangleF(sinistra, y, destra - sinistra - 205, 16));
                            var allineamento = new StringFormat { Alignment = StringAlignment.Far };
                            e.Graphics.DrawString(c.Quantita.ToString("N2"), normale, Brushes.Black, destra - 190, y, allineamento);
                            e.Graphics.DrawString(c.Vendite.ToString("C2"), normale, Brushes.Black, destra - 95, y, allineamento);
                            e.Graphics.DrawString(c.Margine.ToString("C2"), normale, Brushes.Black, destra, y, allineamento);
                            y += 18;
                        }
                    }
                    else if (sezione == 3)
                    {
                        if (indice >= clienti.Count) { sezione++; indice = 0; }
                        else
                        {
                            var riga = clienti[indice++];
                            e.Graphics.DrawString(riga.Cliente, normale, Brushes.Black, new RectangleF(sinistra, y, destra - sinistra - 205, 16));
                            var allineamento = new StringFormat { Alignment = StringAlignment.Far };
                            e.Graphics.DrawString(riga.Documenti.ToString(), normale, Brushes.Black, destra - 190, y, allineamento);
                            e.Graphics.DrawString(riga.Incasso.ToString("C2"), normale, Brushes.Black, destra - 95, y, allineamento);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), normale, Brushes.Black, destra, y, allineamento);
                            y += 18;
                        }
                    }
                    else if (sezione == 4)
                    {
                        // Finishing the operator list leaves the loop at once, so the rest of the
                        // page stays empty. The weekday section then starts on a new page, which
                        // is requested because sezione is now 5, below 7.
                        if (indice >= camerieri.Count) { sezione++; indice = 0; break; }
                        var riga = camerieri[indice++];
                        e.Graphics.DrawString(riga.Cameriere, normale, Brushes.Black, new RectangleF(sinistra, y, destra - sinistra - 205, 16));
                        var allineamento = new StringFormat { Alignment = StringAlignment.Far };
                        e.Graphics.DrawString(riga.Documenti.ToString(), normale, Brushes.Black, destra - 190, y, allineamento);
                        e.Graphics.DrawString(riga.Incasso.ToString("C2"), normale, Brushes.Black, destra - 95, y, allineamento);
                        e.Graphics.DrawString(riga.Margine.ToString("C2"), normale, Brushes.Black, destra, y, allineamento);
                        y += 18;
                    }
                    else if (sezione == 5)
                    {
                        if (indice >= giorni.Count) { sezione++; indice = 0; }
                        else
                        {
                            var riga = giorni[indice++];
                            // This section has five columns: the label ends 335 units before the
                            // right margin, and four amounts are right-aligned at destra − 325,
                            // destra − 215, destra − 105 and destra.
                            e.Graphics.DrawString(riga.Giorno, normale, Brushes.Black, new RectangleF(sinistra, y, destra - sinistra - 335, 16));
                            var allineamento = new StringFormat { Alignment = StringAlignment.Far };
                            e.Graphics.DrawString(riga.Documenti.ToString(), normale, Brushes.Black, destra - 325, y, allineamento);
                            e.Graphics.DrawString(riga.Incasso.ToString("C2"), normale, Brushes.Black, destra - 215, y, allineamento);
                            e.Graphics.DrawString(riga.Margine.ToString("C2"), normale, Brushes.Black, destra - 105, y, allineamento);
                            e.Graphics.DrawString(riga.ScontrinoMedio.ToString("C2"), normale, Brushes.Black, destra, y, allineamento);
                            y += 18;
                        }
                    }
                    else
                    {
                        // Passing the last month sets sezione to 7, which ends the loop and,
                        // through HasMorePages below, the page sequence.
                        if (indice >= mesi.Count) { sezione++; continue; }
                        var riga = mesi[indice++];
                        e.Graphics.DrawString(riga.Descrizione, normale, Brushes.Black, new RectangleF(sinistra, y, destra - sinistra - 335, 16));
                        var allineamento = new StringFormat { Alignment = StringAlignment.Far };
                        e.Graphics.DrawString(riga.Documenti.ToString(), normale, Brushes.Black, destra - 325, y, allineamento);
                        e.Graphics.DrawString(riga.Incasso.ToString("C2"), normale, Brushes.Black, destra - 215, y, allineamento);
                        e.Graphics.DrawString(riga.Margine.ToString("C2"), normale, Brushes.Black, destra - 105, y, allineamento);
                        e.Graphics.DrawString(riga.ScontrinoMedio.ToString("C2"), normale, Brushes.Black, destra, y, allineamento);
                        y += 18;
                    }
                }
                // While sections remain, the print system calls the handler again for another
                // page.
                e.HasMorePages = sezione < 7;
            };
            // The state variables belong to this call, so each Stampa starts from the first
            // section and the first page.
            document.Print();
        }
    }
}
