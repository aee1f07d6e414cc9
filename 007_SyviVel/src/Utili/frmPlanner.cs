/*
 * Shows appointments as a vertical, scrolling timeline running from yesterday to 60 days ahead,
 * with one grey header and a "+" button per day, and lets the user add, edit and delete
 * appointments through FormAppuntamento. Load and every confirmed change go through
 * CaricaEVisualizza, which queries the database again and rebuilds the controls in pnlTimeline
 * from scratch. Drawn controls carry their data in Tag: a DateTime on each "+" button and an
 * Appuntamento on each appointment label. The click and context-menu handlers read that data back
 * from Tag. The static GetProssimi and Aggiorna hold their own SQL and are also called from
 * frmPlanning.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.Configuration;
using System.Drawing;



namespace SyviVel.Utili
{
    public partial class frmPlanner : Form
    {
        /// <summary>
        /// Read once when the type is first used. If the named entry is missing from the
        /// configuration, the indexer returns null and the first use of the form fails with a
        /// TypeInitializationException.
        /// </summary>
        private static readonly string connStr =
        ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"].ConnectionString;

        public frmPlanner()
        {
            InitializeComponent();
        }

        private void frmPlanner_Load(object sender, EventArgs e)
        {
            List<Appuntamento> prossimi = GetProssimi();
            CaricaEVisualizza();
        }

        /// <summary>
        /// Clearing before drawing matters because every pass adds new labels and buttons; without
        /// it the old controls would stay under the new ones.
        /// </summary>
        private void CaricaEVisualizza()
        {
            var prossimi = GetProssimi();
            pnlTimeline.Controls.Clear();
            DisegnaTimelineConGiorniVuoti(prossimi);
        }

        /// <summary>
        /// Walks 62 consecutive days, from yesterday through today plus 60 inclusive: if today is
        /// 10 March, from 9 March to 9 May. Days with no appointments are still drawn, and
        /// appointments after the last day, which GetProssimi does return, are left out. The
        /// equality on Date works because giorno comes from DateTime.Today and so carries no time.
        /// </summary>
        private void DisegnaTimelineConGiorniVuoti(List<Appuntamento> appuntamenti)
        {
            pnlTimeline.Controls.Clear();

            // Prendi le date limite: 1 giorno prima e 60 giorni dopo da oggi
            DateTime inizio = DateTime.Today.AddDays(-1);
            DateTime fine = DateTime.Today.AddDays(60);

            // Running vertical offset in panel coordinates, handed by ref to each day so the next
            // one starts where the previous one ended.
            int y = 10;

            for (DateTime giorno = inizio; giorno <= fine; giorno = giorno.AddDays(1))
            {
                // Prendo gli appuntamenti di quel giorno
                var appuntamentiDelGiorno = appuntamenti
                    .Where(a => a.DataOra.Date == giorno)
                    .OrderBy(a => a.DataOra.TimeOfDay)
                    .ToList();

                AggiungiGiornoAllaTimeline(giorno, appuntamentiDelGiorno, ref y);
            }
        }

        /// <summary>
        /// Each day takes 30 px for its header, then 30 px for the empty-day line or 35 px per
        /// appointment, then 1 px: a day with two appointments uses 30 + 70 + 1 = 101 px. Widths
        /// and the button position are taken from pnlTimeline.Width at draw time, so a resized
        /// window keeps the old layout until the next reload.
        /// </summary>
        private void AggiungiGiornoAllaTimeline(DateTime giorno, List<Appuntamento> appuntamentiDelGiorno, ref int y)
        {
            // Label data
            Label lblGiorno = new Label();
            lblGiorno.Text = giorno.ToString("dddd dd MMMM yyyy");
            lblGiorno.Size = new Size(pnlTimeline.Width - 60, 30);
            lblGiorno.Location = new Point(10, y);
            lblGiorno.Font = new Font("Segoe UI", 9, FontStyle.Bold);
            lblGiorno.BackColor = Color.LightGray;
            lblGiorno.TextAlign = ContentAlignment.MiddleLeft;
            lblGiorno.Padding = new Padding(5);
            pnlTimeline.Controls.Add(lblGiorno);

            Button btnAggiungi = new Button();
            btnAggiungi.Text = "+";
            btnAggiungi.Size = new Size(30, 30);
            // The header spans x 10 to Width - 50, so the button starts exactly where the header
            // ends.
            btnAggiungi.Location = new Point(pnlTimeline.Width - 50, y);
            // BtnAggiungi_Click casts this back; the value is the day with no time part, since it
            // comes from DateTime.Today.
            btnAggiungi.Tag = giorno; // passo la data al click
            btnAggiungi.Click += BtnAggiungi_Click;
            pnlTimeline.Controls.Add(btnAggiungi);

            y += 30;

            // Se ci sono appuntamenti
            if (appuntamentiDelGiorno.Count == 0)
            {
                // Se non ci sono eventi, aggiungo una label con "Nessun appuntamento"
                Label nessunApp = new Label();
                nessunApp.Text = "(nessun appuntamento)";
                nessunApp.Size = new Size(pnlTimeline.Width - 80, 25);
                nessunApp.Location = new Point(30, y);
                nessunApp.ForeColor = Color.DarkGray;
                nessunApp.TextAlign = ContentAlignment.MiddleLeft;
                pnlTimeline.Controls.Add(nessunApp);
                y += 30;
            }
            else
            {
                foreach (var app in appuntamentiDelGiorno)
                {
                    Label lblApp = new Label();
                    lblApp.Text = $"{app.DataOra:HH:mm} - {app.Titolo}     -    {app.Descrizione}";
                    lblApp.Size = new Size(pnlTimeline.Width - 80, 30);
                    lblApp.Location = new Point(30, y);
                    lblApp.BackColor = Color.LightBlue;
                    lblApp.BorderStyle = BorderStyle.FixedSingle;
                    // The same Appuntamento instance loaded by GetProssimi; the double-click and
                    // context-menu handlers read it from here and pass it to FormAppuntamento.
                    lblApp.Tag = app; // per modificare o eliminare dopo
                    lblApp.ContextMenuStrip = contextMenuTimeline; // abilita tasto destro
                    lblApp.DoubleClick += LblApp_DoubleClick;
                    ToolTip tooltip = new ToolTip();
                    tooltip.SetToolTip(lblApp, app.Descrizione); // tooltip con descrizione completa
                    pnlTimeline.Controls.Add(lblApp);
                    y += 35;
                }
            }
            y += 1; // spazio alla fine di ogni giorno
        }
        /// <summary>
        /// Edits an appointment in place: the dialog opens with the existing object, and its result
        /// is written only when the dialog returns OK and yields a non-null AppuntamentoCreato.
        /// Aggiorna finds the row by Id, so the returned object must keep the original Id.
        /// </summary>
        private void LblApp_DoubleClick(object sender, EventArgs e)
        {
            var lbl = sender as Label;
            if (lbl == null) return;

            var appuntamento = lbl.Tag as Appuntamento;
            if (appuntamento == null) return;

            FormAppuntamento frm = new FormAppuntamento(appuntamento); // passa appuntamento già esistente
            if (frm.ShowDialog() == DialogResult.OK)
            {
                var modificato = frm.AppuntamentoCreato;
                if (modificato != null)
                {
                    Aggiorna(modificato);
                    CaricaEVisualizza();
                }
            }
        }
        /// <summary>
        /// Adds an appointment on the day of the clicked header. The result goes straight to
        /// AppuntamentoRepository.Aggiungi and the timeline is rebuilt, so the new entry appears
        /// only if it falls within the 62 drawn days.
        /// </summary>
        private void BtnAggiungi_Click(object sender, EventArgs e)
        {
            var control = sender as Control;

            if (control != null)
            {
                if (control.Tag != null && control.Tag is DateTime)
                {
                    DateTime dataSelezionata = (DateTime)control.Tag;
                    FormAppuntamento frm = new FormAppuntamento(dataSelezionata);
                    if (frm.ShowDialog() == DialogResult.OK)
                    {
                        AppuntamentoRepository.Aggiungi(frm.AppuntamentoCreato);
                        CaricaEVisualizza();
                    }


                }
                else
                {
                    MessageBox.Show("Errore: data non trovata nel Tag.");
                }
            }
        }

        /// <summary>
        /// Alternative layout with one column per day from today on, 160 px apart, so the third day
        /// starts at x = 320. Unlike GetProssimi, the filter compares against today's midnight, so
        /// yesterday's appointments are dropped. Labels here get the context menu but no
        /// double-click handler.
        /// </summary>
        private void DisegnaTimelinePerGiorno(List<Appuntamento> appuntamenti)
        {
            pnlTimeline.Controls.Clear();

            // Raggruppo per data SOLO dopo aver filtrato gli appuntamenti
            var perGiorno = appuntamenti
                .Where(a => a.DataOra >= DateTime.Today) // solo oggi e futuri
                .GroupBy(a => a.DataOra.Date)
                .OrderBy(g => g.Key)
                .ToList();

            for (int i = 0; i < perGiorno.Count; i++)
            {
                var gruppo = perGiorno[i];
                int x = i * 160;  // Ogni giorno parte a X=0, 160, 320...

                // Intestazione data
                Label giorno = new Label();
                giorno.Text = gruppo.Key.ToString("dd/MM/yyyy");
                giorno.Size = new Size(150, 30);
                giorno.Location = new Point(x, 0);
                giorno.TextAlign = ContentAlignment.MiddleCenter;
                giorno.BackColor = Color.Silver;
                giorno.Font = new Font(FontFamily.GenericSansSerif, 8, FontStyle.Bold);
                pnlTimeline.Controls.Add(giorno);

                // Reset for each day, so each column stacks its own labels from y = 40 in 70 px
                // steps: a 60 px label plus a 10 px gap.
                int y = 40;
                foreach (var app in gruppo.OrderBy(a => a.DataOra))
                {
                    Label lbl = new Label();
                    lbl.Text = $"{app.DataOra:HH:mm}\n{app.Titolo}";
                    lbl.Size = new Size(150, 60);
                    lbl.Location = new Point(x, y);
                    lbl.BorderStyle = BorderStyle.FixedSingle;
                    lbl.BackColor = Color.LightBlue;
                    lbl.TextAlign = ContentAlignment.MiddleCenter;
                    lbl.Tag = app; // per click

                    // Tooltip con la descrizione completa
                    ToolTip tooltip = new ToolTip();
                    tooltip.SetToolTip(lbl, app.Descrizione);

                    lbl.ContextMenuStrip = contextMenuTimeline;

                    pnlTimeline.Controls.Add(lbl);

                    y += 70;
                }
            }
        }


        /// <summary>
        /// Rows start from yesterday, taken from the SQL Server clock, not the client's, and come back sorted by
        /// DataOra. IdCliente is not read and stays 0. A NULL text column becomes an empty string,
        /// while a NULL DataOra or Id fails the cast.
        /// </summary>
        public static List<Appuntamento> GetProssimi()
        {
            var lista = new List<Appuntamento>();

            using (var conn = new SqlConnection(connStr))
            {
                conn.Open();

                // There is no upper bound on the date, so far-future rows are returned too, and
                // DisegnaTimelineConGiorniVuoti trims them to its 60-day window.
                string sql = "SELECT * FROM Appuntamenti WHERE DataOra >= DATEADD(DAY, -1, CAST(GETDATE() AS DATE)) ORDER BY DataOra";

                using (var cmd = new SqlCommand(sql, conn))
                using (var rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        lista.Add(new Appuntamento
                        {
                            Id = (int)rdr["Id"],
                            DataOra = (DateTime)rdr["DataOra"],
                            Titolo = rdr["Titolo"].ToString(),
                            Descrizione = rdr["Descrizione"].ToString(),
                            DescrEseguito = rdr["DescrEseguito"].ToString(),

                        });
                    }
                }
            }
            return lista;
        }

        /// <summary>
        /// Overwrites the four editable columns of the row whose Id matches; IdCliente is not in
        /// the SET list. An Id with no row updates nothing and raises no error, and, as with
        /// Aggiungi, none of the strings may be null.
        /// </summary>
        public static void Aggiorna(Appuntamento app)
        {
            using (var conn = new SqlConnection(connStr))
            {
                string sql = @"
            UPDATE Appuntamenti
            SET DataOra = @DataOra, Titolo = @Titolo, Descrizione = @Descrizione, DescrEseguito = @DescrEseguito
            WHERE Id = @Id";

                using (var cmd = new SqlCommand(sql, conn))
                {
                    cmd.Parameters.AddWithValue("@DataOra", app.DataOra);
                    cmd.Parameters.AddWithValue("@Titolo", app.Titolo);
                    cmd.Parameters.AddWithValue("@Descrizione", app.Descrizione);
                    cmd.Parameters.AddWithValue("@DescrEseguito", app.DescrEseguito);
                    cmd.Parameters.AddWithValue("@Id", app.Id);

                    // The connection is opened only after the command is built, and the using
                    // blocks close it even if ExecuteNonQuery throws.
                    conn.Open();
                    cmd.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Alternative layout that puts all appointments in one horizontal row in date order.
        /// Labels are 120 px wide at i * 130, leaving a 10 px gap, so the fifth label sits at x =
        /// 520.
        /// </summary>
        private void DisegnaTimeline(List<Appuntamento> appuntamenti)
        {
            pnlTimeline.Controls.Clear();

            // Prendo gli appuntamenti futuri ordinati
            appuntamenti = appuntamenti.OrderBy(a => a.DataOra).ToList();

            for (int i = 0; i < appuntamenti.Count; i++)
            {
                var app = appuntamenti[i];
                Label lbl = new Label();
                lbl.Text = $"{app.DataOra:dd/MM HH:mm}\n{app.Titolo}";
                lbl.Size = new Size(120, 60);
                lbl.BackColor = Color.LightBlue;
                lbl.BorderStyle = BorderStyle.FixedSingle;
                lbl.Location = new Point(i * 130, 10);  // posizione in orizzontale
                lbl.TextAlign = ContentAlignment.MiddleCenter;
                lbl.Tag = app; // salvo l'oggetto in Tag

                // tooltip con Descrizione completa
                ToolTip tooltip = new ToolTip();
                tooltip.SetToolTip(lbl, app.Descrizione);

                // app is declared inside the loop, so each lambda captures its own appointment
                // rather than the last one.
                lbl.Click += (s, e) => {
                    MessageBox.Show($"Titolo: {app.Titolo}\nData: {app.DataOra}\nDescrizione:\n{app.Descrizione}");
                };

                lbl.ContextMenuStrip = contextMenuTimeline; //  abilita tasto destro

                pnlTimeline.Controls.Add(lbl);
            }
        }
        /// <summary>
        /// Always proposes today's date, whichever label the menu was opened on.
        /// </summary>
        private void aggiungiToolStripMenuItem_Click(object sender, EventArgs e)
        {
            FormAppuntamento frm = new FormAppuntamento(DateTime.Today);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                AppuntamentoRepository.Aggiungi(frm.AppuntamentoCreato);
                CaricaEVisualizza();
            }
        }

        private void modificaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // SourceControl is the label that was right-clicked, since the menu is assigned to
            // appointment labels. The pattern match also stops the handler when the Tag holds no
            // Appuntamento.
            if (contextMenuTimeline.SourceControl != null && contextMenuTimeline.SourceControl.Tag is Appuntamento app)
            {
                FormAppuntamento frm = new FormAppuntamento(app); // passi un appuntamento già esistente
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    var modificato = frm.AppuntamentoCreato;
                    if (modificato != null)
                    {
                        Aggiorna(modificato);
                        CaricaEVisualizza();
                    }
                }
            }
        }

        private void eliminaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (contextMenuTimeline.SourceControl != null && contextMenuTimeline.SourceControl.Tag is Appuntamento app)
            {
                // Deletes by Id only after a Yes; any other answer leaves the timeline untouched.
                var risposta = MessageBox.Show("Eliminare questo appuntamento?", "Conferma", MessageBoxButtons.YesNo);
                if (risposta == DialogResult.Yes)
                {
                    AppuntamentoRepository.Elimina(app.Id);
                    CaricaEVisualizza();
                }
            }
        }
    }
}
