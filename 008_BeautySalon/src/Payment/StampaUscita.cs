/*
 * Prints a courtesy copy of the bill (labelled "COPIA DI CORTESIA") on the pre-bill printer set in
 * ImpostazioniProgramma. Stampa filters and orders the rows, checks the printer, then attaches a
 * PrintPage handler that lays out the whole slip by moving a running vertical coordinate y down
 * the page. The handler prints the business header, the destination, the item rows, the total and
 * a footer. Disegna draws wrapped text and returns the next free y, and Etichetta builds optional
 * labelled header fields.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using BeautySalon.Models;

namespace BeautySalon.Payment
{
    public static class StampaUscita
    {
        public static void Stampa(DatiAzienda azienda,
                                  IEnumerable<RigaContoParziale> righe,
                                  decimal totale,
                                  string destinazione,
                                  int coperti,
                                  int numeroDocumento)
        {
            // Fails before any rows are read or a document is created when no printer is
            // configured.
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto))
                throw new InvalidOperationException("Configura prima la stampante del preconto nelle Impostazioni programma.");

            // Keeps only rows that are selected and not yet documented. Rows whose trimmed
            // description is "COPERTO", in any letter case, get sort key 0 and print first.
            // OrderBy is stable, so the other rows keep their input order. ToList fixes the list
            // before the print handler runs.
            var elenco = righe.Where(r => r.Selezionata && !r.Documentata).OrderBy(r => string.Equals((r.Descrizione ?? string.Empty).Trim(), "COPERTO", StringComparison.OrdinalIgnoreCase) ? 0 : 1).ToList();
            var documento = new PrintDocument();
            documento.PrinterSettings.PrinterName = ImpostazioniProgramma.StampantePreconto;
            documento.OriginAtMargins = false;
            documento.DefaultPageSettings.Margins = new Margins(4, 4, 4, 4);
            // IsValid is false when the configured name does not match an installed printer, so
            // the exception is thrown before Print is called.
            if (!documento.PrinterSettings.IsValid)
                throw new InvalidOperationException("La stampante configurata per il preconto non è disponibile.");

            documento.PrintPage += (sender, e) =>
            {
                // The title size is at least 11 points. A setting of 8 gives 11 and a setting of
                // 12 gives 13. The smaller fonts are two points below that.
                float dimensione = Math.Max(11, ImpostazioniProgramma.DimensioneFontPreconto + 1);
                using (var titolo = new Font("Arial", dimensione, FontStyle.Bold))
                using (var normale = new Font("Arial", dimensione - 2))
                using (var prezzo = new Font("Arial", dimensione, FontStyle.Bold))
                using (var destinazioneFont = new Font("Arial", dimensione - 2, FontStyle.Bold))
                {
                    int sinistra = e.PageBounds.Left + 6;
                    int destra = e.PageBounds.Right - 6;
                    int larghezza = destra - sinistra;
                    int y = e.PageBounds.Top + 6;
                    int larghezzaPrezzo = 58;
                    // The description column gets the width left after the 58-pixel price column
                    // and a 4-pixel gap, but never less than 65. A usable width of 268 gives 206.
                    int larghezzaDescrizione = Math.Max(65, larghezza - larghezzaPrezzo - 4);

                    // An empty DatiAzienda gives blank header fields, which Disegna skips without
                    // moving y.
                    if (azienda == null) azienda = new DatiAzienda();
                    y = Disegna(e.Graphics, azienda.Ragione, titolo, sinistra, y, larghezza, StringAlignment.Center);
                    y = Disegna(e.Graphics, azienda.Indirizzo, normale, sinistra, y, larghezza, StringAlignment.Center);
                    // Only non-blank parts are joined. For example, Cap "20100", Localita "Milano"
                    // and a blank Provincia give "20100 Milano".
                    var localita = string.Join(" ", new[] { azienda.Cap, azienda.Localita, azienda.Provincia }.Where(v => !string.IsNullOrWhiteSpace(v)));
                    y = Disegna(e.Graphics, localita, normale, sinistra, y, larghezza, StringAlignment.Center);
                    var contatti = string.Join("  ", new[] { Etichetta("Tel.", azienda.Telefono), Etichetta("Cell.", azienda.Cellulare) }.Where(v => !string.IsNullOrWhiteSpace(v)));
                    y = Disegna(e.Graphics, contatti, normale, sinistra, y, larghezza, StringAlignment.Center);
                    y = Disegna(e.Graphics, Etichetta("P.IVA", azienda.PartitaIva), normale, sinistra, y, larghezza, StringAlignment.Center);

                    y += 40;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);
                    y += 40;
                    y = Disegna(e.Graphics, "COPIA DI CORTESIA", titolo, sinistra, y, larghezza, StringAlignment.Center);
                    y += normale.Height * 2;
                    if (!string.IsNullOrWhiteSpace(destinazione))
                    {
                        // The destination is drawn right-aligned on one line that is as tall as
                        // its bold font.
                        using (var centro = new StringFormat { Alignment = StringAlignment.Far })
                            e.Graphics.DrawString(destinazione, destinazioneFont, Brushes.Black, new RectangleF(sinistra, y, larghezza, destinazioneFont.Height), centro);
                        y += destinazioneFont.Height + 3;
                    }
                    y += 9;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);

                    y += 8;
                    e.Graphics.DrawString("DESCRIZIONE", destinazioneFont, Brushes.Black, sinistra, y);
                    using (var destro = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString("IMPORTO", destinazioneFont, Brushes.Black, new RectangleF(sinistra, y, larghezza, destinazioneFont.Height), destro);
                    y += destinazioneFont.Height + 6;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);
                    y += 8;
                    foreach (var riga in elenco)
                    {
                        // Prorates the row total by the quantity being documented. Totale 30,
                        // Quantita 3 and QuantitaDaDocumentare 2 give 20.00. A zero Quantita
                        // yields 0 instead of dividing by zero.
                        decimal importoRiga = riga.Quantita == 0 ? 0 : Math.Round(riga.Totale * riga.QuantitaDaDocumentare / riga.Quantita, 2);
                        var testo = (riga.Aggiunta ? "  + " : string.Empty) + riga.Descrizione;
                        // The "0.##" format drops trailing zeros, so 2 prints as "2" and 1.5 as
                        // "1.5".
                        var testoCompleto = riga.QuantitaDaDocumentare.ToString("0.##") + " x " + testo;
                        // Measuring at the description width gives the wrapped height. That height
                        // sizes both the description and amount rectangles, so the amount stays
                        // aligned with the first line of its row.
                        var misura = e.Graphics.MeasureString(testoCompleto, normale, larghezzaDescrizione);
                        e.Graphics.DrawString(testoCompleto, normale, Brushes.Black, new RectangleF(sinistra, y, larghezzaDescrizione, misura.Height));
                        using (var destro = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Near })
                            e.Graphics.DrawString(importoRiga.ToString("0.00"), normale, Brushes.Black, new RectangleF(destra - larghezzaPrezzo, y, larghezzaPrezzo, misura.Height), destro);
                        // Advances y past the tallest wrapped text, rounded up, plus a 3-pixel gap
                        // between rows.
                        y += (int)Math.Ceiling(misura.Height) + 3;
                    }

                    y += 7;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);
                    y += 11;
                    e.Graphics.DrawString("TOTALE", prezzo, Brushes.Black, sinistra, y);
                    using (var destro = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString(totale.ToString("€ 0.00"), prezzo, Brushes.Black, new RectangleF(sinistra, y, larghezza, prezzo.Height), destro);
                    y += prezzo.Height + 18;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);

                    y += 32;
                    y = Disegna(e.Graphics, "RICHIEDERE IL DOCUMENTO FISCALE ALLA CASSA", destinazioneFont, sinistra, y, larghezza, StringAlignment.Center);
                    y += 30;
                    e.Graphics.DrawString("DOC N. " + numeroDocumento, normale, Brushes.Black, sinistra, y);
                    using (var destro = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), normale, Brushes.Black, new RectangleF(sinistra, y, larghezza, normale.Height), destro);
                    y += normale.Height + 2;
                    y += 8;
                    // The returned y is ignored because nothing is drawn after this line.
                    Disegna(e.Graphics, "Arrivederci e Grazie", normale, sinistra, y, larghezza, StringAlignment.Center);
                }
            };

            // Print raises PrintPage, where all the drawing takes place.
            documento.Print();
        }

        /// <summary>
        /// Returns an empty string for a blank value so that the caller's filters drop the field.
        /// Otherwise it returns the label and the trimmed value, such as "Tel. 0123".
        /// </summary>
        private static string Etichetta(string etichetta, string valore)
            => string.IsNullOrWhiteSpace(valore) ? string.Empty : etichetta + " " + valore.Trim();

        /// <summary>
        /// Skips blank text and returns y unchanged. Otherwise it wraps the text within the given
        /// width and returns the next y, which is the text height rounded up plus 2 pixels.
        /// </summary>
        private static int Disegna(Graphics grafica, string valore, Font font, int sinistra, int y, int larghezza, StringAlignment allineamento)
        {
            if (string.IsNullOrWhiteSpace(valore)) return y;
            var misura = grafica.MeasureString(valore, font, larghezza);
            using (var formato = new StringFormat { Alignment = allineamento })
                grafica.DrawString(valore, font, Brushes.Black, new RectangleF(sinistra, y, larghezza, misura.Height), formato);
            return y + (int)Math.Ceiling(misura.Height) + 2;
        }
    }
}
