/*
 * A WPF dialog collects one or more departments (Marca items) and a message, and exposes the
 * distinct department ids and the trimmed text only after validation sets DialogResult to true. A
 * static helper then prints a one-page message slip to a named printer through System.Drawing
 * printing. A single PrintPage handler lays the slip out top to bottom: the title, the department
 * name in upper case, a rule, a header block, the message body and a right-aligned timestamp. All
 * font sizes scale from one shared program setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class MessaggioRepartiWindow : Window
    {
        /// <summary>
        /// Stays null until Invia_Click succeeds; Distinct means two selected entries sharing an
        /// IdMarca produce a single id.
        /// </summary>
        public IEnumerable<int> IdMarcheSelezionate { get; private set; }
        public string TestoMessaggio { get; private set; }
        /// <summary>
        /// A null argument becomes an empty list, so the dialog opens with nothing to pick. On
        /// load, focus goes to the text box and the touch keyboard opens on it.
        /// </summary>
        public MessaggioRepartiWindow(IEnumerable<Marca> reparti)
        { InitializeComponent(); ElencoReparti.ItemsSource=reparti==null?new List<Marca>():reparti.ToList(); Loaded += (s,e)=>{Testo.Focus();TastieraTouch.Apri(Testo, false);}; }
        /// <summary>
        /// The department check comes before the text check. Either failure shows a notice and
        /// returns without touching the properties or DialogResult. Whitespace-only text counts as
        /// empty once trimmed.
        /// </summary>
        private void Invia_Click(object sender, RoutedEventArgs e)
        { var reparti=ElencoReparti.SelectedItems.Cast<Marca>().ToList(); string testo=(Testo.Text??string.Empty).Trim(); if(reparti.Count==0){MessageBox.Show("Seleziona almeno un reparto.","Messaggio ai reparti",MessageBoxButton.OK,MessageBoxImage.Asterisk);return;} if(testo.Length==0){MessageBox.Show("Scrivi il messaggio da inviare.","Messaggio ai reparti",MessageBoxButton.OK,MessageBoxImage.Asterisk);return;} IdMarcheSelezionate=reparti.Select(r=>r.IdMarca).Distinct().ToList(); TestoMessaggio=testo; DialogResult=true; }
    }

    public static class StampaMessaggioReparto
    {
        public static void Stampa(string stampante, string reparto, string intestazione, string testo)
        {
            System.Drawing.Printing.PrintDocument d=new System.Drawing.Printing.PrintDocument();
            d.PrinterSettings.PrinterName=stampante;
            d.OriginAtMargins=false;
            d.DefaultPageSettings.Margins=new System.Drawing.Printing.Margins(4,4,4,4);
            // Checked before any page is printed, so an unknown printer name surfaces as an
            // exception naming both the printer and the department.
            if(!d.PrinterSettings.IsValid)throw new InvalidOperationException("La stampante '"+stampante+"' del reparto "+reparto+" non è disponibile.");
            d.PrintPage+=(sender,e)=>
            {
                // Every font derives from this one setting: with 10, the title is 14, the
                // department and message are 12, and the header and date are 10.
                float baseSize=ImpostazioniProgramma.DimensioneFontComanda;
                using(var fTitolo=new System.Drawing.Font("Arial",baseSize+4,System.Drawing.FontStyle.Bold))
                using(var fReparto=new System.Drawing.Font("Arial",baseSize+2,System.Drawing.FontStyle.Bold))
                using(var fTesto=new System.Drawing.Font("Arial",baseSize))
                {
                    // y is a running cursor that each block advances by its own height plus a gap.
                    // The side margins are 6, so a page 280 wide gives a text width of 268.
                    int left=e.PageBounds.Left+6, width=e.PageBounds.Width-12, y=e.PageBounds.Top+7;
                    var center=new System.Drawing.StringFormat{Alignment=System.Drawing.StringAlignment.Center};
                    e.Graphics.DrawString("MESSAGGIO",fTitolo,System.Drawing.Brushes.Black,new System.Drawing.RectangleF(left,y,width,fTitolo.Height+4),center);
                    y+=fTitolo.Height+9;
                    e.Graphics.DrawString(reparto.ToUpperInvariant(),fReparto,System.Drawing.Brushes.Black,new System.Drawing.RectangleF(left,y,width,fReparto.Height+4),center);
                    y+=fReparto.Height+10;
                    e.Graphics.DrawLine(System.Drawing.Pens.Black,left,y,left+width,y);
                    y+=7;
                    // Measuring with a width wraps the header text, so its rectangle is tall
                    // enough for every wrapped line.
                    var h=e.Graphics.MeasureString(intestazione,fTesto,width);
                    e.Graphics.DrawString(intestazione,fTesto,System.Drawing.Brushes.Black,new System.Drawing.RectangleF(left,y,width,h.Height));
                    y+=(int)h.Height+12;
                    // The message body is measured and drawn in the larger department font.
                    h=e.Graphics.MeasureString(testo,fReparto,width);
                    e.Graphics.DrawString(testo,fReparto,System.Drawing.Brushes.Black,new System.Drawing.RectangleF(left,y,width,h.Height));
                    y+=(int)h.Height+10;
                    e.Graphics.DrawString(DateTime.Now.ToString("dd/MM/yyyy HH:mm"),fTesto,System.Drawing.Brushes.Black,new System.Drawing.RectangleF(left,y,width,fTesto.Height),new System.Drawing.StringFormat{Alignment=System.Drawing.StringAlignment.Far});
                }
            };
            // The handler never sets HasMorePages, so the slip is always a single page.
            d.Print();
        }
    }
}
