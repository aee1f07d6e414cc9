using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace SyviVel.Tabelle
{
    /// <summary>
    /// Generic editor of the rows a SELECT returns: the grid shows them and "Salva" writes the
    /// changes back to the table through a command builder (the SELECT must include the table's
    /// key). nuoveRighe lets the user add rows.
    /// </summary>
    public class frmTabelle : Form
    {
        private readonly SqlDataAdapter adapter;
        private readonly DataTable tabella = new DataTable();
        private readonly DataGridView griglia = new DataGridView { Name = "griglia", Dock = DockStyle.Fill };

        public frmTabelle(string selectSql, bool nuoveRighe)
        {
            adapter = new SqlDataAdapter(selectSql, Utility.ConString);
            new SqlCommandBuilder(adapter);
            adapter.Fill(tabella);
            griglia.AllowUserToAddRows = nuoveRighe;
            griglia.AdattaGriglia();
            griglia.DataSource = tabella;
            var salva = new Button { Name = "btnSalva", Text = "Salva", Dock = DockStyle.Bottom };
            salva.Click += (s, e) => Salva();
            Controls.Add(griglia);
            Controls.Add(salva);
            Width = 800;
            Height = 300;
        }

        internal void Salva()
        {
            try
            {
                griglia.EndEdit();
                BindingContext[tabella].EndCurrentEdit();
                adapter.Update(tabella);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Errore", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
