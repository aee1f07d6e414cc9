/*
 * A WPF window that edits seven lookup tables through one RistoranteRepository: article
 * categories, VAT codes, Marca records, order printers, rooms, tables and shifts. Each table has a
 * grid and a SelectionChanged handler that stores the chosen row in a field and copies it into the
 * edit controls. A "Nuova" handler clears that field and the controls, and a "Salva" handler
 * validates the controls and saves them. A save passes id 0 when no row is selected, and the
 * selected row's id otherwise. Deletion for every grid goes through one PreviewKeyDown handler,
 * and the Marca and Sala lists also feed the combo boxes of the printer and table forms.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
	public partial class ConfigurazioniWindow : Window
	{
		/// <summary>
		/// Row currently loaded in the category form; null puts the form in "new" mode, so
		/// SalvaCategoria sends IdCategoria 0.
		/// </summary>
		private Models.CategoriaArticolo categoriaSelezionata;

		/// <summary>
		/// Row loaded in the VAT form; null makes SalvaIva send IdCodIva 0.
		/// </summary>
		private Models.Iva ivaSelezionata;

		/// <summary>
		/// Row loaded in the Marca form; null makes SalvaMarca send IdMarca 0.
		/// </summary>
		private Models.Marca marcaSelezionata;

		/// <summary>
		/// Row loaded in the printer form; besides its Id, SalvaStampante reuses its IdStampante
		/// while paper printing stays enabled.
		/// </summary>
		private Models.StampanteComanda stampanteSelezionata;

		/// <summary>
		/// Row loaded in the room form; null makes SalvaSala send IdSala 0.
		/// </summary>
		private Models.Sala salaSelezionata;

		/// <summary>
		/// Row loaded in the table form; null makes SalvaTavolo send IdTavolo 0.
		/// </summary>
		private Models.Tavolo tavoloSelezionato;

		/// <summary>
		/// Row loaded in the shift form; null makes SalvaTurno send IdTurno 0.
		/// </summary>
		private Models.Turno turnoSelezionato;
		/// <summary>
		/// Only data access point of the window; every read, save and delete goes through it.
		/// </summary>
		private readonly RistoranteRepository archivio = new RistoranteRepository();

		/// <summary>
		/// Kept as a field because the same list instance backs GrigliaMarche and
		/// CmbMarcaStampante, and Stampante_SelectionChanged searches it by IdMarca.
		/// </summary>
		private List<Models.Marca> marche = new List<Models.Marca>();

		/// <summary>
		/// Shared by GrigliaSale and CmbSalaTavolo; Tavolo_SelectionChanged searches it by IdSala.
		/// </summary>
		private List<Models.Sala> sale = new List<Models.Sala>();

		public ConfigurazioniWindow()
		{
			this.InitializeComponent();
			// Fills the printer combo with the names of the installed printers, sorted
			// alphabetically; items are plain strings, so selecting a saved printer later is a
			// string match on NomeStampante.
			this.CmbStampante.ItemsSource = Enumerable.ToList<string>(Enumerable.OrderBy<string, string>(Enumerable.Cast<string>(PrinterSettings.InstalledPrinters), (string x) => x));
			// Runs after InitializeComponent because the grids and combos exist only once the XAML
			// is loaded.
			this.CaricaDati();
		}

		/// <summary>
		/// Reloads all seven grids from the repository and rebinds both shared lists, so a combo
		/// never holds Marca or Sala objects older than its grid's.
		/// </summary>
		private void CaricaDati()
		{
			this.GrigliaCategorie.ItemsSource = this.archivio.LeggiCategorie();
			this.GrigliaIva.ItemsSource = this.archivio.LeggiIva();
			this.marche = this.archivio.LeggiMarche();
			this.GrigliaMarche.ItemsSource = this.marche;
			this.CmbMarcaStampante.ItemsSource = this.marche;
			this.sale = this.archivio.LeggiSale();
			this.GrigliaSale.ItemsSource = this.sale;
			this.CmbSalaTavolo.ItemsSource = this.sale;
			this.GrigliaTavoli.ItemsSource = this.archivio.LeggiTavoliConfigurazione();
			this.GrigliaStampanti.ItemsSource = this.archivio.LeggiStampantiComanda();
			this.GrigliaTurni.ItemsSource = this.archivio.LeggiTurni();
		}

		private void Categoria_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			// The "as" cast gives null when the grid loses its selection, for example through
			// UnselectAll in NuovaCategoria_Click; the null check then leaves the text boxes as
			// they are.
			this.categoriaSelezionata = this.GrigliaCategorie.SelectedItem as Models.CategoriaArticolo;
			if (this.categoriaSelezionata != null)
			{
				this.TxtCategoria.Text = this.categoriaSelezionata.Descrizione;
				this.TxtOrdineStampaMenu.Text = this.categoriaSelezionata.OrdineStampaMenu.ToString();
			}
		}

		private void Iva_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.ivaSelezionata = this.GrigliaIva.SelectedItem as Models.Iva;
			if (this.ivaSelezionata != null)
			{
				this.TxtCodiceIva.Text = this.ivaSelezionata.Codice;
				this.TxtAliquotaIva.Text = this.ivaSelezionata.Aliquota.ToString();
				this.TxtDescrizioneIva.Text = this.ivaSelezionata.Descrizione;
				this.TxtNoteIva.Text = this.ivaSelezionata.Note;
				// A missing value is shown as empty text; SalvaIva turns empty text back into null
				// for both optional fields.
				this.TxtIndetraibileIva.Text = (this.ivaSelezionata.Indetraibile.HasValue ? this.ivaSelezionata.Indetraibile.Value.ToString() : string.Empty);
				this.TxtPluIva.Text = (this.ivaSelezionata.Plu.HasValue ? this.ivaSelezionata.Plu.Value.ToString() : string.Empty);
				this.TxtNaturaIva.Text = this.ivaSelezionata.Natura.ToString();
				this.TxtRifNormaIva.Text = this.ivaSelezionata.RiferimentoNormativo;
			}
		}

		private void Marca_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.marcaSelezionata = (this.GrigliaMarche.SelectedItem as Models.Marca);
			if (this.marcaSelezionata != null)
			{
				this.TxtMarca.Text = this.marcaSelezionata.Descrizione;
				// IsChecked is a nullable bool, so the stored flags are wrapped; the save handlers
				// treat an unchecked or indeterminate box as false.
				this.ChkStampaAltriReparti.IsChecked = new bool?(this.marcaSelezionata.StampaAltriReparti);
				this.ChkConcorreTempoAsporto.IsChecked = new bool?(this.marcaSelezionata.ConcorreTempoAsporto);
			}
		}

		private void Sala_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.salaSelezionata = (this.GrigliaSale.SelectedItem as Models.Sala);
			if (this.salaSelezionata != null)
			{
				this.TxtSala.Text = this.salaSelezionata.Descrizione;
				this.TxtCommentoSala.Text = this.salaSelezionata.Commento;
			}
		}

		private void Stampante_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.stampanteSelezionata = (this.GrigliaStampanti.SelectedItem as Models.StampanteComanda);
			if (this.stampanteSelezionata != null)
			{
				// The combo holds Marca objects, so the matching item is looked up by IdMarca; if
				// none matches, FirstOrDefault returns null and the combo shows no Marca.
				this.CmbMarcaStampante.SelectedItem = Enumerable.FirstOrDefault<Models.Marca>((IEnumerable<Models.Marca>)this.marche, (Func<Models.Marca, bool>)((Models.Marca x) => x.IdMarca == this.stampanteSelezionata.IdMarca));
				// Selected by name among the installed printer strings loaded in the constructor.
				this.CmbStampante.SelectedItem = this.stampanteSelezionata.NomeStampante;
				this.TxtEmailReparto.Text = (this.stampanteSelezionata.Email ?? string.Empty);
				this.ChkInviaStampa.IsChecked = new bool?(this.stampanteSelezionata.InviaStampa);
				this.ChkInviaEmail.IsChecked = new bool?(this.stampanteSelezionata.InviaEmail);
				this.ChkStampaTalloncino.IsChecked = new bool?(this.stampanteSelezionata.StampaTalloncino);
				this.ChkCassa.IsChecked = new bool?(this.stampanteSelezionata.Cassa);
				this.ChkDisabilita.IsChecked = new bool?(this.stampanteSelezionata.Disabilitata);
			}
		}

		private void Tavolo_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.tavoloSelezionato = (this.GrigliaTavoli.SelectedItem as Models.Tavolo);
			if (this.tavoloSelezionato != null)
			{
				// Looked up by IdSala in the shared list for the same reason as the Marca lookup;
				// no match leaves the combo empty.
				this.CmbSalaTavolo.SelectedItem = Enumerable.FirstOrDefault<Models.Sala>((IEnumerable<Models.Sala>)this.sale, (Func<Models.Sala, bool>)((Models.Sala x) => x.IdSala == this.tavoloSelezionato.IdSala));
				this.TxtTavolo.Text = this.tavoloSelezionato.Descrizione;
				this.TxtPosti.Text = this.tavoloSelezionato.Posti.ToString();
				this.TxtDaAlto.Text = this.tavoloSelezionato.DaAlto.ToString();
				this.TxtDaSinistra.Text = this.tavoloSelezionato.DaSinistra.ToString();
				this.TxtCommentoTavolo.Text = this.tavoloSelezionato.Commento;
			}
		}

		private void Turno_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			this.turnoSelezionato = (this.GrigliaTurni.SelectedItem as Models.Turno);
			if (this.turnoSelezionato != null)
			{
				// The form shows the shift's Descrizione, which SalvaTurno has to parse as a time.
				this.TxtOraTurno.Text = this.turnoSelezionato.Descrizione;
			}
		}

		private void Griglia_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Handles Delete for any DataGrid that routes this event here, choosing the repository
			// call from the runtime type of the selected row.
			if (e.Key == Key.Delete)
			{
				DataGrid dataGrid = sender as DataGrid;
				if (dataGrid != null && dataGrid.SelectedItem != null)
				{
					// Marked handled before the dialog opens, so the DataGrid does not run its own
					// row deletion even when the user answers No.
					e.Handled = true;
					if (MessageBox.Show("Eliminare la riga selezionata?", "Configurazioni", MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
					{
						// Stays false when the row type matches no branch, and the "in use"
						// warning is then shown.
						bool flag = false;
						if (dataGrid.SelectedItem is Models.CategoriaArticolo)
						{
							flag = this.archivio.EliminaCategoria(((Models.CategoriaArticolo)dataGrid.SelectedItem).IdCategoria);
						}
						else if (dataGrid.SelectedItem is Models.Iva)
						{
							flag = this.archivio.EliminaIva(((Models.Iva)dataGrid.SelectedItem).IdCodIva);
						}
						else if (dataGrid.SelectedItem is Models.Marca)
						{
							flag = this.archivio.EliminaMarca(((Models.Marca)dataGrid.SelectedItem).IdMarca);
						}
						else if (dataGrid.SelectedItem is Models.StampanteComanda)
						{
							flag = this.archivio.EliminaStampanteComanda(((Models.StampanteComanda)dataGrid.SelectedItem).Id);
						}
						else if (dataGrid.SelectedItem is Models.Sala)
						{
							flag = this.archivio.EliminaSala(((Models.Sala)dataGrid.SelectedItem).IdSala);
						}
						else if (dataGrid.SelectedItem is Models.Tavolo)
						{
							flag = this.archivio.EliminaTavolo(((Models.Tavolo)dataGrid.SelectedItem).IdTavolo);
						}
						else if (dataGrid.SelectedItem is Models.Turno)
						{
							flag = this.archivio.EliminaTurno(((Models.Turno)dataGrid.SelectedItem).IdTurno);
						}
						// A false result from the repository is reported as the row being
						// referenced by other data.
						if (!flag)
						{
							ConfigurazioniWindow.Avviso("La riga non può essere eliminata perché è già utilizzata da altri dati.");
						}
						else
						{
							// After a successful delete all grids are reloaded and every form is
							// reset, since the removed row may be loaded in any of them or listed
							// in a combo.
							this.CaricaDati();
							this.NuovaCategoria_Click(null, null);
							this.NuovaIva_Click(null, null);
							this.NuovaMarca_Click(null, null);
							this.NuovaStampante_Click(null, null);
							this.NuovaSala_Click(null, null);
							this.NuovoTavolo_Click(null, null);
							this.NuovoTurno_Click(null, null);
						}
					}
				}
			}
		}

		/// <summary>
		/// Puts the category form into "new" mode; UnselectAll fires Categoria_SelectionChanged
		/// with no selection, which changes nothing. The order field is set to "0" so an untouched
		/// form still passes int.TryParse. The save handler also calls this, with null arguments.
		/// </summary>
		private void NuovaCategoria_Click(object sender, RoutedEventArgs e)
		{
			this.categoriaSelezionata = null;
			this.GrigliaCategorie.UnselectAll();
			this.TxtCategoria.Clear();
			this.TxtOrdineStampaMenu.Text = "0";
			this.TxtCategoria.Focus();
		}

		private void NuovaIva_Click(object sender, RoutedEventArgs e)
		{
			this.ivaSelezionata = null;
			this.GrigliaIva.UnselectAll();
			this.TxtCodiceIva.Clear();
			// Numeric fields restart at "0" so they parse; the optional PLU and Indetraibile
			// fields start empty, which means null on save.
			this.TxtAliquotaIva.Text = "0";
			this.TxtDescrizioneIva.Clear();
			this.TxtNoteIva.Clear();
			this.TxtIndetraibileIva.Clear();
			this.TxtPluIva.Clear();
			this.TxtNaturaIva.Text = "0";
			this.TxtRifNormaIva.Clear();
			this.TxtCodiceIva.Focus();
		}

		private void NuovaMarca_Click(object sender, RoutedEventArgs e)
		{
			this.marcaSelezionata = null;
			this.GrigliaMarche.UnselectAll();
			this.TxtMarca.Clear();
			this.ChkStampaAltriReparti.IsChecked = new bool?(false);
			this.ChkConcorreTempoAsporto.IsChecked = new bool?(false);
			this.TxtMarca.Focus();
		}

		private void NuovaSala_Click(object sender, RoutedEventArgs e)
		{
			this.salaSelezionata = null;
			this.GrigliaSale.UnselectAll();
			this.TxtSala.Clear();
			this.TxtCommentoSala.Clear();
			this.TxtSala.Focus();
		}

		private void NuovaStampante_Click(object sender, RoutedEventArgs e)
		{
			this.stampanteSelezionata = null;
			this.GrigliaStampanti.UnselectAll();
			// Index -1 clears the Marca combo, so SalvaStampante rejects the form until a Marca is
			// chosen.
			this.CmbMarcaStampante.SelectedIndex = -1;
			this.CmbStampante.SelectedIndex = -1;
			this.TxtEmailReparto.Clear();
			// New printers default to paper printing on and e-mail off, which already meets
			// SalvaStampante's rule of at least one delivery mode.
			this.ChkInviaStampa.IsChecked = new bool?(true);
			this.ChkInviaEmail.IsChecked = new bool?(false);
			this.ChkStampaTalloncino.IsChecked = new bool?(false);
			this.ChkCassa.IsChecked = new bool?(false);
			this.ChkDisabilita.IsChecked = new bool?(false);
		}

		private void NuovoTavolo_Click(object sender, RoutedEventArgs e)
		{
			this.tavoloSelezionato = null;
			this.GrigliaTavoli.UnselectAll();
			// Clears the room choice; SalvaTavolo refuses to save a table without one.
			this.CmbSalaTavolo.SelectedIndex = -1;
			this.TxtTavolo.Clear();
			this.TxtPosti.Text = "0";
			this.TxtDaAlto.Text = "0";
			this.TxtDaSinistra.Text = "0";
			this.TxtCommentoTavolo.Clear();
			this.TxtTavolo.Focus();
		}

		private void NuovoTurno_Click(object sender, RoutedEventArgs e)
		{
			this.turnoSelezionato = null;
			this.GrigliaTurni.UnselectAll();
			this.TxtOraTurno.Clear();
			this.TxtOraTurno.Focus();
		}

		private void SalvaCategoria_Click(object sender, RoutedEventArgs e)
		{
			// Checks the name before the number, so only the first problem is reported and nothing
			// is saved.
			if (string.IsNullOrWhiteSpace(this.TxtCategoria.Text))
			{
				ConfigurazioniWindow.Avviso("Inserisci il nome della categoria.");
				return;
			}
			int ordineStampaMenu;
			// Parsing uses the current culture and accepts only whole numbers: "3" passes, "3.5"
			// or an empty field fails.
			if (!int.TryParse(this.TxtOrdineStampaMenu.Text, out ordineStampaMenu))
			{
				ConfigurazioniWindow.Avviso("L'ordine di stampa deve essere un numero intero.");
				return;
			}
			this.archivio.SalvaCategoria(new Models.CategoriaArticolo
			{
				IdCategoria = ((this.categoriaSelezionata == null) ? 0 : this.categoriaSelezionata.IdCategoria),
				Descrizione = this.TxtCategoria.Text.Trim(),
				OrdineStampaMenu = ordineStampaMenu
			});
			// Only the category grid is reloaded, because categories feed no combo in this window.
			this.GrigliaCategorie.ItemsSource = this.archivio.LeggiCategorie();
			this.NuovaCategoria_Click(null, null);
		}

		private void SalvaIva_Click(object sender, RoutedEventArgs e)
		{
			int aliquota;
			int natura;
			int valore;
			int? indetraibile = null;
			int? plu = null;
			// Code and description must be non-blank, and rate and nature must be whole numbers.
			// "22" passes as the rate; "22,5" or "22.5" fails and nothing is saved.
			if (string.IsNullOrWhiteSpace(this.TxtCodiceIva.Text) || string.IsNullOrWhiteSpace(this.TxtDescrizioneIva.Text) || !int.TryParse(this.TxtAliquotaIva.Text, out aliquota) || !int.TryParse(this.TxtNaturaIva.Text, out natura))
			{
				ConfigurazioniWindow.Avviso("Inserisci codice, aliquota, descrizione e natura validi.");
			}
			else
			{
				// PLU is optional: blank text keeps null, and non-blank text must parse or the
				// save stops with its own message.
				if (!string.IsNullOrWhiteSpace(this.TxtPluIva.Text))
				{
					if (!int.TryParse(this.TxtPluIva.Text, out valore))
					{
						ConfigurazioniWindow.Avviso("Il PLU deve essere un numero.");
						return;
					}
					plu = new int?(valore);
				}
				// Same rule as PLU, reusing the scratch variable valore.
				if (!string.IsNullOrWhiteSpace(this.TxtIndetraibileIva.Text))
				{
					if (!int.TryParse(this.TxtIndetraibileIva.Text, out valore))
					{
						ConfigurazioniWindow.Avviso("Indetraibile deve essere un numero.");
						return;
					}
					indetraibile = new int?(valore);
				}
				this.archivio.SalvaIva(new Models.Iva
				{
					IdCodIva = ((this.ivaSelezionata == null) ? 0 : this.ivaSelezionata.IdCodIva),
					Codice = this.TxtCodiceIva.Text.Trim(),
					Aliquota = aliquota,
					Descrizione = this.TxtDescrizioneIva.Text.Trim(),
					Note = this.TxtNoteIva.Text.Trim(),
					Indetraibile = indetraibile,
					Plu = plu,
					Natura = natura,
					RiferimentoNormativo = this.TxtRifNormaIva.Text.Trim()
				});
				this.GrigliaIva.ItemsSource = this.archivio.LeggiIva();
				this.NuovaIva_Click(null, null);
			}
		}

		private void SalvaMarca_Click(object sender, RoutedEventArgs e)
		{
			// Only the description is required; both check boxes map to false unless explicitly
			// checked.
			if (string.IsNullOrWhiteSpace(this.TxtMarca.Text))
			{
				ConfigurazioniWindow.Avviso("Inserisci il nome del reparto.");
				return;
			}
			this.archivio.SalvaMarca(new Models.Marca
			{
				IdMarca = ((this.marcaSelezionata == null) ? 0 : this.marcaSelezionata.IdMarca),
				Descrizione = this.TxtMarca.Text.Trim(),
				StampaAltriReparti = (this.ChkStampaAltriReparti.IsChecked.GetValueOrDefault() == true),
				ConcorreTempoAsporto = (this.ChkConcorreTempoAsporto.IsChecked.GetValueOrDefault() == true)
			});
			// Reloads everything rather than one grid, because the Marca list also feeds
			// CmbMarcaStampante.
			this.CaricaDati();
			this.NuovaMarca_Click(null, null);
		}

		private void SalvaTurno_Click(object sender, RoutedEventArgs e)
		{
			TimeSpan ora;
			// TimeSpan.TryParse on the trimmed text: "19:30" gives 19 hours 30 minutes, while
			// "19.30" or an empty field is rejected.
			if (!TimeSpan.TryParse(this.TxtOraTurno.Text.Trim(), out ora))
			{
				ConfigurazioniWindow.Avviso("Inserisci un orario valido, ad esempio 19:30.");
				return;
			}
			this.archivio.SalvaTurno(new Models.Turno
			{
				IdTurno = ((this.turnoSelezionato == null) ? 0 : this.turnoSelezionato.IdTurno),
				Ora = ora
			});
			this.GrigliaTurni.ItemsSource = this.archivio.LeggiTurni();
			this.NuovoTurno_Click(null, null);
		}

		private void SalvaSala_Click(object sender, RoutedEventArgs e)
		{
			if (string.IsNullOrWhiteSpace(this.TxtSala.Text))
			{
				ConfigurazioniWindow.Avviso("Inserisci il nome della sala.");
				return;
			}
			this.archivio.SalvaSala(new Models.Sala
			{
				IdSala = ((this.salaSelezionata == null) ? 0 : this.salaSelezionata.IdSala),
				Descrizione = this.TxtSala.Text.Trim(),
				Commento = this.TxtCommentoSala.Text.Trim()
			});
			// Full reload because the Sala list also feeds CmbSalaTavolo.
			this.CaricaDati();
			this.NuovaSala_Click(null, null);
		}

		private void SalvaStampante_Click(object sender, RoutedEventArgs e)
		{
			Models.Marca marca = this.CmbMarcaStampante.SelectedItem as Models.Marca;
			// An indeterminate check box counts as unchecked here, as in the other save handlers.
			bool stampaCartacea = this.ChkInviaStampa.IsChecked.GetValueOrDefault() == true;
			bool inviaEmail = this.ChkInviaEmail.IsChecked.GetValueOrDefault() == true;
			// Needs a Marca and at least one delivery mode. Paper printing then needs an installed
			// printer, and e-mail needs an address; the first failing check is the one reported.
			if (marca == null || (!stampaCartacea && !inviaEmail))
			{
				ConfigurazioniWindow.Avviso("Seleziona un reparto e almeno una modalita di invio.");
			}
			else if (stampaCartacea && this.CmbStampante.SelectedItem == null)
			{
				ConfigurazioniWindow.Avviso("Seleziona una stampante installata.");
			}
			else if (inviaEmail && string.IsNullOrWhiteSpace(this.TxtEmailReparto.Text))
			{
				ConfigurazioniWindow.Avviso("Inserisci l'email del reparto.");
			}
			else
			{
				this.archivio.SalvaStampanteComanda(new Models.StampanteComanda
				{
					Id = ((this.stampanteSelezionata == null) ? 0 : this.stampanteSelezionata.Id),
					IdStampante = ((stampaCartacea && this.stampanteSelezionata != null) ? this.stampanteSelezionata.IdStampante : 0),
					IdMarca = marca.IdMarca,
					NomeMarca = marca.Descrizione,
					NomeStampante = (stampaCartacea ? this.CmbStampante.SelectedItem.ToString() : "E-mail"),
					Email = this.TxtEmailReparto.Text.Trim(),
					InviaStampa = stampaCartacea,
					InviaEmail = inviaEmail,
					StampaTalloncino = (this.ChkStampaTalloncino.IsChecked.GetValueOrDefault() == true),
					Cassa = (this.ChkCassa.IsChecked.GetValueOrDefault() == true),
					Disabilitata = (this.ChkDisabilita.IsChecked.GetValueOrDefault() == true)
				});
				this.GrigliaStampanti.ItemsSource = this.archivio.LeggiStampantiComanda();
				this.NuovaStampante_Click(null, null);
			}
		}

		private void SalvaTavolo_Click(object sender, RoutedEventArgs e)
		{
			Models.Sala sala = this.CmbSalaTavolo.SelectedItem as Models.Sala;
			int posti;
			decimal daAlto;
			decimal daSinistra;
			// Room and name are checked first; the numeric checks run only when both are present.
			if (sala == null || string.IsNullOrWhiteSpace(this.TxtTavolo.Text))
			{
				ConfigurazioniWindow.Avviso("Seleziona la sala e inserisci il nome del tavolo.");
			}
			else if (!int.TryParse(this.TxtPosti.Text, out posti) || !decimal.TryParse(this.TxtDaAlto.Text, out daAlto) || !decimal.TryParse(this.TxtDaSinistra.Text, out daSinistra))
			{
				ConfigurazioniWindow.Avviso("Posti, da alto e da sinistra devono essere numeri validi.");
			}
			else
			{
				this.archivio.SalvaTavolo(new Models.Tavolo
				{
					IdTavolo = ((this.tavoloSelezionato == null) ? 0 : this.tavoloSelezionato.IdTavolo),
					IdSala = sala.IdSala,
					Descrizione = this.TxtTavolo.Text.Trim(),
					Posti = posti,
					DaAlto = daAlto,
					DaSinistra = daSinistra,
					Commento = this.TxtCommentoTavolo.Text.Trim()
				});
				// Only the table grid is reloaded, because tables feed no combo here.
				this.GrigliaTavoli.ItemsSource = this.archivio.LeggiTavoliConfigurazione();
				this.NuovoTavolo_Click(null, null);
			}
		}

		/// <summary>
		/// Shared informational message box titled "Configurazioni", used by every validation
		/// failure and the failed delete.
		/// </summary>
		private static void Avviso(string messaggio)
		{
			MessageBox.Show(messaggio, "Configurazioni", MessageBoxButton.OK, MessageBoxImage.Asterisk);
		}

		private void Chiudi_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
	}
}
