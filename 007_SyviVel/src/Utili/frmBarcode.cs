using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using SyviVel.Classi;
using ZXing;
using ZXing.Common;

namespace SyviVel.Utili
{
    /// <summary>
    /// Barcode label of an article: description, barcode (EAN-13 for a 13-digit code with its check digit,
    /// Code 128 otherwise; the article id when it has no barcode) and price when not zero. With anteprima
    /// the label is shown with a "Stampa" button, otherwise it is printed at once; the printer is
    /// the barcode printer of the settings, or the default one.
    /// </summary>
    public class frmBarcode : Form
    {
        internal Bitmap Etichetta { get; }

        public frmBarcode(string codBarre, string descrizione, int idArticolo, string prezzo, bool anteprima)
        {
            string codice = string.IsNullOrWhiteSpace(codBarre) ? idArticolo.ToString() : codBarre.Trim();
            Etichetta = DisegnaEtichetta(codice, descrizione, prezzo);
            Text = "Etichetta " + codice;
            ClientSize = new Size(Etichetta.Width, Etichetta.Height + 30);
            Controls.Add(new PictureBox { Name = "picEtichetta", Image = Etichetta, Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.CenterImage });
            var stampa = new Button { Name = "btnStampa", Text = "Stampa", Dock = DockStyle.Bottom, Height = 30 };
            stampa.Click += (s, e) => Stampa();
            Controls.Add(stampa);
            if (!anteprima) Load += (s, e) => { Stampa(); Close(); };
        }

        internal static Bitmap DisegnaEtichetta(string codice, string descrizione, string prezzo)
        {
            bool ean = codice.Length == 13 && codice.All(char.IsDigit)
                && (10 - codice.Take(12).Select((c, i) => (c - '0') * (i % 2 == 0 ? 1 : 3)).Sum() % 10) % 10 == codice[12] - '0';
            var writer = new BarcodeWriter { Format = ean ? BarcodeFormat.EAN_13 : BarcodeFormat.CODE_128, Options = new EncodingOptions { Width = 360, Height = 100, Margin = 2 } };
            var etichetta = new Bitmap(380, 190);
            using (Bitmap barcode = writer.Write(codice))
            using (Graphics g = Graphics.FromImage(etichetta))
            using (var font = new Font(FontFamily.GenericSansSerif, 11, FontStyle.Bold))
            {
                g.Clear(Color.White);
                g.DrawString(descrizione ?? "", font, Brushes.Black, new RectangleF(10, 5, 360, 40));
                g.DrawImage(barcode, 10, 45);
                if (decimal.TryParse(prezzo, out decimal valore) && valore != 0)
                    g.DrawString("€ " + valore.ToString("N2"), font, Brushes.Black, 10, 155);
            }
            return etichetta;
        }

        private void Stampa()
        {
            try
            {
                using (var documento = new PrintDocument())
                {
                    string stampante = new RegSettings().PRTPRBARCODE;
                    if (!string.IsNullOrEmpty(stampante)) documento.PrinterSettings.PrinterName = stampante;
                    documento.PrintPage += (s, e) => e.Graphics.DrawImage(Etichetta, 0, 0);
                    documento.Print();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore di stampa: " + ex.Message, "Etichetta", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
