/*
 * Lets the user pick departments for reprinting an order. The given printers are reduced to one
 * entry per department, and the checked ones are returned as ids in IdMarcheSelezionate with
 * DialogResult set to true.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class RistampaRepartiWindow : Window
    {
        private readonly List<StampanteComanda> reparti;
        public List<int> IdMarcheSelezionate { get; private set; }

        public RistampaRepartiWindow(string tavolo, IEnumerable<StampanteComanda> stampanti)
        {
            InitializeComponent();
            Titolo.Text = "Ristampa comanda - " + tavolo;
            // Example: printers with IdMarca 3, 3, 5 and 0 give two entries, 3 and 5; the 0 is
            // dropped, and each entry takes the name of the first printer in its group, or
            // "Reparto 3" when that name is blank, then sorted by name.
            reparti = stampanti.Where(s => s.IdMarca > 0).GroupBy(s => s.IdMarca)
                .Select(g => new StampanteComanda { IdMarca = g.Key,
                    NomeMarca = string.IsNullOrWhiteSpace(g.First().NomeMarca)
                    ? "Reparto " + g.Key : g.First().NomeMarca })
                .OrderBy(s => s.NomeMarca).ToList();
            Elenco.ItemsSource = reparti;
        }

        private void Invia_Click(object sender, RoutedEventArgs e)
        {
            // Assigned before the check, so after an empty selection the property holds an empty
            // list rather than null.
            IdMarcheSelezionate = reparti.Where(r => r.Selezionata)
                .Select(r => r.IdMarca).ToList();
            if (IdMarcheSelezionate.Count == 0)
            {
                MessageBox.Show("Seleziona almeno un reparto.", "Ristampa reparti",
                    MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            DialogResult = true;
        }
    }
}
