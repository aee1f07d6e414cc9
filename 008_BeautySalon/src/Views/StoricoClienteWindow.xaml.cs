/*
 * Lists a client's appointments before a given moment, passing one appointment id to exclude to
 * the repository. Selecting an appointment loads its lines and VAT-inclusive total. A request
 * counter discards late detail results. Each selection increments it, and closing the window
 * increments it too, so loads still pending find a different number and change nothing.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using BeautySalon.Data;
using BeautySalon.Models;

namespace BeautySalon.Views {
  public partial class StoricoClienteWindow:Window{
    readonly BeautyRepository repository;readonly int cliente;int richiesta;
    public StoricoClienteWindow(BeautyRepository repository,int cliente,string nome,DateTime prima,int esclusa){
      InitializeComponent();
      this.repository=repository;this.cliente=cliente;
      Language=System.Windows.Markup.XmlLanguage.GetLanguage("it-IT");
      NomeCliente.Text="Storico · "+nome;
      Periodo.Text="Appuntamenti precedenti al "+prima.ToString("dd/MM/yyyy HH:mm")+" · più recenti in alto";
      Closed+=(sender,e)=>richiesta++;
      Loaded+=async (sender,e)=>{
        Esito.Text="Caricamento storico…";
        // Selecting index 0 raises Selezione, so the first listed appointment's details load at
        // once.
        try{var sedute=await repository.StoricoClienteAsync(cliente,prima,esclusa);Elenco.ItemsSource=sedute;Esito.Text=sedute.Count==0?"Nessuna seduta precedente per questo cliente.":"";if(sedute.Count>0)Elenco.SelectedIndex=0;}
        catch(Exception ex){Esito.Text="Impossibile caricare lo storico: "+ex.Message;}
      };
    }
    async void Selezione(object sender,SelectionChangedEventArgs e){
      // Stale result example: selecting A sets the counter to 1, then B sets it to 2; when A's
      // lines arrive, 1 differs from 2 and they are dropped.
      int corrente=++richiesta;var seduta=Elenco.SelectedItem as StoricoSeduta;
      Righe.ItemsSource=null;Note.Text="";Totale.Text="";
      if(seduta==null)return;
      TitoloDettagli.Text=seduta.Data.ToString("dd/MM/yyyy HH:mm")+" · "+seduta.Stato;
      Note.Text=seduta.Note;Esito.Text="Caricamento dettagli…";
      try{
        var righe=await repository.StoricoRigheAsync(seduta.Id,cliente);
        if(corrente!=richiesta)return;
        Righe.ItemsSource=righe;
        Totale.Text=seduta.TotaleIvato.HasValue?"Totale IVA inclusa: "+seduta.TotaleIvato.Value.ToString("C2",System.Globalization.CultureInfo.GetCultureInfo("it-IT")):"Totale ivato storico non disponibile";
        // The note is shown when at least one line has no stored VAT-inclusive price.
        Esito.Text=righe.Count==0?"Nessuna riga disponibile per questo appuntamento.":(righe.Any(r=>!r.PrezzoIvato.HasValue)?"—: prezzo ivato storico non disponibile, aliquota non salvata.":"");
      }catch(Exception ex){if(corrente==richiesta)Esito.Text="Impossibile caricare i dettagli: "+ex.Message;}
    }
  }
}
