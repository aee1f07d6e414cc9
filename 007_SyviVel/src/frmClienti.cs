/*
 * Edits one customer or supplier row of Tab_Clienti through bound controls, and shows that
 * record's documents and its jobs (Tab_Lavorazione) on two further tabs. The shared idCliente
 * picks the record: LoadOrders, the customer combo, txtId and the save all set it.
 * ConnessioneClienti then rebuilds the adapter, the table and every binding for it, and starts a
 * blank row when no record matches. The save commits the bound controls into that table and writes
 * it through da1. For a new customer it then takes the new id, stamps it on the grid's job rows
 * and writes the jobs through the adapter that GetDataDip built. The statement and jobs grids are
 * filled only when their tabs are opened or refreshed, and the statement's tooltips read each
 * document's detail lines and cache them.
 */
using System;
using System.IO;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using ZXing;
using System.Net;
using System.Drawing;
using System.Security.Policy;
using SyviVel.Classi;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Runtime.CompilerServices;
using System.Text;
using RestSharp;

namespace SyviVel
{
    public partial class frmClienti: Form
    {
		//Globals
		//Declare a DataAdapter and DataTable and BindingSource as form level variables:
		private SqlDataAdapter da1;
        /// <summary>
        /// Generates da1's INSERT, UPDATE and DELETE commands from its single-table SELECT.
        /// da1.Update in the save and delete handlers depends on these commands, so
        /// ConnessioneClienti creates a new builder with each new adapter.
        /// </summary>
        private SqlCommandBuilder cmdBuilder;
        private BindingSource bindingSource;
        /// <summary>
        /// Holds at most the one Tab_Clienti row selected by idCliente, or no row for a new
        /// customer; bindingSource exposes it to the text boxes, combos and check boxes.
        /// </summary>
        private DataTable dt;
        /// <summary>
        /// dataLavorazione and LavorazioneDataAdapter are rebuilt by every GetDataDip call. The
        /// save pushes the grid's job edits through this adapter, which stays null until GetDataDip
        /// has run once.
        /// </summary>
        DataSet dataLavorazione;
        SqlDataAdapter LavorazioneDataAdapter;
        /// <summary>
        /// Id of the customer on screen; 0 means nothing is saved yet, i.e. a new record. Every
        /// query in the form filters on it.
        /// </summary>
        int idCliente = 0;
        /// <summary>
        /// Customer whose jobs the grid currently holds. It starts at -1 so that it differs from
        /// idCliente and the first visit to the jobs tab always loads.
        /// </summary>
        int idClienteLav = -1;
        /// <summary>
        /// Master/detail pair for the jobs grid: the master lists the customer row and the detail
        /// follows the relation to its jobs. AddNEW replaces both objects, and GetDataDip wires up
        /// whichever instances these fields hold at that moment.
        /// </summary>
        private BindingSource masterBindingSourceLav = new BindingSource();
        private BindingSource detailsBindingSourceLav = new BindingSource();

        public frmClienti()
        {
            InitializeComponent();
            // AdattaGriglia is an extension applied once to the jobs grid, after
            // InitializeComponent has created it.
            dataGridLav.AdattaGriglia();
        }

		private void frmClienti_Load(object sender, EventArgs e)
		{
			// These three lookup tables feed the Tipo, IdCadenza and Fabbricante combo columns of
			// the jobs grid through their designer BindingSources, so they are filled here before
			// any job rows are bound.
			tab_MansioneTableAdapter.Fill(v_Documenti.Tab_Mansione);
			tab_MarcheTableAdapter.Fill(v_Documenti.Tab_Marche);
            tab_CadenzeTableAdapter.Fill(v_Documenti.Tab_Cadenze);
            //CaricaCombo
            cboNazione = Extension.CaricaComboBox(cboNazione, TabellePerCombo.Nazioni, false, "*", "", " Order by Nazione");
            // CaricaComboBox returns the combo, and the field is reassigned to it. The Identity
            // member is what the Nazione binding in ConnessioneClienti stores and what the VIES
            // lookup sends.
            this.cboNazione.ValueMember = "Identity";
            cboNazione.DisplayMember = "Nazione";

            // Clienti
            cboClienti = Extension.CboClientiReader(cboClienti, 0);
            // Enter anywhere on the form triggers button2_Click, the save.
            AcceptButton = button2;

			// The statement tab starts on the current year; CaricaGridConto and the statement
			// print both read this box.
			txtAnno.Text = System.Convert.ToString(DateTime.Now.Year);
			// Loads the record for idCliente, which LoadOrders may already have set; with 0 the
			// form opens on a blank new record. The Listino and agent defaults below apply only
			// when the bindings left those combos empty.
			ConnessioneClienti();
			if (cmbListini.Text == "")
				cmbListini.Text = "Listino A";
			if (cboAgente.Text == "")
				cboAgente.Text = "Admin";
		}

        private void button1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void label2_Click(object sender, EventArgs e)
        {

        }

        private void button2_Click(object sender, EventArgs e)
        {
            // The save goes ahead only within 30 days of the date in RegSettings.SetDataLicenza.
            // After that it returns with no message and nothing is written.
            RegSettings rg = new RegSettings();
            if ((DateTime.Now - DateTime.Parse(rg.SetDataLicenza)).TotalDays > 30)
                return;
            // Address, locality, province and CAP are required and are checked in this order. Only
            // the first empty field is reported, and nothing is saved. The province and CAP Leave
            // handlers give format hints but never block the save.
            if (txtIndirizzo.Text.Length == 0)
			{
				MessageBox.Show("ATTENZIONE! Campo indirizzo Vuoto.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else if (txtLocalita.Text.Length == 0)
			{
				MessageBox.Show("ATTENZIONE! Campo Località Vuoto.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else if (txtProvincia.Text.Length == 0)
			{
				MessageBox.Show("ATTENZIONE! Campo Provincia Vuoto.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			else if (txtCap.Text.Length == 0)
			{
				MessageBox.Show("ATTENZIONE! Campo CAP Vuoto.", "Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
            // When no VAT number is configured, no customer past id 50 is saved (a new one would take the next id).
            if (Utility.Piva.Trim().Length == 0)
            {
                // With no id typed and Max(IdCliente) equal to 50, the next id would be 51, which
                // is over the limit, so the save returns silently. Editing existing customer 12
                // passes.
                if ((txtId.Text == "" ? Utility.RicavaValoreIntero("Select Max(IdCliente) From Tab_Clienti") + 1 : Extension.ReturnIntero(txtId.Text)) > 50)
                {
                    return;
                }
            }
			try
			{
				{
					// ScriviControlli runs first. EndEdit then commits pending edits from the
					// bound controls into dt, and da1.Update sends the row's insert or update
					// using the builder's SQL.
					bindingSource.ScriviControlli();
					bindingSource.EndEdit();
					da1.Update(dt);
					// txtId is bound with DataSourceUpdateMode.Never, so it is still empty right
					// after a new customer is inserted. The new id is taken as the table's highest
					// IdCliente, and REGE then writes it onto every job row in the grid before the
					// jobs are saved.
					if (txtId.Text == "")
					{
						idCliente = Utility.RicavaValoreIntero("Select Max(IdCliente) From Tab_Clienti");
						txtId.Text = idCliente.ToString();
						REGE();
					}
					// Job edits are committed and written only if GetDataDip has already built
					// LavorazioneDataAdapter; the command builder supplies that adapter's insert,
					// update and delete commands.
					detailsBindingSourceLav.EndEdit();
					SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(LavorazioneDataAdapter);
					if (LavorazioneDataAdapter != null)
					{
						LavorazioneDataAdapter.Update(dataLavorazione, "Lavorazione");
					}
					// Both reloads follow the save so that the grid and the form show the
					// database's values, including identity ids, for the customer now in
					// idCliente.
					GetDataDip();
					MessageBox.Show("Registrazione completata.", "Aggiorna dati", MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1);
					ConnessioneClienti();
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

		}
		/// <summary>
		/// Writes idCliente into the hidden nCliente (IdCliente) cell of each grid row, so jobs
		/// entered before the customer had an id are saved under that id.
		/// </summary>
		private void REGE()
		{
			for (int i = 0; i < dataGridLav.Rows.Count; i++)
			{
				dataGridLav.Rows[i].Cells["nCliente"].Value = idCliente;
			}
		}
		/// <summary>
		/// Only stores the id. The record is read later, when frmClienti_Load or another caller
		/// runs ConnessioneClienti.
		/// </summary>
		internal void LoadOrders(int CustomerID)
        {
            idCliente = CustomerID;
        }
        private void ConnessioneClienti()
        {
            try
            {
                // Rebuilds the adapter, builder, table and binding source from scratch on each
                // call. The query returns the single row whose IdCliente equals idCliente, or no
                // row when it is 0; no row leads to the blank new record at the end of this
                // method.
                da1 = new SqlDataAdapter("SELECT * FROM Tab_Clienti where IdCliente=" + idCliente, Utility.ConnSQL);
                cmdBuilder = new SqlCommandBuilder(da1);
                // Populate a new data table and bind it to the BindingSource.
                dt = new DataTable("Tab_Clienti");
                da1.TableMappings.Add("Table", "Tab_Clienti");
                da1.Fill(dt);
                bindingSource = new System.Windows.Forms.BindingSource();
                bindingSource.DataSource = dt;
                //-------------
                // Pagamenti
                SqlDataAdapter adPagam = new SqlDataAdapter("SELECT IDTipoPag,Nome FROM Tab_TipoPag", Utility.ConnSQL);
                // Payment types, recurring bands and agents are re-read from their tables on every
                // call, each into its own DataTable behind a new BindingSource.
                DataTable mdt = new DataTable();
                adPagam.Fill(mdt);
                BindingSource TabPagamentoBinSource = new BindingSource();
                TabPagamentoBinSource.DataSource = mdt;
                cmbPagamenti.DataSource = TabPagamentoBinSource;
                cmbPagamenti.ValueMember = "IDTipoPag";
                cmbPagamenti.DisplayMember = "Nome";
                // Autocompleta
                cmbPagamenti.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                cmbPagamenti.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                //-------------
                // Ricorsivi
                SqlDataAdapter adRic = new SqlDataAdapter("SELECT IdFascia,NomeFascia FROM Tab_FRicorsive", Utility.ConnSQL);
                DataTable mRic = new DataTable();
                adRic.Fill(mRic);
                BindingSource RicBinSource = new BindingSource();
                RicBinSource.DataSource = mRic;
                cboRicorsivi.DataSource = RicBinSource;
                cboRicorsivi.ValueMember = "IdFascia";
                cboRicorsivi.DisplayMember = "NomeFascia";
                // Autocompleta
                cboRicorsivi.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                cboRicorsivi.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                // Agente tecnico
                SqlDataAdapter adAg = new SqlDataAdapter("SELECT IdAgente,RagioneA FROM Tab_Agenti", Utility.ConnSQL);
                DataTable mAg = new DataTable();
                adAg.Fill(mAg);
                BindingSource AgBinSource = new BindingSource();
                AgBinSource.DataSource = mAg;
                // The designer bound this combo to Tab_Cadenze. Detaching it first lets
                // ValueMember be set to IdAgente, a field Tab_Cadenze lacks, without the combo
                // rejecting it.
                cboAgente.DataSource = null;
                cboAgente.ValueMember = "IdAgente";
                cboAgente.DisplayMember = "RagioneA";
                cboAgente.DataSource = AgBinSource;
                // Autocompleta
                cboAgente.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
                cboAgente.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
                // Listini
                DataTable mList = new DataTable();
                mList.Columns.Add("DisplayMember");
                mList.Columns.Add("ValueMember", typeof(int));
                // Price list codes 0 to 3 are stored in ListinoAbituale; the text is only for
                // display. The codes are numbers as the column is: Mono's combo matches the stored
                // value only against an equal number, else it writes NULL into the row.
                mList.Rows.Add("Listino A", 0);
                mList.Rows.Add("Listino B", 1);
                mList.Rows.Add("Listino C", 2);
                mList.Rows.Add("Listino Fornitore", 3);
                cmbListini.DataSource = null; //IMPORTANTE sempre
                // Items can only be cleared while no DataSource is set, which is why the detach
                // comes first.
                cmbListini.Items.Clear(); //IMPORTANTE sempre
                cmbListini.DataSource = mList;
                cmbListini.DisplayMember = "DisplayMember";
                cmbListini.ValueMember = "ValueMember";
                // Use the DataBindings.Add() method to bind the controls to a specific column of data in the BindingSource.
                cmbPagamenti.DataBindings.Clear();
                // Every binding is cleared before it is added again, because this method runs for
                // each customer loaded and WinForms refuses a second binding to the same property
                // of a control.
                cmbListini.DataBindings.Clear();
                cboRicorsivi.DataBindings.Clear();
                cboAgente.DataBindings.Clear();
                cboNazione.DataBindings.Clear();
                //-------------------
                txtId.DataBindings.Clear();
                txtRagione.DataBindings.Clear();
                txtNome.DataBindings.Clear();
                txtIndirizzo.DataBindings.Clear();
                txtLocalita.DataBindings.Clear();
                txtProvincia.DataBindings.Clear();
                txtCap.DataBindings.Clear();
                // -------------------
                txtCell.DataBindings.Clear();
                txtTel.DataBindings.Clear();
                txtFax.DataBindings.Clear();
                txtMail.DataBindings.Clear();
                txtWeb.DataBindings.Clear();
                // -------------------
                txtPiva.DataBindings.Clear();
                txtCF.DataBindings.Clear();
                txtFido.DataBindings.Clear();
                txtNREA.DataBindings.Clear();
                txtMsettore.DataBindings.Clear();
                txtCAteco.DataBindings.Clear();
                txtFondo.DataBindings.Clear();
                txtConsulente.DataBindings.Clear();
                // -------------------
                txtIban.DataBindings.Clear();
                txtBanca.DataBindings.Clear();
                // -------------------
                txtSconto.DataBindings.Clear();
                txtData.DataBindings.Clear();
                // -------------------
                txtPec.DataBindings.Clear();
                txtImportoRicorsivo.DataBindings.Clear();
                txtDestinazione.DataBindings.Clear();
                txtCommenti.DataBindings.Clear();
                // -------------------
                ckeFornitore.DataBindings.Clear();
                ckeCliente.DataBindings.Clear();
                ckeBlocca.DataBindings.Clear();
                ckeProblemi.DataBindings.Clear();
                ckePA.DataBindings.Clear();
                // -------------------
                txtCodFE.DataBindings.Clear();
                //
                cmbPagamenti.DataBindings.Add("SelectedValue", bindingSource, "TabTipoPag", false, DataSourceUpdateMode.OnPropertyChanged);
                // The SelectedValue bindings store the combos' ValueMember ids in TabTipoPag,
                // ListinoAbituale, IdRicorsivo, IdAgente and Nazione. OnPropertyChanged writes to
                // the row as soon as the selection changes.
                cmbListini.DataBindings.Add("SelectedValue", bindingSource, "ListinoAbituale", false, DataSourceUpdateMode.OnPropertyChanged);
                cboRicorsivi.DataBindings.Add("SelectedValue", bindingSource, "IdRicorsivo", false, DataSourceUpdateMode.OnPropertyChanged);
                cboAgente.DataBindings.Add("SelectedValue", bindingSource, "IdAgente", false, DataSourceUpdateMode.OnPropertyChanged);
                cboNazione.DataBindings.Add("SelectedValue", bindingSource, "Nazione", false, DataSourceUpdateMode.OnPropertyChanged);
                //--------------
                txtId.DataBindings.Add("text", bindingSource, "IdCliente", false, DataSourceUpdateMode.Never);
                txtRagione.DataBindings.Add("text", bindingSource, "Ragione", false, DataSourceUpdateMode.OnPropertyChanged);
                txtNome.DataBindings.Add("text", bindingSource, "nome", false, DataSourceUpdateMode.OnPropertyChanged);
                txtIndirizzo.DataBindings.Add("text", bindingSource, "Indirizzo", false, DataSourceUpdateMode.OnPropertyChanged);
                txtLocalita.DataBindings.Add("text", bindingSource, "Localita", false, DataSourceUpdateMode.OnPropertyChanged);
                txtProvincia.DataBindings.Add("text", bindingSource, "Provincia", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCap.DataBindings.Add("text", bindingSource, "Cap", false, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                txtCell.DataBindings.Add("text", bindingSource, "Cell", false, DataSourceUpdateMode.OnPropertyChanged);
                txtTel.DataBindings.Add("text", bindingSource, "Tel", false, DataSourceUpdateMode.OnPropertyChanged);
                txtFax.DataBindings.Add("text", bindingSource, "Fax", false, DataSourceUpdateMode.OnPropertyChanged);
                txtMail.DataBindings.Add("text", bindingSource, "Mail", false, DataSourceUpdateMode.OnPropertyChanged);
                txtWeb.DataBindings.Add("text", bindingSource, "Web", false, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                txtPiva.DataBindings.Add("text", bindingSource, "PIva", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCF.DataBindings.Add("text", bindingSource, "CodFiscale", false, DataSourceUpdateMode.OnPropertyChanged);
                txtFido.DataBindings.Add("text", bindingSource, "impMax", false, DataSourceUpdateMode.OnPropertyChanged);
                txtNREA.DataBindings.Add("text", bindingSource, "NREA", false, DataSourceUpdateMode.OnPropertyChanged);
                txtMsettore.DataBindings.Add("text", bindingSource, "Msettore", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCAteco.DataBindings.Add("text", bindingSource, "CAteco", false, DataSourceUpdateMode.OnPropertyChanged);
                txtFondo.DataBindings.Add("text", bindingSource, "Fondo", false, DataSourceUpdateMode.OnPropertyChanged);
                txtConsulente.DataBindings.Add("text", bindingSource, "Consulente", false, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                txtIban.DataBindings.Add("text", bindingSource, "iban", false, DataSourceUpdateMode.OnPropertyChanged);
                txtBanca.DataBindings.Add("text", bindingSource, "banca", false, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                txtSconto.DataBindings.Add("text", bindingSource, "Sconto", false, DataSourceUpdateMode.OnPropertyChanged);
                txtImportoRicorsivo.DataBindings.Add("text", bindingSource, "ImportoRicor", false, DataSourceUpdateMode.OnPropertyChanged);
                txtDestinazione.DataBindings.Add("text", bindingSource, "Destina", false, DataSourceUpdateMode.OnPropertyChanged);
                txtCommenti.DataBindings.Add("text", bindingSource, "Commento", false, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                txtPec.DataBindings.Add("text", bindingSource, "MailPec", false, DataSourceUpdateMode.OnPropertyChanged);
                txtData.DataBindings.Add("text", bindingSource, "DataRegistro", false, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                ckeFornitore.DataBindings.Add("Checked", bindingSource, "Fornitore", true, DataSourceUpdateMode.OnPropertyChanged);
                // The flag bindings have formatting enabled, so a DBNull in the column is
                // converted for Checked rather than assigned to it.
                ckeCliente.DataBindings.Add("Checked", bindingSource, "Cliente", true, DataSourceUpdateMode.OnPropertyChanged);
                ckeBlocca.DataBindings.Add("Checked", bindingSource, "Blocco", true, DataSourceUpdateMode.OnPropertyChanged);
                ckeProblemi.DataBindings.Add("Checked", bindingSource, "Problemi", true, DataSourceUpdateMode.OnPropertyChanged);
                ckePA.DataBindings.Add("Checked", bindingSource, "PA", true, DataSourceUpdateMode.OnPropertyChanged);
                // -------------------
                txtCodFE.DataBindings.Add("text", bindingSource, "CodiceCliFE", false, DataSourceUpdateMode.OnPropertyChanged);
                // ScriviDigitando is applied once all bindings exist. AcceptChanges then marks the
                // loaded row as unchanged, so da1.Update sends nothing for it until the user
                // edits.
                bindingSource.ScriviDigitando();
                dt.AcceptChanges();
                // An empty txtId means no row matched. AddNew starts a blank row, and the
                // registration field is filled with the current time.
                if (txtId.Text == "")
                {
                    bindingSource.AddNew();
                    txtData.Text = System.DateTime.Now.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void btnAdd_Click(object sender, EventArgs e)
        {
            AddNEW();
        }
        /// <summary>
        /// Resets the form to a new customer. idCliente becomes 0 so the tabs and printing ignore
        /// the old customer, NuovaRiga runs on the binding source, and payment, date and Listino A
        /// get their defaults. The job binding sources are replaced with empty ones, and GetDataDip
        /// will bind these fresh instances next time.
        /// </summary>
        private void AddNEW()
        {
            idCliente = 0;
            bindingSource.NuovaRiga();
            cmbPagamenti.Text = "CONTANTE";
            txtData.Text = System.DateTime.Now.ToString();
            cmbListini.Text = "Listino A";
            //-----------------
            masterBindingSourceLav.DataSource = null;
            detailsBindingSourceLav.DataSource = null;
            masterBindingSourceLav = new BindingSource();
            detailsBindingSourceLav = new BindingSource();
            // The grid lets the emptied source go: Mono's, left on it, keeps its columns bound to the jobs' fields and
            // fails when the save stamps the new id on its rows (REGE).
            dataGridLav.DataSource = null;

        }
		private void button3_Click(object sender, EventArgs e)
		{
			// Deletion applies only to a saved customer and only after confirmation. RemoveCurrent
			// marks the row deleted in dt, da1.Update issues the DELETE, and AddNEW leaves the
			// form on a blank record; the grid's jobs are not touched here.
			if (idCliente > 0)
			{
				if (MessageBox.Show("Conferma elimina?", "Elimina!", MessageBoxButtons.YesNo) == DialogResult.Yes)
				{
					try
					{
						bindingSource.RemoveCurrent();
						bindingSource.EndEdit();
						da1.Update(dt);
						AddNEW();
					}
					catch (Exception ex)
					{
						MessageBox.Show(ex.Message);
					}
				}
			}
		}

        private void txtId_Leave(object sender, EventArgs e)
        {
            // Typing a numeric id and leaving the box reloads the form for that customer.
            if (txtId.Text != "" & Extension.IsNumeric(txtId.Text))
            {
                idCliente = System.Convert.ToInt32(txtId.Text);
                ConnessioneClienti();
            }
        }

       
        private void cboClienti_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reloads the chosen customer. On the statement tab the grid is refreshed at once;
            // from any other tab the form returns to the general tab. The jobs grid is therefore
            // reloaded only when its tab is opened again and idClienteLav no longer matches.
            if (Extension.IsNumeric(cboClienti.SelectedValue.ToString()))
            {
                idCliente = System.Convert.ToInt32(cboClienti.SelectedValue.ToString());
                ConnessioneClienti();

                if (tabControl1.SelectedIndex == 1)
                {
                    CaricaGridConto();
                }
                else
                {
                    tabControl1.SelectedIndex = 0;
                }
            }
        }

        private void frmClienti_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so Escape closes the form whichever control has focus.
            if (e.KeyCode.ToString() == "Escape")
            {
                Close();
            }
        }

        private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
        {
			switch (tabControl1.SelectedIndex)
			{
				case 1:
					// The statement is loaded only for a saved customer.
					if (idCliente > 0 && txtId.Text != "")
					{
						CaricaGridConto();
					}
					break;
				case 2:
					// The grid keeps its placeholder row for adding, so fewer than 2 rows means no
					// jobs are shown. The jobs are also reloaded when they belong to a different
					// customer than idCliente. The red hint about the start date appears after
					// such a load.
					if (dataGridLav.Rows.Count < 2 || idClienteLav != idCliente)
					{
						GetDataDip();
						label40.Visible = true;
					}
					break;
				case 3:
					//Attestati ---> passaggio su tab come per lavorazioni
					GetDataAttestati();
					break;

				default:
					Console.WriteLine("Default case");
					break;
			}
		}

        private void GetDataAttestati()
        {
            try
            {
                if (idCliente > 0 && txtId.Text != "")
                { }
            }
            catch (SqlException)
            {
                MessageBox.Show("To run this example, replace the value of the " +
                    "connectionString variable with a connection string that is " +
                    "valid for your system.");
            }
		}

        private void GetDataDip()
        {
            try
            {
                // A saved customer filters both queries by its id. Otherwise -1 is used, so both
                // tables come back empty but with their columns, and the grid stays bindable for
                // new jobs.
                string strCmd = "";
                if (idCliente > 0 && txtId.Text != "")
                {
                    strCmd = "WHERE idCliente = " + idCliente;
                }
                else
                {
                    strCmd = "WHERE idCliente =-1 ";
                }
                // Create a DataSet. 
                dataLavorazione = new DataSet();

                System.Data.SqlClient.SqlDataAdapter customerDataAdapter =
                    new System.Data.SqlClient.SqlDataAdapter("select * from Tab_Clienti " + strCmd, Utility.ConnSQL);
                // Add data to the DataSet. 
                customerDataAdapter.Fill(dataLavorazione, "Clienti");

                // These column names match the grid columns' DataPropertyName values. The command
                // builder derives this adapter's insert, update and delete from the same SELECT.
                LavorazioneDataAdapter = new System.Data.SqlClient.SqlDataAdapter("select IdCliente, idLavorazione,IdMansione,IdCadenza, IdMarca,  DescrLavora, NoteLavora, " +
                    "DataInizio, IndirizzoLav, LocalitaLav,PRLav,CAPLav, Stop, Altro, ConContratto,URLQRCODE from Tab_Lavorazione " + strCmd, Utility.ConnSQL);
                LavorazioneDataAdapter.Fill(
                    dataLavorazione,
                    "Lavorazione");

                // Establish a relationship between the two tables. 
                dataLavorazione.Relations.Add("CustomersOrders",
                    dataLavorazione.Tables["Clienti"].Columns["IdCliente"],
                    dataLavorazione.Tables["Lavorazione"].Columns["IdCliente"],
                    false);

                // Bind the master data connector to the Customers table. 
                masterBindingSourceLav.DataSource = dataLavorazione;
                masterBindingSourceLav.DataMember = "Clienti";

                // Bind the details data connector to the master data connector,
                // using the DataRelation name to filter the information in the 
                // details table based on the current row in the master table. 
                detailsBindingSourceLav.DataSource = masterBindingSourceLav;
                // The relation is added with createConstraints false, so no foreign key is
                // enforced inside the DataSet. Using the relation name as DataMember makes the
                // details source list only the jobs of the master's current customer row.
                detailsBindingSourceLav.DataMember = "CustomersOrders";

                dataGridLav.DataSource = detailsBindingSourceLav;
                // Records whose jobs the grid holds, for the check made on tab switch.
                idClienteLav = idCliente;
            }
            catch (SqlException)
            {
                MessageBox.Show("To run this example, replace the value of the " +
                    "connectionString variable with a connection string that is " +
                    "valid for your system.");
            }
        }


        private void txtAnno_Leave(object sender, EventArgs e)
        {
            // A non-numeric year is replaced by 0, since CaricaGridConto and the print filter
            // parse this box with Convert.ToInt32. The statement reloads only for a saved
            // customer.
            if (Extension.IsNumeric(txtAnno.Text))
            {
                if (idCliente > 0 && txtId.Text != "")
                {
                    CaricaGridConto();
                }
            }
            else
            {
                txtAnno.Text = "0";
            }
        }
        private void CaricaGridConto()
        {
            // Setta la rotazione dei colori delle righe alternate
            dgvInformation.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
            // With AutoGenerateColumns off, the designer's seven columns are kept and matched by
            // DataPropertyName, instead of one column per field of the returned list.
            dgvInformation.AutoGenerateColumns = false;
            dgvInformation.DataSource = Extension.ListaDocumenti(idCliente, System.Convert.ToInt32(txtAnno.Text), "", "", true, false, false);
            decimal imp = Extension.InitSum(dgvInformation, "ImpRata");
            txtTot.Text = imp.ToString("C2");
            decimal pag = Extension.InitSum(dgvInformation, "ImportoPagato");
            textPagato.Text = pag.ToString("C2");

            // The balance is the total minus the paid amount: 1200.00 billed and 800.00 paid shows
            // 400.00, in the current culture's currency format.
            lblSaldo.Text = string.Format("{0:C}", imp - pag);


        } //CaricaGridConto
        private void button4_Click(object sender, EventArgs e)
        {
            //Metodo per esportare csv
            SaveFileDialog sfd = new SaveFileDialog();
            // The file name chosen in the dialog is passed with the statement grid to ToCsV;
            // Cancel writes nothing.
            sfd.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            sfd.Filter = "File di Excel (*.xls)|*.xls|Tutti i file (*.*)|*.*";
            if (sfd.ShowDialog(this) == DialogResult.OK)
            {
                string nomeFile = sfd.FileName;
                Extension.ToCsV(dgvInformation, nomeFile);
            }
        }

        private void button5_Click(object sender, EventArgs e)
        {
            string strSelC = null;
            if (idCliente > 0)
            {
                // What prints depends on the tab. The general tab prints the customer sheet; the
                // statement tab prints the account, adding a year filter only when the year is
                // above 0; the jobs tab prints nothing. For customer 7 and year 0 the statement
                // filter is " WHERE IdTab_Cliente=7".
                switch (tabControl1.SelectedIndex)
                {
                    case 0: // Generale
                        strSelC = " AND idcliente=" + idCliente;
                        Form rep = new Report.frmreport(strSelC, Report.frmreport.TypeReport.rptCliente, "", false);
                        rep.Show();
                        break;
                    case 1: // Estratto conto
                        String strAnno = "";
                        if (System.Convert.ToInt32(txtAnno.Text) > 0)
                        {
                            strAnno = strAnno + " AND Anno= " + System.Convert.ToInt32(txtAnno.Text);
                        }
                        strSelC = " WHERE IdTab_Cliente=" + idCliente + "" + strAnno;
                        Form rep2 = new Report.frmreport(strSelC, Report.frmreport.TypeReport.rptContoCliente, txtRagione.Text, false);
                        rep2.Show();
                        break;
                }
            }
        }

        private void dgvInformation_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 2 is the nfattura link column and cell 0 the hidden idFattura, so clicking a
            // document number opens that document, maximized and modal.
            if (e.ColumnIndex == 2)
            {
                var frm = new frmDocumento();

                frm.LoadDocument(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()), 0,0);
                frm.WindowState = FormWindowState.Maximized;
                frm.ShowDialog(this);
            }
        }
		/// <summary>
		/// The value used for a digit at an odd position in the VAT check, equal to the digit sum
		/// of twice the digit: 7 gives 14, and 1 + 4 = 5.
		/// </summary>
		private static int[] ListaPari = new int[] { 0, 2, 4, 6, 8, 1, 3, 5, 7, 9 };
		/// <summary>
		/// Checks an 11-digit Italian VAT number by its check digit. Shorter input is left-padded
		/// with zeros; longer input or any non-digit fails. Digits at even indexes count as they
		/// are, digits at odd indexes go through ListaPari, and the number is valid when the sum is
		/// a non-zero multiple of 10. For 12345678903: 1+3+5+7+9+3 = 28, plus 4+8+3+7+0 = 22, gives
		/// 50, which is valid. All zeros sum to 0 and fail.
		/// </summary>
		private static bool ControllaPartitaIva(string PartitaIva)
		{
			if (PartitaIva.Length < 11)
				PartitaIva = PartitaIva.PadLeft(11, '0');
			if (PartitaIva.Length != 11)
				return false;
			int somma = 0;
			for (int i = 0; i < 11; i++)
			{
				string sValoreCarattere = PartitaIva.Substring(i, 1);
				int iValoreCarattere = "0123456789".IndexOf(sValoreCarattere);
				if (iValoreCarattere == -1)
					return false;
				int valore = int.Parse(sValoreCarattere);
				if (i % 2 == 1)
					valore = ListaPari[iValoreCarattere];
				somma += valore;
			}
			return (somma % 10 == 0) && (somma != 0);
		}

		private void txtPiva_Leave(object sender, EventArgs e)
        {
            // Only a non-empty VAT number is checked. An invalid one is only reported; the text
            // stays and can still be saved.
            if (txtPiva.Text != "")
            {
				if (!ControllaPartitaIva(txtPiva.Text))
					MessageBox.Show("Partita IVA non valida", "Controllo dati", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }

        }

        private void txtCF_Leave(object sender, EventArgs e)
        {
            // The tax code is upper-cased before VerificaCodiceFiscale runs, and unlike the VAT
            // box an empty code is passed to the check too.
            txtCF.Text = txtCF.Text.ToUpper();
            if (!CodiceFiscale.VerificaCodiceFiscale(txtCF.Text))
                MessageBox.Show("Codice fiscale non valido", "Controllo dati", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
        }

        private void txtMail_Leave(object sender, EventArgs e)
        {

            if (txtMail.Text != "")
            {
                Regex regexEmail = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
                if (!regexEmail.IsMatch(txtMail.Text))
                    MessageBox.Show("Indirizzo E-Mail non valido", "Controllo dati", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
            }
        }
		private void txtPec_Leave(object sender, EventArgs e)
		{
			if (txtPec.Text != "")
			{
				Regex regexEmail = new Regex(@"^[\w-\.]+@([\w-]+\.)+[\w-]{2,4}$");
				if (!regexEmail.IsMatch(txtPec.Text))
					MessageBox.Show("Indirizzo PEC non valido", "Controllo dati", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
			}
		}
		private void txtRagione_Leave(object sender, EventArgs e)
        {
            // The company name is upper-cased in full, whereas name, address and locality only get
            // their first letter capitalized through CapitalizeText.
            txtRagione.Text = txtRagione.Text.ToUpper();
        }

        private void txtProvincia_Leave(object sender, EventArgs e)
        {
            // Two characters are advised but not enforced; the text is upper-cased either way.
            if (txtProvincia.Text.Length != 2)
            {
                MessageBox.Show("È consigliabile inserire 2 caratteri per la Provincia.", "Attenzione",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            txtProvincia.Text = txtProvincia.Text.ToUpper();
        }
        private void txtCodFE_Leave(object sender, EventArgs e)
        {
            txtCodFE.Text = txtCodFE.Text.ToUpper();
        }
        /// <summary>
        /// Upper-cases only the first character and leaves the rest as typed, so "via roma" becomes
        /// "Via roma"; an empty string returns empty.
        /// </summary>
        private static string CapitalizeText(string m)        
        {
            if (m!="")
            {
                {
                    StringBuilder text = new StringBuilder(m);
                    text[0] = System.Char.ToUpper(text[0]);
                    return text.ToString();
                }
            }
            else
            {
                return "";
            }
            
        }

        private void txtNome_Leave(object sender, EventArgs e)
        {
            txtNome.Text = CapitalizeText(txtNome.Text);
        }

        private void txtIndirizzo_Leave(object sender, EventArgs e)
        {
            txtIndirizzo.Text = CapitalizeText(txtIndirizzo.Text);
        }

        private void txtLocalita_Leave(object sender, EventArgs e)
        {
            txtLocalita.Text = CapitalizeText(txtLocalita.Text);
        }

        private void dgvInformation_CellContentDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            var frm = new frmDocumento();

            frm.LoadDocument(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()), 0, 0);
            frm.WindowState = FormWindowState.Maximized;
            frm.ShowDialog(this);

        }

        private void btnClonaManut_Click(object sender, EventArgs e)
        {
			// Clones the first selected row, so a whole grid row must be selected.
			CloneWithValues(dataGridLav.SelectedRows[0]);
		}

		private void InsertLav(DataGridViewRow row)
		{
			this.dataGridLav.CancelEdit(); // per evitare NoSourceException
			BindingSource source1 = this.detailsBindingSourceLav;
			Tab_Lav newRow = new Tab_Lav();
			newRow.IdCliente = int.Parse(row.Cells[0].Value.ToString());
			newRow.IdMansione = int.Parse(row.Cells[2].Value.ToString());
			newRow.IdCadenza = int.Parse(row.Cells[3].Value.ToString());
			newRow.IdMarca = int.Parse(row.Cells[4].Value.ToString());
			newRow.DescrLavora = row.Cells[5].Value.ToString();
			newRow.NoteLavora = row.Cells[6].Value.ToString();
			newRow.IndirizzoLav = row.Cells[8].Value.ToString();
			newRow.LocalitaLav = row.Cells[9].Value.ToString();
			newRow.PRLav = row.Cells[10].Value.ToString();
			newRow.CAPLav = row.Cells[11].Value.ToString();
			newRow.Altro = row.Cells[13].Value.ToString();
			source1.Add(newRow);
			dataGridLav.DataSource = detailsBindingSourceLav;
			detailsBindingSourceLav.MoveLast();
			DataGridViewRow last = dataGridLav.Rows.Cast<DataGridViewRow>().Last();
			dataGridLav.FirstDisplayedScrollingRowIndex = last.Index;
			dataGridLav.ClearSelection();
			last.Selected = true;
		}        

        /// <summary>
        /// Duplicates a job row directly in Tab_Lavorazione, reading the grid's columns by name
        /// (nCliente, Tipo, IdCadenza, Fabbricante, Stop, Altro, Contratto). DataInizio, idLavorazione and the QR
        /// link are not copied. The grid is then reloaded so the new row appears with its database
        /// id.
        /// </summary>
        private void CloneWithValues(DataGridViewRow row)
        {            
            try
            {
                // The lookup values are read by grid column name and the text values by position.
                // In the designer order, index 5 is DescrLavora, 6 NoteLavora, 8 IndirizzoLav, 9
                // LocalitaLav, 10 PR and 11 CAP, so reordering the grid's columns changes what
                // gets copied.
                string sql = "INSERT INTO Tab_Lavorazione" + "(IdCliente,IdMansione,IdCadenza, IdMarca,DescrLavora, NoteLavora, " +
                    "IndirizzoLav, LocalitaLav,PRLav,CAPLav, Stop, Altro, ConContratto) " +
                    "VALUES(@IdCliente,@IdMansione,@IdCadenza, @IdMarca," +
                    "@DescrLavora, @NoteLavora, @IndirizzoLav, @LocalitaLav,@PRLav,@CAPLav, @Stop, @Altro, @ConContratto)";
                using (SqlCommand cmd = new SqlCommand(sql, Utility.ConnSQL))
                {
                    cmd.Parameters.AddWithValue("@IdCliente", row.Cells["nCliente"].Value.ToString());
                    cmd.Parameters.AddWithValue("@IdMansione", row.Cells["Tipo"].Value.ToString());
                    cmd.Parameters.AddWithValue("@IdCadenza", row.Cells["IdCadenza"].Value.ToString());
                    cmd.Parameters.AddWithValue("@IdMarca", row.Cells["Fabbricante"].Value.ToString());
                    cmd.Parameters.AddWithValue("@DescrLavora", row.Cells[5].Value.ToString());
                    cmd.Parameters.AddWithValue("@NoteLavora", row.Cells[6].Value.ToString());
                    cmd.Parameters.AddWithValue("@IndirizzoLav", row.Cells[8].Value.ToString());
                    cmd.Parameters.AddWithValue("@LocalitaLav", row.Cells[9].Value.ToString());
                    cmd.Parameters.AddWithValue("@PRLav", row.Cells[10].Value.ToString());
                    cmd.Parameters.AddWithValue("@CAPLav", row.Cells[11].Value.ToString());
                    // Stop and Contratto are passed as the raw cell values, keeping either DBNull
                    // or the boolean; the other values are passed as their text.
                    cmd.Parameters.AddWithValue("@Stop", row.Cells["Stop"].Value);
                    cmd.Parameters.AddWithValue("@Altro", row.Cells["Altro"].Value.ToString());
                    cmd.Parameters.AddWithValue("@ConContratto", row.Cells["Contratto"].Value);
                    cmd.ExecuteNonQuery();
                    // After the insert, any pending grid edits are saved through the jobs adapter
                    // too. GetDataDip then reloads so the clone appears with its new id, and the
                    // form moves to the general tab.
                    detailsBindingSourceLav.EndEdit();
                    SqlCommandBuilder cmdBuilder = new SqlCommandBuilder(LavorazioneDataAdapter);
                    if (LavorazioneDataAdapter != null)
                        LavorazioneDataAdapter.Update(dataLavorazione, "Lavorazione");
                    GetDataDip();
                    tabControl1.SelectedIndex = 0;
                }
            }
            catch (SqlException ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

		
		/// <summary>
		/// Effettua l'estrazione delle info di una ditta europea
		/// </summary>
		private void button6_Click(object sender, EventArgs e)
        {
            try
            {
				// An empty nation defaults to Italia. The combo's SelectedValue (its Identity
				// member) and the VAT number are then sent to EuropeanVatInformation.Get twice,
				// once for the address and once for the name.
				if (cboNazione.Text==""){
					cboNazione.Text = "Italia";
                        }
				// The returned address is split on line feeds: the first line fills the address
				// and the second the locality. With a one-line address, txtRagione and
				// txtIndirizzo are already filled when values[1] throws into the catch.
				var values = EuropeanVatInformation.Get(cboNazione.SelectedValue.ToString(), txtPiva.Text).Address.ToString().Split(new[] { "\n" }, StringSplitOptions.None);
				txtRagione.Text = EuropeanVatInformation.Get(cboNazione.SelectedValue.ToString(), txtPiva.Text).Name.ToString();
				txtIndirizzo.Text = values[0];
				txtLocalita.Text =values[1];

			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
            }
		}
        /// <summary>
        /// Sends Parameters, encoded with Encoding.ASCII, as the body of a POST with a text/xml
        /// content type, and returns the response body trimmed. ContentLength is set to the byte
        /// count before the body is written.
        /// </summary>
        public static string HttpPost(string URI, string Parameters)
        {
            System.Net.WebRequest req = System.Net.WebRequest.Create(URI);
            req.ContentType = "text/xml; charset=utf-8";
            req.Method = "POST";
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(Parameters);
            req.ContentLength = bytes.Length;
            System.IO.Stream os = req.GetRequestStream();
            os.Write(bytes, 0, bytes.Length);
            os.Close();
            System.Net.WebResponse resp = req.GetResponse();
            if (resp == null) return null;
            System.IO.StreamReader sr = new System.IO.StreamReader(resp.GetResponseStream());
            return sr.ReadToEnd().Trim();
        }

        private void dataGridLav_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // check the column is button (URLQRCODE)
            if (e.RowIndex < 0)
                return;
            // Clicking a URLQRCODE button cell asks for an image, decodes it with ZXing's
            // BarcodeReader and writes the decoded text into that cell. When no code is found the
            // cell is left as it was; header clicks (row -1) are ignored.
            if (e.ColumnIndex == dataGridLav.Columns["URLQRCODE"].Index)
            {
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    try
                    {
                        IBarcodeReader reader = new BarcodeReader();

                        //load a bitmap
                        Bitmap viewIamge = (Bitmap)Image.FromFile(openFileDialog1.FileName);
                        //decode the barcode from the bitmap
                        Result result = reader.Decode(viewIamge);
                        if (result != null)
                        {
                            dataGridLav.Rows[e.RowIndex].Cells["URLQRCODE"].Value = result.Text;
                        }
                    }
                    catch (System.Security.SecurityException ex)
                    {
                        MessageBox.Show(
                            string.Format("Security error.\n\nError message: {0}\n\n", ex.Message) +
                            string.Format("Details:\n\n{0}", ex.StackTrace)
                        );
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// The text is written back into the current row only when the dialog is confirmed with
        /// OK.
        /// </summary>
        private void button6_Click_1(object sender, EventArgs e)
        {
            string input = "";
            // The dialog starts empty rather than showing the cell's current URL, so OK with an
            // empty box clears the cell.
            if (ShowInputDialog(ref input) == DialogResult.OK)
                dataGridLav.Rows[dataGridLav.CurrentCell.RowIndex].Cells["URLQRCODE"].Value = input;
        }

        #region ShowInputDIalog
        /// <summary>
        /// Builds a modal 300x120 input box in code. A 290-wide text box sits at the top; at y 39
        /// there are three 75-high buttons: TASTIERA at x 5, OK at 140 and Cancel at 220. OK and
        /// Cancel close the box through their DialogResult, and Enter and Escape do the same
        /// through AcceptButton and CancelButton.
        /// </summary>
        DialogResult ShowInputDialog(ref string input, string title = "Codice QRCODE")
        {
            Size size = new Size(300, 120);
            System.Windows.Forms.Form inputBox = new System.Windows.Forms.Form();

            inputBox.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;

            inputBox.ClientSize = size;
            // Horizontally the box is centred 350 pixels right of the form's centre, and
            // vertically it is centred on the form. A form at X 100 that is 900 wide, with a
            // 316-wide box, gives X = 100 + 450 + 350 - 158 = 742.
            inputBox.Location = new System.Drawing.Point(this.Location.X + (this.Width / 2) + 350 - (inputBox.Width / 2), (this.Location.Y + (this.Height / 2)) - (inputBox.Height / 2));
            inputBox.StartPosition = FormStartPosition.Manual;
            inputBox.Text = title;

            System.Windows.Forms.TextBox textBox = new System.Windows.Forms.TextBox();
            textBox.Name = "txtInput";
            textBox.Size = new Size(size.Width - 10, 23);
            textBox.Location = new System.Drawing.Point(5, 5);
            textBox.Text = input;
            inputBox.Controls.Add(textBox);

            System.Windows.Forms.Button btnTast = new System.Windows.Forms.Button();
            btnTast.Name = "btnTast";
            btnTast.Size = new Size(85, 75);
            btnTast.Text = "TASTIERA";
            btnTast.Location = new System.Drawing.Point(size.Width - 295, 39);
            btnTast.Click += (sender, args) => tastButtonClick(args, textBox);
            inputBox.Controls.Add(btnTast);

            System.Windows.Forms.Button okButton = new System.Windows.Forms.Button();
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Name = "okButton";
            okButton.Size = new Size(75, 75);
            okButton.Text = "&OK";
            okButton.Location = new Point(size.Width - 80 - 80, 39);
            inputBox.Controls.Add(okButton);

            System.Windows.Forms.Button cancelButton = new System.Windows.Forms.Button();
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(75, 75);
            cancelButton.Text = "&Cancel";
            cancelButton.Location = new Point(size.Width - 80, 39);
            inputBox.Controls.Add(cancelButton);

            inputBox.AcceptButton = okButton;
            inputBox.CancelButton = cancelButton;

            DialogResult result = inputBox.ShowDialog();

            // input is set from the box whatever the result; callers decide by the returned
            // DialogResult.
            input = textBox.Text;
            return result;
        }
        #endregion

        private void tastButtonClick(EventArgs e, TextBox t)
        {
            // Hands the dialog's text box to frmTastiera and blocks until that window closes.
            frmTastiera frm = new frmTastiera(ref t);
            frm.StartPosition = FormStartPosition.WindowsDefaultLocation;
            frm.ShowDialog();

        }

        private void button7_Click(object sender, EventArgs e)
        {
            try
            {
                // Reads the URL from the current row's QR cell. Only an absolute http or https
                // address is opened, through Process.Start with the system's default handler; any
                // other value shows the message.
                string urlqr = dataGridLav.Rows[dataGridLav.CurrentCell.RowIndex].Cells["URLQRCODE"].Value.ToString();
                Uri uriQr;
                if (!Uri.TryCreate(urlqr.Trim(), UriKind.Absolute, out uriQr) ||
                    (uriQr.Scheme != Uri.UriSchemeHttp && uriQr.Scheme != Uri.UriSchemeHttps))
                {
                    MessageBox.Show("Indirizzo QR Code non valido", "Controllo dati", MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                    return;
                }
                System.Diagnostics.Process.Start(uriQr.AbsoluteUri);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            }

        private void txtCap_Leave(object sender, EventArgs e)
        {
            // Only advises when the CAP is not 5 characters; the value is kept either way.
            if (txtCap.Text.Length != 5)
            {
                MessageBox.Show("È consigliabile inserire 5 caratteri per il CAP.", "Attenzione",
                                MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }

        private void button8_Click(object sender, EventArgs e)
        {
            // Opens a new document window, non-modal and maximized. LoadDocument runs after Show,
            // with idCliente as its third argument.
            var frm = new frmDocumento();
            frm.WindowState = FormWindowState.Maximized;
            frm.Show();
            frm.LoadDocument(0, 0, idCliente);
        }

        /// <summary>
        /// Tooltip texts cached per invoice id for the form's lifetime. The first hover queries
        /// tab_dettagli and later hovers reuse the text, so detail rows changed in the meantime
        /// show only after the form is reopened.
        /// </summary>
        private readonly Dictionary<int, string> cacheDettagli = new Dictionary<int, string>();

        private void dgvInformation_CellToolTipTextNeeded(object sender,
            DataGridViewCellToolTipTextNeededEventArgs e)
        {
            // Tooltips are set only for data cells in rows with a numeric idFattura; header cells,
            // the new row and empty ids leave the tooltip unchanged.
            if (e.RowIndex < 0 || e.ColumnIndex < 0) return;

            DataGridViewRow row = dgvInformation.Rows[e.RowIndex];
            if (row.IsNewRow) return;

            object v = row.Cells["idFattura"].Value;
            if (v == null || v == DBNull.Value) return;

            int idFattura;
            if (!int.TryParse(v.ToString(), out idFattura)) return;

            try
            {
                e.ToolTipText = GetDettagliFattura(idFattura);
            }
            catch (Exception ex)
            {
                // A failed query shows its message as the tooltip. Nothing is cached in that case,
                // so the next hover queries again.
                e.ToolTipText = "Errore: " + ex.Message;
            }
        }

        /// <summary>
        /// Each line shows the description cut to 35 characters plus an ellipsis, then quantity x
        /// unit price = amount with two decimals in the current culture, e.g. "Filter  |  2.00 x
        /// 15.50 = 31.00". NULL numbers count as 0, and the total sums Importo rather than quantity
        /// times price. With no detail rows the text is "Nessun dettaglio", which is cached as
        /// well.
        /// </summary>
        private string GetDettagliFattura(int idFattura)
        {
            string cached;
            if (cacheDettagli.TryGetValue(idFattura, out cached))
                return cached;

            var sb = new System.Text.StringBuilder();
            decimal totale = 0;

            using (SqlCommand cmd = new SqlCommand(@"
        SELECT Descrizione, Quantita, Unitario, Importo
        FROM tab_dettagli
        WHERE IdTab_Fattura = @Id", Utility.ConnSQL))
            {
                cmd.Parameters.AddWithValue("@Id", idFattura);

                using (SqlDataReader rdr = cmd.ExecuteReader())
                {
                    while (rdr.Read())
                    {
                        string desc = rdr["Descrizione"].ToString();
                        if (desc.Length > 35) desc = desc.Substring(0, 35) + "…";

                        decimal q = rdr["Quantita"] == DBNull.Value ? 0 : Convert.ToDecimal(rdr["Quantita"]);
                        decimal un = rdr["Unitario"] == DBNull.Value ? 0 : Convert.ToDecimal(rdr["Unitario"]);
                        decimal imp = rdr["Importo"] == DBNull.Value ? 0 : Convert.ToDecimal(rdr["Importo"]);

                        totale += imp;

                        sb.AppendLine(string.Format(
                            "{0}  |  {1:N2} x {2:N2} = {3:N2}",
                            desc, q, un, imp));
                    }
                }
            }

            string result;
            if (sb.Length == 0)
                result = "Nessun dettaglio";
            else
            {
                sb.AppendLine("------------------------------");
                sb.Append(string.Format("Totale: {0:N2}", totale));
                result = sb.ToString();
            }

            cacheDettagli[idFattura] = result;
            return result;
        }

    }
}
