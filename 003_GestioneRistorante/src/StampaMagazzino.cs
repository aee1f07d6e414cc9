/*
 * Prints the stock table in landscape, across as many pages as the rows need. The PrintPage
 * handler redraws the title and column headers on each page, then draws rows from an index shared
 * between calls. It stops when the next row would cross the bottom margin and sets HasMorePages
 * while rows remain. Row colour marks negative stock (dark red) or stock under reorder (dark
 * goldenrod).
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Security;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    // Stampa della situazione di magazzino: giacenze, riordino, scorte e proposta d'ordine.
    public static class StampaMagazzino
    {
        public static void Stampa(IList<RigaMagazzino> righe,System.DateTime data,bool soloDaOrdinare,string nomeStampante)
        {
            var doc=new PrintDocument();
            // With a blank name the document keeps the system default printer.
            if(!string.IsNullOrWhiteSpace(nomeStampante)) doc.PrinterSettings.PrinterName=nomeStampante;
            doc.DefaultPageSettings.Landscape=true;
            doc.DefaultPageSettings.Margins=new Margins(40,40,40,40);
            if(!doc.PrinterSettings.IsValid) throw new System.InvalidOperationException("La stampante predefinita non è disponibile.");
            // The handler captures indice, so its value lasts between pages and each page goes on
            // from the row where the previous one stopped.
            int indice=0;
            doc.PrintPage+=(sender,e)=>{
                using(var titolo=new Font("Arial",15,FontStyle.Bold))
                using(var bold=new Font("Arial",9,FontStyle.Bold))
                using(var normal=new Font("Arial",9))
                {
                    int left=e.MarginBounds.Left,right=e.MarginBounds.Right,y=e.MarginBounds.Top;
                    e.Graphics.DrawString("SITUAZIONE MAGAZZINO",titolo,Brushes.Black,left,y);y+=27;
                    // soloDaOrdinare only adds a label to the subtitle; the rows printed are
                    // always the ones passed in.
                    e.Graphics.DrawString("Alla data: "+data.ToString("dd/MM/yyyy")+(soloDaOrdinare?"  -  Da ordinare":string.Empty),normal,Brushes.Black,left,y);
                    y+=20;e.Graphics.DrawLine(Pens.Black,left,y,right,y);y+=5;
                    e.Graphics.DrawString("ARTICOLO",bold,Brushes.Black,left,y);
                    // The column headers are right-aligned at fixed offsets from the right margin,
                    // 80 units apart, and each value below uses the same x so they line up.
                    e.Graphics.DrawString("CARICO",bold,Brushes.Black,right-570,y,new StringFormat{Alignment=StringAlignment.Far});
                    e.Graphics.DrawString("SCARICO",bold,Brushes.Black,right-490,y,new StringFormat{Alignment=StringAlignment.Far});
                    e.Graphics.DrawString("GIACENZA",bold,Brushes.Black,right-410,y,new StringFormat{Alignment=StringAlignment.Far});
                    e.Graphics.DrawString("RIORDINO",bold,Brushes.Black,right-330,y,new StringFormat{Alignment=StringAlignment.Far});
                    e.Graphics.DrawString("ORDINATO",bold,Brushes.Black,right-250,y,new StringFormat{Alignment=StringAlignment.Far});
                    e.Graphics.DrawString("SCORTA",bold,Brushes.Black,right-170,y,new StringFormat{Alignment=StringAlignment.Far});
                    e.Graphics.DrawString("PROPOSTA",bold,Brushes.Black,right-90,y,new StringFormat{Alignment=StringAlignment.Far});
                    y+=16;e.Graphics.DrawLine(Pens.Black,left,y,right,y);y+=4;
                    // A row is drawn only if its 19-unit height fits above the bottom margin. With
                    // the bottom at 800 and y at 785, 804 is not less than 800, so the row moves
                    // to the next page.
                    while(indice<righe.Count && y+19<e.MarginBounds.Bottom){
                        var r=righe[indice++];
                        Brush colore=r.GiacenzaNegativa?Brushes.DarkRed:r.SottoRiordino?Brushes.DarkGoldenrod:Brushes.Black;
                        string nome=r.IdArticolo+" - "+r.Articolo;
                        // The article text is clipped to a single 16-unit-high box that ends 590
                        // units before the right margin, which keeps it clear of the CARICO
                        // column.
                        e.Graphics.DrawString(nome,normal,colore,new RectangleF(left,y,right-left-590,16));
                        var fmt=new StringFormat{Alignment=StringAlignment.Far};
                        e.Graphics.DrawString(r.Caricato.ToString("N2"),normal,colore,right-570,y,fmt);
                        e.Graphics.DrawString(r.Scaricato.ToString("N2"),normal,colore,right-490,y,fmt);
                        // The stock and the proposed order quantity are printed in bold.
                        e.Graphics.DrawString(r.Giacenza.ToString("N2"),bold,colore,right-410,y,fmt);
                        e.Graphics.DrawString(r.QuantitaRiordino.ToString("N2"),normal,colore,right-330,y,fmt);
                        e.Graphics.DrawString(r.Ordinato.ToString("N2"),normal,colore,right-250,y,fmt);
                        e.Graphics.DrawString(r.QuantitaScortaIdeale.ToString("N2"),normal,colore,right-170,y,fmt);
                        e.Graphics.DrawString(r.QuantitaProposta.ToString("N2"),bold,colore,right-90,y,fmt);
                        y+=19;
                    }
                    // Setting HasMorePages makes the print system call the handler again for
                    // another page. An empty list prints one page with only the headers.
                    e.HasMorePages=indice<righe.Count;
                }
            };
            doc.Print();
        }
    }
}
