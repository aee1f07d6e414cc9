/*
 * Lists a customer's documents of one type in a grid, lets the user tick some, and passes their
 * ids to the INSERTINDOC stored procedure together with a destination document id. InsertDoc must
 * run before the form is shown, because the Load handler reads the customer and type it stores.
 * After the procedure runs, the calling frmDocumento is refreshed and this dialog closes; the
 * hidden IdFattura column carries each row's id.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Data.SqlClient;
using SyviVel.Classi;


namespace SyviVel
{
    public partial class frmIncludiDoc : Form
    {
        /// <summary>
        /// Calling document form, set in InsertDoc and refreshed after a successful include.
        /// </summary>
        private frmDocumento frmArrivo;

        String TipoDoc;
        String DescrTipoDoc;
        Int32 idCliente;

        private int IDDoc;

        public frmIncludiDoc()
        {
            InitializeComponent();
        }

        private void frmIncludiDoc_Load(object sender, EventArgs e)
        {
            this.dgvInformation.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
            // With auto-generation off, only the designer columns appear, bound by their
            // DataPropertyName values DataFattura, Type and IdFattura.
            dgvInformation.AutoGenerateColumns = false;
            dgvInformation.DataSource = Extension.ListaDocumenti(idCliente, 0, "", TipoDoc, true, false, false);

        }

        /// <summary>
        /// Stores the context used by Load and button1_Click; call it before showing the form.
        /// </summary>
        internal void InsertDoc(frmDocumento FrmArrivo, int mIdCliente, string mTipoDoc, int ID, string mDescrTipoDoc)
        {
            idCliente = mIdCliente;
            this.frmArrivo = FrmArrivo;
            TipoDoc = mTipoDoc;
            IDDoc = ID;
            DescrTipoDoc = mDescrTipoDoc;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            try
            {
                int counter;
                int recordCount = 0;
                String IDlist = "";
                for (counter = 0; counter < dgvInformation.Rows.Count; counter++)
                {
                    // A checkbox cell the user never touched can hold null, so it is tested before
                    // the cast to bool.
                    if (dgvInformation.Rows[counter].Cells["Seleziona"].Value != null )
                    {
                        if ((bool)(dgvInformation.Rows[counter].Cells["Seleziona"].Value) == true)
                        {
                            // Joins the ids of ticked rows with commas, e.g. ticked rows with ids
                            // 12 and 40 give "12,40"; with nothing ticked the list stays "".
                            if (recordCount > 0)
                            { IDlist = IDlist + "," + dgvInformation.Rows[counter].Cells["IdFattura"].Value.ToString(); }
                            else
                            { IDlist = dgvInformation.Rows[counter].Cells["IdFattura"].Value.ToString(); };
                            recordCount += 1;
                        }
                    }
                } //fine for

             RegSettings rs = new RegSettings();

             SqlCommand Comand = new SqlCommand("INSERTINDOC", Utility.ConnSQL);
             Comand.CommandType = CommandType.StoredProcedure;
             Comand.Parameters.Add("@IdDocumentiString", SqlDbType.NVarChar);
             Comand.Parameters.Add("@IDfatturaDestinazione", SqlDbType.Int);
             Comand.Parameters.Add("@Descr", SqlDbType.NVarChar);
             Comand.Parameters.Add("@ConvertDoc", SqlDbType.Bit);
             Comand.Parameters["@IdDocumentiString"].Value = IDlist;
             Comand.Parameters["@IDfatturaDestinazione"].Value = IDDoc;
             Comand.Parameters["@Descr"].Value = DescrTipoDoc;
             // @ConvertDoc takes the MagazzinoDocOriginale value from RegSettings.
             Comand.Parameters["@ConvertDoc"].Value = rs.MagazzinoDocOriginale;
             // The scalar result is not used; the call runs the procedure on the shared
             // Utility.ConnSQL connection.
             Comand.ExecuteScalar();

             // The caller reloads before this dialog closes, so it shows the included documents.
             frmArrivo.RefreshContext();
             this.Close();
            }
             catch (SqlException ex)
            {
                // Only SqlException is caught here; any other exception leaves the handler.
                MessageBox.Show(ex.Message);
             }
            }
        
        private void button2_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
