/*
 * Manages the article list, filtered in memory by text, category and an extras-only checkbox, and
 * opens an edit dialog that reloads everything after a confirmed save. It also prints the menu in
 * one of two layouts and publishes it online on a background thread.
 */
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace GestioneRistorante
{
    public partial class ArticoliWindow:Window
    {
        public ArticoliWindow(){InitializeComponent(); Carica();}
        private List<Articolo> articoli;
        private void Carica(){
            var r=new RistoranteRepository();
            articoli=r.LeggiArticoliGestione();
            var categorie=r.LeggiCategorie();
            // The placeholder with IdCategoria 0 means no category filter, matching the
            // idCategoria==0 test in Filtra.
            categorie.Insert(0,new CategoriaArticolo{IdCategoria=0,Descrizione="Tutte le categorie"});
            Categoria.ItemsSource=categorie; Categoria.SelectedValue=0; Filtra();
        }
        /// <summary>
        /// Filtra reads articoli directly, so filter events that fire before Carica has loaded the
        /// list are skipped.
        /// </summary>
        private void Filtro_Cambiato(object s,RoutedEventArgs e){ if(articoli!=null) Filtra(); }
        private void Filtra(){
            // Upper-casing both the search text and each description makes the match
            // case-insensitive, so "pizza" finds "Pizza Margherita"; blank text disables this
            // filter.
            string testo=Ricerca.Text.Trim().ToUpper();
            int idCategoria=Categoria.SelectedValue==null?0:(int)Categoria.SelectedValue;
            Elenco.ItemsSource=articoli.Where(a=>(SoloAggiunte.IsChecked!=true || a.Aggiunta) && (idCategoria==0 || a.IdCategoria==idCategoria) && (testo.Length==0 || a.Descrizione.ToUpper().Contains(testo))).ToList();
        }
        private void Nuovo_Click(object s,RoutedEventArgs e){Apri(new Articolo());}
        private void StampaMenu_Click(object sender, RoutedEventArgs e)
        { StampaMenu(true); }
        private void StampaMenuTipo2_Click(object sender, RoutedEventArgs e)
        { StampaMenu(false); }
        private async void PubblicaMenuOnline_Click(object sender, RoutedEventArgs e)
        {
            // Without a valid licence, the click does nothing and shows no message.
            if (!StatoLicenza.Valida) return;

            Button pulsante = sender as Button;
            // The button stays disabled while the background publish runs, which blocks repeated
            // clicks, and the finally block re-enables it even when publishing fails.
            if (pulsante != null) pulsante.IsEnabled = false;

            try
            {
                await System.Threading.Tasks.Task.Run(
                    () => PubblicatoreMenuOnline.Pubblica());

                MessageBox.Show(
                    "Menù pubblicato correttamente on-line.",
                    "Menù digitale",
                    MessageBoxButton.OK,
                    MessageBoxImage.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Impossibile pubblicare il menù.\n\n" + ex.Message,
                    "Menù digitale",
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            finally
            {
                if (pulsante != null) pulsante.IsEnabled = true;
            }
        }

        /// <summary>
        /// dueColonne is true from the first print button and false from the second; cancelling the
        /// printer dialog prints nothing.
        /// </summary>
        private void StampaMenu(bool dueColonne)
        {
            try
            {
                RistoranteRepository repository = new RistoranteRepository();
                System.Collections.Generic.List<CategoriaArticolo> categorie = repository.LeggiCategoriePerStampaMenu();
                System.Collections.Generic.List<Articolo> articoli = repository.LeggiArticoliGestione();
                System.Windows.Forms.PrintDialog dialogo = new System.Windows.Forms.PrintDialog();
                dialogo.UseEXDialog = true;
                if (dialogo.ShowDialog() != System.Windows.Forms.DialogResult.OK) return;
                GestioneRistorante.StampaMenu.Stampa(repository.LeggiDatiAzienda().Ragione, categorie, articoli, dialogo.PrinterSettings.PrinterName, dueColonne);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossibile stampare il menù.\n\n" + ex.Message, "Stampa menù", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        private void Modifica_Click(object s,RoutedEventArgs e){
            Articolo articolo=Elenco.SelectedItem as Articolo;
            if(articolo==null){MessageBox.Show("Seleziona un articolo.");return;}
            Apri(articolo);
        }
        /// <summary>
        /// Queued at Background priority, the dialog opens after the current input handling ends;
        /// Carica then also resets the category filter to all.
        /// </summary>
        private void Apri(Articolo articolo){this.Dispatcher.BeginInvoke(new Action(()=>{var w=new ArticoloEditWindow(articolo) { Owner = this };if(w.ShowDialog()==true)Carica();}),System.Windows.Threading.DispatcherPriority.Background);}
    }
}
