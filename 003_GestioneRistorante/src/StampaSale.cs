/*
 * Prints a one-page service summary of the rooms on the pre-bill printer. For each room it lists
 * the occupied tables and then that room's reservations. Tables come from a dictionary keyed by
 * room id, and reservations are filtered by IdSala for each room. All drawing moves a single y
 * cursor down, with no page breaks.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    // Stampa in formato termico della situazione attuale delle sale/tavoli.
    public static class StampaSale
    {
        public static void Stampa(IEnumerable<Sala> sale,IDictionary<int,List<Tavolo>> tavoliPerSala,
                                  IEnumerable<Prenotazione> prenotazioni,DateTime data)
        {
            // The printer setting is checked before the document is built.
            if(string.IsNullOrWhiteSpace(ImpostazioniProgramma.StampantePreconto))
                throw new InvalidOperationException("Configura prima la stampante del preconto nelle Impostazioni programma.");
            var doc=new PrintDocument();
            doc.PrinterSettings.PrinterName=ImpostazioniProgramma.StampantePreconto;
            doc.OriginAtMargins=false;
            doc.DefaultPageSettings.Margins=new Margins(4,4,4,4);
            // IsValid is false when the configured printer name is not installed.
            if(!doc.PrinterSettings.IsValid) throw new InvalidOperationException("La stampante configurata per il preconto non è disponibile.");
            doc.PrintPage+=(sender,e)=>{
                float font=ImpostazioniProgramma.DimensioneFontPreconto;
                using(var titolo=new Font("Arial",font+3,FontStyle.Bold))
                using(var sotto=new Font("Arial",font+1,FontStyle.Bold))
                using(var testo=new Font("Arial",font)){
                    int left=e.PageBounds.Left+6,right=e.PageBounds.Right-6,y=e.PageBounds.Top+6;
                    int width=right-left;
                    e.Graphics.DrawString("SITUAZIONE SALE",titolo,Brushes.Black,left,y); y+=24;
                    // "dddd" prints the full weekday name in the current culture.
                    e.Graphics.DrawString(data.ToString("dddd dd/MM/yyyy"),testo,Brushes.Black,left,y); y+=18;
                    foreach(var sala in sale){
                        List<Tavolo> tavoli;
                        // A room with no entry in the dictionary is treated as having no tables.
                        if(!tavoliPerSala.TryGetValue(sala.IdSala,out tavoli)) tavoli=new List<Tavolo>();
                        // Only occupied tables are listed. A table that is reserved but free shows
                        // up only through the reservations list.
                        var occupati=tavoli.Where(t=>t.Occupato).ToList();
                        // The reservations sequence is enumerated once per room.
                        var prenotazioniSala=prenotazioni.Where(p=>p.IdSala==sala.IdSala).ToList();
                        e.Graphics.DrawLine(Pens.Black,left,y,right,y); y+=6;
                        e.Graphics.DrawString(sala.Descrizione.ToUpperInvariant(),sotto,Brushes.Black,left,y); y+=17;
                        // An empty room prints one notice line, and continue skips straight to the
                        // next room.
                        if(occupati.Count==0&&prenotazioniSala.Count==0){
                            e.Graphics.DrawString("Nessun tavolo occupato o prenotato",testo,Brushes.Black,left,y);y+=16;continue;
                        }
                        foreach(var t in occupati){
                            string stato=t.Occupato?"OCCUPATO":"PRENOTATO";
                            // A table that is both occupied and reserved is labelled "OCCUPATO /
                            // PRENOTATO".
                            if(t.Occupato&&t.Prenotato) stato+=" / PRENOTATO";
                            string riga=stato;
                            // Covers, order time and reserved persons are appended only when
                            // present and positive.
                            if(t.Occupato&&t.Coperti>0) riga+="  -  "+t.Coperti+" coperti";
                            if(t.Occupato&&t.DataOraComanda.HasValue) riga+="  -  "+t.DataOraComanda.Value.ToString("HH:mm");
                            if(t.Prenotato&&t.PersonePrenotate>0) riga+="  -  "+t.PersonePrenotate+" prenotati";
                            e.Graphics.DrawString(t.Descrizione,sotto,Brushes.Black,left,y);y+=16;
                            // The detail line is indented 8 units and wraps within the remaining
                            // width.
                            SizeF d=e.Graphics.MeasureString(riga,testo,width-8);
                            e.Graphics.DrawString(riga,testo,Brushes.Black,new RectangleF(left+8,y,width-8,d.Height));
                            y+=(int)System.Math.Ceiling(d.Height)+4;
                        }
                        if(prenotazioniSala.Count>0){
                            e.Graphics.DrawString("PRENOTAZIONI",sotto,Brushes.Black,left,y);y+=18;
                            foreach(var p in prenotazioniSala){
                                // Each reservation line gives its start time, table, name and
                                // party size.
                                string riga=p.DataOraInizio.ToString("HH:mm")+"  "+p.DescrizioneTavolo+" - "+p.Nominativo+" ("+p.NumeroPersone+" pers.)";
                                SizeF d=e.Graphics.MeasureString(riga,sotto,width);
                                e.Graphics.DrawString(riga,sotto,Brushes.Black,new RectangleF(left,y,width,d.Height));y+=(int)System.Math.Ceiling(d.Height)+1;
                                // The detail reads "Tel. x - note" when both are present, one of
                                // the two alone otherwise, or empty so that nothing is drawn.
                                string dettaglio=(string.IsNullOrWhiteSpace(p.Telefono)?string.Empty:"Tel. "+p.Telefono)+
                                                 (string.IsNullOrWhiteSpace(p.Note)?string.Empty:(string.IsNullOrWhiteSpace(p.Telefono)?string.Empty:" - ")+p.Note);
                                if(!string.IsNullOrWhiteSpace(dettaglio)){
                                    SizeF d2=e.Graphics.MeasureString(dettaglio,testo,width-8);
                                    e.Graphics.DrawString(dettaglio,testo,Brushes.Black,new RectangleF(left+8,y,width-8,d2.Height));y+=(int)System.Math.Ceiling(d2.Height)+4;
                                }
                            }
                        }
                    }
                    // A closing separator and a service label end the page below the last room.
                    y+=4;e.Graphics.DrawLine(Pens.Black,left,y,right,y);y+=7;
                    e.Graphics.DrawString("Stampa di servizio",testo,Brushes.Black,left,y);
                }
            };
            doc.Print();
        }
    }
}
