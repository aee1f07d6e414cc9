/*
 * Prints one department's order ticket on a named printer using System.Drawing.Printing. Stampa
 * copies the rows into a list and checks that the printer is set and valid. It then attaches a
 * PrintPage handler and calls Print. The handler draws top to bottom by advancing one shared y
 * value: a department header with an item count, an optional cancellation banner, the header text,
 * an optional table box, each row with its markers and note, an optional reminder for other
 * departments, and the print time. HasMorePages is never set, so the ticket is one page.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    /// <summary>
    /// Gestisce Stampa comanda per l'interfaccia e i servizi applicativi.
    /// </summary>
    public static class StampaComanda
    {
        public static void Stampa(string nomeStampante, string reparto, string intestazione,
            IEnumerable<RigaStampaComanda> righe, string promemoriaAltriReparti = null, string tavolo = null)
        {
            // The handler walks the rows twice, once for the header sum and once for drawing, so
            // the sequence is copied to a list here and enumerated only once.
            var elenco = righe.ToList();
            if (string.IsNullOrWhiteSpace(nomeStampante))
                throw new InvalidOperationException($"Stampante non configurata per il reparto {reparto}.");

            var documento = new PrintDocument();
            documento.PrinterSettings.PrinterName = nomeStampante;
            // With OriginAtMargins false, coordinates are page-relative. The handler positions
            // everything from PageBounds with its own 6-unit inset instead of using these margins.
            documento.OriginAtMargins = false;
            documento.DefaultPageSettings.Margins = new Margins(4, 4, 4, 4);
            // An invalid printer name throws here, before any page is drawn.
            if (!documento.PrinterSettings.IsValid)
                throw new InvalidOperationException(
                    $"La stampante '{nomeStampante}' del reparto {reparto} non è disponibile.");

            documento.PrintPage += (sender, e) =>
            {
                // The setting is read when the page is drawn, so a change takes effect on the next
                // print. For example, a size of 10 gives a 13 header, a 15 cancellation word, an
                // 18 table label and an 8 reminder.
                float dimensione = ImpostazioniProgramma.DimensioneFontComanda;
                using (Font titolo = new Font("Arial", dimensione + 3, FontStyle.Bold))
                using (Font operazione = new Font("Arial", dimensione + 5, FontStyle.Bold))
                using (Font normale = new Font("Arial", dimensione))
                using (Font promemoria = new Font("Arial", dimensione - 2f, FontStyle.Italic))
                using (Font tavoloFont = new Font("Arial", dimensione + 8, FontStyle.Bold))
                using (Font quantita = new Font("Arial", dimensione, FontStyle.Bold))
                using (Font aggiunta = new Font("Arial", dimensione - 1f, FontStyle.Italic))
                using (Font nota = new Font("Arial", dimensione))
                {
                    int sinistra = e.PageBounds.Left + 6;
                    int destra = e.PageBounds.Right - 6;
                    int y = e.PageBounds.Top + 6;
                    int larghezza = destra - sinistra;
                    // The header count sums quantities of main rows only, leaving out additions
                    // and MenuCombo rows. Main rows of 2 and 1.5 plus one addition print "(3.5)",
                    // written with the current culture's decimal separator.
                    float quantitaTestata = elenco.Where(r => !r.Aggiunta && !r.MenuCombo).Sum(r => r.Quantita);
                    string testo = "---- " + reparto.ToUpperInvariant() + " (" + quantitaTestata.ToString("0.##") + ") ----";
                    SizeF dimensioneReparto = e.Graphics.MeasureString(testo, titolo, larghezza);
                    e.Graphics.DrawString(testo, titolo, Brushes.Black,
                        new RectangleF(sinistra, y, larghezza, dimensioneReparto.Height));
                    y += (int)Math.Ceiling(dimensioneReparto.Height) + 4;

                    // A cancellation is signalled by the header text starting with the keyword and
                    // a line feed, compared without regard to case.
                    bool annullamento =
                        intestazione.StartsWith("ANNULLAMENTO\n", StringComparison.OrdinalIgnoreCase);
                    if (annullamento)
                    {
                        SizeF parolaChiave = e.Graphics.MeasureString("ANNULLAMENTO", operazione, larghezza);
                        e.Graphics.DrawString("ANNULLAMENTO", operazione, Brushes.Black,
                            new RectangleF(sinistra, y, larghezza, parolaChiave.Height));
                        y += (int)Math.Ceiling(parolaChiave.Height) + 2;
                        // Removes the keyword and the line breaks after it, so
                        // "ANNULLAMENTO\nOrdine 12" continues as "Ordine 12" under the large
                        // banner.
                        intestazione = intestazione.Substring("ANNULLAMENTO".Length).TrimStart('\r', '\n');
                    }
                    SizeF dimensioneIntestazione = e.Graphics.MeasureString(intestazione, normale, larghezza);
                    // Normal tickets reserve at least 42 units for the header. Cancellations use
                    // only the measured height. A measured height of 18.3 gives 23 for a
                    // cancellation and 42 otherwise.
                    int altezzaIntestazione = Math.Max(
                        annullamento ? 0 : 42,
                        (int)Math.Ceiling(dimensioneIntestazione.Height) + 4);
                    e.Graphics.DrawString(intestazione, normale, Brushes.Black,
                        new RectangleF(sinistra, y, larghezza, altezzaIntestazione));
                    y += altezzaIntestazione + 2;

                    if (!string.IsNullOrWhiteSpace(tavolo))
                    {
                        // The table label is centred between two dashed rules. Its box is the font
                        // height plus 8. The y step of height plus 12 puts the second rule 4 units
                        // below the box.
                        using (Pen linea = new Pen(Color.Black) { DashStyle = System.Drawing.Drawing2D.DashStyle.Dash })
                        using (StringFormat formatoTavolo = new StringFormat {
                            Alignment = StringAlignment.Center,
                            LineAlignment = StringAlignment.Center
                        })
                        {
                            e.Graphics.DrawLine(linea, sinistra, y, destra, y);
                            y += 5;
                            e.Graphics.DrawString("Tavolo: " + tavolo.ToUpperInvariant(), tavoloFont, Brushes.Black,
                                new RectangleF(sinistra, y, larghezza, tavoloFont.Height + 8), formatoTavolo);
                            y += tavoloFont.Height + 12;
                            e.Graphics.DrawLine(linea, sinistra, y, destra, y);
                            y += 5;
                        }
                    }
                    y += 6;
                    foreach (RigaStampaComanda riga in elenco)
                    {
                        // A row counts as a combo component either from its flag or from a note
                        // reading exactly "Componente menu combo". Such rows get " (MC)", a
                        // 16-unit indent and no note line.
                        bool componenteCombo = riga.ComponenteCombo || string.Equals(
                            riga.Nota,
                            "Componente menu combo",
                            StringComparison.OrdinalIgnoreCase);
                        // Additions show no quantity, only a sign: "- " when the quantity is 0,
                        // otherwise "+ ". A main row with quantity 2 reads "2   Carbonara".
                        string prefisso = riga.Aggiunta ?
                            riga.Quantita == 0 ? "- " : "+ "
                            : string.Empty;
                        string testoRiga = (riga.Aggiunta ? string.Empty : riga.Quantita.ToString("0.##") + "   ")
                            + prefisso + riga.Descrizione;
                        // A "Senza" note becomes a " (SENZA)" suffix on the row instead of a
                        // separate note line.
                        bool senza = string.Equals(
                            riga.Nota,
                            "Senza",
                            StringComparison.OrdinalIgnoreCase);
                        if (componenteCombo) testoRiga += " (MC)";
                        if (senza) testoRiga += " (SENZA)";
                        Font fontRiga = riga.Aggiunta ? aggiunta : quantita;
                        // The addition check comes first, so a row that is both an addition and a
                        // combo component is indented 12.
                        int rientro = riga.Aggiunta ? 12 : componenteCombo ? 16 : 0;
                        int rigaSinistra = sinistra + rientro;
                        int rigaLarghezza = larghezza - rientro;
                        // Only main rows get a marker. Priorita 0 gives "**P**", any value of 2 or
                        // more gives "**D**", and 1 or a negative value gives nothing.
                        string priorita = !riga.Aggiunta && riga.Priorita != 1 && riga.Priorita >= 0
                            ? riga.Priorita == 0 ? "**P**" : "**D**"
                            : string.Empty;
                        // When a marker is present, 36 units are reserved on the right so the
                        // wrapped text stops before the 34-unit right-aligned marker box.
                        int larghezzaTesto = rigaLarghezza - (string.IsNullOrEmpty(priorita) ? 0 : 36);
                        // The row is measured at the width it will wrap to, so multi-line
                        // descriptions advance y by their full height.
                        SizeF dimensioneRiga = e.Graphics.MeasureString(testoRiga, fontRiga, larghezzaTesto);
                        e.Graphics.DrawString(testoRiga, fontRiga, Brushes.Black,
                            new RectangleF(rigaSinistra, y, larghezzaTesto, dimensioneRiga.Height));
                        if (!string.IsNullOrEmpty(priorita))
                        {
                            using (StringFormat formatoPriorita = new StringFormat {
                                Alignment = StringAlignment.Far,
                                LineAlignment = StringAlignment.Near
                            })
                            {
                                e.Graphics.DrawString(
                                    priorita,
                                    quantita,
                                    Brushes.Black,
                                    new RectangleF(destra - 34, y, 34, dimensioneRiga.Height),
                                    formatoPriorita);
                            }
                        }
                        y += (int)Math.Ceiling(dimensioneRiga.Height) + 2;
                        // The note line is indented 8 from the page edge, not from the row indent.
                        // It spans the full width minus 8.
                        if (!string.IsNullOrWhiteSpace(riga.Nota) && !componenteCombo && !senza)
                        {
                            string testoNota = "Nota: " + riga.Nota;
                            SizeF dimensioneNota = e.Graphics.MeasureString(testoNota, nota, larghezza - 8);
                            e.Graphics.DrawString(testoNota, nota, Brushes.Black,
                                new RectangleF(sinistra + 8, y, larghezza - 8, dimensioneNota.Height));
                            y += (int)Math.Ceiling(dimensioneNota.Height) + 2;
                        }
                    }
                    // Reminder text is split on CRLF or LF and blank lines are dropped. Each line
                    // is indented 12 in the small italic font.
                    if (!string.IsNullOrWhiteSpace(promemoriaAltriReparti))
                    {
                        e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);
                        y += 5;
                        // The label is drawn unmeasured at a fixed position, and the fixed 13-unit
                        // step below assumes it fits on one line.
                        e.Graphics.DrawString("ALTRI REPARTI", promemoria, Brushes.Black, sinistra, y);
                        y += 13;
                        foreach (string linea in promemoriaAltriReparti
                            .Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            SizeF dimensioneLinea = e.Graphics.MeasureString(linea, promemoria, larghezza - 12);
                            e.Graphics.DrawString(linea, promemoria, Brushes.Black,
                                new RectangleF(sinistra + 12, y, larghezza - 12, dimensioneLinea.Height));
                            y += (int)Math.Ceiling(dimensioneLinea.Height) + 2;
                        }
                        y += 1;
                    }
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y);
                    y += 5;
                    // The timestamp uses the local clock at the moment the page is drawn.
                    e.Graphics.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), normale, Brushes.Black, sinistra, y);
                }
            };
            // Print raises PrintPage, so all drawing above, and any exception it throws, happens
            // inside this call.
            documento.Print();
        }
    }
}
