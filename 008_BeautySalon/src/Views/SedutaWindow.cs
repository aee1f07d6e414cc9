/*
 * Edits one appointment (a BeautySeduta) in a WPF dialog: customer, operator, status, date, time,
 * notes, and a grid of lines added from a catalogue that can be filtered by category and search
 * text. The constructor loads the controls from the seduta. After that, adding or removing lines,
 * editing cells, or changing the date or time all lead to AggiornaRiepilogo, which recomputes
 * duration and total and checks availability against the preloaded day agenda. Every saving path
 * commits pending grid edits and copies the controls into the seduta through CompilaSeduta before
 * calling the repository. The shared saving flag, together with disabling Form, keeps async
 * operations from overlapping, and Chiusura blocks closing while one is running.
 */
using System;using System.Data;using System.IO;using System.Linq;using System.Drawing;using System.Drawing.Printing;using System.Media;using System.Windows;using System.Windows.Media;using System.Collections.Generic;using System.Windows.Controls;using System.Threading.Tasks;using System.ComponentModel;using System.Text;using System.Windows.Input;using System.Windows.Threading;using System.Windows.Data;using System.Windows.Media.Imaging; using BeautySalon.Data; using BeautySalon.Models; using BeautySalon.Payment;
namespace BeautySalon.Views{public partial class SedutaWindow:Window{
 BeautyRepository repository;BeautySeduta seduta;
 /// <summary>
 /// The preloaded agenda is valid only for giornoDisponibilita; VerificaAnteprima uses it only when
 /// the appointment falls entirely within that day.
 /// </summary>
 AgendaGiorno disponibilita;DateTime? giornoDisponibilita;
 /// <summary>
 /// saving is true while an async repository call runs; handlers return early and closing is
 /// cancelled while it is set.
 /// </summary>
 List<Articolo> catalogo;bool saving;
 /// <summary>
 /// Becomes true as soon as SalvaAsync returns, even if the window then stays open or closes
 /// without a true DialogResult.
 /// </summary>
 public bool SedutaSalvata{get; private set;}
 public bool ClientiModificati{get; private set;}

public SedutaWindow(
   BeautyRepository repository,
   BeautySeduta seduta,
   List<Operatore> operatori,
   List<Cliente> clienti,
   List<Articolo> articoli,
   AgendaGiorno disponibilita=null,
   DateTime? giornoDisponibilita=null)
{
 InitializeComponent();
 this.repository = repository;
 this.seduta = seduta;
 catalogo = articoli;
 // Only a seduta already stored (positive id) can be deleted; ApriCassa shows the button after the
 // first save.
 EliminaButton.Visibility = seduta.IdSeduta>0 ? Visibility.Visible : Visibility.Collapsed;
 this.disponibilita=disponibilita;
 this.giornoDisponibilita=giornoDisponibilita;
 Language=System.Windows.Markup.XmlLanguage.GetLanguage("it-IT");
 ClienteBox.ItemsSource=clienti; ClienteBox.SelectedValue=seduta.IdCliente;
 OperatoreBox.ItemsSource=operatori; OperatoreBox.SelectedValue=seduta.IdUtente;
 StatoBox.ItemsSource=Services.SedutaRules.Stati;StatoBox.SelectedItem=seduta.Stato;
 DataBox.SelectedDate=seduta.DataOraInizio.Date;
 OraBox.Text=seduta.DataOraInizio.ToString("HH:mm");
 NoteBox.Text=seduta.Note;Righe.ItemsSource=seduta.Dettagli;
 seduta.Dettagli.CollectionChanged+=DettagliCambiati;
 // The lambda reads the seduta field when the window closes, so it unsubscribes from the
 // collection ApriCassa may have swapped in.
 Closed+=(sender,e)=>seduta.Dettagli.CollectionChanged-=DettagliCambiati;
 Categorie.Items.Add(new ListBoxItem{Content="Tutti"});
 // Categories are grouped by id and ordered by the first article's name (case-insensitive, current
 // culture), with ties broken by id. Each item's Tag is the int id; "Tutti" has no Tag, which
 // FiltraCatalogo reads as "no filter".
 foreach(var gruppo in catalogo.Where(a=>a.IdCategoria.HasValue).GroupBy(a=>a.IdCategoria.Value).OrderBy(g=>g.First().NomeCategoria,StringComparer.CurrentCultureIgnoreCase).ThenBy(g=>g.Key))
 {
   var nome=gruppo.First().NomeCategoria;
   // A blank category name falls back to the id, e.g. id 7 with an empty name shows "Categoria 7".
   Categorie.Items.Add(new ListBoxItem{Tag=gruppo.Key,Content=new TextBlock{Text=string.IsNullOrWhiteSpace(nome)?"Categoria "+gruppo.Key:nome.Trim(),TextWrapping=TextWrapping.Wrap}});
 }
 if(catalogo.Any(a=>!a.IdCategoria.HasValue))
   Categorie.Items.Add(new ListBoxItem{Content="Senza categoria",Tag="SenzaCategoria"});
 // Selecting "Tutti" and calling FiltraCatalogo directly fills the tiles and the summary before
 // the user interacts.
 Categorie.SelectedIndex=0;FiltraCatalogo(null,null);AggiornaRiepilogo();
}
void Aggiungi(object sender,RoutedEventArgs e)
{
 // The tile button's DataContext is the Articolo it shows; any other sender is ignored.
 if(!(sender is FrameworkElement bottone&&bottone.DataContext is Articolo articolo)) return;
 // Se la riga è in modifica, commit prima di modificare le righe:
 // evita l'eccezione di WPF su riga EditItem non confermato.
 if(!(Righe.CommitEdit(DataGridEditingUnit.Cell,true)&&Righe.CommitEdit(DataGridEditingUnit.Row,true)))
   {Errore.Text="Correggere i valori della riga prima di aggiungere un articolo.";return;}
 BeautySedutaDettaglio riga;
 // Price, duration and VAT are copied from the catalogue at the moment of adding, with quantity 1.
 seduta.Dettagli.Add(riga=new BeautySedutaDettaglio{IdArticolo=articolo.Id,Descrizione=articolo.Descrizione,Quantita=1,Prezzo=articolo.Prezzo,Durata=articolo.Durata,AliquotaIva=articolo.AliquotaIva});
 Righe.SelectedItem=riga;
 Righe.ScrollIntoView(riga);
 // A negative duration only produces a warning; the line has already been added.
 Errore.Text=articolo.Durata.HasValue&&articolo.Durata.Value<0 ? articolo.Descrizione+": la durata è negativa. Correggere l'articolo: zero o vuoto per un prodotto, minuti positivi per un trattamento." : "";
 AggiornaRiepilogo();
 if(!string.IsNullOrWhiteSpace(RicercaArticoli.Text))
 {
   // Focus goes back to the search box at Input priority, after the click has been handled, so the
   // next search can be typed straight away.
   Dispatcher.BeginInvoke(DispatcherPriority.Input,new Action(()=>{RicercaArticoli.Focus();RicercaArticoli.SelectAll();}));
 }
}
void FiltraCatalogo(object sender,RoutedEventArgs e)
{
 if(catalogo==null)return;
 var categoria=Categorie.SelectedItem as ListBoxItem;object filtro=categoria==null?null:categoria.Tag;
 string ricerca=(RicercaArticoli.Text??"").Trim();
 var risultati=catalogo.Where(a=>{
    // An int Tag keeps articles of that category, any other non-null Tag ("SenzaCategoria") keeps
    // only uncategorised ones, and a null Tag keeps all. An empty search string matches every
    // description, because IndexOf of "" is 0.
    if(filtro!=null&&!(filtro is int idFiltro?a.IdCategoria==idFiltro:!a.IdCategoria.HasValue))return false;
    return (a.Descrizione??"").IndexOf(ricerca,StringComparison.OrdinalIgnoreCase)>=0;
 }).ToList();
 // The MaxArticoliTutti cap applies only to the unfiltered, unsearched view.
 if(filtro==null&&ricerca.Length==0)risultati=risultati.Take(ImpostazioniProgramma.MaxArticoliTutti).ToList();
 ArticoliTiles.ItemsSource=risultati;
 ConteggioCatalogo.Text=risultati.Count==0 ? "Nessun articolo trovato. Cambia ricerca o filtro." : "";
}
// DataGrid notifica i cambi di prezzo o quantità, ma non l'aggiunta o
// l'eliminazione di righe. Questo elemento osservabile vale per tutte
// le righe della seduta, evitando aggiornamenti manuali sparsi.
void DettagliCambiati(object sender,System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
{ AggiornaRiepilogo(); }
/// <summary>
/// Deferred at Background priority so the cell edit finishes writing its value before the row is
/// committed and redrawn.
/// </summary>
void FineModifica(object s,DataGridCellEditEndingEventArgs e)
{ Dispatcher.BeginInvoke(DispatcherPriority.Background,new Action(() =>
  {
    if(Righe.CommitEdit(DataGridEditingUnit.Row,true))
      Righe.Items.Refresh(); // mostra il totale calcolato
    AggiornaRiepilogo();
  }));
}
void AggiornaRiepilogo()
{
 if(seduta==null)return;
 try
 {
   var durata=Services.SedutaRules.DurataTotale(seduta);
   var totale=seduta.Dettagli.Sum(r=>r.Importo);
   string fine="";
   // An end time is shown only when the time parses as HH:mm and the duration is 0–10080 minutes
   // (one week). For example, 09:30 plus 90 minutes shows "Fine dd/MM 11:00".
   if(DateTime.TryParseExact(OraBox.Text,"HH:mm",System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out var ora)
     && DataBox.SelectedDate.HasValue && durata>=0 && durata<=10080)
     fine=" · Fine "+DataBox.SelectedDate.Value.Add(ora.TimeOfDay).AddMinutes((double)durata).ToString("dd/MM HH:mm");
   Title="Appuntamento · "+durata+" min"+fine;
   TotaleText.Text=totale.ToString("C",System.Globalization.CultureInfo.GetCultureInfo("it-IT"));
   NumeroRighe.Text=seduta.Dettagli.Count+" righe";
   AvvisoIva.Text=seduta.Dettagli.Any(r=>r.IvaDaAnagrafica)?"Seduta precedente: IVA ricavata dall'anagrafica attuale, non dallo storico. Verifica gli importi prima di salvare.":"";
   VerificaAnteprima(durata);
 }
 catch(OverflowException){Title="Valori troppo grandi.";}
}
void DatiOrarioCambiati(object s,RoutedEventArgs e)
{ AggiornaRiepilogo(); }

void VerificaAnteprima(decimal minuti)
{
 Disponibilita.Text="";
 // Zero, negative or over-a-week durations skip the check and show a hint instead.
 if(minuti<=0||minuti>10080)
 {Disponibilita.Text="Scegli i trattamenti per verificare la disponibilità per tutta la durata.";return;}
 // A missing date, operator or valid time leaves the availability text empty, without a message.
 if(!DataBox.SelectedDate.HasValue||!(OperatoreBox.SelectedValue is int)
   || !DateTime.TryParseExact(OraBox.Text,"HH:mm",System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out var orario)) return;
 var inizio=DataBox.SelectedDate.Value.Date.Add(orario.TimeOfDay);
 var fine=inizio.AddMinutes((double)minuti);
 // The check needs the start on the preloaded day and the end no later than the following
 // midnight. For example, 23:00 plus 120 minutes ends at 01:00 and is left to the save.
 if(disponibilita==null||!giornoDisponibilita.HasValue||inizio.Date!=giornoDisponibilita.Value.Date
   || fine>giornoDisponibilita.Value.Date.AddDays(1))
 {Disponibilita.Text="Disponibilità della nuova data verificata al salvataggio.";return;}
 try
 {
   // A temporary seduta is built from the current, unsaved control values, so the edited seduta is
   // not changed. A conflict arrives as an InvalidOperationException whose message is shown.
   Services.SedutaRules.VerificaDisponibilita(new BeautySeduta{
      IdSeduta=seduta.IdSeduta,
      IdUtente=(int)OperatoreBox.SelectedValue,
      DataOraInizio=inizio,DataOraFine=fine,
      Stato=StatoBox.SelectedItem as string},
      disponibilita.Turni,disponibilita.Sedute);
   Disponibilita.Text="Nessun conflitto nei dati caricati. La disponibilità sarà ricontrollata al salvataggio.";
 }
 catch(InvalidOperationException errore){Disponibilita.Text=errore.Message;}
}
void ScontoRiga(object sender,RoutedEventArgs e)
{
 if(!(Righe.CommitEdit(DataGridEditingUnit.Cell,true)&&Righe.CommitEdit(DataGridEditingUnit.Row,true)))
 {Errore.Text="Correggere i valori della riga.";return;}
 if(!(Righe.SelectedItem is BeautySedutaDettaglio riga))
 {Errore.Text="Seleziona la riga a cui applicare lo sconto.";return;}
 // PrezzoWindow is reused to ask for a percentage; its Prezzo property holds the value entered.
 var richiesta=new PrezzoWindow(riga.Sconto,"Sconto percentuale sulla riga (0–100)"){Owner=this};
 if(richiesta.ShowDialog()==true)
   try{Services.PrezziRules.Scontato(0,richiesta.Prezzo);riga.Sconto=richiesta.Prezzo;Righe.Items.Refresh();AggiornaRiepilogo();Errore.Text="";}
   catch(Exception errore){Errore.Text=errore.Message;}
}
void ApriStorico(object sender,RoutedEventArgs e)
{
 var cliente=ClienteBox.SelectedItem as Cliente;
 if(cliente==null){Errore.Text="Seleziona un cliente per consultarne lo storico.";return;}
 // Solo le sedute avvenute prima di questa: quelle del futuro sono appuntamenti,
 // non storico di spesa.
 var limite=DateTime.Now;
 // The limit is the earlier of now and this appointment's start. Editing a future appointment
 // keeps now; a past one uses its own start.
 if(DataBox.SelectedDate.HasValue&&DateTime.TryParseExact(OraBox.Text,"HH:mm",System.Globalization.CultureInfo.InvariantCulture,System.Globalization.DateTimeStyles.None,out var ora))
   {var fine=DataBox.SelectedDate.Value.Date.Add(ora.TimeOfDay);if(fine<limite)limite=fine;}
 var storico=new StoricoClienteWindow(repository,cliente.Id,cliente.Nome,limite,seduta.IdSeduta){Owner=this};
 storico.ShowDialog();
}
async void ApriClienti(object sender,RoutedEventArgs e)
{
 if(saving)return;
 int id=ClienteBox.SelectedValue is int v ? v : 0;
 var finestra=new ClientiWindow(repository,id){Owner=this};finestra.ShowDialog();
 // ClientiModificati is OR-ed, so once it is true it stays true across several openings of the
 // window.
 ClientiModificati|=finestra.Modificati;saving=true;Form.IsEnabled=false;
 try
 {
   var clienti=await repository.ClientiAsync();
   ClienteBox.ItemsSource=clienti;
   int scelto=finestra.ClienteSelezionato>0 ? finestra.ClienteSelezionato : id;
   // The choice made in the customers window wins, otherwise the previous one; if that customer is
   // no longer in the reloaded list, the selection is cleared.
   ClienteBox.SelectedValue=clienti.Any(c=>c.Id==scelto) ? (int?)scelto : null;
 }
 catch(Exception ex){Errore.Text="Impossibile aggiornare i clienti: "+ex.Message;}
 finally{saving=false;Form.IsEnabled=true;}
}
async void EliminaSeduta(object sender,RoutedEventArgs e)
{
 if(saving||seduta.IdSeduta<=0)return;
 if(MessageBox.Show(this,"Eliminare definitivamente la seduta #"+seduta.IdSeduta+" e tutte le sue righe?","Elimina seduta",MessageBoxButton.YesNo,MessageBoxImage.Warning,MessageBoxResult.No)!=MessageBoxResult.Yes)return;
 saving=true;Form.IsEnabled=false;
 // saving is reset before DialogResult because setting DialogResult closes the window, and
 // Chiusura would cancel that close while saving is true.
 try{await repository.EliminaSedutaAsync(seduta);saving=false;DialogResult=true;}
 catch(Exception ex){Errore.Text=ex.Message;}
 finally{saving=false;Form.IsEnabled=true;}
}

void CompilaSeduta()
{
  // Validation happens before any field is written, so an invalid date or time leaves the seduta
  // untouched.
  if(!DataBox.SelectedDate.HasValue||!DateTime.TryParseExact(
       OraBox.Text,"HH:mm",System.Globalization.CultureInfo.InvariantCulture,
       System.Globalization.DateTimeStyles.None,out var ora))
     throw new InvalidOperationException("Indicare una data e un orario valido HH:mm.");
  // An unselected customer or operator is stored as 0.
  seduta.IdCliente=ClienteBox.SelectedValue is int cliente?cliente:0;
  seduta.IdUtente=OperatoreBox.SelectedValue is int operatore?operatore:0;
  seduta.DataOraInizio=DataBox.SelectedDate.Value.Date.Add(ora.TimeOfDay);
  seduta.Stato=StatoBox.SelectedItem as string;seduta.Note=NoteBox.Text;
  Services.SedutaRules.Calcola(seduta);
}
async void ApriCassa(object sender,RoutedEventArgs e)
{
 if(saving)return;
 // Commits pending cell and row edits so values still being typed are included in the save.
 if(!(Righe.CommitEdit(DataGridEditingUnit.Cell,true)&&Righe.CommitEdit(DataGridEditingUnit.Row,true)))
 {Errore.Text="Correggere le righe.";return;}
 try
 {
   // CompilaSeduta may throw before saving is set; the finally block resets the state either way.
   CompilaSeduta();saving=true;Form.IsEnabled=false;
   // Se lo schema manca, l'utente deve saperlo prima, non al primo pagamento.
   await repository.VerificaSchemaCassaAsync();
   // Whether the seduta is new must be read before SalvaAsync assigns the id, because
   // ConfermaNuova depends on it.
   bool nuova=seduta.IdSeduta==0;
   seduta.IdSeduta=await repository.SalvaAsync(seduta);SedutaSalvata=true;
   await ConfermaNuova(nuova);
   var salvata=await repository.LeggiAsync(seduta.IdSeduta);
   // The reloaded seduta replaces the edited one, so the change handler and the grid binding move
   // to its collection.
   seduta.Dettagli.CollectionChanged-=DettagliCambiati;seduta=salvata;
   seduta.Dettagli.CollectionChanged+=DettagliCambiati;Righe.ItemsSource=seduta.Dettagli;
   var conto=await repository.ContoSedutaAsync(seduta.IdSeduta);
   // Copies the version from the account data onto the reloaded seduta.
   seduta.VersioneOriginale=conto.Seduta.VersioneOriginale;EliminaButton.Visibility=Visibility.Visible;
   var cliente=ClienteBox.SelectedItem as Cliente;
   var documento=new DocumentoWindow(repository,conto,cliente==null?"Cliente #"+seduta.IdCliente:cliente.Nome){Owner=this};
   // If the document window is not confirmed, this window stays open with the seduta already saved
   // and deletable.
   if(documento.ShowDialog()==true) {saving=false;DialogResult=true;}
 }
 catch(Exception ex){Errore.Text=ex.Message;}
 finally{saving=false;Form.IsEnabled=true;}
}
async void Salva(object sender,RoutedEventArgs e) { await SalvaAppuntamento(false); }
async void SalvaEStampa(object sender,RoutedEventArgs e) { await SalvaAppuntamento(true); }
async Task SalvaAppuntamento(bool stampa)
{
 if(saving)return;
 if(!(Righe.CommitEdit(DataGridEditingUnit.Cell,true)&&Righe.CommitEdit(DataGridEditingUnit.Row,true)))
 {Errore.Text="Correggere i valori delle righe.";return;}
 try
 {
  CompilaSeduta();saving=true;Form.IsEnabled=false;Errore.Text="Salvataggio…";
  bool nuova=seduta.IdSeduta==0;
  seduta.IdSeduta=await repository.SalvaAsync(seduta);SedutaSalvata=true;
  await ConfermaNuova(nuova);
  // Printing errors are caught here and only warn the user; the appointment is already saved and
  // the dialog still closes.
  if(stampa)
  {
    try
    {
      var cliente=ClienteBox.SelectedItem as Cliente;
      var operatore=OperatoreBox.SelectedItem as Operatore;
      StampaAgenda.StampaPromemoria(seduta,cliente==null?"":cliente.Nome,operatore==null?"":operatore.Nome);
    }
    catch(Exception errore)
    { MessageBox.Show(this,"Appuntamento salvato, ma il promemoria non è stato stampato.\n"+errore.Message,"Stampa promemoria",MessageBoxButton.OK,MessageBoxImage.Warning); }
  }
  // saving is reset first so that Chiusura does not cancel the close that DialogResult triggers.
  saving=false;DialogResult=true;
 }
 catch(Exception ex){Errore.Text=ex.Message;}
 finally{saving=false;Form.IsEnabled=true;}
}

// Il cliente e l'operatore vengono trattati in modo indipendente. Un errore di rete
// dopo il salvataggio si segnala, non disfa l'appuntamento.
// Le email partono solo se il negozio ha scelto di inviarle (ImpostazioniProgramma).
async Task ConfermaNuova(bool nuova)
{
 // Only newly created seduta in status "Prenotato" send mail, and only for the recipients enabled
 // in the settings.
 if(!nuova||seduta.Stato!="Prenotato") return;
 bool alCliente=ImpostazioniProgramma.EmailPrenotazioneCliente;
 bool allOperatore=ImpostazioniProgramma.EmailPrenotazioneOperatore;
 if(!alCliente&&!allOperatore) return;
 Errore.Text="Prenotazione salvata. Invio email…";
 var cliente=ClienteBox.SelectedItem as Cliente;var operatore=OperatoreBox.SelectedItem as Operatore;
 string nomeCliente=cliente==null?"cliente":cliente.Nome;
 string nomeOperatore=operatore==null?"":operatore.Nome;
 var errori=new List<string>();
 // Each send has its own try block, so a failure to the customer does not skip the operator;
 // errors are collected and shown together.
 if(alCliente)
    {try{await repository.InviaConfermaAsync(seduta,nomeCliente,nomeOperatore);}
     catch(Exception ex){errori.Add("Cliente: "+ex.Message);}}
 if(allOperatore)
    {try{await repository.InviaNotificaOperatoreAsync(seduta,nomeCliente,nomeOperatore);}
     catch(Exception ex){errori.Add("Operatore: "+ex.Message);}}
 if(errori.Count>0)
   MessageBox.Show(this,"La prenotazione è stata salvata.\n"+string.Join("\n\n",errori),"Invio email");
}
/// <summary>
/// Cancels any close, including the window's close button, while an async operation is running.
/// </summary>
void Chiusura(object s,CancelEventArgs e){if(saving)e.Cancel=true;}
}}
