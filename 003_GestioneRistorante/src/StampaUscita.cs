/*
 * Prints a pre-bill on the printer stored in ImpostazioniProgramma.StampantePreconto. Stampa keeps
 * only rows that are selected and not yet documented, and moves cover-charge rows to the front.
 * The PrintPage handler then draws the company block, title, destination, column headings, the
 * rows with prorated amounts, the total, the cover count, the total per person, a closing notice,
 * the document number and the time. Disegna draws wrapped, aligned text and returns the next y. It
 * skips blank values, so empty company fields leave no gap. Etichetta builds labelled values that
 * are blank when the value is missing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public static class StampaUscita
    {
        public static void Stampa(DatiAzienda azienda, IEnumerable<RigaContoParziale> righe,
            decimal totale, string destinazione, int coperti, int numeroDocumento)
        {
            // The printer setting is checked before the rows are filtered or a document is
            // created.
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto)) throw new InvalidOperationException("Configura prima la stampante del preconto nelle Impostazioni programma.");
            // OrderBy is a stable sort. Cover rows, found by article id or by a trimmed "COPERTO"
            // description in any case, go first, and both groups keep their original order.
            var elenco = righe.Where(r => r.Selezionata && !r.Documentata)
                .OrderBy(r => r.IdArticolo == Data.Database.IdArticoloCoperto || string.Equals((r.Descrizione ?? string.Empty).Trim(), "COPERTO", StringComparison.OrdinalIgnoreCase) ? 0 : 1).ToList();
            var documento = new PrintDocument();
            documento.PrinterSettings.PrinterName = ImpostazioniProgramma.StampantePreconto;
            documento.OriginAtMargins = false;
            documento.DefaultPageSettings.Margins = new Margins(4, 4, 4, 4);
            if (!documento.PrinterSettings.IsValid) throw new InvalidOperationException("La stampante configurata per il preconto non è disponibile.");
            documento.PrintPage += (sender, e) =>
            {
                // The base size is at least 11. A setting of 9 gives 11 and 12 gives 13. Row and
                // heading fonts are 2 points smaller.
                var dimensione = (float)Math.Max(11, ImpostazioniProgramma.DimensioneFontPreconto + 1);
                using (var aziendaFont = new Font("Arial", dimensione, FontStyle.Bold))
                using (var riga = new Font("Arial", dimensione - 2f))
                using (var titolo = new Font("Arial", dimensione, FontStyle.Bold))
                using (var area = new Font("Arial", dimensione - 2f, FontStyle.Bold))
                {
                    int area_left = e.PageBounds.Left + 6, area_right = e.PageBounds.Right - 6, larghezza = area_right - area_left;
                    // The price column is the rightmost 58 units. The description column gets the
                    // rest minus 4, but never less than 65. A width of 268 gives 206.
                    int y = e.PageBounds.Top + 6, prezzo = 58, descrizione = Math.Max(65, larghezza - prezzo - 4);
                    // A missing company is replaced by a new object so the field reads below do
                    // not dereference null.
                    azienda = azienda ?? new DatiAzienda();
                    y = Disegna(e.Graphics, azienda.Ragione, aziendaFont, area_left, y, larghezza, StringAlignment.Center);
                    y = Disegna(e.Graphics, azienda.Indirizzo, riga, area_left, y, larghezza, StringAlignment.Center);
                    // Cap, locality and province are joined with single spaces, leaving out blank
                    // ones. The phone line joins labelled values with two spaces and disappears
                    // when both are blank.
                    y = Disegna(e.Graphics, string.Join(" ", new[] { azienda.Cap, azienda.Localita, azienda.Provincia }.Where(v => !string.IsNullOrWhiteSpace(v))), riga, area_left, y, larghezza, StringAlignment.Center);
                    y = Disegna(e.Graphics, string.Join("  ", new[] { Etichetta("Tel.", azienda.Telefono), Etichetta("Cell.", azienda.Cellulare) }.Where(v => !string.IsNullOrWhiteSpace(v))), riga, area_left, y, larghezza, StringAlignment.Center);
                    y = Disegna(e.Graphics, Etichetta("P.IVA", azienda.PartitaIva), riga, area_left, y, larghezza, StringAlignment.Center);
                    y += 40;
                    e.Graphics.DrawLine(Pens.Black, area_left, y, area_right, y);
                    y += 40;
                    y = Disegna(e.Graphics, "PRECONTO", aziendaFont, area_left, y, larghezza, StringAlignment.Center);
                    y += riga.Height * 2;
                    if (!string.IsNullOrWhiteSpace(destinazione))
                    {
                        // The destination is right-aligned across the full width.
                        using (StringFormat format = new StringFormat { Alignment = StringAlignment.Far })
                            e.Graphics.DrawString(destinazione, area, Brushes.Black, new RectangleF(area_left, y, larghezza, area.Height), format);
                        y += area.Height + 3;
                    }
                    y += 9;
                    e.Graphics.DrawLine(Pens.Black, area_left, y, area_right, y);
                    y += 8;
                    e.Graphics.DrawString("DESCRIZIONE", area, Brushes.Black, area_left, y);
                    using (StringFormat intestazioneImporto = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString("IMPORTO", area, Brushes.Black, new RectangleF(area_left, y, larghezza, area.Height), intestazioneImporto);
                    y += area.Height + 6;
                    e.Graphics.DrawLine(Pens.Black, area_left, y, area_right, y);
                    y += 8;
                    foreach (var item in elenco)
                    {
                        // The line amount is prorated to the quantity being billed and rounded
                        // with decimal.Round's default banker's rounding. A total of 10 for
                        // quantity 3 with 1 billed gives 3.33. Quantity 0 gives 0. The TOTALE line
                        // prints the totale argument, not a sum of these amounts.
                        decimal importo = item.Quantita == 0 ? 0 : decimal.Round(item.Totale * (decimal)item.QuantitaDaDocumentare / (decimal)item.Quantita, 2);
                        string testo = (item.Aggiunta ? "  + " : string.Empty) + item.Descrizione;
                        // Quantities drop trailing zeros, so a row reads "2 x Acqua", and an
                        // addition reads "2 x   + Extra".
                        var quantitaTesto = item.QuantitaDaDocumentare.ToString("0.##") + " x " + testo;
                        // The description is measured at its column width. The wrapped height sets
                        // both the price box height and the y step.
                        SizeF size = e.Graphics.MeasureString(quantitaTesto, riga, descrizione);
                        e.Graphics.DrawString(quantitaTesto, riga, Brushes.Black, new RectangleF(area_left, y, descrizione, size.Height));
                        using (StringFormat importoFormat = new StringFormat {
                            Alignment = StringAlignment.Far,
                            LineAlignment = StringAlignment.Near
                        })
                            e.Graphics.DrawString(importo.ToString("0.00"), riga, Brushes.Black,
                                new RectangleF(area_right - prezzo, y, prezzo, size.Height), importoFormat);
                        y += (int)Math.Ceiling(size.Height) + 3;
                    }
                    y += 7;
                    e.Graphics.DrawLine(Pens.Black, area_left, y, area_right, y);
                    y += 11;
                    e.Graphics.DrawString("TOTALE", titolo, Brushes.Black, area_left, y);
                    using (StringFormat totaleFormat = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString(totale.ToString("€ 0.00"), titolo, Brushes.Black,
                            new RectangleF(area_left, y, larghezza, titolo.Height), totaleFormat);
                    y += titolo.Height + riga.Height * 2 + 4;
                    // A negative cover count prints as 0.
                    e.Graphics.DrawString("COPERTI: " + Math.Max(0, coperti), riga, Brushes.Black, area_left, y);
                    y += riga.Height + 6;
                    e.Graphics.DrawString("TOTALE A PERSONA", area, Brushes.Black, area_left, y);
                    // The divisor is at least 1, so zero covers shows the whole total. Rounding is
                    // half away from zero: 100 over 3 covers gives 33.33.
                    decimal totaleAPersona = decimal.Round(totale / Math.Max(1, coperti), 2, MidpointRounding.AwayFromZero);
                    using (StringFormat formato = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString(totaleAPersona.ToString("€ 0.00"), area, Brushes.Black,
                            new RectangleF(area_left, y, larghezza, area.Height), formato);
                    y += area.Height + 18;
                    e.Graphics.DrawLine(Pens.Black, area_left, y, area_right, y);
                    y += 32;
                    y = Disegna(e.Graphics, "RICHIEDERE IL DOCUMENTO FISCALE ALLA CASSA", area,
                        area_left, y, larghezza, StringAlignment.Center);
                    y += 30;
                    e.Graphics.DrawString("DOC N. " + numeroDocumento, riga, Brushes.Black, area_left, y);
                    using (StringFormat ora = new StringFormat { Alignment = StringAlignment.Far })
                        e.Graphics.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), riga, Brushes.Black,
                            new RectangleF(area_left, y, larghezza, riga.Height), ora);
                    y += riga.Height + 2;
                    y += 8;
                    // The returned y is not needed after this last line.
                    Disegna(e.Graphics, "Arrivederci e Grazie", riga, area_left, y, larghezza, StringAlignment.Center);
                }
            };
            documento.Print();
        }

        /// <summary>
        /// Returns the label, a space and the trimmed value, or an empty string when the value is
        /// blank so the caller's join or Disegna drops it.
        /// </summary>
        private static string Etichetta(string etichetta, string valore) => string.IsNullOrWhiteSpace(valore) ? string.Empty : $"{etichetta} {valore.Trim()}";

        /// <summary>
        /// A blank value returns y unchanged, so nothing is drawn and no spacing is added.
        /// Otherwise the text wraps at the given width, is drawn with the requested horizontal
        /// alignment, and the next y is its rounded-up height plus 2.
        /// </summary>
        private static int Disegna(Graphics grafica, string valore, Font font, int sinistra, int y, int larghezza, StringAlignment allineamento)
        {
            if (string.IsNullOrWhiteSpace(valore)) return y;
            var size = grafica.MeasureString(valore, font, larghezza);
            using (StringFormat formato = new StringFormat { Alignment = allineamento })
                grafica.DrawString(valore, font, Brushes.Black, new RectangleF(sinistra, y, larghezza, size.Height), formato);
            return y + (int)Math.Ceiling(size.Height) + 2;
        }
    }
}
