/*
 * Builds a fixed-width plain-text commercial document from a RootObject and either hands it to
 * CreateTestMessage or prints it. InvioSTampa assembles three blocks: the header with seller data,
 * one body line per accounting element, and the closing with payment and totals. It then loads the
 * text into the static _streamToPrint reader. PrintDocument.Print raises pd_PrintPage for each
 * page, and each call draws the next lines from that shared reader. The reader is closed in a
 * finally once Print returns or throws.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;

namespace LormeVan.DC
{
    public static class DocumentoCommercialePrinter
    {
        /// <summary>
        /// Shared between InvioSTampa and pd_PrintPage: it is set before Print, consumed across
        /// successive PrintPage calls, and closed in InvioSTampa's finally block.
        /// </summary>
        private static StringReader _streamToPrint;
        public static void InvioSTampa(RootObject dC, string progressivoDC, string nomeFileDC, int pagoTipo = 1, bool aEmail = false, string indEmail = "")
        {
            Classi.RegSettings regola = new Classi.RegSettings();
            // A non-null resoAnnullo marks the document as a cancellation, which also adds the
            // reference progressivo line and the lotteria text below.
            string tipoVendita = dC.documentoCommerciale.resoAnnullo == null ? "di vendita o prestazione" : "emesso per ANNULLAMENTO";
            string annullo = dC.documentoCommerciale.resoAnnullo == null ? "" : ("Doc. di rif. N. " + dC.documentoCommerciale.resoAnnullo.progressivo).centeredString(40);
            string lotteria = dC.documentoCommerciale.resoAnnullo == null ? "" : "Lotteria: ";

            string pagamento = "";
            // pagoTipo 2 appends lotteria, which is non-empty only for cancellations; any value
            // other than 1, 2 or 3 falls back to cash.
            switch (pagoTipo)
            {
                case 1:
                    pagamento = "Pagamento contante";
                    break;
                case 2:
                    pagamento = "Pagamento Elettronico     " + lotteria;
                    break;
                case 3:
                    pagamento = "Non Riscosso";
                    break;
                default:
                    pagamento = "Pagamento contante";
                    break;

            }
            // Only the first two header lines pass an explicit width of 40 to centeredString; the
            // blank lines at the end separate the header from the column titles.
            string testata = dC.cedentePrestatore.altriDatiIdentificativi.denominazione.centeredString(40) + Environment.NewLine +
                             ("Partita IVA/CF:" + dC.cedentePrestatore.identificativiFiscali.partitaIva).centeredString(40) + Environment.NewLine +
                             (dC.cedentePrestatore.altriDatiIdentificativi.indirizzo + ", " + dC.cedentePrestatore.altriDatiIdentificativi.numeroCivico).centeredString() + Environment.NewLine +
                             (dC.cedentePrestatore.altriDatiIdentificativi.comune + " (" + dC.cedentePrestatore.altriDatiIdentificativi.provincia + "), " + dC.cedentePrestatore.altriDatiIdentificativi.cap).centeredString() + Environment.NewLine + Environment.NewLine +
                            ("DOCUMENTO COMMERCIALE").centeredString() + Environment.NewLine +
                            (tipoVendita).centeredString() + Environment.NewLine +
                             annullo + Environment.NewLine +
                             Environment.NewLine +
                             Environment.NewLine;

            var corpo = "Q.tà Descrizione       IVA Prezzo  SC" + Environment.NewLine;
            // Each element becomes one row, with quantity, description, price and discount passed
            // through RetriveLeft with widths 4, 16, 8 and 8, and the VAT rate written as is.
            foreach (ElementiContabili el in dC.documentoCommerciale.elementiContabili)
            {
                corpo += el.quantita.ToString().RetriveLeft(4) + " " + el.descrizioneProdotto.RetriveLeft(16) + "  " + el.aliquotaIVA + "  " + Math.Round(el.prezzoLordo,2).ToString().RetriveLeft(8)
                     + Math.Round(el.scontoLordo, 2).ToString().RetriveLeft(8) +  Environment.NewLine;
            }


            string chiusura = Environment.NewLine + Environment.NewLine +
                              pagamento + Environment.NewLine +
                              "Totale imponibile: " + Math.Round(dC.documentoCommerciale.totaleImponibile, 2) + Environment.NewLine +
                              "Totale IVA: " + Math.Round((decimal)dC.documentoCommerciale.importoTotaleIva, 2) + Environment.NewLine +
                              "Totale Complessivo: € " + Math.Round(dC.documentoCommerciale.ammontareComplessivo, 2) + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                              "------------------------------------------------" + Environment.NewLine + Environment.NewLine + Environment.NewLine +
                              progressivoDC + " del " + dC.documentoCommerciale.dataOra;
            var daStampare = testata + corpo + chiusura;



            _streamToPrint = new StringReader(daStampare);
            try
            {
                // When aEmail is set, the text goes to CreateTestMessage and no printer is
                // touched.
                if (aEmail)
                {
                    CreateTestMessage(indEmail, daStampare, nomeFileDC);
                }
                else
                {
                    // If ConfermaPRT is false, nothing is printed and the method only closes the
                    // reader.
                    if (regola.ConfermaPRT)
                    {
                        using (PrintDocument pd = new PrintDocument())
                        {
                            // An empty PRTPREDEFINITADC leaves the system default printer
                            // selected.
                            if (regola.PRTPREDEFINITADC != "") pd.PrinterSettings.PrinterName = regola.PRTPREDEFINITADC;
                            pd.DocumentName = "Documento commerciale " + progressivoDC;
                            try
                            {
                                // The log write is wrapped so that a logging failure cannot stop
                                // the print.
                                Utility.Log("STAMPA DC: stampante=" + pd.PrinterSettings.PrinterName + "; valida=" + pd.PrinterSettings.IsValid.ToString() + "; utente=" + Environment.UserName);
                            }
                            catch { }
                            pd.PrintPage += new PrintPageEventHandler(pd_PrintPage);
                            // The validity check runs before Print, so an unknown printer name
                            // raises an error instead of printing; the finally still closes the
                            // reader.
                            if (!pd.PrinterSettings.IsValid)
                                throw new InvalidOperationException("Stampante documento commerciale non disponibile: " + pd.PrinterSettings.PrinterName);
                            pd.Print();
                        }
                    }
                }

            }
            finally
            {
                _streamToPrint.Close();
            }
        }

        private static void pd_PrintPage(object sender, PrintPageEventArgs ev)
        {
            float linesPerPage = 0;
            float yPos = 0;
            int count = 0;
            // Shifting left by the hard margin moves the text to the physical page edge, because
            // the Graphics origin sits at the printable area.
            float leftMargin = (-ev.PageSettings.HardMarginX);
            float topMargin = 30;
            string line = null;
            using (Font printFont = new Font("Consolas", 9))
            {
                // The page height divided by the font line height gives the line capacity. For
                // example, 1169 / 14.2 is about 82.3, so count runs from 0 to 82 and at most 83
                // lines are drawn on a page.
                linesPerPage = ev.PageBounds.Height / printFont.GetHeight(ev.Graphics);
                while (count < linesPerPage && ((line = _streamToPrint.ReadLine()) != null))
                {
                    yPos = topMargin + (count * printFont.GetHeight(ev.Graphics));
                    ev.Graphics.DrawString(line, printFont, Brushes.Black, leftMargin, yPos, new StringFormat());
                    count++;
                }

                // A non-null line means the loop stopped on the capacity limit rather than at end
                // of text, so another PrintPage call is requested.
                if (line != null)
                    ev.HasMorePages = true;
                else
                    ev.HasMorePages = false;
            }
        }


        private static void CreateTestMessage(string indEmail, string corpo, string nomeFileDC)
        {
        }

    }
}
