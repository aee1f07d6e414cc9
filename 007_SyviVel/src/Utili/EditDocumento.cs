/*
 * Edits one invoice's head row and its detail rows in two grids, and writes the changes back to
 * SQL Server. On load, CaricaDati fills two DataTables through parameterised SqlDataAdapters,
 * binds them to the grids and formats the detail columns. The adapters and tables stay in fields
 * so that the save path can reuse them. Salva pushes pending grid edits into the tables, runs
 * SalvaTesta then SalvaDettagli on one connection and transaction, accepts the changes only after
 * commit, and reloads. Reloading and closing both ask for confirmation when CiSonoModifiche finds
 * unsaved rows.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel.Utili
{
    public class EditDocumento : Form
    {
        /// <summary>
        /// Key for both SELECTs, and the value given to IdTab_Fattura on every detail row added in
        /// the grid.
        /// </summary>
        private readonly int _idFattura;
        private readonly string _connectionString;

        private DataGridView dgvTesta;
        private DataGridView dgvDettagli;

        private Button btnSalva;
        private Button btnRicarica;
        private Button btnChiudi;

        /// <summary>
        /// Bound tables, replaced on every load and null until the first load, which is why the
        /// save and change checks test them for null.
        /// </summary>
        private DataTable dtTesta;
        private DataTable dtDettagli;

        /// <summary>
        /// Kept after loading because SqlCommandBuilder derives the INSERT, UPDATE and DELETE
        /// commands from each adapter's SelectCommand at save time.
        /// </summary>
        private SqlDataAdapter daTesta;
        private SqlDataAdapter daDettagli;

        public EditDocumento(int idFattura, string connectionString)
        {
            _idFattura = idFattura;
            _connectionString = connectionString;

            InitializeComponent();

            Load += FrmModificaFattura_Load;
        }

        /// <summary>
        /// Builds the layout in code: the head grid goes in the upper split panel, the detail grid
        /// in the lower one, and a button bar sits at the bottom. The head grid allows edits only,
        /// while the detail grid also allows adding and deleting rows. The split is added before
        /// the button panel, so docking reserves the bottom strip first and the split fills the
        /// rest.
        /// </summary>
        private void InitializeComponent()
        {
            this.Text = "Modifica fattura - ID " + _idFattura;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.WindowState = FormWindowState.Maximized;
            this.MinimumSize = new System.Drawing.Size(1000, 650);

            dgvTesta = new DataGridView();
            dgvDettagli = new DataGridView();
            btnSalva = new Button();
            btnRicarica = new Button();
            btnChiudi = new Button();

            // =========================
            // DataGridView TESTA
            // =========================
            dgvTesta.Dock = DockStyle.Fill;
            dgvTesta.AllowUserToAddRows = false;
            dgvTesta.AllowUserToDeleteRows = false;
            dgvTesta.AllowUserToResizeRows = false;
            dgvTesta.MultiSelect = false;
            dgvTesta.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvTesta.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dgvTesta.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvTesta.AutoGenerateColumns = true;

            // =========================
            // DataGridView DETTAGLI
            // =========================
            dgvDettagli.Dock = DockStyle.Fill;
            dgvDettagli.AllowUserToAddRows = true;
            dgvDettagli.AllowUserToDeleteRows = true;
            dgvDettagli.AllowUserToResizeRows = false;
            dgvDettagli.MultiSelect = false;
            dgvDettagli.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvDettagli.EditMode = DataGridViewEditMode.EditOnKeystrokeOrF2;
            dgvDettagli.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            dgvDettagli.AutoGenerateColumns = true;
            dgvDettagli.DefaultValuesNeeded += DgvDettagli_DefaultValuesNeeded;

            // =========================
            // Pulsanti
            // =========================
            btnSalva.Text = "Salva";
            btnSalva.Width = 120;
            btnSalva.Height = 35;
            btnSalva.Click += BtnSalva_Click;

            btnRicarica.Text = "Ricarica";
            btnRicarica.Width = 120;
            btnRicarica.Height = 35;
            btnRicarica.Click += BtnRicarica_Click;

            btnChiudi.Text = "Chiudi";
            btnChiudi.Width = 120;
            btnChiudi.Height = 35;
            btnChiudi.Click += BtnChiudi_Click;

            FlowLayoutPanel panelButtons = new FlowLayoutPanel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 50;
            panelButtons.Padding = new Padding(5);
            panelButtons.FlowDirection = FlowDirection.LeftToRight;
            panelButtons.Controls.Add(btnSalva);
            panelButtons.Controls.Add(btnRicarica);
            panelButtons.Controls.Add(btnChiudi);

            GroupBox groupTesta = new GroupBox();
            groupTesta.Text = "Tab_Testa";
            groupTesta.Dock = DockStyle.Fill;
            groupTesta.Padding = new Padding(8);
            groupTesta.Controls.Add(dgvTesta);

            GroupBox groupDettagli = new GroupBox();
            groupDettagli.Text = "Tab_Dettagli";
            groupDettagli.Dock = DockStyle.Fill;
            groupDettagli.Padding = new Padding(8);
            groupDettagli.Controls.Add(dgvDettagli);

            SplitContainer split = new SplitContainer();
            split.Dock = DockStyle.Fill;
            split.Orientation = Orientation.Horizontal;
            split.SplitterDistance = 1;

            split.Panel1.Controls.Add(groupTesta);
            split.Panel2.Controls.Add(groupDettagli);

            this.Controls.Add(split);
            this.Controls.Add(panelButtons);
        }

        /// <summary>
        /// A load failure only shows a message, and the form still opens with empty grids.
        /// </summary>
        private void FrmModificaFattura_Load(object sender, EventArgs e)
        {
            try
            {
                CaricaDati();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Errore durante il caricamento della fattura." + Environment.NewLine + Environment.NewLine + ex.Message,
                    "Errore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        /// <summary>
        /// Replaces both tables and both adapters, so any pending edits are discarded. Runs on
        /// load, after a successful save and on reload.
        /// </summary>
        private void CaricaDati()
        {
            // Evita eccezioni nella compilazione colonne
            dgvTesta.DataSource = null;
            dgvDettagli.DataSource = null;

            dtTesta = new DataTable();
            dtDettagli = new DataTable();

            string sqlTesta = @"
                SELECT *
                FROM dbo.Tab_Testa
                WHERE IdFattura = @IdFattura";

            // The adapter owns a connection built from the string, so Fill opens and closes it
            // itself. The id is passed as an Int parameter rather than written into the SQL.
            daTesta = new SqlDataAdapter(sqlTesta, _connectionString);
            daTesta.SelectCommand.Parameters.Add("@IdFattura", SqlDbType.Int).Value = _idFattura;
            // AddWithKey copies the primary key and column constraints into the DataTable, so
            // identity columns become auto-increment for rows added in the grid.
            daTesta.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            daTesta.Fill(dtTesta);

            string sqlDettagli = @"
                SELECT *
                FROM dbo.Tab_Dettagli
                WHERE IdTab_Fattura = @IdFattura
                ORDER BY IdDettaglioFattura";

            daDettagli = new SqlDataAdapter(sqlDettagli, _connectionString);
            daDettagli.SelectCommand.Parameters.Add("@IdFattura", SqlDbType.Int).Value = _idFattura;
            daDettagli.MissingSchemaAction = MissingSchemaAction.AddWithKey;
            daDettagli.Fill(dtDettagli);

            dgvTesta.DataSource = dtTesta;

            // Crea colonne dettagli da DataTable senza usare DataSource subito
            dgvDettagli.AutoGenerateColumns = false;
            dgvDettagli.Columns.Clear();

            // Each data column gets a grid column bound by name through DataPropertyName. With
            // AutoGenerateColumns off, the grid shows only these columns once DataSource is set.
            foreach (DataColumn col in dtDettagli.Columns)
            {
                // Escludo la colonna di controllo DataI.
                if (col.ColumnName.Equals("DataI", StringComparison.OrdinalIgnoreCase))
                    continue;

                DataGridViewColumn gridCol;

                // Boolean columns get a check box. Every other type, numbers and dates included,
                // gets a text box, which the formats set in ImpostaColonne apply to.
                if (col.DataType == typeof(bool))
                {
                    gridCol = new DataGridViewCheckBoxColumn();
                }
                else
                {
                    gridCol = new DataGridViewTextBoxColumn();
                }

                gridCol.Name = col.ColumnName;
                gridCol.HeaderText = col.ColumnName;
                gridCol.DataPropertyName = col.ColumnName;

                dgvDettagli.Columns.Add(gridCol);
            }

            dgvTesta.DataSource = dtTesta;

            // Clears and rebuilds this same column set with automatic sorting added, so the grid
            // ends up with the columns CreaColonneDettagli creates.
            CreaColonneDettagli();
            dgvDettagli.DataSource = dtDettagli;

            ImpostaColonne();

            this.Text = "Modifica fattura - ID " + _idFattura + " - Dettagli: " + dtDettagli.Rows.Count;
        }


        /// <summary>
        /// Detaches the data source before clearing the columns. DataI is left out, so it is
        /// neither shown nor bound.
        /// </summary>
        private void CreaColonneDettagli()
        {
            dgvDettagli.DataSource = null;
            dgvDettagli.AutoGenerateColumns = false;
            dgvDettagli.Columns.Clear();

            foreach (DataColumn col in dtDettagli.Columns)
            {
                // Esempio: se c'è una colonna di controllo
                if (col.ColumnName.Equals("DataI", StringComparison.OrdinalIgnoreCase))
                    continue;

                DataGridViewColumn gridCol;

                if (col.DataType == typeof(bool))
                {
                    gridCol = new DataGridViewCheckBoxColumn();
                }
                else
                {
                    gridCol = new DataGridViewTextBoxColumn();
                }

                gridCol.Name = col.ColumnName;
                gridCol.HeaderText = col.ColumnName;
                gridCol.DataPropertyName = col.ColumnName;
                gridCol.SortMode = DataGridViewColumnSortMode.Automatic;

                dgvDettagli.Columns.Add(gridCol);
            }
        }

        /// <summary>
        /// Locks the key columns and shades them grey, then sets display formats on the detail
        /// columns. Every step checks Contains first, so a column absent from the SELECT is skipped
        /// without error.
        /// </summary>
        private void ImpostaColonne()
        {
            if (dgvTesta.Columns.Contains("IdFattura"))
            {
                dgvTesta.Columns["IdFattura"].ReadOnly = true;
                dgvTesta.Columns["IdFattura"].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            }

            if (dgvDettagli.Columns.Contains("IdDettaglioFattura"))
            {
                dgvDettagli.Columns["IdDettaglioFattura"].ReadOnly = true;
                dgvDettagli.Columns["IdDettaglioFattura"].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            }

            if (dgvDettagli.Columns.Contains("IdTab_Fattura"))
            {
                dgvDettagli.Columns["IdTab_Fattura"].ReadOnly = true;
                dgvDettagli.Columns["IdTab_Fattura"].DefaultCellStyle.BackColor = System.Drawing.Color.LightGray;
            }

            if (dgvDettagli.Columns.Contains("DataI"))
            {
                dgvDettagli.Columns["DataI"].ReadOnly = true;
                dgvDettagli.Columns["DataI"].Visible = false;
            }

            // Formats change the display only, not the stored values. Under "N2", 1234.567 shows
            // with two decimals and grouping, for example 1.234,57 under an Italian culture.
            ImpostaFormatoValuta("Unitario");
            ImpostaFormatoValuta("Acquisto");
            ImpostaFormatoValuta("Importo");
            ImpostaFormatoValuta("ListinoA");
            ImpostaFormatoValuta("ListinoB");
            ImpostaFormatoValuta("ListinoC");
            ImpostaFormatoValuta("Spese");
            ImpostaFormatoValuta("Parcheggio");
            ImpostaFormatoValuta("UnitarioIva");
            ImpostaFormatoValuta("ImportoIva");
            ImpostaFormatoValuta("UnitarioIvato");
            ImpostaFormatoValuta("ImportoAgente");
            ImpostaFormatoValuta("ImportoStatistico");

            ImpostaFormatoNumero("Quantita");
            ImpostaFormatoNumero("Sconto");
            ImpostaFormatoNumero("Sconto1");
            ImpostaFormatoNumero("Sconto2");
            ImpostaFormatoNumero("Unita");
            ImpostaFormatoNumero("Larghezza");
            ImpostaFormatoNumero("Altezza");
            ImpostaFormatoNumero("RicaricoA");
            ImpostaFormatoNumero("RicaricoB");
            ImpostaFormatoNumero("RicaricoC");
            ImpostaFormatoNumero("PesoArt");
            ImpostaFormatoNumero("QuantitaRientro");
            ImpostaFormatoNumero("PercAgente");

            // Shows the day and month as two digits and the year as four digits, with any time
            // part hidden.
            ImpostaFormatoData("ScadeLotto");
            ImpostaFormatoData("DataDDT");
        }

        private void ImpostaFormatoValuta(string nomeColonna)
        {
            if (dgvDettagli.Columns.Contains(nomeColonna))
            {
                dgvDettagli.Columns[nomeColonna].DefaultCellStyle.Format = "N2";
            }
        }

        private void ImpostaFormatoNumero(string nomeColonna)
        {
            if (dgvDettagli.Columns.Contains(nomeColonna))
            {
                dgvDettagli.Columns[nomeColonna].DefaultCellStyle.Format = "N2";
            }
        }

        private void ImpostaFormatoData(string nomeColonna)
        {
            if (dgvDettagli.Columns.Contains(nomeColonna))
            {
                dgvDettagli.Columns[nomeColonna].DefaultCellStyle.Format = "dd/MM/yyyy";
            }
        }

        /// <summary>
        /// Runs when the user enters the new-row placeholder, so a new detail row starts with these
        /// values. IdTab_Fattura gets this invoice's id, and since that column is read-only this is
        /// how a row added in the grid is linked to the invoice. The literal types (float, decimal,
        /// int, bool, string) are what the cells hold until the row is committed to the DataTable.
        /// </summary>
        private void DgvDettagli_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            ImpostaValore(e, "IdTab_Fattura", _idFattura);
            ImpostaValore(e, "Descrizione", "");
            ImpostaValore(e, "Quantita", 0f);
            ImpostaValore(e, "Unitario", 0m);
            ImpostaValore(e, "Acquisto", 0m);
            ImpostaValore(e, "SoggettoRitAcc", false);
            ImpostaValore(e, "Iva", "0");
            ImpostaValore(e, "Importo", 0m);
            ImpostaValore(e, "Mag", true);
            ImpostaValore(e, "Caricato", false);
            ImpostaValore(e, "Sconto", 0f);
            ImpostaValore(e, "Sconto1", 0f);
            ImpostaValore(e, "Sconto2", 0f);
            ImpostaValore(e, "Unita", 1f);
            ImpostaValore(e, "Larghezza", 0f);
            ImpostaValore(e, "Altezza", 0f);
            ImpostaValore(e, "idMag", 0);
            ImpostaValore(e, "UnitarioIva", 0m);
            ImpostaValore(e, "ImportoIva", 0m);
            ImpostaValore(e, "UnitarioIvato", 0m);
            ImpostaValore(e, "PesoArt", 0f);
            ImpostaValore(e, "UpdateListini", false);
            ImpostaValore(e, "PercAgente", 0f);
            ImpostaValore(e, "ImportoAgente", 0m);
            ImpostaValore(e, "ComponenteCombo", false);
            ImpostaValore(e, "ImportoStatistico", 0m);
        }

        /// <summary>
        /// Skips any name without a grid column, so DataI and columns missing from the SELECT are
        /// never set.
        /// </summary>
        private void ImpostaValore(DataGridViewRowEventArgs e, string nomeColonna, object valore)
        {
            if (dgvDettagli.Columns.Contains(nomeColonna))
            {
                e.Row.Cells[nomeColonna].Value = valore;
            }
        }

        private void BtnSalva_Click(object sender, EventArgs e)
        {
            Salva();
        }

        private void Salva()
        {
            try
            {
                // The grid's EndEdit moves the cell being edited into its row, and EndCurrentEdit
                // ends the row edit on the table's binding manager. Without both, GetChanges would
                // miss the last change.
                dgvTesta.EndEdit();
                dgvDettagli.EndEdit();

                if (dtTesta != null)
                    BindingContext[dtTesta].EndCurrentEdit();

                if (dtDettagli != null)
                    BindingContext[dtDettagli].EndCurrentEdit();

                // Both tables are written on one connection in one transaction, head first, so
                // either both are stored or neither is.
                using (SqlConnection cn = new SqlConnection(_connectionString))
                {
                    cn.Open();

                    using (SqlTransaction transaction = cn.BeginTransaction())
                    {
                        try
                        {
                            SalvaTesta(cn, transaction);
                            SalvaDettagli(cn, transaction);

                            // AcceptChanges runs only after the commit. On failure, the rows keep
                            // their Added, Modified or Deleted state and the user can save again.
                            transaction.Commit();

                            if (dtTesta != null)
                                dtTesta.AcceptChanges();

                            if (dtDettagli != null)
                                dtDettagli.AcceptChanges();
                        }
                        catch
                        {
                            // Rolls back the head changes too when the details fail. Rethrowing
                            // passes the error to the outer catches, which show the message.
                            transaction.Rollback();
                            throw;
                        }
                    }
                }

                MessageBox.Show(
                    "Modifiche salvate correttamente.",
                    "Salvataggio",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Information
                );

                // Reloads so the tables hold the new identity values and the original values the
                // next save compares against.
                CaricaDati();
            }
            catch (DBConcurrencyException dbEx)
            {
                MessageBox.Show(
                    "Il record è stato modificato o eliminato da un altro utente." + Environment.NewLine + Environment.NewLine +
                    dbEx.Message,
                    "Conflitto dati",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Warning
                );
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Errore durante il salvataggio." + Environment.NewLine + Environment.NewLine + ex.Message,
                    "Errore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        /// <summary>
        /// Returns early when nothing changed, so no commands are built or run.
        /// </summary>
        private void SalvaTesta(SqlConnection cn, SqlTransaction transaction)
        {
            if (dtTesta == null)
                return;

            if (dtTesta.GetChanges() == null)
                return;

            using (SqlCommandBuilder builder = new SqlCommandBuilder(daTesta))
            {
                // UPDATE and DELETE get a WHERE clause that compares the original value of every
                // searchable column, which is what can raise DBConcurrencyException in Salva.
                builder.ConflictOption = ConflictOption.CompareAllSearchableValues;

                daTesta.UpdateCommand = builder.GetUpdateCommand();
                daTesta.InsertCommand = builder.GetInsertCommand();
                daTesta.DeleteCommand = builder.GetDeleteCommand();

                ImpostaConnessioneETransazione(daTesta, cn, transaction);

                // Rows stay changed until the transaction commits, so a rollback keeps them in GetChanges.
                daTesta.AcceptChangesDuringUpdate = false;

                daTesta.Update(dtTesta);
            }
        }

        private void SalvaDettagli(SqlConnection cn, SqlTransaction transaction)
        {
            if (dtDettagli == null)
                return;

            if (dtDettagli.GetChanges() == null)
                return;

            using (SqlCommandBuilder builder = new SqlCommandBuilder(daDettagli))
            {
                // Detail rows are matched by key and row version rather than by every column, so
                // the conflict check differs from the one on the head table.
                builder.ConflictOption = ConflictOption.CompareRowVersion;

                daDettagli.UpdateCommand = builder.GetUpdateCommand();
                daDettagli.InsertCommand = builder.GetInsertCommand();
                daDettagli.DeleteCommand = builder.GetDeleteCommand();

                ImpostaConnessioneETransazione(daDettagli, cn, transaction);

                daDettagli.AcceptChangesDuringUpdate = false;

                daDettagli.Update(dtDettagli);
            }
        }

        /// <summary>
        /// The generated commands start on the adapter's own connection, outside the transaction.
        /// Each non-null command is moved to the open connection and given the transaction, because
        /// SqlClient rejects a command on a connection with a pending transaction unless its
        /// Transaction is set.
        /// </summary>
        private void ImpostaConnessioneETransazione(
            SqlDataAdapter adapter,
            SqlConnection connection,
            SqlTransaction transaction)
        {
            if (adapter.InsertCommand != null)
            {
                adapter.InsertCommand.Connection = connection;
                adapter.InsertCommand.Transaction = transaction;
            }

            if (adapter.UpdateCommand != null)
            {
                adapter.UpdateCommand.Connection = connection;
                adapter.UpdateCommand.Transaction = transaction;
            }

            if (adapter.DeleteCommand != null)
            {
                adapter.DeleteCommand.Connection = connection;
                adapter.DeleteCommand.Transaction = transaction;
            }
        }

        /// <summary>
        /// Confirmation is asked only when there are pending changes. Answering No keeps them,
        /// while reloading discards them.
        /// </summary>
        private void BtnRicarica_Click(object sender, EventArgs e)
        {
            if (CiSonoModifiche())
            {
                DialogResult result = MessageBox.Show(
                    "Ci sono modifiche non salvate." + Environment.NewLine + Environment.NewLine +
                    "Vuoi ricaricare comunque i dati?",
                    "Ricarica",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question
                );

                if (result != DialogResult.Yes)
                    return;
            }

            try
            {
                CaricaDati();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Errore durante il caricamento." + Environment.NewLine + Environment.NewLine + ex.Message,
                    "Errore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
            }
        }

        private void BtnChiudi_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// GetChanges returns null when no row is added, modified or deleted. A table that is still
        /// null, before the first load, counts as unchanged.
        /// </summary>
        private bool CiSonoModifiche()
        {
            if (dtTesta != null && dtTesta.GetChanges() != null)
                return true;

            if (dtDettagli != null && dtDettagli.GetChanges() != null)
                return true;

            return false;
        }

        /// <summary>
        /// Also runs when the Close button calls Close. A cancelled close returns before the base
        /// call, so FormClosing subscribers are not notified.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (CiSonoModifiche())
            {
                DialogResult result = MessageBox.Show(
                    "Ci sono modifiche non salvate." + Environment.NewLine + Environment.NewLine +
                    "Vuoi chiudere senza salvarle?",
                    "Modifiche non salvate",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning
                );

                if (result != DialogResult.Yes)
                {
                    e.Cancel = true;
                    return;
                }
            }

            base.OnFormClosing(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;
    }
}
