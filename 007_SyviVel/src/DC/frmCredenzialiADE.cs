/*
 * Edits the Agenzia Entrate credentials and the online-document options for company row ID=1. On
 * load, the form copies RegSettings flags into the checkboxes and binds the text boxes and the
 * Società box to that row. PIN and password are decrypted for display and encrypted when written
 * back. APPLICA assigns the flags to a RegSettings instance and adds or removes the LormeVan entry
 * in the Windows Run key. It then pushes the control values into the row and saves it through the
 * adapter.
 */
using SyviVel.Classi;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
namespace SyviVel.DC
{
    public partial class frmCredenzialiADE : Form
    {
        /// <summary>
        /// Built by ConnessioneAzienda during Load and reused by button1_Click. To generate UPDATE
        /// commands, SqlCommandBuilder needs the selected table to have a primary key or unique
        /// column.
        /// </summary>
        SqlDataAdapter da1;
        SqlCommandBuilder cmdBuilder;
        BindingSource bindingSource;
        DataTable dt;
        public frmCredenzialiADE()
        {
            InitializeComponent();
        }

        private void button3_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// The registry is changed before the database. If the save fails, the message is shown and
        /// the form stays open, but the Run key change has already been applied.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            RegSettings c = new RegSettings();
            c.EnableDC = ckeAbilitaDC.Checked;
            c.AutoLormeVan = ckeAutoLormeVan.Checked;
            string nomeApp = "LormeVan";
            string percorsoExe = System.Windows.Forms.Application.StartupPath + @"\LormeVan.exe";

            // Opened writable under HKCU, so the startup entry applies only to the current Windows
            // user. CreateSubKey opens the key, or makes it where it is missing (Mono's registry).
            var key = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Run");

            // Passing false to DeleteValue means a missing entry is not an error.
            if (ckeAutoLormeVan.Checked)
            {
                // Aggiunge al riavvio
                key.SetValue(nomeApp, percorsoExe);
            }
            else
            {
                // Rimuove dal riavvio
                key.DeleteValue(nomeApp, false);
            }
            try
            {
                // The typed values are written to the row (Mono's EndEdit writes none) and EndEdit
                // commits it into dt first; without them Update would miss the typed values.
                bindingSource.ScriviControlli();
                bindingSource.EndEdit();
                // Update sends only rows that changed since the AcceptChanges call at the end of
                // ConnessioneAzienda.
                da1.Update(dt);
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private void ConnessioneAzienda()
        {
            da1 = new SqlDataAdapter("SELECT * FROM Azienda where ID=1", Utility.ConnSQL);
            cmdBuilder = new SqlCommandBuilder(da1);
            dt = new DataTable("Azienda");
            da1.TableMappings.Add("Table", "Azienda");
            da1.Fill(dt);
            bindingSource = new System.Windows.Forms.BindingSource();
            bindingSource.DataSource = dt;
            SqlDataAdapter da2 = new SqlDataAdapter("SELECT NomeRegime + ' - ' + CodiceRegime as NomeRegime,CodiceRegime FROM Tab_ClasseRegime", Utility.ConnSQL);
            DataTable dt2 = new DataTable();
            da2.Fill(dt2);
            BindingSource bindingSourceTab_ClasseRegime = new BindingSource();
            bindingSourceTab_ClasseRegime.DataSource = dt2;
            txtPiva.DataBindings.Clear();
            txtCodFiscale.DataBindings.Clear();
            ckeSocieta.DataBindings.Clear();
            // Plain fields write to the row on every keystroke. PIN and password use OnValidation,
            // so their Parse handler encrypts once, when the control validates.
            txtPiva.DataBindings.Add("text", bindingSource, "PIva", false, DataSourceUpdateMode.OnPropertyChanged);
            txtCodFiscale.DataBindings.Add("text", bindingSource, "CodFiscale", false, DataSourceUpdateMode.OnPropertyChanged);
            ckeSocieta.DataBindings.Add("Checked", bindingSource, "SocietaADE", false, DataSourceUpdateMode.OnPropertyChanged);
            Binding b1 = txtPinAde.DataBindings.Add("text", bindingSource, "PinAgenzia", false, DataSourceUpdateMode.OnValidation);
            Binding b2 = txtPWDADE.DataBindings.Add("text", bindingSource, "PwdAgenzia", false, DataSourceUpdateMode.OnValidation);
            EseguiBindingCrypto(b1);
            EseguiBindingCrypto(b2);
            bindingSource.ScriviDigitando();
            // Marks the loaded row Unchanged, so values written while the bindings were set up do
            // not count as edits for da1.Update.
            dt.AcceptChanges();
        }
        private void EseguiBindingCrypto(Binding binding)
        {

            // Parse runs from control to row. Any non-null text is encrypted, including an empty
            // string.
            binding.Parse += (s, e) => {
                if (e.Value != null)
                {
                    e.Value = SicurezzaPaasword.Encrypt(e.Value.ToString());
                }
            };

            // Format runs from row to control. DBNull and null are shown unchanged, and other
            // values are decrypted for display.
            binding.Format += (s, e) => {
                if (e.Value != null && e.Value != DBNull.Value)
                {
                    try
                    {
                        e.Value = SicurezzaPaasword.Decrypt(e.Value.ToString());
                    }
                    catch
                    {
                        e.Value = ""; // Se la decodifica fallisce, mostriamo campo vuoto
                    }
                }
            };
        }
        /// <summary>
        /// Setting Checked fires CheckedChanged only when the value changes, so AbilitaDC is also
        /// called explicitly to cover the unchanged case.
        /// </summary>
        private void frmCredenzialiADE_Load(object sender, EventArgs e)
        {
            RegSettings reg = new RegSettings();
            ckeAbilitaDC.Checked = reg.EnableDC;
            ckeAutoLormeVan.Checked = reg.AutoLormeVan;
            ConnessioneAzienda();
            AbilitaDC();
        }

        private void ckeAbilitaDC_CheckedChanged(object sender, EventArgs e)
        {
            AbilitaDC();
        }
        /// <summary>
        /// ckeSocieta is not included and stays enabled whatever ckeAbilitaDC shows.
        /// </summary>
        private void AbilitaDC()
        {
            txtCodFiscale.Enabled = ckeAbilitaDC.Checked;
            txtPiva.Enabled = ckeAbilitaDC.Checked;
            txtPinAde.Enabled = ckeAbilitaDC.Checked;
            txtPWDADE.Enabled = ckeAbilitaDC.Checked;
            ckeAutoLormeVan.Enabled = ckeAbilitaDC.Checked;

        }
    }
}
