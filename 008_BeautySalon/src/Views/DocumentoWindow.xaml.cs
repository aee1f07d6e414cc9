/*
 * Runs checkout for one session bill. The bill can be emitted either as a commercial document on
 * the XON/XOFF cash register (type 'R') or as an alternative printed document: 'P' (preventivo),
 * 'B' (buono di consegna) or 'D' (documento di trasporto). The toggle handlers change the type,
 * the payment code and the bill discount, and each then calls Aggiorna to redraw buttons, total
 * and change. Esegui checks all preconditions first, then records the sale through the repository,
 * then prints or sends it to the register. The busy and registrato flags stop a second run or
 * closing the window mid-save.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BeautySalon.Data;
using BeautySalon.Models;
using BeautySalon.Payment;
using BeautySalon.Services;

namespace BeautySalon.Views
{
    public partial class DocumentoWindow : Window
    {
        private static readonly CultureInfo it = CultureInfo.GetCultureInfo("it-IT");
        private readonly BeautyRepository repository; private readonly ContoSeduta conto; private readonly ClienteScheda cliente;
        /// <summary>
        /// tipo is 'R' or one of 'P', 'B', 'D'. alternativo remembers the last alternative chosen
        /// from the menu. pagamento is the payment code, where 1 means cash. sconto is the gross
        /// bill discount.
        /// </summary>
        private char tipo='R'; private char alternativo='P'; private int pagamento=1; private decimal sconto=0; private bool busy; private bool registrato;

        public DocumentoWindow(BeautyRepository repository, ContoSeduta conto, string nome)
        {
            InitializeComponent(); this.repository=repository; this.conto=conto; cliente=new ClienteScheda{ IdCliente=conto.Seduta.IdCliente, Ragione=nome};
            PulsanteUscita.Visibility=ImpostazioniProgramma.AbilitaUscita?Visibility.Visible:Visibility.Collapsed;
            Intestazione.Text="Cassa · "+nome; Note.Text=conto.Seduta.Note; Aggiorna();
        }

        /// <summary>
        /// Sum of line totals minus the bill discount; for example, lines of 60 and 40 with sconto
        /// 10 give 90.
        /// </summary>
        private decimal TotaleConto => conto.Righe.Sum(r=>r.Totale)-sconto;
        private void Documento(object s, RoutedEventArgs e) { tipo='R'; Aggiorna(); }
        private void Alternativo(object s, RoutedEventArgs e) { tipo=alternativo; Aggiorna(); }
        private void MenuAlternativo(object s, RoutedEventArgs e) { Freccia.ContextMenu.PlacementTarget=Freccia; Freccia.ContextMenu.IsOpen=true; }
        /// <summary>
        /// The menu item's Tag supplies the letter; any letter other than 'B' or 'D' labels the
        /// button as PREVENTIVO.
        /// </summary>
        private void TipoAlternativo(object s, RoutedEventArgs e) { alternativo=Convert.ToString(((MenuItem)s).Tag)[0]; tipo=alternativo; Preventivo.Content=tipo=='B'?"BUONO DI CONSEGNA":tipo=='D'?"DOCUMENTO DI TRASPORTO":"PREVENTIVO"; Aggiorna(); }
        private void Pagamento(object s, RoutedEventArgs e) { pagamento=int.Parse(Convert.ToString(((Button)s).Tag)); Aggiorna(); }

        private void Aggiorna()
        {
            Commerciale.Background=tipo=='R'?Brushes.LightGreen:Brushes.White;
            Preventivo.Background=tipo!='R'?Brushes.LightGoldenrodYellow:Brushes.White;
            foreach (var b in new[]{Contanti,Elettronico,Assegno,NonRiscosso,Buoni}) b.Background=int.Parse(Convert.ToString(b.Tag))==pagamento?Brushes.LightGreen:Brushes.White;
            // Received-cash entry only matters for a cash payment on a commercial document.
            PannelloContanti.Visibility=pagamento==1&&tipo=='R'?Visibility.Visible:Visibility.Collapsed;
            Totale.Text=TotaleConto.ToString("C2",it);
            Cassa.Content=tipo=='R'?"CASSA":"REGISTRA";
            Ricalcola(null,null);
        }

        /// <summary>
        /// Change is only computed for cash with a parsable amount, and it never goes negative.
        /// Against a total of 90, receiving 100 gives 10 and receiving 80 gives 0.
        /// </summary>
        private decimal CalcolaResto()
        {
            return pagamento==1 && decimal.TryParse(Ricevuti.Text,NumberStyles.Number,it,out var ricevuti) ? Math.Max(0,ricevuti-TotaleConto) : 0;
        }
        /// <summary>
        /// conto is null until the constructor assigns it, so an early call leaves Resto untouched.
        /// </summary>
        private void Ricalcola(object s, TextChangedEventArgs e) { if(conto!=null) Resto.Text="Resto: "+CalcolaResto().ToString("C2",it); }
        private void ScontoClick(object s, RoutedEventArgs e)
        {
            var dialog=new PrezzoWindow(sconto,"Sconto conto (lordo)"){Owner=this};
            if(dialog.ShowDialog()!=true) return;
            // The discount is validated against the undiscounted line sum before it is stored; if
            // validation throws, the previous sconto stays in effect. Preventivi are validated
            // with no payment code.
            try { CassaRules.Valida(tipo, tipo=='P'?(int?)null:pagamento, dialog.Prezzo, conto.Righe.Sum(r=>r.Totale)); sconto=dialog.Prezzo; Sconto.Content=sconto==0?"APPLICA SCONTO":"SCONTO "+sconto.ToString("C2",it); Aggiorna(); }
            catch(Exception ex){ Esito.Text=ex.Message; }
        }
        private void Tastierino(object s, RoutedEventArgs e)
        {
            // Prefills the keypad with the typed amount, or with the bill total when the field is
            // empty or unparsable.
            if(!decimal.TryParse(Ricevuti.Text,NumberStyles.Number,it,out var iniziale)) iniziale=TotaleConto;
            var dialog=new PrezzoWindow(iniziale,"Contanti ricevuti"){Owner=this}; if(dialog.ShowDialog()==true) Ricevuti.Text=dialog.Prezzo.ToString("0.00",it);
        }
        private void Cassetto(object s, RoutedEventArgs e) { try { RegistratoreCassaFactory.Crea().ApriCassetto(); } catch(Exception ex){ Esito.Text=ex.Message; } }

        private RichiestaRegistratoreCassa Richiesta()
        {
            var richiesta = new RichiestaRegistratoreCassa{ Pagamento=pagamento, Resto=CalcolaResto(), ScontoLordo=sconto, PluSconto=3 };
            foreach (var riga in conto.Righe)
            {
                // Every VAT rate on the bill needs a positive PLU, otherwise the whole request is
                // refused.
                if (!conto.Plu.TryGetValue(riga.Iva,out var plu) || plu<=0) throw new InvalidOperationException("PLU IVA mancante per "+riga.Descrizione);
                // Quantities may carry at most two decimals: 1.5 passes, but 1.125 rounds to 1.13
                // and is rejected.
                if (decimal.Round(riga.Quantita,2)!=riga.Quantita) throw new InvalidOperationException("Il tracciato XON/XOFF del ristorante supporta quantità con due decimali: verificare "+riga.Descrizione);
                // The per-line gross discount is PrezziRules.TotaleRiga at the original price with
                // 0, minus the line's actual total.
                richiesta.Righe.Add(new RigaRegistratoreCassa{Descrizione=riga.Descrizione,Quantita=riga.Quantita,PrezzoUnitarioIvato=riga.PrezzoOriginaleIvato,ScontoRigaLordo=PrezziRules.TotaleRiga(riga.Quantita,riga.PrezzoOriginaleIvato,0)-riga.Totale,Plu=plu});
            }
            return richiesta;
        }

        private async void Registra(object s, RoutedEventArgs e) => await Esegui(false);
        /// <summary>
        /// The exit flow always forces a commercial type, yet Esegui(true) skips the register
        /// request and prints a receipt copy instead.
        /// </summary>
        private async void Uscita(object s, RoutedEventArgs e) { if(!ImpostazioniProgramma.AbilitaUscita) return; tipo='R'; Aggiorna(); await Esegui(true); }

        private async Task Esegui(bool uscita)
        {
            if (busy || registrato) return;
            try
            {
                // Every check in this block runs before anything is saved, so a failure here
                // leaves the session unregistered.
                CassaRules.Valida(tipo, tipo=='P'?(int?)null:pagamento, sconto, conto.Righe.Sum(r=>r.Totale));
                // The cash amount is optional; when it is filled in, it must parse and cover the
                // discounted total.
                if(pagamento==1&&tipo=='R'&&!string.IsNullOrWhiteSpace(Ricevuti.Text)&&(!decimal.TryParse(Ricevuti.Text,NumberStyles.Number,it,out var ricevuti)||ricevuti<TotaleConto)) throw new InvalidOperationException("Contanti ricevuti non validi o inferiori al totale.");
                RichiestaRegistratoreCassa richiesta = null;
                if (tipo=='R' && !uscita)
                {
                    if (!string.Equals(ImpostazioniProgramma.ProduttoreRegistratore,"XON/XOFF",StringComparison.OrdinalIgnoreCase)) throw new InvalidOperationException("Configurare il registratore XON/XOFF prima dell'emissione.");
                    if (!Directory.Exists(ImpostazioniProgramma.PercorsoXonXoff)) throw new InvalidOperationException("Cartella XON/XOFF non disponibile.");
                    // The request is built before registering, so a bad PLU or quantity stops the
                    // sale before it is recorded.
                    richiesta = Richiesta();
                }
                if (uscita || tipo!='R')
                {
                    var stampante = new System.Drawing.Printing.PrinterSettings { PrinterName = ImpostazioniProgramma.StampantePreconto };
                    // Printed copies need a named printer that the system reports as valid.
                    if (string.IsNullOrWhiteSpace(stampante.PrinterName) || !stampante.IsValid) throw new InvalidOperationException("Configurare una stampante valida per la copia del documento.");
                }
                busy=true; Form.IsEnabled=false; Esito.Text="Registrazione…";
                var azienda = uscita || tipo!='R' ? await Task.Run(()=>repository.LeggiDatiAzienda()) : null;
                var clienteStampa = tipo=='R' ? cliente : await repository.ClienteCassaAsync(cliente.IdCliente);
                var risultato = await repository.RegistraCassaAsync(conto, tipo, tipo=='P'?(int?)null:pagamento, Note.Text, sconto, uscita);
                // From here the sale exists in the database, and Esegui will refuse to run again
                // for this window.
                registrato=true;
                try
                {
                    if (richiesta != null) { RegistratoreCassaFactory.Crea().EmettiDocumentoCommerciale(richiesta); await repository.SegnaStampatoAsync(risultato.Id); }
                    var righe = conto.Righe.ToList();
                    if (sconto>0) righe.Add(new RigaContoParziale{Descrizione="Sconto conto",Quantita=1,QuantitaDaDocumentare=1,Totale=-sconto,Selezionata=true});
                    if (uscita) StampaUscita.Stampa(azienda, righe, TotaleConto, "Seduta #"+conto.Seduta.IdSeduta,0,risultato.Numero);
                    else if (tipo!='R') StampaFattura.Stampa(risultato.Numero, clienteStampa, righe, TotaleConto, Note.Text, tipo=='P'?"PREVENTIVO":tipo=='B'?"BUONO DI CONSEGNA":"DOCUMENTO DI TRASPORTO", azienda, tipo=='P'?"":new[]{"","Contanti","Elettronico","Non riscosso","Buoni pasto","Assegno"}[pagamento]);
                }
                catch(Exception ex) { MessageBox.Show(this,"Documento n. "+risultato.Numero+" già registrato. Stampa/invio da verificare: "+ex.Message+"\nNon ripetere l'incasso.","Cassa",MessageBoxButton.OK,MessageBoxImage.Exclamation); }
                // busy is cleared before DialogResult closes the window, because Chiusura would
                // otherwise cancel the close.
                busy=false; DialogResult=true;
            }
            catch(Exception ex){ Esito.Text=ex.Message; } finally { busy=false; Form.IsEnabled=true; }
        }

        /// <summary>
        /// Blocks closing while a registration is in progress.
        /// </summary>
        private void Chiusura(object s, System.ComponentModel.CancelEventArgs e) { if(busy) e.Cancel=true; }
    }
}
