/*
 * Shows the extras read from the repository for one course and lets the user pick one either as an
 * addition or as a "without" variant. Each accepted choice is stored in the public properties and
 * reported to subscribers through ArticoloScelto.
 */
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using System;
using System.Windows;
using System.Windows.Controls;

namespace GestioneRistorante
{
    public partial class AggiunteWindow : Window
    {
        public Articolo ArticoloSelezionato { get; private set; }
        public bool Senza { get; private set; }
        public event Action<Articolo, bool> ArticoloScelto;
        private readonly string portata;

        public AggiunteWindow(string portata, bool senza)
        {
            InitializeComponent();
            this.portata = portata;
            // Senza starts with the caller's value and keeps it until a selection replaces it.
            Senza = senza;
            Titolo.Text = "Varianti per: " + portata;
            Elenco.ItemsSource = new RistoranteRepository().LeggiAggiunte();
        }

        private void AggiungiArticolo_Click(object sender, RoutedEventArgs e)
        { SelezionaArticolo((sender as Button)?.Tag as Articolo, false); }
        private void SenzaArticolo_Click(object sender, RoutedEventArgs e)
        { SelezionaArticolo((sender as Button)?.Tag as Articolo, true); }
        private void SelezionaArticolo(Articolo articolo, bool senza)
        {
            // A button whose Tag is not an Articolo yields null here, so the click changes nothing
            // and raises no event.
            if (articolo == null) return;
            ArticoloSelezionato = articolo; Senza = senza;
            if (ArticoloScelto != null) ArticoloScelto(articolo, senza);
        }
    }
}
