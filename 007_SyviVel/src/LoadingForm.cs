using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SyviVel.Classi;

namespace SyviVel
{
    /// <summary>
    /// Start-up window: brings the database to the schema (the Sql folder beside the program),
    /// opens the shared connection, loads the document types and the company's VAT number and tax
    /// code, then closes. If the database cannot be opened the program ends.
    /// </summary>
    public class LoadingForm : Form
    {
        private readonly Label lblStato;

        public LoadingForm()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(420, 120);
            Text = "SyviVel";
            lblStato = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(Font.FontFamily, 11), Text = "Caricamento in corso..." };
            Controls.Add(lblStato);
            Shown += LoadingForm_Shown;
        }

        private void LoadingForm_Shown(object sender, EventArgs e)
        {
            Application.DoEvents();
            try
            {
                Stato("Aggiornamento database...");
                Updater.DatabaseUpdater.AggiornaDatabase(Utility.ConString, Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Sql"));

                Stato("Connessione al database...");
                if (Utility.ConnSQL.State != System.Data.ConnectionState.Open) Utility.ConnSQL.Open();
                Utility.CreateDocumenti();

                string[] sSplit = RegSettings.RicavaCFPIVA(Utility.ConnSQL).Split(' ');
                Utility.Piva = sSplit[0];
                Utility.CF = sSplit[1];
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossibile avviare il programma:\r\n\r\n" + ex.Message, "SyviVel", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Environment.Exit(1);
            }
            Close();
        }

        private void Stato(string testo)
        {
            lblStato.Text = testo;
            lblStato.Refresh();
        }
    }
}
