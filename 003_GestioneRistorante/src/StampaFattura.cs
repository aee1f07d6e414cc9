/*
 * Prints a bill or invoice on the printer set for the pre-bill, using System.Drawing printing.
 * Stampa keeps only the rows that are selected and not yet documented, then a single PrintPage
 * handler draws everything on one page while moving a y cursor down. The page holds the company
 * header, the title with number and current time, an optional customer block, the payment, the
 * item lines with proportional amounts, the total and a closing note. DisegnaTesto wraps text to a
 * width and returns the next y, and Unisci and UnisciIndirizzo build lines that skip blank parts.
 * HasMorePages is never set, so the output never goes past one page.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    // Stampa del conto/fattura sulla stampante configurata per il preconto.
    public static class StampaFattura
    {
        public static void Stampa(int numero,Cliente cliente,IEnumerable<RigaContoParziale> righe,decimal totale,
                                  string note,string titoloDocumento,DatiAzienda azienda,string pagamento)
        {
            // The printer setting is checked before any document is built, so a missing setting
            // fails with a readable message.
            if(string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto))
                throw new System.InvalidOperationException("Configura prima la stampante del preconto nelle Impostazioni programma.");
            // The filter runs once here, before printing starts, and the handler works from this
            // list.
            var elenco=righe.Where(r=>r.Selezionata && !r.Documentata).ToList();

            var doc=new PrintDocument();
            doc.PrinterSettings.PrinterName=ImpostazioniProgramma.StampantePreconto;
            doc.OriginAtMargins=false;
            doc.DefaultPageSettings.Margins=new Margins(4,4,4,4);
            // IsValid is false when the named printer is not installed.
            if(!doc.PrinterSettings.IsValid) throw new System.InvalidOperationException("La stampante configurata non è disponibile.");

            doc.PrintPage+=(sender,e)=>{
                float font=ImpostazioniProgramma.DimensioneFontPreconto;
                using(var titolo=new Font("Arial",font+3,FontStyle.Bold))
                using(var testo=new Font("Arial",font))
                using(var bold=new Font("Arial",font+2,FontStyle.Bold)){
                // l and right sit 6 units inside the page edges, top is the running y cursor, and
                // w is the width of the amount column.
                int l=e.PageBounds.Left+6,right=e.PageBounds.Right-6,top=e.PageBounds.Top+6,w=52;
                // The description column takes the width left after the amount column and a 4-unit
                // gap, but never less than 70. For a page 280 wide, right-l is 268, so inner is
                // 268-52-4=212.
                int inner=System.Math.Max(70,right-l-w-4);
                if(azienda!=null){
                    top=DisegnaTesto(e.Graphics,azienda.Ragione,titolo,l,top,right-l);
                    string indAz=UnisciIndirizzo(azienda.Indirizzo,azienda.Cap,azienda.Localita,azienda.Provincia);
                    if(!string.IsNullOrWhiteSpace(indAz)) top=DisegnaTesto(e.Graphics,indAz,testo,l,top,right-l);
                    if(!string.IsNullOrWhiteSpace(azienda.PartitaIva)) top=DisegnaTesto(e.Graphics,"P.IVA "+azienda.PartitaIva,testo,l,top,right-l);
                    string contAz=Unisci(string.IsNullOrWhiteSpace(azienda.Telefono)?null:"Tel. "+azienda.Telefono,string.IsNullOrWhiteSpace(azienda.Cellulare)?null:"Cell. "+azienda.Cellulare);
                    if(!string.IsNullOrWhiteSpace(contAz)) top=DisegnaTesto(e.Graphics,contAz,testo,l,top,right-l);
                }
                // The separator is drawn 3 units below the cursor, and the cursor then moves 9 so
                // the next text clears the line.
                e.Graphics.DrawLine(Pens.Black,l,top+3,right,top+3);top+=9;
                e.Graphics.DrawString(titoloDocumento+" N. "+numero,titolo,Brushes.Black,l,top);top+=24;
                e.Graphics.DrawString(System.DateTime.Now.ToString("dd/MM/yyyy HH:mm"),testo,Brushes.Black,l,top);top+=16;
                if(cliente!=null){
                    top=DisegnaTesto(e.Graphics,"CLIENTE",testo,l,top,right-l);
                    top=DisegnaTesto(e.Graphics,cliente.Ragione,testo,l,top,right-l);
                    string ind=UnisciIndirizzo(cliente.Indirizzo,cliente.Cap,cliente.Localita,cliente.Provincia);
                    if(!string.IsNullOrWhiteSpace(ind)) top=DisegnaTesto(e.Graphics,ind,testo,l,top,right-l);
                    if(!string.IsNullOrWhiteSpace(cliente.PartitaIva)) top=DisegnaTesto(e.Graphics,"P.IVA "+cliente.PartitaIva,testo,l,top,right-l);
                    if(!string.IsNullOrWhiteSpace(cliente.CodiceFiscale)) top=DisegnaTesto(e.Graphics,"C.F. "+cliente.CodiceFiscale,testo,l,top,right-l);
                    string contatti=Unisci(string.IsNullOrWhiteSpace(cliente.Telefono)?null:"Tel. "+cliente.Telefono,string.IsNullOrWhiteSpace(cliente.Cellulare)?null:"Cell. "+cliente.Cellulare,cliente.Mail);
                    if(!string.IsNullOrWhiteSpace(contatti)) top=DisegnaTesto(e.Graphics,contatti,testo,l,top,right-l);
                }
                if(!string.IsNullOrWhiteSpace(pagamento)) top=DisegnaTesto(e.Graphics,"Pagamento: "+pagamento,testo,l,top,right-l);
                e.Graphics.DrawLine(Pens.Black,l,top+3,right,top+3);top+=9;
                foreach(var r in elenco){
                    // The amount is pro rata: the row total times the quantity being documented,
                    // divided by the full quantity, rounded to 2 decimals. With Totale 30,
                    // Quantita 3 and QuantitaDaDocumentare 1, it prints 10.00. A zero quantity
                    // prints 0.
                    decimal imp=r.Quantita==0?0:decimal.Round(r.Totale*(decimal)r.QuantitaDaDocumentare/(decimal)r.Quantita,2);
                    // Add-on items (Aggiunta) get a "+" marker after the quantity.
                    string row=r.QuantitaDaDocumentare.ToString("0.##")+" x "+(r.Aggiunta?"  + ":string.Empty)+r.Descrizione;
                    // The text is measured at width inner so a long description wraps, and the row
                    // height follows the wrapped text.
                    SizeF sz=e.Graphics.MeasureString(row,testo,inner);
                    e.Graphics.DrawString(row,testo,Brushes.Black,new RectangleF(l,top,inner,sz.Height));
                    using(var fmt=new StringFormat{Alignment=StringAlignment.Far})
                    e.Graphics.DrawString(imp.ToString("0.00"),testo,Brushes.Black,new RectangleF(right-w,top,w,sz.Height),fmt);
                    top+=(int)System.Math.Ceiling(sz.Height)+2;
                }
                e.Graphics.DrawLine(Pens.Black,l,top,right,top);top+=7;
                e.Graphics.DrawString("TOTALE",bold,Brushes.Black,l,top);
                // The printed total is the value passed in, not a sum of the lines above. The
                // format string puts a euro sign before the number.
                e.Graphics.DrawString(totale.ToString("€ 0.00"),bold,Brushes.Black,right,top,new StringFormat{Alignment=StringAlignment.Far});top+=23;
                if(!string.IsNullOrWhiteSpace(note)) top=DisegnaTesto(e.Graphics,note,testo,l,top,right-l);
                // Only the exact title "PREVENTIVO" gets the non-fiscal quote note; every other
                // title prints as a courtesy copy.
                e.Graphics.DrawString(titoloDocumento=="PREVENTIVO"?"Preventivo non fiscale":"Copia di cortesia",testo,Brushes.Black,l,top+4);
                }
            };
            doc.Print();
        }

        static string UnisciIndirizzo(string indirizzo,string cap,string localita,string provincia){
            // The province is wrapped in parentheses and joined after the postcode and town. So a
            // postcode "12345", town "T" and province "P" with no street give "12345 T (P)".
            return Unisci(indirizzo,Unisci(cap,localita,string.IsNullOrWhiteSpace(provincia)?string.Empty:"("+provincia+")"));
        }

        static string Unisci(params string[] valori){
            // Null and blank parts are dropped, the rest are trimmed and joined with single
            // spaces; if every part is blank the result is an empty string.
            return string.Join(" ",valori.Where(v=>!string.IsNullOrWhiteSpace(v)).Select(v=>v.Trim()));
        }

        static int DisegnaTesto(Graphics grafica,string valore,Font font,int sinistra,int y,int larghezza)
        {
            // The text is measured at the given width so it wraps, and the returned y is y plus
            // the rounded-up height plus 2.
            var dimensione=grafica.MeasureString(valore,font,larghezza);
            grafica.DrawString(valore,font,Brushes.Black,new RectangleF(sinistra,y,larghezza,dimensione.Height));
            return y+(int)System.Math.Ceiling(dimensione.Height)+2;
        }
    }
}
