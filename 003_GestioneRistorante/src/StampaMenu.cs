/*
 * Prints the menu on paper through a PrintDocument, then a section of customer notices about
 * allergens and frozen products. Stampa groups active articles by category and appends supplements
 * last. Its PrintPage handler lays out one or two columns per page and keeps its place in
 * indiceCategoria and indiceArticolo, so a category can carry on into the next column or page.
 * When the menu ends, the notices go below it on the same page if at least 190 units remain;
 * otherwise they start on the next page. StampaInformazioniClientela keeps its own progress
 * through ref parameters, so notices can also span pages.
 */
using GestioneRistorante.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;

namespace GestioneRistorante
{
    public static class StampaMenu
    {
        /// <summary>
        /// An empty or whitespace printer name leaves the system default printer in place.
        /// </summary>
        public static void Stampa(string nomeLocale, IList<CategoriaArticolo> categorie, IList<Articolo> articoli, string nomeStampante, bool dueColonne = true)
        {
            // The query drops categories with no enabled non-supplement items, then orders by
            // print order and name; each category's items are sorted by description.
            var menu = (from c in categorie let voci = articoli.Where(a => a.IdCategoria == c.IdCategoria && !a.Disabilitato && !a.Aggiunta).OrderBy(a => a.Descrizione).ToList() where voci.Count > 0 select new CategoriaMenu { Nome = c.Descrizione, Ordine = c.OrdineStampaMenu, Articoli = voci }).OrderBy(c => c.Ordine).ThenBy(c => c.Nome).ToList();
            // Supplements are appended after sorting under a fixed heading, so they always come
            // last.
            var supplementi = articoli.Where(a => a.Aggiunta && !a.Disabilitato).OrderBy(a => a.Descrizione).ToList(); if (supplementi.Count > 0) menu.Add(new CategoriaMenu { Nome = "SUPPLEMENTI", Ordine = int.MaxValue, Articoli = supplementi });
            if (menu.Count==0) throw new InvalidOperationException("Non ci sono articoli attivi da stampare nel menù.");
            // Margins are in hundredths of an inch. IsValid is checked after the printer name is
            // set, so an unknown printer throws before printing starts.
            using (var doc=new PrintDocument()){ if(!string.IsNullOrWhiteSpace(nomeStampante)) doc.PrinterSettings.PrinterName=nomeStampante; doc.DefaultPageSettings.Landscape=false; doc.DefaultPageSettings.Margins=new Margins(45,45,42,42); if(!doc.PrinterSettings.IsValid) throw new InvalidOperationException("La stampante selezionata non è disponibile.");
                // The delegate captures these variables, so their values carry over between
                // PrintPage calls. numeroVoceStampata counts every printed item across pages and
                // drives the row shading.
                int indiceCategoria=0, indiceArticolo=0, numeroVoceStampata=0; bool stampaInformazioni=false, primaPaginaInformazioni=true; int indiceInformazione=0;
                doc.PrintPage += delegate(object sender, PrintPageEventArgs e){
                    // Once the menu has finished, each further page holds only the notices,
                    // starting at the top margin.
                    if(stampaInformazioni) { e.HasMorePages = !StampaInformazioniClientela(e,ref indiceInformazione,ref primaPaginaInformazioni); return; }
                using(var titolo=new Font("Georgia",19,FontStyle.Bold)) using(var sub=new Font("Arial",10,FontStyle.Italic)) using(var cat=new Font("Arial",12,FontStyle.Bold)) using(var nome=new Font("Arial",10,FontStyle.Bold)) using(var comNome=new Font("Arial",10,FontStyle.Bold|FontStyle.Italic)) using(var ing=new Font("Arial",8,FontStyle.Italic)) using(var prezzo=new Font("Arial",10,FontStyle.Bold)){
                    int left=e.MarginBounds.Left, right=e.MarginBounds.Right, top=e.MarginBounds.Top, bottom=e.MarginBounds.Bottom;
                    // The venue name and subtitle are drawn at the top of every page, not just the
                    // first.
                    var centro=new StringFormat{Alignment=StringAlignment.Center}; e.Graphics.DrawString(string.IsNullOrWhiteSpace(nomeLocale)?"MENU":nomeLocale.ToUpper(),titolo,Brushes.Black,new RectangleF(left,top,right-left,30),centro); e.Graphics.DrawString("MENU",sub,Brushes.DimGray,new RectangleF(left,top+30,right-left,18),centro);
                    // Each column's width subtracts the gap first. With a margin width of 737 and
                    // two columns, (737-18)/2 gives 359.
                    int y=top+58; int gap=dueColonne?18:0; int colonneDisponibili=dueColonne?2:1; int colonna=(right-left-gap)/colonneDisponibili; int y0=y; int maxY=y;
                    for(int c=0;c<colonneDisponibili&&indiceCategoria<menu.Count;c++) {
                        int x=left+c*(colonna+gap); int yc=y; e.Graphics.DrawLine(Pens.LightGray,x,yc,x+colonna,yc); yc+=8;
                        // A category heading is drawn only when its first item is next, so a
                        // category continued on a new column gets no repeated heading. The heading
                        // needs 30 units free, or the code moves to the next column.
                        while(indiceCategoria<menu.Count){ var cm=menu[indiceCategoria]; if(indiceArticolo==0){ if(yc+30>bottom) break; e.Graphics.DrawString(cm.Nome.ToUpper(),cat,Brushes.DarkSlateGray,new RectangleF(x,yc,colonna,20)); yc+=24; e.Graphics.DrawLine(Pens.SlateGray,x,yc,x+colonna,yc); yc+=6; }
                            // The name gets the width minus the 68-unit price box and a 5-unit
                            // gap. Block height is the name height (at least 18), plus the
                            // ingredients height plus 3, plus 8. A 16-high name with 13-high
                            // ingredients gives 18+16+8=42. If the block does not fit, the loop
                            // breaks and indiceArticolo still points at that item.
                            for(;indiceArticolo<cm.Articoli.Count;indiceArticolo++,numeroVoceStampata++) { var a=cm.Articoli[indiceArticolo]; var f=a.Combo?comNome:nome; string testo=(a.Combo?"★ ":string.Empty)+a.Descrizione; string importo=a.PrezzoLordo.ToString("€ 0.00"); int larghezzaPrezzo=68; var rn=new RectangleF(x,yc,colonna-larghezzaPrezzo-5,200); float hn=e.Graphics.MeasureString(testo,f,(int)rn.Width).Height; string ingredienti=(a.Ingredienti??string.Empty).Trim(); float hi=string.IsNullOrWhiteSpace(ingredienti)?0:e.Graphics.MeasureString(ingredienti,ing,(int)rn.Width).Height+3; float blocco=Math.Max(18,hn)+hi+8; if(yc+blocco>bottom) break;
                                // Shading is used only in single-column layout and falls on
                                // odd-numbered items.
                                if(!dueColonne && numeroVoceStampata%2==1) using(var riga=new SolidBrush(Color.FromArgb(242,244,246))) e.Graphics.FillRectangle(riga,x-4,yc-2,colonna+8,(int)Math.Ceiling(blocco));
                                // If items remain, the code moves to the next column or page.
                                // Otherwise it advances to the next category and resets the item
                                // index.
                                e.Graphics.DrawString(testo,f,a.Combo?Brushes.DarkGoldenrod:Brushes.Black,rn); var dr=new StringFormat{Alignment=StringAlignment.Far}; e.Graphics.DrawString(importo,prezzo,Brushes.Black,new RectangleF(x+colonna-larghezzaPrezzo,yc,larghezzaPrezzo,20),dr); if(!string.IsNullOrWhiteSpace(ingredienti)) e.Graphics.DrawString(ingredienti,ing,Brushes.DimGray,new RectangleF(x,yc+Math.Max(18,hn),rn.Width,hi)); yc+=(int)Math.Ceiling(blocco);} if(indiceArticolo<cm.Articoli.Count) break; indiceCategoria++; indiceArticolo=0; yc+=8; }
                        // maxY takes the tallest column's end, and is used to
                        // place the notices below the menu.
                        maxY=Math.Max(maxY,yc);
                    }
                        // If the notices do not fit here, stampaInformazioni is already set, so
                        // the next page goes through the early return above.
                        if(indiceCategoria<menu.Count) e.HasMorePages=true; else { stampaInformazioni=true; int yInf=maxY+12; if(bottom-yInf<190) e.HasMorePages=true; else e.HasMorePages=!StampaInformazioniClientela(e,ref indiceInformazione,ref primaPaginaInformazioni,yInf); }
                    }
                };
            doc.Print(); }
        }

        /// <summary>
        /// Returns true once every notice has been drawn. indice and primaPagina persist through
        /// the caller, and the drawing starts at the top margin unless a start position is given.
        /// </summary>
        static bool StampaInformazioniClientela(PrintPageEventArgs e,ref int indice,ref bool primaPagina,int? yIniziale=null)
        {string[] titoli={"Allergeni","Prodotti congelati o surgelati"};string[] testi={"Si informa la gentile clientela che i piatti e le bevande somministrati possono contenere ingredienti o coadiuvanti considerati allergeni. Per qualsiasi informazione relativa alla presenza di sostanze o prodotti che provocano allergie o intolleranze, è possibile rivolgersi al personale. La documentazione contenente le informazioni dettagliate sugli allergeni è disponibile su richiesta.","Alcuni prodotti utilizzati nella preparazione dei piatti potrebbero essere congelati o surgelati all’origine. Tali prodotti sono indicati nel menù con apposito simbolo (*)."};
        using(var t=new Font("Arial",14,FontStyle.Bold))using(var n=new Font("Arial",10,FontStyle.Bold))using(var d=new Font("Arial",9)){int left=e.MarginBounds.Left;int y=yIniziale??e.MarginBounds.Top;int w=e.MarginBounds.Width;
        // The full centred heading appears only on the first notice page; later pages get a
        // smaller "continua" line.
        if(primaPagina){var c=new StringFormat{Alignment=StringAlignment.Center};e.Graphics.DrawString("INFORMAZIONI ALLA CLIENTELA",t,Brushes.Black,new RectangleF(left,y,w,24),c);y+=38;primaPagina=false;}else{e.Graphics.DrawString("INFORMAZIONI ALLA CLIENTELA (continua)",n,Brushes.Black,left,y);y+=26;}
        // A notice is drawn only if its title, body and 18 units of spacing fit above the bottom
        // margin; otherwise it waits for the next page.
        while(indice<titoli.Length){float th=e.Graphics.MeasureString(titoli[indice],n,w).Height;float bh=e.Graphics.MeasureString(testi[indice],d,w).Height;float need=th+bh+18;if(y+need>e.MarginBounds.Bottom)break;e.Graphics.DrawString(titoli[indice],n,Brushes.Black,new RectangleF(left,y,w,th));y+=(int)Math.Ceiling(th)+3;e.Graphics.DrawString(testi[indice],d,Brushes.Black,new RectangleF(left,y,w,bh));y+=(int)Math.Ceiling(bh)+15;indice++;}
        return indice>=titoli.Length;}
        }


        /// <summary>
        /// This class holds one printed section: its heading, its sort key and its ordered items.
        /// </summary>
        sealed class CategoriaMenu { public string Nome { get; set; } public int Ordine { get; set; } public List<Articolo> Articoli { get; set; } }
    }
}
