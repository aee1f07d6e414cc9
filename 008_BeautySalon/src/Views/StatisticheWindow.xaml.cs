/*
 * Shows salon statistics for a date range and prints them. Loading runs when the window appears,
 * on refresh, and when the "today only" box is toggled. A busy flag stops overlapping loads and
 * blocks printing while a load is running. The last result and its period are kept so that
 * printing reproduces what is on screen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using BeautySalon.Data;
using BeautySalon.Payment;
using BeautySalon.Services;
using WinFormsDialog = System.Windows.Forms.DialogResult;
using WinFormsPrintDialog = System.Windows.Forms.PrintDialog;

namespace BeautySalon.Views {
  public partial class StatisticheWindow:Window{
    readonly BeautyRepository repository;
    StatisticheSalone dati;
    /// <summary>
    /// These hold the range of the last successful load, not the current pickers, so a print always
    /// states the period actually shown.
    /// </summary>
    DateTime caricataDa;
    DateTime caricataA;
    bool busy;
    public StatisticheWindow(BeautyRepository repository){
      InitializeComponent();
      this.repository=repository;
      Language=System.Windows.Markup.XmlLanguage.GetLanguage("it-IT");
      DataDa.SelectedDate=new DateTime(DateTime.Today.Year,DateTime.Today.Month,1);
      DataA.SelectedDate=DateTime.Today;
      Loaded+=(s,e)=>Carica();
    }
    void Aggiorna_Click(object s,RoutedEventArgs e){Carica();}
    void SoloOggi_Click(object s,RoutedEventArgs e){
      bool oggi=SoloOggi.IsChecked==true;
      if(oggi){DataDa.SelectedDate=DateTime.Today;DataA.SelectedDate=DateTime.Today;}
      // Checking sets both pickers to today and disables them; unchecking re-enables them but
      // leaves today's dates in place.
      DataDa.IsEnabled=DataA.IsEnabled=!oggi;
      Carica();
    }
    async void Carica(){
      // Carica is async void and can be re-entered by clicks during the await; the flag drops
      // those calls instead of queueing them.
      if(busy)return;
      // A reversed range, such as from 10/05 to 09/05, is rejected before any request, and the
      // figures already shown are kept.
      if(DataDa.SelectedDate==null||DataA.SelectedDate==null||DataA.SelectedDate<DataDa.SelectedDate){Esito.Text="Indicare un intervallo di date valido.";return;}
      DateTime da=DataDa.SelectedDate.Value.Date;DateTime a=DataA.SelectedDate.Value.Date;
      busy=true;Toolbar.IsEnabled=false;StampaButton.IsEnabled=false;Esito.Text="Caricamento…";
      try{
        // On failure the catch shows figures computed from empty lists, then clears dati, so
        // finally leaves printing disabled.
        StatisticheSalone risultato=await repository.StatisticheAsync(da,a);
        caricataDa=da;caricataA=a;Mostra(risultato);
        Esito.Text="Periodo caricato: "+da.ToString("dd/MM/yyyy")+" – "+a.ToString("dd/MM/yyyy")+" · solo documenti commerciali delle sedute del salone";
      }catch(Exception ex){Mostra(StatisticheRules.Calcola(new List<DocumentoStatistico>(),new List<RigaStatistica>()));dati=null;Esito.Text="Impossibile caricare le statistiche: "+ex.Message;}
      finally{busy=false;Toolbar.IsEnabled=true;StampaButton.IsEnabled=dati!=null;}
    }
    void Mostra(StatisticheSalone risultato){
      // Storing the result here is what Stampa_Click later reads for printing.
      dati=risultato;
      var r=dati.Riepilogo;
      CultureInfo cultura=CultureInfo.GetCultureInfo("it-IT");
      NumeroDocumenti.Text=r.NumeroDocumenti.ToString();
      Incasso.Text=r.Incasso.ToString("C2",cultura);
      IncassoContanti.Text="Contanti: "+r.IncassoContanti.ToString("C2",cultura);
      IncassoElettronico.Text="Elettronico: "+r.IncassoElettronico.ToString("C2",cultura);
      Imponibile.Text=r.Imponibile.ToString("C2",cultura);
      Costi.Text=r.Costi.ToString("C2",cultura);
      Margine.Text=r.Margine.ToString("C2",cultura);
      Prodotti.ItemsSource=dati.Articoli;
      CategorieStatistiche.ItemsSource=dati.Categorie;
      ClientiStatistiche.ItemsSource=dati.Clienti;
      Camerieri.ItemsSource=dati.Operatori;
      GiorniSettimana.ItemsSource=dati.Giorni;
      Mesi.ItemsSource=dati.Mesi;
    }
    void Stampa_Click(object s,RoutedEventArgs e){
      if(busy||dati==null)return;
      try{
        // Only the chosen printer name is taken from the dialog; a cancel returns without
        // printing.
        using(var dialog=new WinFormsPrintDialog()){      dialog.UseEXDialog=true;
        if(dialog.ShowDialog()!=WinFormsDialog.OK)return;
        StampaStatistiche.Stampa(dati.Riepilogo,dati.Articoli,dati.Categorie,dati.Clienti,dati.Operatori,dati.Giorni,dati.Mesi,caricataDa,caricataA,dialog.PrinterSettings.PrinterName);
        }
      }catch(Exception ex){Esito.Text="Impossibile stampare: "+ex.Message;}
    }
  }
}
