/*
 * Prints a small stub for a department on a named printer. It checks the printer first, then draws
 * one page with a PrintPage handler. The page holds a centred line with the current time and
 * department, a rule, a large table label or "COMANDA" when there is no table, an optional trimmed
 * reference line, and two rules framing an empty band.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;

namespace GestioneRistorante
{
    /// <summary>
    /// Gestisce Stampa talloncino per l'interfaccia e i servizi applicativi.
    /// </summary>
    public static class StampaTalloncino
    {
        public static void Stampa(string nomeStampante, string reparto, string tavolo, string riferimento)
        {
            if (string.IsNullOrWhiteSpace(nomeStampante))
                throw new InvalidOperationException($"Stampante non configurata per il talloncino del reparto {reparto}.");

            var documento = new PrintDocument();
            documento.PrinterSettings.PrinterName = nomeStampante;
            documento.OriginAtMargins = false;
            // The margins are zero and the drawing uses PageBounds with no side inset, so centred
            // text spans the full page width.
            documento.DefaultPageSettings.Margins = new Margins(0, 0, 0, 0);
            if (!documento.PrinterSettings.IsValid)
                throw new InvalidOperationException($"La stampante '{nomeStampante}' non è disponibile.");

            documento.PrintPage += (sender, e) =>
            {
                int sinistra = e.PageBounds.Left;
                int larghezza = e.PageBounds.Width;
                int y = e.PageBounds.Top + 3;

                // Each font has a minimum size. A setting of 10 gives department 10, table 16 and
                // reference 8, because the floors override 9, 15 and 7.
                using (Font fontReparto = new Font("Arial", Math.Max(10, ImpostazioniProgramma.DimensioneFontComanda - 1), FontStyle.Bold))
                using (Font fontTavolo = new Font("Arial", Math.Max(16, ImpostazioniProgramma.DimensioneFontComanda + 5), FontStyle.Bold))
                using (Font fontRiferimento = new Font("Arial", Math.Max(8, ImpostazioniProgramma.DimensioneFontComanda - 3), FontStyle.Regular))
                using (StringFormat formato = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Near })
                {
                    // A null department prints as just the time and the separator.
                    string intestazione = DateTime.Now.ToString("HH:mm") + "  -  " + (reparto ?? string.Empty).ToUpperInvariant();
                    e.Graphics.DrawString(intestazione, fontReparto, Brushes.Black,
                        new RectangleF(sinistra, y, larghezza, fontReparto.Height), formato);
                    y += fontReparto.Height + 12;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, sinistra + larghezza, y);
                    y += 12;

                    string testoTavolo = string.IsNullOrWhiteSpace(tavolo) ? "COMANDA" : tavolo.ToUpperInvariant();
                    // The text is measured with the same centred format and width it is drawn
                    // with, so a long table label that wraps gets its full height.
                    SizeF dimensioneTavolo = e.Graphics.MeasureString(testoTavolo, fontTavolo, larghezza, formato);
                    e.Graphics.DrawString(testoTavolo, fontTavolo, Brushes.Black,
                        new RectangleF(sinistra, y, larghezza, dimensioneTavolo.Height), formato);
                    y += (int)Math.Ceiling(dimensioneTavolo.Height) + 3;

                    if (!string.IsNullOrWhiteSpace(riferimento))
                    {
                        string testoRiferimento = riferimento.Trim();
                        SizeF dimensioneRiferimento = e.Graphics.MeasureString(testoRiferimento, fontRiferimento, larghezza, formato);
                        e.Graphics.DrawString(testoRiferimento, fontRiferimento, Brushes.Black,
                            new RectangleF(sinistra, y, larghezza, dimensioneRiferimento.Height), formato);
                        y += (int)Math.Ceiling(dimensioneRiferimento.Height) + 6;
                    }

                    e.Graphics.DrawLine(Pens.Black, sinistra, y, sinistra + larghezza, y);
                    // This leaves a 42-unit blank band between the two final rules.
                    y += 42;
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, sinistra + larghezza, y);
                }
            };
            documento.Print();
        }
    }
}
