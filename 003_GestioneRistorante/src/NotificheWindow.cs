/*
 * A floating list of notifications, each paired with an optional callback that runs when its
 * button is clicked. Aggiungi adds a row and shows the window if it is hidden. A click runs the
 * row's callback, drops the row and closes the window once none remain. Window_Loaded places the
 * window near the top-right corner of the work area.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace GestioneRistorante
{
    public partial class NotificheWindow : Window
    {
        public sealed class RigaNotifica
        {
            public string Testo { get; set; }
        }

        private readonly ObservableCollection<RigaNotifica> notifiche =
            new ObservableCollection<RigaNotifica>();

        /// <summary>
        /// Keyed by row instance, since RigaNotifica does not override equality; two notifications
        /// with the same text keep separate callbacks.
        /// </summary>
        private readonly Dictionary<RigaNotifica, Action> conferme =
            new Dictionary<RigaNotifica, Action>();

        public NotificheWindow()
        {
            InitializeComponent();
            ListaNotifiche.ItemsSource = notifiche;
        }

        public void Aggiungi(string messaggio, Action conferma)
        {
            // A null or blank message is replaced by a default text.
            string testo = string.IsNullOrWhiteSpace(messaggio)
                ? "Nuova richiesta ricevuta."
                : messaggio.Trim();

            RigaNotifica r = new RigaNotifica
            {
                Testo = testo
            };

            notifiche.Add(r);
            // A null conferma is stored as is; clicking that row just removes it.
            conferme[r] = conferma;
            ListaNotifiche.Items.Refresh();
            ListaNotifiche.UpdateLayout();

            if (!IsVisible)
                Show();
        }

        public void Nascondi()
        {
            if (IsVisible)
                Hide();
        }

        public void MostraSeNecessario()
        {
            if (notifiche.Count > 0 && !IsVisible)
                Show();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // ActualWidth is only known after layout, which is why positioning happens on Loaded:
            // 18 px in from the right edge and 74 px below the top.
            Left = SystemParameters.WorkArea.Right - ActualWidth - 18;
            Top = SystemParameters.WorkArea.Top + 74;
        }

        private void Notifica_Click(object sender, RoutedEventArgs e)
        {
            Button bottone = sender as Button;
            RigaNotifica r = bottone == null
                ? null
                : bottone.DataContext as RigaNotifica;

            if (r == null)
                return;

            Action conferma;
            if (conferme.TryGetValue(r, out conferma)
                && conferma != null)
            {
                conferma();
            }

            // Both entries are removed after the callback, so each notification is confirmed at
            // most once. If the callback throws, the row stays in place.
            conferme.Remove(r);
            notifiche.Remove(r);

            if (notifiche.Count == 0)
                Close();
        }
    }
}
