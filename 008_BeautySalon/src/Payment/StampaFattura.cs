/*
 * Prints a one-page customer document on the receipt printer chosen in the settings, using a
 * System.Drawing PrintDocument. Stampa checks the printer and keeps only the selected rows not yet
 * documented. One PrintPage handler then draws company header, title and current time, customer
 * block, payment, item rows with partial amounts, total, notes and a footer. The layout moves a
 * single y cursor down the page. DisegnaTesto draws wrapped text and returns the next y, while
 * Unisci and UnisciIndirizzo build lines from optional parts.
 */
using System;
using System.Linq;
using BeautySalon.Models;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace BeautySalon.Payment
{
    public static class StampaFattura
    {
        public static void Stampa(int numero, ClienteScheda cliente, IEnumerable<RigaContoParziale> righe, decimal totale, string note, string titoloDocumento, DatiAzienda azienda, string pagamento)
        {
            // Checked before any print object is built, so an unset printer fails at once with a
            // message.
            if (string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto))
                throw new InvalidOperationException("Configura prima la stampante del preconto nelle Impostazioni programma.");

            // Materialized once here so the print handler iterates a fixed list even if the source
            // sequence is lazy.
            var elenco = righe.Where(r => r.Selezionata && !r.Documentata).ToList();
            var documento = new PrintDocument();
            documento.PrinterSettings.PrinterName = ImpostazioniProgramma.StampantePreconto;
            documento.OriginAtMargins = false;
            documento.DefaultPageSettings.Margins = new Margins(4, 4, 4, 4);
            // IsValid is read after PrinterName is set, so it reports whether that named printer
            // exists.
            if (!documento.PrinterSettings.IsValid)
                throw new InvalidOperationException("La stampante configurata non è disponibile.");
            documento.PrintPage += (sender, e) =>
            {
                // Read when the page is drawn. Title and total sizes derive from it: 10 gives a
                // title of 13 and a total of 12.
                float dimensione = ImpostazioniProgramma.DimensioneFontPreconto;
                using (var titolo = new Font("Arial", dimensione + 3, FontStyle.Bold))
                using (var testo = new Font("Arial", dimensione))
                using (var totaleFont = new Font("Arial", dimensione + 2, FontStyle.Bold))
                {
                    int sinistra = e.PageBounds.Left + 6, destra = e.PageBounds.Right - 6, y = e.PageBounds.Top + 6;
                    const int larghezzaTotale = 52, spazioImporto = 4;
                    // Descriptions get the width left after the 52-unit amount column and a 4-unit
                    // gap, never less than 70. With 268 units between the margins they get 212.
                    int largDescrizione = Math.Max(70, destra - sinistra - larghezzaTotale - spazioImporto);
                    if (azienda != null)
                    {
                        y = DisegnaTesto(e.Graphics, azienda.Ragione, titolo, sinistra, y, destra - sinistra);
                        string indirizzoAzienda = UnisciIndirizzo(azienda.Indirizzo, azienda.Cap, azienda.Localita, azienda.Provincia);
                        if (!string.IsNullOrWhiteSpace(indirizzoAzienda)) y = DisegnaTesto(e.Graphics, indirizzoAzienda, testo, sinistra, y, destra - sinistra);
                        if (!string.IsNullOrWhiteSpace(azienda.PartitaIva)) y = DisegnaTesto(e.Graphics, "P.IVA " + azienda.PartitaIva, testo, sinistra, y, destra - sinistra);
                        string contattiAzienda = Unisci("Tel. " + azienda.Telefono, "Cell. " + azienda.Cellulare);
                        if (!string.IsNullOrWhiteSpace(contattiAzienda)) y = DisegnaTesto(e.Graphics, contattiAzienda, testo, sinistra, y, destra - sinistra);
                    }
                    // The separator is drawn 3 units below the cursor, then the cursor moves 9 so
                    // the next text clears it.
                    e.Graphics.DrawLine(Pens.Black, sinistra, y + 3, destra, y + 3); y += 9;
                    // Fixed steps of 24 and 16 follow the title and the date because these single
                    // lines are not measured.
                    e.Graphics.DrawString(titoloDocumento + " N. " + numero, titolo, Brushes.Black, sinistra, y); y += 24;
                    e.Graphics.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"), testo, Brushes.Black, sinistra, y);
                    y += 16;
                    if (cliente != null)
                    {
                        y = DisegnaTesto(e.Graphics, "CLIENTE", testo, sinistra, y, destra - sinistra);
                        y = DisegnaTesto(e.Graphics, cliente.Ragione, testo, sinistra, y, destra - sinistra);
                        string indirizzo = UnisciIndirizzo(cliente.Indirizzo, cliente.Cap, cliente.Localita, cliente.Provincia);
                        if (!string.IsNullOrWhiteSpace(indirizzo)) y = DisegnaTesto(e.Graphics, indirizzo, testo, sinistra, y, destra - sinistra);
                        if (!string.IsNullOrWhiteSpace(cliente.PartitaIva)) y = DisegnaTesto(e.Graphics, "P.IVA " + cliente.PartitaIva, testo, sinistra, y, destra - sinistra);
                        if (!string.IsNullOrWhiteSpace(cliente.CodiceFiscale)) y = DisegnaTesto(e.Graphics, "C.F. " + cliente.CodiceFiscale, testo, sinistra, y, destra - sinistra);
                        string contatti = Unisci("Tel. " + cliente.Telefono, "Cell. " + cliente.Cellulare, cliente.Mail);
                        if (!string.IsNullOrWhiteSpace(contatti)) y = DisegnaTesto(e.Graphics, contatti, testo, sinistra, y, destra - sinistra);
                    }
                    if (!string.IsNullOrWhiteSpace(pagamento)) y = DisegnaTesto(e.Graphics, "Pagamento: " + pagamento, testo, sinistra, y, destra - sinistra);
                    e.Graphics.DrawLine(Pens.Black, sinistra, y + 3, destra, y + 3); y += 9;
                    foreach (var riga in elenco)
                    {
                        // Scales the row total to the quantity being documented and rounds to
                        // cents with decimal.Round's default ties-to-even. A total of 30 over
                        // quantity 3, with 1 to document, gives 10.00. Quantity zero prints 0
                        // instead of dividing by zero.
                        decimal parziale = riga.Quantita == 0 ? 0 : decimal.Round(riga.Totale * riga.QuantitaDaDocumentare / riga.Quantita, 2);
                        // "0.##" drops trailing zeros, so 2 prints as "2" and 1.5 as "1.5"; added
                        // items get an indented plus sign.
                        string riga1 = riga.QuantitaDaDocumentare.ToString("0.##") + " x " + (riga.Aggiunta ? "  + " : string.Empty) + riga.Descrizione;
                        // Measuring with the column width gives the wrapped height. That height
                        // sizes the amount box and advances y, so long descriptions push later
                        // rows down.
                        SizeF dimensioneRiga = e.Graphics.MeasureString(riga1, testo, largDescrizione);
                        e.Graphics.DrawString(riga1, testo, Brushes.Black, new RectangleF(sinistra, y, largDescrizione, dimensioneRiga.Height));
                        using (var destraSf = new StringFormat { Alignment = StringAlignment.Far })
                            e.Graphics.DrawString(parziale.ToString("0.00"), testo, Brushes.Black, new RectangleF(destra - larghezzaTotale, y, larghezzaTotale, dimensioneRiga.Height), destraSf);
                        y += (int)Math.Ceiling(dimensioneRiga.Height) + 2;
                    }
                    e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y); y += 7;
                    e.Graphics.DrawString("TOTALE", totaleFont, Brushes.Black, sinistra, y);
                    // Prints the totale argument as given, not a sum of the partial amounts, with
                    // the decimal separator of the current culture. Far alignment at destra makes
                    // the text end at the right edge.
                    e.Graphics.DrawString(totale.ToString("€ 0.00"), totaleFont, Brushes.Black, destra, y, new StringFormat { Alignment = StringAlignment.Far }); y += 23;
                    if (!string.IsNullOrWhiteSpace(note)) y = DisegnaTesto(e.Graphics, note, testo, sinistra, y, destra - sinistra);
                    // Only the exact title PREVENTIVO gets the non-fiscal quote footer; every
                    // other title is labelled a courtesy copy.
                    e.Graphics.DrawString(titoloDocumento == "PREVENTIVO" ? "Preventivo non fiscale" : "Copia di cortesia", testo, Brushes.Black, sinistra, y + 4);
                }
            };
            documento.Print();
        }
        private static string UnisciIndirizzo(string indirizzo, string cap, string localita, string provincia)
        {
            // Example: address A, postcode B, town C and province D give "A B C (D)". A blank
            // province adds no parentheses, and blank parts leave no extra spaces.
            return Unisci(indirizzo, Unisci(cap, localita, string.IsNullOrWhiteSpace(provincia) ? string.Empty : "(" + provincia + ")"));
        }
        private static string Unisci(params string[] valori)
        {
            // Null or blank parts are skipped and the rest trimmed, so all-blank input returns an
            // empty string, which callers test before drawing.
            return string.Join(" ", valori.Where(v => !string.IsNullOrWhiteSpace(v)).Select(v => v.Trim()));
        }
        private static int DisegnaTesto(Graphics grafica, string valore, Font font, int sinistra, int y, int larghezza)
        {
            // Passing the width makes the measurement wrap like the drawn text, so the returned y
            // sits 2 units below the last wrapped line.
            var dimensione = grafica.MeasureString(valore, font, larghezza);
            grafica.DrawString(valore, font, Brushes.Black, new RectangleF(sinistra, y, larghezza, dimensione.Height));
            return y + (int)Math.Ceiling(dimensione.Height) + 2;
        }
    }
}
