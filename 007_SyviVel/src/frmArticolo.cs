/*
 * Edits one row of Tab_Articoli through a one-row DataTable bound to the form's fields, and shows
 * the article's purchases, sales and bill of materials on other tabs. ConnessioneArticolo loads
 * the row by idArticolo or by code, reloads the lookup combos and rebinds every field; save and
 * delete go through the same adapter, and save then reloads. idArticolo is the shared state:
 * LoadArt, search selection, save and "Nuovo" set it, while the tab loaders, printing, serial
 * numbers and the bill of materials read it. Price fields are linked: leaving a markup sets list
 * and VAT-inclusive prices from the supplier price, and leaving a list price sets the markup back.
 * The bill-of-materials tab is built in code and loaded each time it is selected; saving it
 * replaces every stored component row inside one transaction.
 */
using System;
using System.IO;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using SyviVel.Report;
using SyviVel.Classi;
using SyviVel.Utili;
using Image = System.Drawing.Image;
using SyviVel.Tabelle;

namespace SyviVel
{
    public partial class frmArticolo : Form
    {
        /// <summary>
        /// Rebuilt on every ConnessioneArticolo call; its select command decides which row dt
        /// holds, and da1.Update writes that row back.
        /// </summary>
        SqlDataAdapter da1 = null;
        /// <summary>
        /// Derives the insert, update and delete commands from da1's select, so da1.Update in the
        /// save and delete handlers can write dt without hand-written SQL.
        /// </summary>
        SqlCommandBuilder cmdBuilder = null;
        /// <summary>
        /// Every field control binds through this source to the single row of dt; AddNew and
        /// RemoveCurrent act on it.
        /// </summary>
        BindingSource bindingSource = null;
        DataTable dt = null;
        /// <summary>
        /// Zero means no stored article (new or not found). It is set by LoadArt before Load, by
        /// combo selection, by ConnessioneArticolo from the loaded row, and by save after an
        /// insert.
        /// </summary>
        int idArticolo = 0;
        /// <summary>
        /// Bill-of-materials controls are created in code by InizializzaDistintaBase, not by the
        /// designer.
        /// </summary>
        private DataGridView dtgDistinta;
        private Button btnAggiungiDistinta;
        private Button btnRimuoviDistinta;
        private Button btnSalvaDistinta;
        /// <summary>
        /// Rows shown in the grid: component id, quantity and description, as stored in
        /// Tab_Distinte.
        /// </summary>
        private DataTable righeDistinta;
        /// <summary>
        /// Every article except the current one, used as the choice list of the component combo
        /// column.
        /// </summary>
        private DataTable articoliDistinta;
        public frmArticolo()
        {
            // InitializeComponent must run first because InizializzaDistintaBase adds its controls
            // to tabPage4, which exists only afterwards.
            InitializeComponent();
            InizializzaDistintaBase();
        }

        /// <summary>
        /// Builds the grid and its three buttons once. No data is attached here; CaricaDistintaBase
        /// supplies it when tab 3 is opened.
        /// </summary>
        private void InizializzaDistintaBase()
        {
            dtgDistinta = new DataGridView
            {
                Name = "dtgDistinta",
                Location = new System.Drawing.Point(12, 12),
                Size = new System.Drawing.Size(610, 350),
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                MultiSelect = false
            };

            // The combo stores IdArticolo into the row's IdArticoloDistinta and shows DescrArt.
            // Its DataSource is set on each load in CaricaDistintaBase.
            DataGridViewComboBoxColumn colArticolo = new DataGridViewComboBoxColumn
            {
                Name = "IdArticoloDistinta",
                HeaderText = "Articolo componente",
                DataPropertyName = "IdArticoloDistinta",
                DisplayStyle = DataGridViewComboBoxDisplayStyle.ComboBox,
                Width = 360,
                ValueMember = "IdArticolo",
                DisplayMember = "DescrArt"
            };
            dtgDistinta.AdattaGriglia();
            dtgDistinta.Columns.Add(colArticolo);
            dtgDistinta.Columns.Add(new DataGridViewTextBoxColumn { Name = "QuantitaDistinta", HeaderText = "Quantità", DataPropertyName = "Quantita", Width = 100 });
            // Hidden column filled by dtgDistinta_CellValueChanged with the component's DescrArt,
            // and written to Tab_Distinte on save.
            dtgDistinta.Columns.Add(new DataGridViewTextBoxColumn { Name = "DescrizioneDistinta", HeaderText = "Descrizione", DataPropertyName = "Descrizione", Visible = false });
            dtgDistinta.CellValueChanged += dtgDistinta_CellValueChanged;
            // Stops the grid from throwing on data errors, such as a stored component id that is
            // absent from articoliDistinta.
            dtgDistinta.DataError += (s, e) => { e.ThrowException = false; };

            btnAggiungiDistinta = new Button { Text = "Aggiungi", Location = new System.Drawing.Point(12, 375), Size = new System.Drawing.Size(90, 28) };
            btnRimuoviDistinta = new Button { Text = "Rimuovi", Location = new System.Drawing.Point(108, 375), Size = new System.Drawing.Size(90, 28) };
            btnSalvaDistinta = new Button { Text = "Salva distinta", Location = new System.Drawing.Point(500, 375), Size = new System.Drawing.Size(122, 28), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };

            btnAggiungiDistinta.Click += btnAggiungiDistinta_Click;
            btnRimuoviDistinta.Click += btnRimuoviDistinta_Click;
            btnSalvaDistinta.Click += btnSalvaDistinta_Click;

            tabPage4.Controls.Add(dtgDistinta);
            tabPage4.Controls.Add(btnAggiungiDistinta);
            tabPage4.Controls.Add(btnRimuoviDistinta);
            tabPage4.Controls.Add(btnSalvaDistinta);
        }

        /// <summary>
        /// Runs each time tab 3 is selected. Both tables are created anew, so unsaved grid edits
        /// are lost when the user leaves the tab and comes back.
        /// </summary>
        private void CaricaDistintaBase()
        {
            // With no saved article, binds an empty table with the same three columns and disables
            // grid and buttons, so no components can be entered for a row that has no id yet.
            if (idArticolo <= 0)
            {
                righeDistinta = new DataTable();
                righeDistinta.Columns.Add("IdArticoloDistinta", typeof(int));
                righeDistinta.Columns.Add("Quantita", typeof(decimal));
                righeDistinta.Columns.Add("Descrizione", typeof(string));
                dtgDistinta.DataSource = righeDistinta;
                dtgDistinta.Enabled = false;
                btnAggiungiDistinta.Enabled = false;
                btnRimuoviDistinta.Enabled = false;
                btnSalvaDistinta.Enabled = false;
                return;
            }

            articoliDistinta = new DataTable();
            // The current article is left out of the candidates, so it cannot be picked as its own
            // component.
            SqlDataAdapter daArt = new SqlDataAdapter("SELECT IdArticolo, DescrArt FROM dbo.Tab_Articoli WHERE IdArticolo<>" + idArticolo + " ORDER BY DescrArt", Utility.ConnSQL);
            daArt.Fill(articoliDistinta);
            ((DataGridViewComboBoxColumn)dtgDistinta.Columns["IdArticoloDistinta"]).DataSource = articoliDistinta;

            righeDistinta = new DataTable();
            // Stored components for this article, in the order of the table's IdArticoliDistinta
            // column.
            using (SqlDataAdapter daRig = new SqlDataAdapter("SELECT IdArticoloDistinta, Quantita, Descrizione FROM dbo.Tab_Distinte WHERE IdArticolo=" + idArticolo + " ORDER BY IdArticoliDistinta", Utility.ConnSQL))
            {
                daRig.Fill(righeDistinta);
            }
            dtgDistinta.DataSource = righeDistinta;
            dtgDistinta.Enabled = true;
            btnAggiungiDistinta.Enabled = true;
            btnRimuoviDistinta.Enabled = true;
            btnSalvaDistinta.Enabled = true;
        }

        /// <summary>
        /// A new line has no component and quantity 1; the save check rejects it until a component
        /// is chosen. righeDistinta is null until the tab has been loaded once.
        /// </summary>
        private void btnAggiungiDistinta_Click(object sender, EventArgs e)
        {
            if (righeDistinta != null)
                righeDistinta.Rows.Add(DBNull.Value, 1m, string.Empty);
        }

        /// <summary>
        /// Removes the row selected in the grid from righeDistinta.
        /// </summary>
        private void btnRimuoviDistinta_Click(object sender, EventArgs e)
        {
            if (dtgDistinta.CurrentRow == null || dtgDistinta.CurrentRow.DataBoundItem == null) return;
            DataRowView drv = (DataRowView)dtgDistinta.CurrentRow.DataBoundItem;
            // DataRow.Delete removes a row added since loading at once, but only marks a loaded
            // row as Deleted; both save loops skip Deleted rows.
            drv.Row.Delete();
        }

        /// <summary>
        /// Keeps the hidden description in step with the chosen component. For example, choosing
        /// the article with id 12 runs Select("IdArticolo=12") on articoliDistinta and copies its
        /// DescrArt into DescrizioneDistinta.
        /// </summary>
        private void dtgDistinta_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0 || e.ColumnIndex != dtgDistinta.Columns["IdArticoloDistinta"].Index || righeDistinta == null) return;
            object value = dtgDistinta.Rows[e.RowIndex].Cells["IdArticoloDistinta"].Value;
            int id;
            // An empty cell holds DBNull, whose text "" fails TryParse, so nothing is looked up.
            if (value == null || !int.TryParse(value.ToString(), out id) || articoliDistinta == null) return;
            DataRow[] rows = articoliDistinta.Select("IdArticolo=" + id);
            if (rows.Length > 0)
                dtgDistinta.Rows[e.RowIndex].Cells["DescrizioneDistinta"].Value = rows[0]["DescrArt"].ToString();
        }

        /// <summary>
        /// Checks every live row first and writes only if all pass, so one bad row stops the save
        /// before the database is touched.
        /// </summary>
        private void btnSalvaDistinta_Click(object sender, EventArgs e)
        {
            if (idArticolo <= 0)
            {
                MessageBox.Show("Salva prima l'articolo, poi inserisci la distinta base.");
                return;
            }

            // Commits the cell still being edited, so its value is in righeDistinta before the
            // checks read it.
            dtgDistinta.EndEdit();
            foreach (DataRow row in righeDistinta.Rows)
            {
                // A stored row removed in the grid stays in the table as deleted; it is not saved again.
                if (row.RowState == DataRowState.Deleted) continue;
                int componente;
                decimal quantita;
                // A row whose component was never chosen (DBNull gives "") or whose quantity is 0,
                // negative or not a number stops the save; e.g. quantity 0 shows the message.
                if (!int.TryParse(row["IdArticoloDistinta"].ToString(), out componente) || componente <= 0 || !decimal.TryParse(row["Quantita"].ToString(), out quantita) || quantita <= 0)
                {
                    MessageBox.Show("Seleziona un articolo componente e inserisci una quantità maggiore di zero.");
                    return;
                }
                // Rejects a component equal to the article itself.
                if (componente == idArticolo)
                {
                    MessageBox.Show("Un articolo non può essere componente di sé stesso.");
                    return;
                }
            }

            // Opens a separate connection from the shared connection string with Enlist set to
            // false, so it does not join an ambient transaction and only the explicit
            // SqlTransaction below governs the writes.
            SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder(Utility.ConnSQL.ConnectionString);
            builder.Enlist = false;
            using (SqlConnection _conn = new SqlConnection(builder.ConnectionString))
            {
                _conn.Open();
                SqlTransaction transazione = _conn.BeginTransaction();
                try
                {
                    // The save replaces rather than merges. Every stored row for this article is
                    // deleted, then each row now in the grid is inserted. Rows removed in the grid
                    // therefore disappear simply by not being inserted again. Delete and inserts
                    // share one transaction, so a failure leaves the stored rows in place.
                    using (SqlCommand cmd = new SqlCommand("DELETE FROM dbo.Tab_Distinte WHERE IdArticolo=@IdArticolo", _conn, transazione))
                    {
                        cmd.Parameters.AddWithValue("@IdArticolo", idArticolo);
                        cmd.ExecuteNonQuery();
                    }
                    foreach (DataRow row in righeDistinta.Rows)
                    {
                        // Rows marked Deleted are not written, which is how removals reach the
                        // database.
                        if (row.RowState == DataRowState.Deleted) continue;
                        using (SqlCommand cmd = new SqlCommand("INSERT INTO dbo.Tab_Distinte (IdArticolo,IdArticoloDistinta,Quantita,Descrizione) VALUES (@Padre,@Componente,@Quantita,@Descrizione)", _conn, transazione))
                        {
                            cmd.Parameters.AddWithValue("@Padre", idArticolo);
                            cmd.Parameters.AddWithValue("@Componente", Convert.ToInt32(row["IdArticoloDistinta"]));
                            cmd.Parameters.AddWithValue("@Quantita", Convert.ToDecimal(row["Quantita"]));
                            // A missing description is stored as an empty string.
                            cmd.Parameters.AddWithValue("@Descrizione", row["Descrizione"] == DBNull.Value ? string.Empty : row["Descrizione"].ToString());
                            cmd.ExecuteNonQuery();
                        }
                    }
                    transazione.Commit();
                    MessageBox.Show("Distinta base salvata.", "Articolo", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception ex)
                {
                    // The rollback restores the stored rows; the grid keeps the user's edits, so
                    // the save can be tried again.
                    transazione.Rollback();
                    MessageBox.Show(ex.Message, "Distinta base", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Loads the article given to LoadArt, or starts a blank one when idArticolo is 0.
        /// </summary>
        private void frmArticolo_Load(object sender, EventArgs e)
        {
            ConnessioneArticolo();
        }

        /// <summary>
        /// Only records the id; the row is read in frmArticolo_Load, so this must be called before
        /// the form is shown.
        /// </summary>
        internal void LoadArt(int ArticoloID)
        {
            idArticolo = ArticoloID;
        }

        /// <summary>
        /// Reloads the whole form state. With CodArt empty it selects by idArticolo, otherwise by
        /// code; if no row matches, it adds a blank row carrying CodArt and the current time. If a
        /// row is found, it takes idArticolo from that row and fills the VAT-inclusive prices.
        /// </summary>
        private void ConnessioneArticolo(string CodArt="")
        {
            String Query;
            if (CodArt=="")
                Query= @"SELECT IdArticolo, DescrArt, Cod, ArtIva, ListA, ListB, ListC, IdCategoria, IdSotto, IdTabMarca, Note, CodBarre, Imballo, AltroImballo, Fornitore, CodFornitore, PrezzoForn, QRiordino, IdUnita, RicA, RicB, RicC, ConRitAcc, Sostituto, Immagine, CodBarre2, CodBarre3, Durata,DataModifiche FROM Tab_Articoli where IdArticolo=" + idArticolo;
            else          
                Query = "SELECT IdArticolo, DescrArt, Cod, ArtIva, ListA, ListB, ListC, IdCategoria, IdSotto, IdTabMarca, Note, CodBarre, Imballo, AltroImballo, Fornitore, CodFornitore, PrezzoForn, QRiordino, IdUnita, RicA, RicB, RicC, ConRitAcc, Sostituto, Immagine, CodBarre2, CodBarre3, Durata,DataModifiche FROM Tab_Articoli where Cod=@Cod";

            da1 = new SqlDataAdapter(Query, Utility.ConnSQL);
            if (CodArt != "")
                da1.SelectCommand.Parameters.AddWithValue("@Cod", CodArt);
            cmdBuilder = new SqlCommandBuilder(da1);
            dt = new DataTable("Tab_Articoli");
            da1.TableMappings.Add("Table", "Tab_Articoli");;
            da1.Fill(dt);            

            bindingSource = new BindingSource();
            bindingSource.DataSource = dt;
            // Each combo is refilled from its lookup table and reassigned from the returned value;
            // ValueMember and DisplayMember then choose the key and text columns.
            cmbCategorie = Extension.CaricaComboBox(cmbCategorie, TabellePerCombo.Tab_CategoriaArt, true, "*", "", "");
            cmbCategorie.ValueMember = "IdCategoriaArt";
            cmbCategorie.DisplayMember = "NomeCatArt";
            cmbSottoCat = Extension.CaricaComboBox(cmbSottoCat, TabellePerCombo.Tab_Sotto, true, "*", "", "");
            cmbSottoCat.ValueMember = "IdSottoCat";
            cmbSottoCat.DisplayMember = "NomeSotto";
            cboMarca = Extension.CaricaComboBox(cboMarca, TabellePerCombo.Tab_Marche, true, "*", "", "");
            cboMarca.ValueMember = "IdMarca";
            cboMarca.DisplayMember = "NomeMarca";
            cboUnita = Extension.CaricaComboBox(cboUnita, TabellePerCombo.Tab_Unita, true, "*", "", "");
            cboUnita.ValueMember = "Unita";
            cboUnita.DisplayMember = "Unita";
            cboIVA = Extension.CaricaComboBox(cboIVA, TabellePerCombo.Tab_Iva, true, "*", "", "");
            cboIVA.ValueMember = "CodiceIva";
            cboIVA.DisplayMember = "CodiceIva";
            cboAspetto = Extension.CaricaComboBox(cboAspetto, TabellePerCombo.Tab_Aspetti, true, "*", "", "");
            cboAspetto.ValueMember = "IdAspetto";
            cboAspetto.DisplayMember = "NomeAspetto";

            cboFornitore= Extension.CaricaComboBox(cboFornitore, TabellePerCombo.Tab_Clienti, true,"*","","");
            cboFornitore.ValueMember = "IdCliente";
            cboFornitore.DisplayMember = "Ragione";

            // Every call adds bindings again. Binding a property that is already bound throws, so
            // the old bindings are cleared first.
            cmbCategorie.DataBindings.Clear();      
            cmbSottoCat.DataBindings.Clear();
            cboMarca.DataBindings.Clear();
            cboUnita.DataBindings.Clear();
            cboIVA.DataBindings.Clear();
            cboAspetto.DataBindings.Clear();
            cboFornitore.DataBindings.Clear();

            txtId.DataBindings.Clear();
            txtCod.DataBindings.Clear();
            txtNome.DataBindings.Clear();          
            txtBarcode1.DataBindings.Clear();
            txtBarcode2.DataBindings.Clear();
            txtBarcode3.DataBindings.Clear();
            txtAggiuntiva.DataBindings.Clear();
            txtSostitutivo.DataBindings.Clear();
            txtData.DataBindings.Clear();
            txtPrezzoForn.DataBindings.Clear();
            txtCodForn.DataBindings.Clear();
            txtListinoA.DataBindings.Clear();
            txtListinoB.DataBindings.Clear();
            txtListinoC.DataBindings.Clear();
            txtRicaA.DataBindings.Clear();
            txtRicaB.DataBindings.Clear();
            txtRicaC.DataBindings.Clear();
            ckeRitenuta.DataBindings.Clear();
            txtDurata.DataBindings.Clear();
            txtImmagine.DataBindings.Clear();
            txtRiordino.DataBindings.Clear();

            // Combos bind SelectedValue, so the stored key selects the matching lookup entry, and
            // a new choice is written to the row as soon as it changes.
            cmbCategorie.DataBindings.Add("SelectedValue", bindingSource, "IdCategoria", false, DataSourceUpdateMode.OnPropertyChanged);
            cmbSottoCat.DataBindings.Add("SelectedValue", bindingSource, "IdSotto", false, DataSourceUpdateMode.OnPropertyChanged);
            cboMarca.DataBindings.Add("SelectedValue", bindingSource, "IdTabMarca", false, DataSourceUpdateMode.OnPropertyChanged);
            cboUnita.DataBindings.Add("SelectedValue", bindingSource, "IdUnita", false, DataSourceUpdateMode.OnPropertyChanged);
            cboIVA.DataBindings.Add("SelectedValue", bindingSource, "ArtIva", false, DataSourceUpdateMode.OnPropertyChanged);
            cboAspetto.DataBindings.Add("SelectedValue", bindingSource, "Imballo", false, DataSourceUpdateMode.OnPropertyChanged);
            cboFornitore.DataBindings.Add("SelectedValue", bindingSource, "Fornitore", false, DataSourceUpdateMode.OnPropertyChanged);
            // The id is never written back; the database assigns it.
            txtId.DataBindings.Add("text", bindingSource, "IdArticolo", false, DataSourceUpdateMode.Never);
            txtCod.DataBindings.Add("text", bindingSource, "Cod", false, DataSourceUpdateMode.OnPropertyChanged);
            txtNome.DataBindings.Add("text", bindingSource, "DescrArt", false, DataSourceUpdateMode.OnPropertyChanged);
            txtBarcode1.DataBindings.Add("text", bindingSource, "CodBarre", false, DataSourceUpdateMode.OnPropertyChanged);
            txtBarcode2.DataBindings.Add("text", bindingSource, "CodBarre2", false, DataSourceUpdateMode.OnPropertyChanged);
            txtBarcode3.DataBindings.Add("text", bindingSource, "CodBarre3", false, DataSourceUpdateMode.OnPropertyChanged);
            txtAggiuntiva.DataBindings.Add("text", bindingSource, "Note", false, DataSourceUpdateMode.OnPropertyChanged);
            txtSostitutivo.DataBindings.Add("text", bindingSource, "Sostituto", false, DataSourceUpdateMode.OnPropertyChanged);
            txtPrezzoForn.DataBindings.Add("text", bindingSource, "PrezzoForn", false, DataSourceUpdateMode.OnPropertyChanged);
            txtCodForn.DataBindings.Add("text", bindingSource, "CodFornitore", false, DataSourceUpdateMode.OnPropertyChanged);
            txtListinoA.DataBindings.Add("text", bindingSource, "ListA", false, DataSourceUpdateMode.OnPropertyChanged);
            txtListinoB.DataBindings.Add("text", bindingSource, "ListB", false, DataSourceUpdateMode.OnPropertyChanged);
            txtListinoC.DataBindings.Add("text", bindingSource, "ListC", false, DataSourceUpdateMode.OnPropertyChanged);
            txtRicaA.DataBindings.Add("text", bindingSource, "RicA", false, DataSourceUpdateMode.OnPropertyChanged);
            txtRicaB.DataBindings.Add("text", bindingSource, "RicB", false, DataSourceUpdateMode.OnPropertyChanged);
            txtRicaC.DataBindings.Add("text", bindingSource, "RicC", false, DataSourceUpdateMode.OnPropertyChanged);
            ckeRitenuta.DataBindings.Add("CheckState", bindingSource, "ConRitAcc", true, DataSourceUpdateMode.OnPropertyChanged).SiNo();
            txtDurata.DataBindings.Add("text", bindingSource, "Durata", false, DataSourceUpdateMode.OnPropertyChanged);
            txtRiordino.DataBindings.Add("text", bindingSource, "QRiordino", false, DataSourceUpdateMode.OnPropertyChanged);
            txtData.DataBindings.Add("text", bindingSource, "DataModifiche", false, DataSourceUpdateMode.OnPropertyChanged);
            txtImmagine.DataBindings.Add("text", bindingSource, "Immagine", false, DataSourceUpdateMode.OnPropertyChanged);
            bindingSource.ScriviDigitando();
            // Marks the freshly loaded row as unchanged, so only later user edits count as changes
            // for da1.Update.
            dt.AcceptChanges();
            // An empty id means the query found no row, for example an unknown code or idArticolo
            // 0.
            if (txtId.Text == "")
            {
                // Appends a blank row and makes it current, so the bound fields clear and the
                // following assignments go into the new row.
                bindingSource.AddNew();
                txtCod.Text = CodArt;
                txtData.Text = System.DateTime.Now.ToString();
            }
            else
            {                
                // The loaded row's id becomes the current article, so the tabs and buttons that
                // read idArticolo act on it.
                idArticolo =int.Parse(txtId.Text);
                CalcoloIvati();
            }
        }

        /// <summary>
        /// Sets each VAT-inclusive price as list + list × rate / 100, rounded to 4 places, with the
        /// rate AliquotaIva returns for the selected code. For example, list 10 at rate 22 gives 10
        /// + 2.2 = 12.2. An empty or non-numeric list field throws at that tier: tiers already done
        /// keep their new value, later tiers keep their old text, and the error only reaches the
        /// console.
        /// </summary>
        private void CalcoloIvati()
        {
            try
            {
                txtIvatoA.Text =Math.Round(decimal.Parse(txtListinoA.Text) + (decimal.Parse(txtListinoA.Text) * Extension.AliquotaIva(cboIVA.Text)) / 100, 4).ToString();
                txtIvatoB.Text = Math.Round(decimal.Parse(txtListinoB.Text) + (decimal.Parse(txtListinoB.Text) * Extension.AliquotaIva(cboIVA.Text)) / 100, 4).ToString();
                txtIvatoC.Text = Math.Round(decimal.Parse(txtListinoC.Text) + (decimal.Parse(txtListinoC.Text) * Extension.AliquotaIva(cboIVA.Text)) / 100, 4).ToString();
            }
            catch (Exception ex)            
            {System.Console.WriteLine(ex.Message);}
        }

        /// <summary>
        /// "Chiudi" closes the form without saving.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        //Se il CodArt è vuoto lo genera dal NOME, se il BarCode è vuoto lo genera dall'ultimo IdArticolo
        private void CodANDBarcode() 
        {
            // Builds the code from the description with all spaces removed, cut to 25 characters;
            // "Vite M6 zincata" gives "ViteM6zincata".
            if(txtCod.Text =="")
                txtCod.Text = txtNome.Text.Replace(" ", "").Trim().Substring(0, Math.Min(25, txtNome.Text.Replace(" ", "").Trim().Length));
            if(txtBarcode1.Text =="")
                txtBarcode1.Text = 1+Utility.RicavaValoreIntero("Select Max(IdArticolo) From Tab_Articoli").ToString();
         
        }
        /// <summary>
        /// "Registra": checks description and VAT code, may set a code, applies the Piva limit,
        /// then saves. Saving commits the focused field, fills a missing code, ends the edit,
        /// writes dt through da1 and reloads the form. Any exception is shown as a message box, and
        /// the form keeps the unsaved values.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
        
            try
            {
                if(this.txtNome.Text=="")
                {
                    MessageBox.Show("Descrizione articolo vuoto.");
                    return;
                }
                if (this.cboIVA.Text == "")
                {
                    MessageBox.Show("Codice IVA articolo vuoto.");
                    return;
                }
                // A new article with no code gets the highest id + 1 as its code. CodANDBarcode
                // then leaves that code in place. If the table is empty there is no result, the
                // code stays empty, and CodANDBarcode builds it from the description.
                if (this.txtCod.Text == "")
                {
                    if (idArticolo == 0)
                    {
                        using (SqlCommand cmdCod = new SqlCommand("SELECT TOP 1 IdArticolo+1 FROM Tab_Articoli ORDER BY IdArticolo DESC", Utility.ConnSQL))
                        {
                            object result = cmdCod.ExecuteScalar();
                            if (result != null && result != DBNull.Value) this.txtCod.Text = result.ToString();
                        }
                    }
                }
                
                // When Utility.Piva is blank, saving a record whose id is above 50 (a new one takes the
                // next id) returns with no message and no write.
                if(Utility.Piva.Trim().Length==0)
                {
                    if((this.txtId.Text == "" ? Utility.RicavaValoreIntero("Select Max(IdArticolo) From Tab_Articoli") + 1 : Extension.ReturnIntero(this.txtId.Text))>50)
                    {
                        return;
                    }                    
                }
                // Commits the value of the control that has focus to its binding, so the row and
                // the checks below see the latest text.
                this.Validate();
                CodANDBarcode();
                bindingSource.ScriviControlli();
                bindingSource.EndEdit();
                // The command builder turns the row state into an INSERT, UPDATE or DELETE.
                da1.Update(dt);
                da1.Fill(dt);
                MessageBox.Show("Registrazione completata.", "Aggiorna dati", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
                // After an insert, the new article's id is taken as the highest IdArticolo in the
                // table.
                if (idArticolo == 0)
                {
                    using (SqlCommand cmdID = new SqlCommand("SELECT TOP 1 IdArticolo FROM Tab_Articoli ORDER BY IdArticolo DESC", Utility.ConnSQL))
                    {
                        object result = cmdID.ExecuteScalar();
                        if (result != DBNull.Value) idArticolo = Convert.ToInt32(result);
                    }
                }
               
                // Reloads by idArticolo, so the form shows the stored row, including its id, and
                // its VAT-inclusive prices.
                ConnessioneArticolo();
            }
            catch (Exception ex) {MessageBox.Show(ex.Message); }
        }

        /// <summary>
        /// "Elimina" works only on a stored article, and only after the user confirms.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            if (idArticolo > 0)
            {
               //Conferma l'eliminazione dell'articolo
                if (MessageBox.Show("Conferma elimina?", "Elimina!", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    try
                    {
                        // RemoveCurrent marks the row deleted in dt; da1.Update then sends the
                        // DELETE.
                        bindingSource.RemoveCurrent();
                        bindingSource.EndEdit();
                        da1.Update(dt);
                    }
                    catch (Exception ex) {MessageBox.Show(ex.Message); }
                }
                
            }
        }

        /// <summary>
        /// "Nuovo": setting idArticolo to 0 makes the save handler treat the row as new. The
        /// VAT-inclusive boxes are cleared because they are not bound to the row.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            idArticolo = 0;
            bindingSource.NuovaRiga();
            txtData.Text = System.DateTime.Now.ToString();
            txtIvatoA.Text = "";
            txtIvatoB.Text = "";
            txtIvatoC.Text = "";
        }

        /// <summary>
        /// Each keystroke refills cboArticoli with CboArticoliReader using the typed text and opens
        /// its list; when the text is empty, the list keeps its previous items.
        /// </summary>
        private void txtSearch_TextChanged(object sender, EventArgs e)
        {          
            if (txtSearch.Text != "")
            {
                cboArticoli=Extension.CboArticoliReader(cboArticoli, this.txtSearch.Text, 0);
            }
            this.cboArticoli.DroppedDown = true;

            Cursor.Current = Cursors.Default;
        }

        private void cboArticoli_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // If the selected value does not parse, TryParse sets idArticolo to 0, and the reload
            // then starts a blank article.
            int.TryParse(cboArticoli.SelectedValue.ToString(), out idArticolo);

            
            ConnessioneArticolo();
        }

        /// <summary>
        /// Down arrow moves focus into the result list, so a match can be picked with the keyboard.
        /// </summary>
        private void txtSearch_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Down)
            {
                cboArticoli.Focus();
            }
        }

        /// <summary>
        /// Turns a markup into list and VAT-inclusive prices for the tier named by the text box. It
        /// needs a VAT code, a positive numeric supplier price and a numeric markup, otherwise it
        /// returns without changes. Supplier price 10 with markup 30 gives list 10 + 3 = 13; at
        /// rate 22 the VAT-inclusive price is 13 + 2.86 = 15.86.
        /// </summary>
        private void CalcolaRicarico(TextBox textBox)
        {
            if (cboIVA.Text == "") { MessageBox.Show("Seleziona aliquota IVA"); return; }
            if (!Extension.IsNumeric(txtPrezzoForn.Text) || Extension.ReturnDecimal(txtPrezzoForn.Text) <=0) return;
            if (!Extension.IsNumeric(textBox.Text)) return;
            decimal PrezzoForn = decimal.Parse(txtPrezzoForn.Text);
            switch ((textBox).Name.ToString())
            {
                case "txtRicaA":
                    {
                        if (Extension.IsNumeric((textBox).Text.ToString()))
                        {
                            this.txtListinoA.Text = Math.Round(PrezzoForn + ((PrezzoForn * Extension.ReturnDecimal(txtRicaA.Text)) / 100), 4).ToString();
                            this.txtIvatoA.Text = Math.Round(decimal.Parse(txtListinoA.Text) + (decimal.Parse(txtListinoA.Text) * Extension.AliquotaIva(cboIVA.Text)) / 100, 4).ToString();
                        }
                        break;
                    }
                case "txtRicaB":
                    {
                        if (Extension.IsNumeric((textBox).Text.ToString()))
                        {
                            this.txtListinoB.Text = Math.Round(PrezzoForn + ((PrezzoForn * Extension.ReturnDecimal(txtRicaB.Text)) / 100), 4).ToString();
                            this.txtIvatoB.Text = Math.Round(decimal.Parse(txtListinoB.Text) + (decimal.Parse(txtListinoB.Text) * Extension.AliquotaIva(cboIVA.Text)) / 100, 4).ToString();
                        }
                        break;
                    }
                case "txtRicaC":
                    {
                        if (Extension.IsNumeric((textBox).Text.ToString()))
                        {
                            this.txtListinoC.Text = Math.Round(PrezzoForn + ((PrezzoForn * Extension.ReturnDecimal(txtRicaC.Text)) / 100), 4).ToString();
                            this.txtIvatoC.Text = Math.Round(decimal.Parse(txtListinoC.Text) + (decimal.Parse(txtListinoC.Text) * Extension.AliquotaIva(cboIVA.Text)) / 100, 4).ToString();
                        }
                        break;
                    }
            }
            
        }

        /// <summary>
        /// Inverse of CalcolaRicarico: markup = list × 100 / supplier price − 100, rounded to 4
        /// places. List 13 with supplier price 10 gives 130 − 100 = 30. If either price is missing,
        /// not numeric or not positive, it returns 0, so leaving an empty list field sets that
        /// markup to 0.
        /// </summary>
        private decimal  CalcolaPerc(TextBox textBox)
        {
            if (!Extension.IsNumeric(txtPrezzoForn.Text) || Extension.ReturnDecimal(txtPrezzoForn.Text) <=0) return 0;
            if (!Extension.IsNumeric(textBox.Text) || Extension.ReturnDecimal(textBox.Text) <=0) return 0;
            decimal PrezzoForn = Extension.ReturnDecimal(txtPrezzoForn.Text);
          
            return Math.Round(((decimal.Parse(textBox.Text) * 100) /PrezzoForn) - 100,4);
        }

        /// <summary>
        /// The Leave handlers, wired in the designer, link the price fields: leaving a markup
        /// recomputes its list price, and leaving a list price recomputes its markup.
        /// </summary>
        private void txtRicaA_Leave(object sender, EventArgs e)
        {
            CalcolaRicarico(txtRicaA);
        }

        private void txtRicaB_Leave(object sender, EventArgs e)
        {
            CalcolaRicarico(txtRicaB);
        }

        private void txtRicaC_Leave(object sender, EventArgs e)
        {
            CalcolaRicarico(txtRicaC);
        }

        private void txtListinoA_Leave(object sender, EventArgs e)
        {
            // CalcoloIvati then refreshes all three VAT-inclusive prices, not just this tier.
            txtRicaA.Text= CalcolaPerc(txtListinoA).ToString();
            CalcoloIvati();
        }

        private void txtListinoB_Leave(object sender, EventArgs e)
        {
            txtRicaB.Text = CalcolaPerc(txtListinoB).ToString();
            CalcoloIvati();
        }

        private void txtListinoC_Leave(object sender, EventArgs e)
        {
            txtRicaC.Text = CalcolaPerc(txtListinoC).ToString();
            CalcoloIvati();
        }

        private void txtCod_Leave(object sender, EventArgs e)
        {
           
        }

        /// <summary>
        /// Runs on every tab change, so the grids are read again each time. Tab 1 lists purchase
        /// documents that move stock, tab 2 lists sales that move stock and have not been turned
        /// into an invoice, and tab 3 loads the bill of materials. Tab 0 only writes to the
        /// console.
        /// </summary>
        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
            switch (tabControl1.SelectedIndex)
            {
                case 1: //Carica acquisti riferiti al prodotto
                    {
                        if (Extension.IsNumeric(txtId.Text))
                        {
                            // Detail lines are matched by CodArticolo against the numeric article
                            // id. The LEFT JOIN keeps documents that have no matching client,
                            // which then show an empty Ragione.
                            string sql = "SELECT Tab_testa.idFattura, Tab_testa.IdTab_Cliente, Tab_testa.Nfattura, Tab_testa.DataFattura, Tab_Clienti.Ragione, Documenti.TipiFatture, Tab_Dettagli.Quantita, Tab_Dettagli.Unitario, Tab_Dettagli.Importo, Tab_Dettagli.Sconto, Tab_Dettagli.Sconto1, Tab_Dettagli.Sconto2 FROM Tab_testa INNER JOIN Tab_Dettagli ON Tab_testa.IdFattura = Tab_Dettagli.IdTab_Fattura INNER JOIN Documenti ON Tab_testa.TipoDoc = Documenti.Identificativo LEFT OUTER JOIN Tab_Clienti ON Tab_testa.IdTab_Cliente = Tab_Clienti.IdCliente WHERE (Documenti.Acquisto = 1 AND Documenti.MovMag=1) AND CodArticolo= @IdArticolo ORDER BY dbo.Tab_testa.DataFattura DESC";
                            SqlCommand _com = new SqlCommand(sql, Utility.ConnSQL);
                            _com.Parameters.AddWithValue("@IdArticolo", Extension.ReturnIntero(txtId.Text));
                            SqlDataReader dr = _com.ExecuteReader();
                            // This local dt hides the field dt, so the article table bound to the
                            // form is untouched.
                            DataTable dt = new DataTable();
                            dt.Load(dr);
                            dtgForniture.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;
                            dtgForniture.AutoGenerateColumns = false;
                            dtgForniture.DataSource = dt;
                        }
                        break;
                    }
                case 2://Carica vendite
                {
                    if (Extension.IsNumeric(txtId.Text))
                    {
                        // Same query as the purchases tab, except Acquisto = 0 and ConvertInFatt =
                        // 0.
                        string sql = "SELECT Tab_testa.idFattura, Tab_testa.IdTab_Cliente, Tab_testa.Nfattura, Tab_testa.DataFattura, Tab_Clienti.Ragione, Documenti.TipiFatture, Tab_Dettagli.Quantita, Tab_Dettagli.Unitario, Tab_Dettagli.Importo, Tab_Dettagli.Sconto, Tab_Dettagli.Sconto1, Tab_Dettagli.Sconto2 FROM Tab_testa INNER JOIN Tab_Dettagli ON Tab_testa.IdFattura = Tab_Dettagli.IdTab_Fattura INNER JOIN Documenti ON Tab_testa.TipoDoc = Documenti.Identificativo LEFT OUTER JOIN Tab_Clienti ON Tab_testa.IdTab_Cliente = Tab_Clienti.IdCliente WHERE (Documenti.Acquisto =0 AND Tab_Testa.ConvertInFatt=0 AND Documenti.MovMag=1) AND CodArticolo= @IdArticolo ORDER BY dbo.Tab_testa.DataFattura DESC";
                        SqlCommand _com = new SqlCommand(sql, Utility.ConnSQL);
                        _com.Parameters.AddWithValue("@IdArticolo", Extension.ReturnIntero(txtId.Text));
                        SqlDataReader dr = _com.ExecuteReader();
                        DataTable dt = new DataTable();
                        dt.Load(dr);
                        dtgMovimenti.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;
                        dtgMovimenti.AutoGenerateColumns = false;
                        dtgMovimenti.DataSource = dt;
                    }
                    break;
                }
                case 3:
                    CaricaDistintaBase();
                    break;
                default:
                {
                    Console.WriteLine("Default case");
                    break;
                }

            }
        }

        /// <summary>
        /// Column indexes follow the column order set in the designer. Column 3 is the Nfattura
        /// link, which opens the document whose id is in hidden column 0; column 5 is the Ragione
        /// link, which opens the client whose id is in hidden column 1.
        /// </summary>
        private void dtgForniture_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex == 3) //Num fattura
            {
                frmDocumento frm = new frmDocumento();
                frm.LoadDocument(int.Parse(dtgForniture.Rows[e.RowIndex].Cells[0].Value.ToString()),0,0);                
                frm.WindowState = FormWindowState.Maximized;
                frm.ShowDialog(this);
            }
            if (e.ColumnIndex == 5) //Ragione sociale
            {
                frmClienti frm = new frmClienti();                
                frm.LoadOrders(int.Parse(dtgForniture.Rows[e.RowIndex].Cells[1].Value.ToString()));
                frm.ShowDialog(this);
            }
        }

        private void frmArticolo_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is set on the form, so Escape closes it from any control.
            if (e.KeyCode == Keys.Escape) this.Close();
        }

        private void txtSearch_Enter(object sender, EventArgs e)
        {
            // Entering the search box brings the general tab to the front, where the loaded
            // article appears.
            tabControl1.SelectTab(0);
        }

        /// <summary>
        /// "Stampa" chooses the report from the current tab. The general tab passes a WHERE clause;
        /// purchases and sales pass only the id text. The bill-of-materials tab prints nothing, and
        /// nothing is printed without a stored article.
        /// </summary>
        private void button5_Click(object sender, EventArgs e)
        {
            string strWhere = null;
            System.Windows.Forms.Form Frm = null;
            if (idArticolo > 0)
            {
                switch (tabControl1.SelectedIndex)
                {
                    case 0:
                        strWhere = " WHERE idArticolo=" + idArticolo;
                        Frm = new SyviVel.Report.frmreport(strWhere, SyviVel.Report.frmreport.TypeReport.rptArticolo, "", false);
                        Frm.Show();
                        break;
                    case 1:
                        strWhere = txtId.Text ?? "";
                        Frm = new SyviVel.Report.frmreport(strWhere, SyviVel.Report.frmreport.TypeReport.rptArtForniture, "", false);
                        Frm.Show();
                        break;
                    case 2:
                        strWhere = txtId.Text ?? "";
                        Frm = new SyviVel.Report.frmreport(strWhere, SyviVel.Report.frmreport.TypeReport.rptArtMovimenti, "", false);
                        Frm.Show();
                        break;
                }
            }
        }

        private void dtgMovimenti_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;
            if (e.ColumnIndex == 3) //Num fattura
            {
                frmDocumento frm = new frmDocumento();
                frm.LoadDocument(int.Parse(dtgMovimenti.Rows[e.RowIndex].Cells[0].Value.ToString()), 0, 0);
                frm.WindowState = FormWindowState.Maximized;
                frm.ShowDialog(this);
            }
            if (e.ColumnIndex == 5) //Ragione sociale
            {
                frmClienti frm = new frmClienti();
                frm.LoadOrders(int.Parse(dtgMovimenti.Rows[e.RowIndex].Cells[1].Value.ToString()));
                frm.ShowDialog(this);
            }
        }

        private void btnScorpora1_Click(object sender, EventArgs e)
        {
            // Treats the entered list price as VAT-inclusive and replaces it with the amount
            // ScorporaIva returns for the selected rate, then refreshes the VAT-inclusive fields.
            if (this.txtListinoA.Text != "") this.txtListinoA.Text = Extension.ScorporaIva(decimal.Parse(txtListinoA.Text), Extension.AliquotaIva(cboIVA.Text)).ToString();
            CalcoloIvati();
        }

        private void btnScorpora2_Click(object sender, EventArgs e)
        {
            if (this.txtListinoB.Text != "") this.txtListinoB.Text=Extension.ScorporaIva(decimal.Parse(txtListinoB.Text), Extension.AliquotaIva(cboIVA.Text)).ToString();
            CalcoloIvati();
        }

        private void btnScorpora3_Click(object sender, EventArgs e)
        {
            if (this.txtListinoC.Text != "") this.txtListinoC.Text = Extension.ScorporaIva(decimal.Parse(txtListinoC.Text),Extension.AliquotaIva(cboIVA.Text)).ToString();
            CalcoloIvati();
        }

        private void btnMatricole_Click(object sender, EventArgs e)
        {
            // Serial numbers are opened only for a stored article.
            if (idArticolo > 0)
            {
                Form FrmMatricole = new frmMatricoleART(idArticolo);
                FrmMatricole.ShowDialog(this);
            }
        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Passes barcode 1, description, id and the VAT-inclusive A price as currently shown,
            // whether or not they have been saved.
            Form frmBarcode = new SyviVel.Utili.frmBarcode(txtBarcode1.Text, this.txtNome.Text, idArticolo, txtIvatoA.Text, true);
            frmBarcode.ShowDialog(this);
        }

        /// <summary>
        /// Copies a chosen picture into the Immagine folder under the startup path, resized to the
        /// width and height held in RegSettings. It is always encoded as JPEG but keeps the
        /// original file name, so "photo.png" holds JPEG data.
        /// </summary>
        private void button6_Click(object sender, EventArgs e)
        {
            RegSettings Regedit = new RegSettings();
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Seleziona un'immagine";
                ofd.Filter = "Immagini|*.jpg;*.jpeg;*.png;*.bmp;*.gif";

                if (ofd.ShowDialog() == DialogResult.OK)
                {
                    string originalPath = ofd.FileName;
                    string filename = Path.GetFileName(originalPath);

                    // Percorso dove salvare: cartella "Immagine" nella cartella dell'applicazione
                    string destinationFolder = Path.Combine(Application.StartupPath, "Immagine");
                    if (!Directory.Exists(destinationFolder))
                        Directory.CreateDirectory(destinationFolder);

                    string destinationPath = Path.Combine(destinationFolder, filename);

                    try
                    {
                        // Ridimensiona l'immagine prima di salvare
                        using (var original = Image.FromFile(originalPath))
                        using (var resized = ImageHelper.ResizeImage(original, Regedit.LarghezzaBancoTasto, Regedit.AltezzaBancoTasto))
                        {
                            resized.Save(destinationPath, System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        // Only the file name is stored in the bound Immagine field and is looked
                        // up in that folder; it reaches the database with the next "Registra".
                        this.txtImmagine.Text = filename;

                        MessageBox.Show("Immagine salvata in:\n" + destinationPath,
                            "Operazione completata", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Errore: " + ex.Message);
                    }
                }
            }
        }
    }
}
