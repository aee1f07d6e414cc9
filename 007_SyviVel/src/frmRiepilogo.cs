/*
 * Collects report filters and opens frmreport with them. On load, the combos are filled from
 * lookup tables and left blank, the year defaults to the current one, and both date pickers show
 * nothing. Search turns each set filter into an " AND ..." clause, adds it to one string and
 * passes that string to a RiepilogoDoc report. A date picker's text stays " " until its value
 * changes, and that marker tells Search whether a date was chosen.
 */
using System;
using System.Windows.Forms;
using SyviVel.Report;

namespace SyviVel
{
    public partial class frmRiepilogo : Form
    {

        public frmRiepilogo()
        {
            InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void frmRiepilogo_Load(object sender, EventArgs e)
        {
            // A custom format of a single space makes the picker look empty; Search tests Text ==
            // " " for this state.
            dataDal.Format = DateTimePickerFormat.Custom;
            dataDal.CustomFormat = " ";

            dataAl.Format = DateTimePickerFormat.Custom;
            dataAl.CustomFormat = " ";

            txtAnno.Text = DateTime.Now.Year.ToString();

            // CaricaComboBox returns the combo, which is assigned back before the value and
            // display members are set.
            cboClienti = Extension.CaricaComboBox(cboClienti, TabellePerCombo.Tab_Clienti, false, "idcliente, Ragione", "", "");
            cboClienti.ValueMember = "IdCliente";
            cboClienti.DisplayMember = "Ragione";

            tipoDocComboBox = Extension.CaricaComboBox(tipoDocComboBox, TabellePerCombo.Documenti, false, "Identificativo,TipiFatture", "","ORDER BY TipiFatture");
            tipoDocComboBox.ValueMember = "Identificativo";
            tipoDocComboBox.DisplayMember = "TipiFatture";

            agenteComboBox = Extension.CaricaComboBox(agenteComboBox, TabellePerCombo.Tab_Agenti, false, "IdAgente,RagioneA", "", "");
            agenteComboBox.ValueMember = "IdAgente";
            agenteComboBox.DisplayMember = "RagioneA";

            idTab_TipoPagamentoComboBox = Extension.CaricaComboBox(idTab_TipoPagamentoComboBox, TabellePerCombo.Tab_TipoPag, false, "IdTipoPag,Nome", "", "");
            idTab_TipoPagamentoComboBox.ValueMember = "IdTipoPag";
            idTab_TipoPagamentoComboBox.DisplayMember = "Nome";
            
            // Emptying the text leaves no filter preselected, since Search skips any combo whose
            // Text is "".
            cboClienti.Text ="";
            tipoDocComboBox.Text="";
            idTab_TipoPagamentoComboBox.Text="" ;
            agenteComboBox.Text= "";

        }

        private void button2_Click(object sender, EventArgs e)
        {
            Search();        
        }

        private void Search()
        {

          
            string strSql = "";
            int anno;

            // The customer clause is added only when the selected value is numeric, so typed text
            // that matches no item adds nothing.
            if (cboClienti.Text != "") if (cboClienti.SelectedValue != null && cboClienti.SelectedValue.ToString().IsNumeric()) strSql += " AND IdTab_Cliente=" + cboClienti.SelectedValue;
            // Single quotes in the value are doubled to keep the SQL string literal intact.
            if (tipoDocComboBox.Text != "") strSql += " AND TipoDoc='" + Convert.ToString(tipoDocComboBox.SelectedValue).Replace("'", "''") + "' ";
            if (idTab_TipoPagamentoComboBox.Text != "") strSql += " AND IdTab_TipoPagamento='" + Convert.ToString(idTab_TipoPagamentoComboBox.SelectedValue).Replace("'", "''") + "' ";
            if (agenteComboBox.Text != "") strSql += " AND Agente='" + Convert.ToString(agenteComboBox.SelectedValue).Replace("'", "''") + "' ";
            // Ticking both checkboxes adds both clauses, joined by AND.
            if (ckeClose.Checked) strSql += " AND Evasa=1";
            if (ckeOpen.Checked) strSql += " AND (Evasa=0 OR Evasa is null)";
            // Group checkboxes combine into one list; a document in any ticked group matches.
            string gruppi = "";
            if (ckeFatture.Checked) gruppi += ",'V'";
            if (ckeFattAcq.Checked) gruppi += ",'A'";
            if (ckeCorr.Checked) gruppi += ",'C'";
            // Substring(1) drops the leading comma, e.g. Fatture and Corrispettivi ticked give
            // ",'V','C'" and then "'V','C'".
            if (gruppi != "") strSql += " AND GroupSel IN (" + gruppi.Substring(1) + ")";
            // Each picked date bounds its own side of the range; the year filter is ignored only
            // when both dates were picked.
            if (dataDal.Text != " ") strSql += " AND DataFattura >= " + Utility.ConvertDataSql(dataDal.Value);
            if (dataAl.Text != " ") strSql += " AND DataFattura <= " + Utility.ConvertDataSql(dataAl.Value);
            // The text is trimmed before parsing, and a year that does not parse as int adds no
            // clause.
            if ((dataDal.Text == " " || dataAl.Text == " ") && txtAnno.Text != "" && int.TryParse(txtAnno.Text.Trim(), out anno)) strSql =strSql + " AND Anno = " + anno + " ";



            // The string goes to the report as built: empty when no filter is set, otherwise
            // starting with " AND". The report opens without blocking this form.
            Form frm = new frmreport(strSql, frmreport.TypeReport.RiepilogoDoc);
            frm.Show();

                
            }
                
        private void dataDal_ValueChanged(object sender, EventArgs e)
        {
            // After the first change, the text is a real date and no longer " ", so Search
            // includes this bound.
            dataDal.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dataDal.CustomFormat = "dd/MM/yyyy";
        }

        private void dataAl_ValueChanged(object sender, EventArgs e)
        {
            dataAl.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            dataAl.CustomFormat = "dd/MM/yyyy";
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {   
            // The customer form opens modally, and only when a numeric customer id is selected.
            if (cboClienti.SelectedValue != null && cboClienti.SelectedValue.ToString().IsNumeric())
            {
                frmClienti frmCli = new frmClienti();
                frmCli.LoadOrders(int.Parse(cboClienti.SelectedValue.ToString()));
                frmCli.ShowDialog(this);
            }
        }
    }
}
