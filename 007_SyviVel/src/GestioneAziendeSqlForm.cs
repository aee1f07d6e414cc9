/*
 * Maintains the company list kept in the Aziende table of a password-protected Jet database, and
 * lets the user pick, edit, create, verify and activate one SQL Server connection per company. The
 * grid is filled by CaricaElenco, and a click makes LeggiSelezione reload that row into the text
 * fields. Salva, CreaLocale, Elimina and UsaAzienda then act on the field values and on the shared
 * idAzienda. Connection strings are built either from the typed text or from the individual
 * fields, the typed text taking priority. Activating a company writes its connection through
 * GestioneConnessioneAziende, raises AziendaSelezionata and restarts the application.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Registro delle aziende basato sulla tabella Aziende e sul campo Indirizzo di Logo.mdb.
    /// </summary>
    public sealed class GestioneAziendeSqlForm : Form
    {
        private readonly DataGridView elenco = new DataGridView();
        private readonly TextBox nome = new TextBox();
        private readonly TextBox server = new TextBox();
        private readonly TextBox database = new TextBox();
        private readonly TextBox utente = new TextBox();
        private readonly TextBox password = new TextBox();
        private readonly CheckBox integrata = new CheckBox { Text = "Autenticazione Windows", Checked = true, AutoSize = true };
        private readonly CheckBox remota = new CheckBox { Text = "Connessione remota", AutoSize = true };
        /// <summary>
        /// Full connection string. When not blank it takes priority over the individual fields in
        /// Salva and CreaConnessioneCorrente, and it is stored in the Indirizzo column.
        /// </summary>
        private readonly TextBox connessione = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Height = 56, Dock = DockStyle.Fill };
        /// <summary>
        /// Path of the Jet database. Its folder is also the base for the Vuoto template folder and
        /// the per-company folders made by CreaLocale.
        /// </summary>
        private readonly string logoMdb;
        /// <summary>
        /// Zero means the fields describe an unsaved company, so Salva inserts. A positive value is
        /// set only by LeggiSelezione after a row is found; it makes Salva update and unlocks the
        /// menu commands, UsaAzienda and Elimina.
        /// </summary>
        private int idAzienda;

        /// <summary>
        /// Raised by UsaAzienda only after the connection has been applied without an exception,
        /// just before the restart. It carries the id, the trimmed name and the built connection
        /// string.
        /// </summary>
        public event EventHandler<AziendaSqlEventArgs> AziendaSelezionata;

        /// <summary>
        /// Defaults to Dati\Logo.mdb under the application's startup folder.
        /// </summary>
        public GestioneAziendeSqlForm() : this(Path.Combine(Application.StartupPath, "Dati", "Logo.mdb"))
        {
        }

        /// <summary>
        /// Order matters: the controls must exist before CaricaElenco binds the grid and Nuova
        /// fills the text boxes.
        /// </summary>
        public GestioneAziendeSqlForm(string percorsoLogoMdb)
        {
            logoMdb = percorsoLogoMdb;
            Icon = AspettoFinestre.Icona;
            CreaInterfaccia();
            CaricaElenco();
            Nuova();
        }

        private void CreaInterfaccia()
        {
            Text = "Gestione aziende SQL Server";
            StartPosition = FormStartPosition.CenterParent;
            Size = new Size(950, 650);
            MinimumSize = new Size(800, 560);
            Font = new Font("Segoe UI", 9F);
            password.UseSystemPasswordChar = true;
            // Each toggle enables the SQL login and password boxes only while Windows
            // authentication is unchecked.
            integrata.CheckedChanged += delegate { utente.Enabled = password.Enabled = !integrata.Checked; };

            // Four columns in label, field, label, field order; Aggiungi maps a running index onto
            // this grid.
            TableLayoutPanel form = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(12), ColumnCount = 4 };
            form.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 95));
            form.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            form.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 95));
            form.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            Aggiungi(form, 0, "Azienda", nome);
            Aggiungi(form, 1, "Server", server);
            Aggiungi(form, 2, "Database", database);
            Aggiungi(form, 3, "Utente SQL", utente);
            Aggiungi(form, 4, "Password", password);
            form.Controls.Add(integrata, 1, 2);
            form.Controls.Add(remota, 3, 2);
            form.Controls.Add(new Label { Text = "Connessione", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 3);
            // The connection box spans the three columns to the right of its label and, through
            // the row span below, rows 3 and 4.
            form.SetColumnSpan(connessione, 3);
            form.Controls.Add(connessione, 1, 3);
            form.SetRowSpan(connessione, 2);
            form.Controls.Add(new Label { Text = "Puoi incollare anche Provider=SQLOLEDB / SQLNCLI11. La stringa ha priorità sui campi sopra.", AutoSize = true, ForeColor = Color.DimGray, Anchor = AnchorStyles.Left }, 0, 5);
            // Fetches the hint label just placed at column 0, row 5 so it can span all four
            // columns.
            form.SetColumnSpan(form.GetControlFromPosition(0, 5), 4);

            FlowLayoutPanel bottoni = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(12, 0, 12, 12) };
            bottoni.Controls.Add(CreaPulsante("Nuova", delegate { Nuova(); }));
            bottoni.Controls.Add(CreaPulsante("Crea archivio LocalDB", delegate { CreaLocale(); }));
            bottoni.Controls.Add(CreaPulsante("Salva connessione", delegate { Salva(); }));
            bottoni.Controls.Add(CreaPulsante("Verifica", delegate { Verifica(); }));
            bottoni.Controls.Add(CreaPulsante("Usa azienda", delegate { UsaAzienda(); }));
            bottoni.Controls.Add(CreaPulsante("Elimina", delegate { Elimina(); }));

            elenco.Dock = DockStyle.Fill;
            elenco.ReadOnly = true;
            elenco.AllowUserToAddRows = false;
            elenco.AllowUserToDeleteRows = false;
            elenco.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            elenco.MultiSelect = false;
            elenco.CellClick += delegate { LeggiSelezione(); };
            elenco.CellDoubleClick += delegate { UsaAzienda(); };

            // The menu fills a fixed 28-pixel panel instead of docking straight on the form.
            MenuStrip menu = new MenuStrip { Name = "menuFunzioni", Dock = DockStyle.Fill, Visible = true, RenderMode = ToolStripRenderMode.System };
            ToolStripMenuItem funzioni = new ToolStripMenuItem("Funzioni");
            ToolStripMenuItem proprietaDocumenti = new ToolStripMenuItem("Proprietà documenti...");
            proprietaDocumenti.Click += delegate { ApriProprietaDocumenti(); };
            funzioni.DropDownItems.Add(proprietaDocumenti);
            ToolStripMenuItem operazioni = new ToolStripMenuItem("Operazioni amministratore...");
            operazioni.Click += delegate { ApriOperazioniAmministratore(); };
            ToolStripMenuItem query = new ToolStripMenuItem("Query SQL...");
            query.Click += delegate { ApriQuerySql(); };
            funzioni.DropDownItems.Add(new ToolStripSeparator());
            funzioni.DropDownItems.Add(operazioni);
            funzioni.DropDownItems.Add(query);
            menu.Items.Add(funzioni);
            MainMenuStrip = menu;
            Panel barraFunzioni = new Panel { Name = "barraMenuFunzioni", Dock = DockStyle.Top, Height = 28, Padding = Padding.Empty };
            barraFunzioni.Controls.Add(menu);

            // Docked controls are laid out from the last added to the first. The menu panel
            // therefore takes the top edge, then the field grid, then the buttons, and the grid
            // fills what remains.
            Controls.Add(elenco);
            Controls.Add(bottoni);
            Controls.Add(form);
            Controls.Add(barraFunzioni);
        }

        /// <summary>
        /// Two fields per row: index 3 gives column (3 % 2) * 2 = 2 and row 3 / 2 = 1, so the label
        /// goes at (2,1) and the control at (3,1).
        /// </summary>
        private static void Aggiungi(TableLayoutPanel tabella, int indice, string titolo, Control controllo)
        {
            int colonna = (indice % 2) * 2;
            int riga = indice / 2;
            controllo.Dock = DockStyle.Fill;
            tabella.Controls.Add(new Label { Text = titolo, AutoSize = true, Anchor = AnchorStyles.Left }, colonna, riga);
            tabella.Controls.Add(controllo, colonna + 1, riga);
        }

        private static Button CreaPulsante(string testo, EventHandler click)
        {
            Button b = new Button { Text = testo, AutoSize = true, Padding = new Padding(10, 5, 10, 5) };
            b.Click += click;
            return b;
        }

        /// <summary>
        /// Each menu command needs a selected, saved company and builds its connection from the
        /// fields currently on screen.
        /// </summary>
        private void ApriProprietaDocumenti()
        {
            if (idAzienda <= 0)
            {
                MessageBox.Show("Seleziona prima un'azienda dall'elenco.", "Proprietà documenti", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            using (ProprietaDocumentiForm f = new ProprietaDocumentiForm(CreaConnessioneCorrente()))
                f.ShowDialog(this);
        }

        private void ApriOperazioniAmministratore()
        {
            if (idAzienda <= 0)
            {
                MessageBox.Show("Seleziona prima un'azienda dall'elenco.", "Operazioni amministratore", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // The administrator and query dialogs also require RichiediAccesso to succeed; the
            // document-properties dialog does not.
            if (!OperazioniAmministratoreForm.RichiediAccesso(this)) return;
            using (OperazioniAmministratoreForm f = new OperazioniAmministratoreForm(CreaConnessioneCorrente()))
                f.ShowDialog(this);
        }

        private void ApriQuerySql()
        {
            if (idAzienda <= 0)
            {
                MessageBox.Show("Seleziona prima un'azienda dall'elenco.", "Query SQL", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!OperazioniAmministratoreForm.RichiediAccesso(this)) return;
            using (QueryAnalyzerForm f = new QueryAnalyzerForm(CreaConnessioneCorrente()))
                f.ShowDialog(this);
        }

        /// <summary>
        /// Jet OLE DB connection to logoMdb, used for every read and write of the Aziende table.
        /// </summary>
        private string ConnessioneLogo => "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + logoMdb + ";Persist Security Info=True;Jet OLEDB:Database Password=<LOGO_DB_PASSWORD>;";

        private void CaricaElenco()
        {
            try
            {
                // The list omits Username, Pwd and Indirizzo; those are read one row at a time in
                // LeggiSelezione.
                using (OleDbDataAdapter da = new OleDbDataAdapter("SELECT IdAzienda,NomeAzienda,[Server],[DataBase],Integrated,Remota,TipoProvider FROM Aziende ORDER BY NomeAzienda", ConnessioneLogo))
                {
                    DataTable tabella = new DataTable();
                    da.Fill(tabella);
                    elenco.DataSource = tabella;
                    // The key column stays in the bound table but is hidden, so LeggiSelezione can
                    // still read it from the current row.
                    if (elenco.Columns["IdAzienda"] != null) elenco.Columns["IdAzienda"].Visible = false;
                }
            }
            catch (Exception ex) { MessageBox.Show("Impossibile leggere Logo.mdb.\r\n\r\n" + ex.Message, "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void LeggiSelezione()
        {
            // Ignores clicks when there is no current row or no key value, as with a header click
            // on an empty grid.
            if (elenco.CurrentRow == null || elenco.CurrentRow.Cells["IdAzienda"].Value == null) return;
            int id;
            if (!int.TryParse(elenco.CurrentRow.Cells["IdAzienda"].Value.ToString(), out id)) return;
            try
            {
                using (OleDbConnection cn = new OleDbConnection(ConnessioneLogo))
                using (OleDbCommand cmd = new OleDbCommand("SELECT * FROM Aziende WHERE IdAzienda=?", cn))
                {
                    // OLE DB parameters are positional: the "?" name is ignored and only the order
                    // of addition counts.
                    cmd.Parameters.AddWithValue("?", id);
                    cn.Open();
                    using (OleDbDataReader r = cmd.ExecuteReader())
                    {
                        // idAzienda changes only when the row still exists; otherwise the fields
                        // and the previous id are left as they were.
                        if (!r.Read()) return;
                        idAzienda = id;
                        nome.Text = Testo(r["NomeAzienda"]);
                        server.Text = Testo(r["Server"]);
                        database.Text = Testo(r["DataBase"]);
                        utente.Text = Testo(r["Username"]);
                        password.Text = Testo(r["Pwd"]);
                        integrata.Checked = Booleano(r["Integrated"]);
                        remota.Checked = Booleano(r["Remota"]);
                        // Indirizzo holds the stored connection string, which then overrides the
                        // individual fields.
                        connessione.Text = Testo(r["Indirizzo"]);
                    }
                }
            }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        /// <summary>
        /// Resets to an unsaved company: id 0, a LocalDB server, the default database name and
        /// Windows authentication.
        /// </summary>
        private void Nuova()
        {
            idAzienda = 0;
            nome.Clear();
            server.Text = "(LocalDB)\\v11.0";
            database.Text = "Syvivel_Wash";
            utente.Clear();
            password.Clear();
            integrata.Checked = true;
            remota.Checked = false;
            connessione.Text = string.Empty;
            nome.Focus();
        }

        private void CreaLocale()
        {
            if (string.IsNullOrWhiteSpace(nome.Text)) { MessageBox.Show("Inserisci prima il nome dell'azienda: sarà usato anche per la cartella.", "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            string nomeArea = nome.Text.Trim();
            // Strips characters not allowed in file names, so "Rossi/Bianchi" becomes the folder
            // "RossiBianchi"; a name made only of such characters is rejected below.
            foreach (char c in Path.GetInvalidFileNameChars()) nomeArea = nomeArea.Replace(c.ToString(), string.Empty);
            if (string.IsNullOrWhiteSpace(nomeArea)) { MessageBox.Show("Nome azienda non valido."); return; }
            try
            {
                string cartellaDati = Path.GetDirectoryName(logoMdb);
                // The template files are copied from Dati\Vuoto next to the Jet database into
                // Dati\<company>.
                string modello = Path.Combine(cartellaDati, "Vuoto");
                string area = Path.Combine(cartellaDati, nomeArea);
                Directory.CreateDirectory(area);
                // Copia skips missing sources silently; only the copied .mdf is checked
                // afterwards, so a missing .ldf raises no error here.
                Copia(modello, area, "Syvivel_Wash.mdf");
                Copia(modello, area, "Syvivel_Wash.ldf");
                string mdf = Path.Combine(area, "Syvivel_Wash.mdf");
                if (!File.Exists(mdf)) throw new FileNotFoundException("Non trovo il modello Dati\\Vuoto\\Syvivel_Wash.mdf.", mdf);
                server.Text = "(LocalDB)\\v11.0";
                // Gives each company's catalog a distinct name, for example
                // Syvivel_Wash_RossiBianchi.
                database.Text = "Syvivel_Wash_" + nomeArea;
                integrata.Checked = true;
                remota.Checked = false;
                // The string carries AttachDBFilename for the copied .mdf. Placing it in the
                // connection box makes Salva store it in preference to one built without the file.
                connessione.Text = CreaConnessione(mdf);
                // Salva inserts when idAzienda is 0; if a company was selected, its existing
                // record is updated with these values instead.
                Salva();
            }
            catch (Exception ex) { MessageBox.Show("Non riesco a creare l'archivio.\r\n\r\n" + ex.Message, "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Copies one named file between folders, overwriting the destination, and does nothing if
        /// the source is absent.
        /// </summary>
        private static void Copia(string origine, string destinazione, string file)
        {
            string source = Path.Combine(origine, file);
            if (File.Exists(source)) File.Copy(source, Path.Combine(destinazione, file), true);
        }

        private void Salva()
        {
            // Name, server and database are required even when a typed connection string would
            // make server and database unnecessary.
            if (string.IsNullOrWhiteSpace(nome.Text) || string.IsNullOrWhiteSpace(server.Text) || string.IsNullOrWhiteSpace(database.Text))
            {
                MessageBox.Show("Azienda, server e database sono obbligatori.", "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (!integrata.Checked && string.IsNullOrWhiteSpace(utente.Text))
            {
                MessageBox.Show("Inserisci l'utente SQL o abilita l'autenticazione Windows.", "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A blank connection box means the string is built from the fields; otherwise the
            // trimmed typed text is saved as it is.
            string stringa = string.IsNullOrWhiteSpace(connessione.Text) ? CreaConnessione(null) : connessione.Text.Trim();
            try
            {
                using (OleDbConnection cn = new OleDbConnection(ConnessioneLogo))
                using (OleDbCommand cmd = cn.CreateCommand())
                {
                    // Both statements take nine parameters in the same order. [2008R2] is always
                    // false and TipoProvider is the literal 'S'. The UPDATE adds the id as a
                    // tenth, last parameter for its WHERE clause.
                    cmd.CommandText = idAzienda == 0
                        ? "INSERT INTO Aziende (NomeAzienda,Indirizzo,Username,Pwd,[Server],[DataBase],Integrated,Remota,[2008R2],TipoProvider) VALUES (?,?,?,?,?,?,?,?,?,'S')"
                        : "UPDATE Aziende SET NomeAzienda=?,Indirizzo=?,Username=?,Pwd=?,[Server]=?,[DataBase]=?,Integrated=?,Remota=?,[2008R2]=?,TipoProvider='S' WHERE IdAzienda=?";
                    cmd.Parameters.AddWithValue("?", nome.Text.Trim());
                    cmd.Parameters.AddWithValue("?", stringa);
                    cmd.Parameters.AddWithValue("?", utente.Text.Trim());
                    cmd.Parameters.AddWithValue("?", password.Text);
                    cmd.Parameters.AddWithValue("?", server.Text.Trim());
                    cmd.Parameters.AddWithValue("?", database.Text.Trim());
                    cmd.Parameters.AddWithValue("?", integrata.Checked);
                    cmd.Parameters.AddWithValue("?", remota.Checked);
                    cmd.Parameters.AddWithValue("?", false);
                    if (idAzienda != 0) cmd.Parameters.AddWithValue("?", idAzienda);
                    cn.Open();
                    cmd.ExecuteNonQuery();
                }
                // Shows the string that was actually saved, including one generated from the
                // fields.
                connessione.Text = stringa;
                CaricaElenco();
                MessageBox.Show("Azienda registrata.", "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex) { MessageBox.Show("Errore salvataggio.\r\n\r\n" + ex.Message, "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void Verifica()
        {
            // Only opens and closes a SqlConnection with the normalized string; nothing is saved.
            try { using (SqlConnection cn = new SqlConnection(CreaConnessioneCorrente())) cn.Open(); MessageBox.Show("Connessione SQL Server riuscita.", "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Information); }
            catch (Exception ex) { MessageBox.Show("Connessione non riuscita.\r\n\r\n" + ex.Message, "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Warning); }
        }

        private void UsaAzienda()
        {
            if (idAzienda <= 0) { MessageBox.Show("Seleziona un'azienda registrata."); return; }
            DialogResult risposta = MessageBox.Show(
                "Impostare l'azienda '" + nome.Text.Trim() + "' come archivio corrente?\r\n\r\nIl gestionale verrà riavviato.",
                "Cambio azienda", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (risposta != DialogResult.Yes) return;

            try
            {
                string corrente = CreaConnessioneCorrente();
                // Returns false when the given connection is already the one in use, which selects
                // the second message below.
                bool modificato = GestioneConnessioneAziende.ApplicaConnessione(corrente);

                // Copies the handler to a local before the null check, so a concurrent unsubscribe
                // cannot null it between check and call.
                EventHandler<AziendaSqlEventArgs> selezione = AziendaSelezionata;
                if (selezione != null)
                    selezione(this, new AziendaSqlEventArgs(idAzienda, nome.Text.Trim(), corrente));

                MessageBox.Show(modificato
                    ? "Connessione dell'azienda aggiornata correttamente."
                    : "L'azienda selezionata è già quella in uso.",
                    "Cambio azienda", MessageBoxButtons.OK, MessageBoxIcon.Information);
                // DialogResult is set before Application.Restart so a caller showing this as a
                // dialog sees OK.
                DialogResult = DialogResult.OK;
                Application.Restart();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Impossibile aggiornare SyviVel.exe.Config.\r\n\r\n" + ex.Message,
                    "Cambio azienda", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void Elimina()
        {
            // The short-circuit skips the confirmation entirely when no saved company is selected.
            if (idAzienda <= 0 || MessageBox.Show("Eliminare l'azienda selezionata da Logo.mdb?", "Aziende", MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes) return;
            // After the delete, the list is reloaded and the fields reset to a new company, so the
            // deleted id is never reused for an update.
            try { using (OleDbConnection cn = new OleDbConnection(ConnessioneLogo)) using (OleDbCommand cmd = new OleDbCommand("DELETE FROM Aziende WHERE IdAzienda=?", cn)) { cmd.Parameters.AddWithValue("?", idAzienda); cn.Open(); cmd.ExecuteNonQuery(); } CaricaElenco(); Nuova(); }
            catch (Exception ex) { MessageBox.Show(ex.Message, "Aziende", MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        /// <summary>
        /// Applies the same priority rule as Salva, then passes the string through
        /// GestioneConnessioneAziende.CreaConnessioneSql with the remaining arguments null and
        /// false. It is used by Verifica, UsaAzienda and the three menu dialogs.
        /// </summary>
        private string CreaConnessioneCorrente()
        {
            string stringa = string.IsNullOrWhiteSpace(connessione.Text)
                ? CreaConnessione(null)
                : connessione.Text.Trim();
            return GestioneConnessioneAziende.CreaConnessioneSql(
                stringa, null, null, null, null, false);
        }

        /// <summary>
        /// Builds a SqlClient string from the fields with MARS always on. User and password are
        /// added only for SQL authentication, and AttachDBFilename only when a file is given. For
        /// example, server (LocalDB)\v11.0 with database X and Windows authentication gives Data
        /// Source, Initial Catalog, Integrated Security=True and MultipleActiveResultSets=True.
        /// </summary>
        private string CreaConnessione(string fileMdf)
        {
            SqlConnectionStringBuilder b = new SqlConnectionStringBuilder();
            b.DataSource = server.Text.Trim();
            b.InitialCatalog = database.Text.Trim();
            b.IntegratedSecurity = integrata.Checked;
            b.MultipleActiveResultSets = true;
            if (!integrata.Checked) { b.UserID = utente.Text.Trim(); b.Password = password.Text; }
            if (!string.IsNullOrWhiteSpace(fileMdf)) b.AttachDBFilename = fileMdf;
            return b.ConnectionString;
        }
        /// <summary>
        /// Null and DBNull become an empty string.
        /// </summary>
        private static string Testo(object valore) { return valore == null || valore == DBNull.Value ? string.Empty : Convert.ToString(valore); }
        /// <summary>
        /// Null and DBNull read as false; anything else goes through Convert.ToBoolean.
        /// </summary>
        private static bool Booleano(object valore) { return valore != null && valore != DBNull.Value && Convert.ToBoolean(valore); }
    }
}
