/*
 * Prints a non-fiscal pre-bill on the printer set in the program settings, using
 * System.Drawing.Printing. Stampa checks the configuration, keeps the selected lines not yet
 * documented with cover-charge lines first, and then draws everything in one PrintPage handler.
 * The total is printed as passed in and is not recomputed from the lines. The handler never sets
 * HasMorePages, so the output is always one page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public static class StampaPreconto
    {
        public static void Stampa(IEnumerable<RigaContoParziale> righe, decimal totale, string intestazione = null)
        {
            // Throws before any printer access when none is configured. In the ordering below,
            // cover-charge lines, matched by article id or by the text "COPERTO", get key 0.
            // OrderBy is stable, so the lines keep their original order within each key.
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto)) throw new InvalidOperationException("Configura prima la stampante del preconto nelle Impostazioni programma.");
            // Il coperto viene riportato per primo.
            List<RigaContoParziale> elenco = righe.Where(riga => riga.Selezionata && !riga.Documentata)
                .OrderBy(riga => riga.IdArticolo != Database.IdArticoloCoperto && !string.Equals((riga.Descrizione ?? string.Empty).Trim(), "COPERTO", StringComparison.OrdinalIgnoreCase) ? 1 : 0)
                .ToList();
            PrintDocument documento = new PrintDocument();
            documento.PrinterSettings.PrinterName = ImpostazioniProgramma.StampantePreconto;
            // Le coordinate partono dai bordi della pagina, senza applicare un doppio margine.
            documento.OriginAtMargins = false;
            // Piccolo margine di sicurezza contro l'imprecisione dei driver di stampa.
            documento.DefaultPageSettings.Margins = new Margins(4, 4, 4, 4);
            // IsValid is checked after the name is set, so an unknown or offline printer name
            // throws here.
            if (!documento.PrinterSettings.IsValid) throw new InvalidOperationException("La stampante configurata per il preconto non è disponibile.");

            // The handler runs when Print is called. Fonts are rebuilt from the size setting each
            // time and disposed at the end.
            documento.PrintPage += (sender, e) =>
            {
                float baseFont = ImpostazioniProgramma.DimensioneFontPreconto;
                using (Font titolo = new Font("Arial", baseFont + 3, FontStyle.Bold))
                using (Font testo = new Font("Arial", baseFont))
                using (Font evidenza = new Font("Arial", baseFont + 1, FontStyle.Bold))
                using (Font totaleFont = new Font("Arial", baseFont + 2, FontStyle.Bold))
                {
                    // Positions come from PageBounds plus a 6-pixel inset, not from the margins,
                    // which fits OriginAtMargins being false.
                    int left = e.PageBounds.Left + 6;
                    int right = e.PageBounds.Right - 6;
                    int y = e.PageBounds.Top + 6;
                    const int colonnaImporto = 52;
                    // Limitiamo anche la larghezza del testo: sulle carte termiche le misure fisiche
                    // del driver possono contenere pochi pixel oltre il margine stampabile.
                    int larghezzaTesto = Math.Max(70, right - left - colonnaImporto - 4);

                    e.Graphics.DrawString("PRECONTO", titolo, Brushes.Black, left, y);
                    // The title and date rows use fixed steps; only the heading and item rows are
                    // measured.
                    y += 24;
                    e.Graphics.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), testo, Brushes.Black, left, y);
                    y += 18;
                    if (!string.IsNullOrWhiteSpace(intestazione))
                    {
                        // The heading wraps to the full width, and its measured height moves y
                        // below it.
                        SizeF misura = e.Graphics.MeasureString(intestazione, testo, right - left);
                        e.Graphics.DrawString(intestazione, testo, Brushes.Black, new RectangleF(left, y, right - left, misura.Height));
                        y += (int)Math.Ceiling(misura.Height) + 3;
                    }
                    e.Graphics.DrawLine(Pens.Black, left, y, right, y);
                    y += 6;

                    // Without grouping, every line falls into one group with an empty key and no
                    // heading is drawn; a blank category becomes "ALTRO".
                    IEnumerable<IGrouping<string, RigaContoParziale>> gruppi = ImpostazioniProgramma.RaggruppaPrecontoPerCategoria
                        ? elenco.GroupBy(riga => string.IsNullOrWhiteSpace(riga.Categoria) ? "ALTRO" : riga.Categoria)
                        : elenco.GroupBy(riga => string.Empty);
                    foreach (IGrouping<string, RigaContoParziale> gruppo in gruppi)
                    {
                        if (ImpostazioniProgramma.RaggruppaPrecontoPerCategoria)
                        {
                            e.Graphics.DrawString(gruppo.Key.ToUpperInvariant(), evidenza, Brushes.Black, left, y);
                            y += (int)Math.Ceiling(evidenza.GetHeight(e.Graphics)) + 3;
                        }
                        foreach (RigaContoParziale riga in gruppo)
                        {
                            // Preserva il cent finale evitando sforamenti con quantità del tipo 1/3.
                            decimal importoRiga = riga.Quantita == 0 ? 0m : Math.Round(riga.Totale * (decimal)riga.QuantitaDaDocumentare / (decimal)riga.Quantita, 2);
                            string descrizioneRiga = (riga.Aggiunta ? "  + " : "") + riga.Descrizione;
                            string prefissoQuantita = riga.QuantitaDaDocumentare.ToString("0.##") + " x ";
                            string riepilogoRiga = prefissoQuantita + descrizioneRiga;
                            // The description wraps within larghezzaTesto, and its height also
                            // sets the height of the right-aligned amount box on the same row.
                            SizeF misuraRiga = e.Graphics.MeasureString(riepilogoRiga, testo, larghezzaTesto);
                            e.Graphics.DrawString(riepilogoRiga, testo, Brushes.Black, new RectangleF(left, y, larghezzaTesto, misuraRiga.Height));
                            using (StringFormat formato = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Near })
                                e.Graphics.DrawString(importoRiga.ToString("0.00"), testo, Brushes.Black, new RectangleF(right - colonnaImporto, y, colonnaImporto, misuraRiga.Height), formato);
                            y += (int)Math.Ceiling(misuraRiga.Height) + 2;
                        }
                    }

                    e.Graphics.DrawLine(Pens.Black, left, y, right, y);
                    y += 7;
                    e.Graphics.DrawString("TOTALE", totaleFont, Brushes.Black, left, y);
                    // The € sign is literal text in the format; the decimal separator follows the
                    // current culture.
                    e.Graphics.DrawString(totale.ToString("€ 0.00"), totaleFont, Brushes.Black, right, y, new StringFormat { Alignment = StringAlignment.Far });
                    y += 23;
                    e.Graphics.DrawString("Documento non fiscale", testo, Brushes.Black, left, y);
                }
            };
            // Sends the job to the printer and raises PrintPage for the single page.
            documento.Print();
        }
    }
}
