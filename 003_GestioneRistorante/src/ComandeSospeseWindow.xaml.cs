/*
 * Shows either pending QR requests or, when MostraQrSenzaOrdini is ticked, QR bills not used by
 * any order, switching which list and which buttons are visible. One repository instance serves
 * every load, confirmation and deletion. Confirming passes the current user's id, or 0 with no
 * session, and can attach the request to an open order of the table or create a new one. Opening
 * does not close the window: it stores the request in OrdineDaAprire and raises RichiestaDaAprire,
 * and the owner can call AggiornaElenco afterwards to refresh the list.
 */
using System;
using System.Windows;
using System.Windows.Input;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public partial class ComandeSospeseWindow : Window
    {
        /// <summary>
        /// Shared by every call in the window instead of being created per load.
        /// </summary>
        private readonly RistoranteRepository archivio=new RistoranteRepository();
        public OrdineSospeso OrdineDaAprire{get;private set;}
        /// <summary>
        /// Raised by Apri; with no subscriber, opening only sets OrdineDaAprire.
        /// </summary>
        public event Action<OrdineSospeso> RichiestaDaAprire;

        public ComandeSospeseWindow()
        { InitializeComponent(); Carica(false); }

        /// <summary>
        /// With chiudiSeVuota true the window closes when the list now visible is empty; the
        /// refresh button and confirmations pass true, filter changes and external refreshes pass
        /// false.
        /// </summary>
        private void Carica(bool chiudiSeVuota)
        {
            // Requests are read on every call, even when only the QR list is shown.
            var richieste=archivio.LeggiComandeSospese();
            bool mostraQr=MostraQrSenzaOrdini.IsChecked==true;
            // qr stays null outside QR mode; the empty check below reads qr.Count only when
            // mostraQr is true, so no null is dereferenced.
            System.Collections.Generic.List<QrContoInutilizzato> qr=mostraQr?archivio.LeggiQrContiSenzaOrdini():null;
            Elenco.ItemsSource=richieste; Elenco.Visibility=mostraQr?Visibility.Collapsed:Visibility.Visible;
            ElencoQr.ItemsSource=qr; ElencoQr.Visibility=mostraQr?Visibility.Visible:Visibility.Collapsed;
            EliminaQrButton.Visibility=mostraQr?Visibility.Visible:Visibility.Collapsed;
            ApriButton.Visibility=mostraQr?Visibility.Collapsed:Visibility.Visible;
            ConfermaButton.Visibility=mostraQr?Visibility.Collapsed:Visibility.Visible;
            // Example: with the QR list hidden and the last request just confirmed, Carica(true)
            // finds zero requests and closes the window.
            if(chiudiSeVuota&&(mostraQr?qr.Count==0:richieste.Count==0)) Close();
        }

        private void Aggiorna_Click(object sender, RoutedEventArgs e)
        { Carica(true); }

        public void AggiornaElenco()
        { Carica(false); }

        private void Chiudi_Click(object sender, RoutedEventArgs e)
        { Close(); }

        private void MostraQrSenzaOrdini_Changed(object sender, RoutedEventArgs e)
        { Carica(false); }

        private void Elenco_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        { Apri(); }

        private void Apri_Click(object sender, RoutedEventArgs e)
        { Apri(); }

        private void Conferma_Click(object sender, RoutedEventArgs e)
        { ConfermaSelezionata(false); }

        private void ConfermaComeNuova_Click(object sender, RoutedEventArgs e)
        { ConfermaSelezionata(true); }

        private void EliminaQr_Click(object sender, RoutedEventArgs e)
        {
            var qr=ElencoQr.SelectedItem as GestioneRistorante.Models.QrContoInutilizzato;
            if(qr==null){ MessageBox.Show("Seleziona un QR da eliminare.","QR senza ordini",MessageBoxButton.OK,MessageBoxImage.Information); return; }
            // Any answer other than Yes, including closing the message box, cancels the deletion.
            if(MessageBox.Show("Eliminare il QR del conto n. "+qr.NumeroConto+" per "+qr.Tavolo+"?","Elimina QR",MessageBoxButton.YesNo,MessageBoxImage.Warning)!=MessageBoxResult.Yes) return;
            try
            {
                // A false result means an order has used the QR in the meantime; the list is
                // reloaded in either case so the row reflects the current data.
                if(!archivio.EliminaQrContoSenzaOrdini(qr.IdProgressivo)) MessageBox.Show("Il QR non può più essere eliminato perché è stato usato da un ordine.","QR senza ordini",MessageBoxButton.OK,MessageBoxImage.Information);
                Carica(false);
            }
            catch(Exception ex){ MessageBox.Show("Impossibile eliminare il QR.\n\n"+ex.Message,"QR senza ordini",MessageBoxButton.OK,MessageBoxImage.Error); }
        }

        private void ConfermaSelezionata(bool creaNuovaComanda)
        {
            var richiesta=Elenco.SelectedItem as GestioneRistorante.Models.OrdineSospeso;
            if(richiesta==null){ MessageBox.Show("Seleziona una richiesta.","Richieste QR",MessageBoxButton.OK,MessageBoxImage.Information); return; }
            string messaggio=creaNuovaComanda
                ? "Confermare creando una nuova comanda separata per il tavolo?"
                : "Confermare la richiesta selezionata? Sarà abbinata solo a una comanda aperta del tavolo con lo stesso riferimento; altrimenti verrà creata una nuova comanda.";
            if(MessageBox.Show(messaggio,"Conferma richiesta QR",MessageBoxButton.YesNo,MessageBoxImage.Question)!=MessageBoxResult.Yes) return;
            try
            {
                // With no active session the user id sent is 0.
                archivio.ConfermaComandaSospesa(richiesta.IdOrdine,SessioneUtente.Corrente==null?0:SessioneUtente.Corrente.IdUtente,creaNuovaComanda);
                // Passing true closes the window once the last request is confirmed.
                Carica(true);
                NotificaDissolvenza.Mostra(creaNuovaComanda?"Nuova comanda QR confermata.":"Richiesta QR confermata.");
            }
            catch(Exception ex){ MessageBox.Show("Impossibile confermare la richiesta.\n\n"+ex.Message,"Richieste QR",MessageBoxButton.OK,MessageBoxImage.Error); }
        }

        private void Apri()
        {
            var richiesta=Elenco.SelectedItem as GestioneRistorante.Models.OrdineSospeso;
            if(richiesta==null){ MessageBox.Show("Seleziona una richiesta.","Richieste QR",MessageBoxButton.OK,MessageBoxImage.Information); return; }
            OrdineDaAprire=richiesta;
            if(RichiestaDaAprire!=null) RichiestaDaAprire(richiesta);
        }
    }
}
