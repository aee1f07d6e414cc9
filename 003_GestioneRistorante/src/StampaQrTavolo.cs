/*
 * Turns a URL into a QR code with ZXing, either saving it as a 900-pixel JPEG file or printing a
 * small card with it. Stampa renders the code to PNG in memory and loads it as a frozen WPF image.
 * It then picks the configured receipt printer or the default one, stacks title, room, table,
 * image, instructions and the URL in a panel, lays the panel out, and prints it without showing a
 * dialog.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing.Imaging;
using System.IO;
using System.Printing;

namespace GestioneRistorante
{
    public static class StampaQrTavolo
    {
        /// <summary>
        /// Any failure, from encoding to writing the file, is rethrown as InvalidOperationException
        /// carrying only the original message.
        /// </summary>
        public static void SalvaJpg(string url, string percorso)
        {
            try
            {
                // The 900×900 size with a 1-module margin gives a large image with a minimal quiet
                // zone.
                var writer = new ZXing.BarcodeWriter
                {
                    Format = ZXing.BarcodeFormat.QR_CODE,
                    Options = new ZXing.Common.EncodingOptions { Width = 900, Height = 900, Margin = 1 }
                };

                using (var bitmap = writer.Write(url))
                {
                    bitmap.Save(percorso, ImageFormat.Jpeg);
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Impossibile salvare il QR code.\n\n" + ex.Message);
            }
        }

        public static void Stampa(string sala, string tavolo, string url, bool soloMenu = false, string titoloPersonalizzato = null, string istruzioniPersonalizzate = null)
        {

            BitmapImage immagine;
            try
            {
                var writer = new ZXing.BarcodeWriter
                {
                    Format = ZXing.BarcodeFormat.QR_CODE,
                    Options = new ZXing.Common.EncodingOptions { Width = 420, Height = 420, Margin = 1 }
                };

                using (var bitmap = writer.Write(url))
                using (var memoria = new MemoryStream())
                {
                    bitmap.Save(memoria, ImageFormat.Png);
                    memoria.Position = 0;
                    immagine = new BitmapImage();
                    immagine.BeginInit();
                    // OnLoad reads the whole stream during EndInit, so the image remains valid
                    // after the MemoryStream is disposed at the end of the using block.
                    immagine.CacheOption = BitmapCacheOption.OnLoad;
                    immagine.StreamSource = memoria;
                    immagine.EndInit();
                    // Freezing makes the bitmap read-only so it can be used by the printed visual.
                    immagine.Freeze();
                }
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException("Impossibile generare il QR code.\n\n" + ex.Message);
            }

            var server = new LocalPrintServer();
            // A blank printer setting falls back to the default queue; otherwise the queue is
            // looked up by that name.
            var coda = string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto)
                ? server.DefaultPrintQueue
                : server.GetPrintQueue(ImpostazioniProgramma.StampantePreconto);

            var dialogo = new PrintDialog { PrintQueue = coda };
            // The card is at most 280 wide; the 12 subtracted matches the 6 margin on each side,
            // so a printable width of 200 gives 188.
            double larghezzaFoglio = Math.Min(280, dialogo.PrintableAreaWidth - 12);
            var contenuto = new StackPanel
            {
                Width = larghezzaFoglio,
                Background = Brushes.White,
                Margin = new Thickness(6)
            };

            // A custom title wins; otherwise soloMenu picks between the menu and the bill
            // headings.
            contenuto.Children.Add(new TextBlock
            {
                Text = string.IsNullOrWhiteSpace(titoloPersonalizzato) ? (soloMenu ? "MENU DIGITALE" : "CONTO CLIENTE") : titoloPersonalizzato,
                FontSize = 15,
                FontWeight = FontWeights.Bold,
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 5, 0, 3)
            });
            // A blank room still adds an empty line, so the layout keeps the same rows.
            contenuto.Children.Add(new TextBlock
            {
                Text = string.IsNullOrWhiteSpace(sala) ? "" : sala,
                FontSize = 20,
                FontWeight = FontWeights.Bold,
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 5)
            });
            contenuto.Children.Add(new TextBlock
            {
                Text = tavolo,
                FontSize = 20,
                FontWeight = FontWeights.Bold,
                TextAlignment = TextAlignment.Center,
                Margin = new Thickness(0, 0, 0, 5)
            });
            // The QR side is 220 or the card width minus 20, whichever is smaller: 188 gives 168.
            contenuto.Children.Add(new Image
            {
                Source = immagine,
                Width = Math.Min(220, larghezzaFoglio - 20),
                Height = Math.Min(220, larghezzaFoglio - 20),
                HorizontalAlignment = HorizontalAlignment.Center,
                Stretch = Stretch.Uniform
            });
            contenuto.Children.Add(new TextBlock
            {
                Text = string.IsNullOrWhiteSpace(istruzioniPersonalizzate) ? (soloMenu ? "Inquadra il QR code per consultare il menu" : "Inquadra il QR code per ordinare") : istruzioniPersonalizzate,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                FontSize = 11,
                Margin = new Thickness(8, 5, 8, 2)
            });

            // The URL is also printed as small grey text under the code.
            contenuto.Children.Add(new TextBlock
            {
                Text = url,
                TextAlignment = TextAlignment.Center,
                TextWrapping = TextWrapping.Wrap,
                FontSize = 7,
                Foreground = Brushes.DimGray,
                Margin = new Thickness(8, 0, 8, 5)
            });

            // The panel is never shown in a window, so it has to be measured and arranged here, or
            // it would print with no size.
            contenuto.Measure(new Size(dialogo.PrintableAreaWidth, dialogo.PrintableAreaHeight));
            contenuto.Arrange(new Rect(new Point(0, 0), contenuto.DesiredSize));
            dialogo.PrintVisual(contenuto, "QR " + tavolo);
        }
    }
}
