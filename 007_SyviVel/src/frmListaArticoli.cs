/*
 * Searches articles and lists them in a grid, then hands the chosen row to whichever caller set up
 * the form. SearchArticoli builds a SELECT from the filter fields and the two VAT checkboxes,
 * keeps it in selectQueryString for printing, and binds the result to dtgArticoli. A double click
 * or Enter goes through EseguiArticolo, which picks the action by the state set before the form is
 * shown. SelezionaPerAbbinamento returns the article's id and code with DialogResult OK, the
 * document overload of InsertDettaglio adds a detail line to the caller's binding source, and the
 * Banco overload writes the barcode back to the caller. With none of these set, the article opens
 * for editing. The checkbox states are read from RegSettings on load and written back after every
 * search.
 */
using SyviVel.Classi;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel
{
    public partial class frmListaArticoli : Form
    {
        /// <summary>
        /// Set only by SelezionaPerAbbinamento; when true it takes precedence over the document and
        /// Banco modes in EseguiArticolo.
        /// </summary>
        bool selezionePerAbbinamento;
        /// <summary>
        /// Article whose row is made current after each search in abbinamento mode; null means no
        /// preselection.
        /// </summary>
        int? articoloCorrenteAbbinamento;

        /// <summary>
        /// Read by the caller after DialogResult OK; stays null unless a row was chosen in
        /// abbinamento mode.
        /// </summary>
        internal int? ArticoloSelezionato { get; private set; }
        internal string CodiceArticoloSelezionato { get; private set; }

        internal void SelezionaPerAbbinamento(int? articoloCorrente)
        {
            selezionePerAbbinamento = true;
            articoloCorrenteAbbinamento = articoloCorrente;
            // Cleared so a caller that reads these after a cancel gets null rather than an earlier
            // choice.
            ArticoloSelezionato = null;
            CodiceArticoloSelezionato = null;
            Text = "Abbina ad articolo - doppio clic o Invio per selezionare";
        }
        /// <summary>
        /// These four are filled by the InsertDettaglio overloads; when both callers are set,
        /// frmArrivo wins in EseguiArticolo.
        /// </summary>
        BindingSource BDS;
        frmDocumento frmArrivo;
        Banco frmBancoArrivo;
        TextBox txtBancoCod;
        /// <summary>
        /// Zero unless the document overload of InsertDettaglio supplies a client; it is used for
        /// the price lookup.
        /// </summary>
        int idCliente = new int();
        /// <summary>
        /// Query of the last search, reused by the print button so the report matches the grid's
        /// filters.
        /// </summary>
        string selectQueryString;
        public frmListaArticoli()
        {
            InitializeComponent();
        }

       

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmListaArticoli_Load(object sender, EventArgs e)
        {
            
            RegSettings regSettings = new RegSettings();
            // Restored before the first SearchArticoli call, because the query shape depends on
            // these two boxes.
            ckeListiniIvati.Checked = regSettings.ImportiIvat_ListaArticoli;
            ckeAcquisto.Checked = regSettings.ImportiIvat_ListaFornitore;
            // carico la ricerca della categoria.
            cmbCategorie = Extension.CaricaComboBox(cmbCategorie, TabellePerCombo.Tab_CategoriaArt, true);
            cmbCategorie.ValueMember = "IdCategoriaArt";
            cmbCategorie.DisplayMember = "NomeCatArt";
            // carico la ricerca della sottocategoria.
            cmbSottoCat = Extension.CaricaComboBox(cmbSottoCat, TabellePerCombo.Tab_Sotto, true);
            cmbSottoCat.ValueMember = "IdSottoCat";
            cmbSottoCat.DisplayMember = "NomeSotto";

            // The supplier list only holds Tab_Clienti rows with Fornitore=1.
            cboFornitore = Extension.CaricaComboBox(cboFornitore, TabellePerCombo.Tab_Clienti, true, "IdCliente,Ragione"," WHERE Fornitore=1");
            cboFornitore.ValueMember = "IdCliente";
            cboFornitore.DisplayMember = "Ragione";
            SearchArticoli();


        }

        private void btnRicerca_Click(object sender, EventArgs e)
        {
            // Combo values go through ReturnIntero, and a value of 0 or less leaves that filter
            // out of the query.
            SearchArticoli(txtDescr.Text, txtCodice.Text, txtCodBarre.Text, Extension.ReturnIntero(cmbCategorie.SelectedValue.ToString()), Extension.ReturnIntero(cmbSottoCat.SelectedValue.ToString()),Extension.ReturnIntero(cboFornitore.SelectedValue.ToString()));
        }
        private void SearchArticoli(string DescArt = "", string Codice = "", string CodiceBarre = "", int idCategoria = 0, int idSottoCategoria = 0,int idFornitore=0)
        {
            SqlDataAdapter sqlda = null;
            SqlCommandBuilder sqlcmb = null;
            BindingSource bindingSource = null;
            System.Data.DataTable dt = null;

            string queryCondizional = "";
            string listaIva = "Tab_Articoli.ListA1, Tab_Articoli.ListB1, Tab_Articoli.ListC1,";
            string listaIvaAcquisto = "Tab_Articoli.PrezzoForn1,";
            RegSettings regSettings=new RegSettings ();

            // Each non-empty filter appends an AND clause. Description and code are prefix matches
            // (LIKE 'text%') after Utility.SQLEncrypt, and the barcode must match exactly, with
            // single quotes doubled.
            if (DescArt != "") queryCondizional = "AND Tab_Articoli.DescrArt like '" + Utility.SQLEncrypt(DescArt) + "%'";
            if (Codice != "") queryCondizional = queryCondizional + "AND Tab_Articoli.Cod like '" + Utility.SQLEncrypt(Codice) + "%'";
            if (CodiceBarre != "") queryCondizional = queryCondizional + "AND Tab_Articoli.CodBarre = '" + CodiceBarre.Replace("'", "''") + "'";
            if (idCategoria>0) queryCondizional = queryCondizional + "AND Tab_Articoli.IdCategoria = " + idCategoria;
            if (idSottoCategoria > 0) queryCondizional = queryCondizional + "AND Tab_Articoli.IdSotto = " + idSottoCategoria;
            if (idFornitore > 0) queryCondizional = queryCondizional + "AND Tab_Articoli.Fornitore = " + idFornitore;
            // The visible price columns are bound to the aliases ListA1/ListB1/ListC1, so either
            // branch feeds them. Checked adds VAT as price + price*Aliquota/100, e.g. ListA 10
            // with Aliquota 22 shows 12.2.
            if (ckeListiniIvati.Checked) listaIva = "(dbo.Tab_Articoli.ListA + dbo.Tab_Articoli.ListA * dbo.Tab_Iva.Aliquota / 100)  AS ListA1, (dbo.Tab_Articoli.ListB + dbo.Tab_Articoli.ListB * dbo.Tab_Iva.Aliquota / 100)  AS ListB1,(dbo.Tab_Articoli.ListC + dbo.Tab_Articoli.ListC * dbo.Tab_Iva.Aliquota / 100)  AS ListC1,"; else listaIva = "Tab_Articoli.ListA AS ListA1, Tab_Articoli.ListB AS ListB1, Tab_Articoli.ListC AS ListC1,";

            // Same rule for the purchase price under the alias PrezzoForn1; the hidden PrezzoForn
            // column always carries the raw value.
            if (ckeAcquisto.Checked) listaIvaAcquisto = "(dbo.Tab_Articoli.PrezzoForn + dbo.Tab_Articoli.PrezzoForn * dbo.Tab_Iva.Aliquota / 100)  AS PrezzoForn1,"; else listaIvaAcquisto = "Tab_Articoli.PrezzoForn AS PrezzoForn1,";

            // TOP(10000) caps the result. The inner join with Tab_Iva drops articles whose ArtIva
            // has no CodiceIva, while missing category, subcategory, brand or supplier only yield
            // nulls. The idArticolo>0 condition gives every appended clause a preceding condition
            // to join with AND.
            selectQueryString = "SELECT TOP(10000) Tab_Articoli.PrezzoForn ,Tab_Articoli.ListA , Tab_Articoli.ListB , Tab_Articoli.ListC ,Tab_Articoli.IdArticolo,Tab_Articoli.DescrArt, Tab_Articoli.Cod, Tab_Articoli.ArtIva, " + listaIva + listaIvaAcquisto+ " Tab_Articoli.CodBarre,Tab_CategoriaArt.NomeCatArt, Tab_Sotto.NomeSotto, Tab_Marche.NomeMarca,Tab_Clienti.Ragione,Tab_Articoli.IdUnita,dbo.Tab_Articoli.ConRitAcc FROM Tab_Sotto RIGHT OUTER JOIN  Tab_Iva INNER JOIN  Tab_Articoli ON Tab_Iva.CodiceIva = Tab_Articoli.ArtIva LEFT OUTER JOIN Tab_Clienti ON Tab_Articoli.Fornitore = Tab_Clienti.IdCliente ON Tab_Sotto.IdSottoCat = Tab_Articoli.IdSotto LEFT OUTER JOIN Tab_Marche ON Tab_Articoli.IdTabMarca = Tab_Marche.IdMarca LEFT OUTER JOIN  Tab_CategoriaArt ON Tab_Articoli.IdCategoria = Tab_CategoriaArt.IdCategoriaArt WHERE Tab_Articoli.idArticolo>0 " + queryCondizional + " ORDER BY Tab_Articoli.DescrArt";
            sqlda = new SqlDataAdapter(selectQueryString, Utility.ConnSQL);
            sqlcmb = new SqlCommandBuilder(sqlda);
            dt = new System.Data.DataTable();
            sqlda.Fill(dt);
            bindingSource = new BindingSource();
            bindingSource.DataSource = dt;
            dtgArticoli.AlternatingRowsDefaultCellStyle.BackColor = System.Drawing.Color.Gainsboro;
            // Only the designer columns are shown, matched to the query fields by
            // DataPropertyName.
            dtgArticoli.AutoGenerateColumns = false;
            dtgArticoli.DataSource = bindingSource;
            // AllowUserToAddRows is false, so RowCount equals the number of rows returned.
            toolStripStatusLabel.Text = "Articoli: " + dtgArticoli.RowCount.ToString();
            dtgArticoli.Focus();

            if (selezionePerAbbinamento && articoloCorrenteAbbinamento != null)
            {
                foreach (DataGridViewRow riga in dtgArticoli.Rows)
                {
                    DataRowView view = riga.DataBoundItem as DataRowView;
                    if (view != null && Convert.ToInt32(view["IdArticolo"]) == articoloCorrenteAbbinamento.Value)
                    {
                        foreach (DataGridViewCell cella in riga.Cells)
                        {
                            // Column 0 (IdArticolo) is hidden, and DataGridView refuses an
                            // invisible cell as CurrentCell, so the first visible cell of the row
                            // is used.
                            if (!cella.Visible) continue;
                            dtgArticoli.CurrentCell = cella;
                            break;
                        }
                        break;
                    }
                }
            }

            // Saved after each search so the next opening restores the same VAT choices.
            regSettings.ImportiIvat_ListaArticoli = ckeListiniIvati.Checked;
            regSettings.ImportiIvat_ListaFornitore = ckeAcquisto.Checked;
        }

        private void dtgArticoli_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            EseguiArticolo();   
        }

        internal void InsertDettaglio(ref BindingSource bindingDettagli, frmDocumento FrmArrivo, int Cliente)
        {
            BDS = bindingDettagli;
            frmArrivo = FrmArrivo;
            idCliente = Cliente;
        }
        internal void InsertDettaglio(ref TextBox txt,Banco FrmArrivo)
        {
            // The Banco caller receives the chosen row's barcode in this text box.
            txtBancoCod = txt;
            frmBancoArrivo = FrmArrivo;

        }

        private void dtgArticoli_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.KeyCode == Keys.Return)
                {
                    EseguiArticolo();
                }
                if (e.KeyCode == Keys.Escape) this.Close();
                // Enter selects the row, Escape closes the form, and the Menu (Alt) key jumps back
                // to the code filter.
                if (e.KeyCode == Keys.Menu) txtCodice.Focus();
            }
            catch (Exception )
            {
            }
        }
        private void EseguiArticolo()
        {
            if (selezionePerAbbinamento)
            {
                // CurrentRow is null on an empty grid; IsNew skips a placeholder row.
                DataRowView riga = dtgArticoli.CurrentRow == null ? null : dtgArticoli.CurrentRow.DataBoundItem as DataRowView;
                if (riga == null || riga.IsNew) return;
                ArticoloSelezionato = Convert.ToInt32(riga["IdArticolo"]);
                CodiceArticoloSelezionato = riga["Cod"] == DBNull.Value ? null : Convert.ToString(riga["Cod"]);
                DialogResult = DialogResult.OK;
                Close();
                return;
            }
            if (frmArrivo != null)
            {
                // The form stays open after an insertion, so several articles can be added in a
                // row.
                InsertInDocumento(dtgArticoli.CurrentCell.RowIndex);
            }
            else  if (frmBancoArrivo != null)
            {
                // Cells[3] is the CodBarre column in the designer's column order; the Banco caller
                // then runs its barcode search on it.
                txtBancoCod.Text= this.dtgArticoli.Rows[dtgArticoli.CurrentCell.RowIndex].Cells[3].Value.ToString();
                frmBancoArrivo.AvvioSearchBarcode();
                this.Close();
            }
                else
            {
            if (dtgArticoli.CurrentCell != null && dtgArticoli.CurrentCell.RowIndex > -1 && dtgArticoli.CurrentCell.ColumnIndex > -1)
            {
                frmArticolo articolo = new frmArticolo();
                // Cells[0] is the hidden IdArticolo column.
                articolo.LoadArt(int.Parse(dtgArticoli.Rows[dtgArticoli.CurrentCell.RowIndex].Cells[0].Value.ToString()));
                articolo.ShowDialog(this);
                // Re-runs the search with the current filters so the edits show up in the grid.
                this.btnRicerca.PerformClick();
            }
            }
        }
        private void InsertInDocumento(int IndiceRow)
        {
            // RowIndex is -1 when no row is selected.
            if (IndiceRow < 0) return; // verifico se c'è la selezione.

            // Discards any edit pending in the caller's binding source before the new line is
            // added.
            BDS.CancelEdit();
            // The result is read from Utility.PrezzoResult below, so this call must come before
            // the Unitario and Importo assignments.
            Utility.GetPrezzoFinale(Utility.SafeToInt(idCliente), (int)dtgArticoli.Rows[IndiceRow].Cells[0 /*IdArticolo*/].Value);

            clsDB.Tab_Dettagli dettaglio = new clsDB.Tab_Dettagli();
            dettaglio.CodArt = dtgArticoli.Rows[IndiceRow].Cells["cod"].Value.ToString();
            dettaglio.Descrizione = dtgArticoli.Rows[IndiceRow].Cells["descrArt"].Value.ToString();
            dettaglio.CodArticolo = (int)dtgArticoli.Rows[IndiceRow].Cells[0].Value;
            dettaglio.Iva = dtgArticoli.Rows[IndiceRow].Cells["ArtIva"].Value.ToString();
            // With quantity fixed at 1, Importo equals the unit price.
            dettaglio.Quantita = 1;
            dettaglio.Unitario = Utility.PrezzoResult.PrezzoFinale;
            // The raw purchase price from the hidden PrezzoForn column is used; a non-decimal
            // value such as DBNull becomes 0.
            dettaglio.Acquisto = dtgArticoli.Rows[IndiceRow].Cells["PrezzoForn"].Value is decimal acquisto ? acquisto : 0;
            dettaglio.Importo = Utility.PrezzoResult.PrezzoFinale;
            dettaglio.Mag = true;
            dettaglio.Caricato = false;
            dettaglio.idMag = 1;
            dettaglio.SoggettoRitAcc = Extension.ReturnBool(dtgArticoli.Rows[IndiceRow].Cells["ConRitAcc"].Value.ToString());
            dettaglio.Unitam = dtgArticoli.Rows[IndiceRow].Cells["IdUnita"].Value.ToString();
            BDS.Add(dettaglio);
            // Lets the document form react to the added line.
            frmArrivo.UpdateBalance();
            txtCodice.Focus();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // Prints whatever the last search selected, not the rows currently visible after any
            // grid sorting.
            System.Windows.Forms.Form MyForm = new Report.frmreport(selectQueryString, Report.frmreport.TypeReport.rptListaArticoli);
            MyForm.Show();
        }

        private void button3_Click(object sender, EventArgs e)
        {
                // Same edit path as EseguiArticolo's fallback, but here the search re-runs even
                // when no row is selected.
                if (dtgArticoli.CurrentCell != null && dtgArticoli.CurrentCell.RowIndex > -1 && dtgArticoli.CurrentCell.ColumnIndex > -1)
                {
                    frmArticolo articolo = new frmArticolo();
                    articolo.LoadArt(int.Parse(dtgArticoli.Rows[dtgArticoli.CurrentCell.RowIndex].Cells[0].Value.ToString()));
                    articolo.ShowDialog(this);
                }
            this.btnRicerca.PerformClick();
        }

        private void dtgArticoli_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            DataGridViewRow rw = dtgArticoli.Rows[e.RowIndex];
            // Availability is the sum of Caricata minus Scaricata over V_Magazzino rows for this
            // article id. It is shown in the window title next to the description.
            string bl=Extension.ValoreUnico("SELECT SUM(Caricata - Scaricata) as Disponibile , CodArticolo FROM V_Magazzino GROUP BY CodArticolo HAVING (CodArticolo = " + rw.Cells["IdArticolo"].Value.ToString() + ")");
           
            this.Text = rw.Cells["descrArt"].Value.ToString()+"   "+ bl ;

        }

        private void button4_Click(object sender, EventArgs e)
        {
            // Opens an empty article form for a new entry, then refreshes the list.
            frmArticolo articolo = new frmArticolo();
            articolo.ShowDialog(this);
            this.btnRicerca.PerformClick();
        }

        private void frmListaArticoli_KeyDown(object sender, KeyEventArgs e)
        {
            // KeyPreview is on, so the form sees Escape even while a child control has focus.
            if (e.KeyCode.ToString() == "Escape")
            {
                this.Close();
            }
        }
    }
}
