/*
 * Day view: picking a date in the month calendar fills the list box with that day's appointments
 * from AppuntamentoRepository.GetByDate. The three buttons add, edit or delete through
 * FormAppuntamento and the repository, with edits written by frmPlanner.Aggiorna. After each
 * confirmed change the list is reloaded for calendar.SelectionStart, so it keeps showing the
 * selected day.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel.Utili
{
    public partial class frmPlanning : Form
    {
        public frmPlanning()
        {
            InitializeComponent();
        }

        private void frmPlanning_Load(object sender, EventArgs e)
        {
            // DateTime.Now carries the current time, which does not matter because GetByDate
            // compares the day only.
            MostraAppuntamentiPerData(DateTime.Now);
        }

        private void calendar_DateChanged(object sender, DateRangeEventArgs e)
        {
            // e.Start is the first day of the selected range; any further days in a range are not
            // shown.
            MostraAppuntamentiPerData(e.Start);
        }

        /// <summary>
        /// Clears first so that reloads replace rather than append. Items are the Appuntamento
        /// objects themselves, shown through their ToString, which lets the edit and delete
        /// handlers get them back from SelectedItem.
        /// </summary>
        private void MostraAppuntamentiPerData(DateTime data)
        {
            lstAppuntamenti.Items.Clear();

            // Prendi appuntamenti per la data
            var lista = AppuntamentoRepository.GetByDate(data);

            // Mostra nella ListBox
            foreach (var item in lista)
                lstAppuntamenti.Items.Add(item);
        }

        private void Aggiungi_Click(object sender, EventArgs e)
        {
            // The selected calendar day becomes the dialog's starting date, and the same day is
            // reloaded afterwards.
            FormAppuntamento frm = new FormAppuntamento(calendar.SelectionStart);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                AppuntamentoRepository.Aggiungi(frm.AppuntamentoCreato);
                MostraAppuntamentiPerData(calendar.SelectionStart);
            }
        }

        private void Modificia_Click(object sender, EventArgs e)
        {
            if (lstAppuntamenti.SelectedItem is Appuntamento appSelezionato)
            {
                FormAppuntamento frm = new FormAppuntamento(appSelezionato);
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    // After a delete from the dialog the update finds no row and changes nothing.
                    frmPlanner.Aggiorna(frm.AppuntamentoCreato);
                    MostraAppuntamentiPerData(calendar.SelectionStart);
                }
            }
            else
            {
                MessageBox.Show("Seleziona un appuntamento dalla lista.");
            }
        }

        private void Elimina_Click(object sender, EventArgs e)
        {
            // Verifica che ci sia un appuntamento selezionato
            if (lstAppuntamenti.SelectedItem is Appuntamento appSelezionato)
            {
                // Mostra un messaggio di conferma
                DialogResult risultato = MessageBox.Show(
                    "Sei sicuro di voler eliminare questo appuntamento?",
                    "Conferma eliminazione",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question);

                // Only Yes deletes; the row is removed by Id and the list is reloaded for the
                // selected day.
                if (risultato == DialogResult.Yes)
                {
                    // Elimina dal database
                    AppuntamentoRepository.Elimina(appSelezionato.Id);

                    // Aggiorna la lista nella data attualmente selezionata
                    MostraAppuntamentiPerData(calendar.SelectionStart);
                }
            }
            else
            {
                MessageBox.Show("Seleziona un appuntamento dalla lista.");
            }
        }
    }
}
