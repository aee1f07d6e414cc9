/*
 * Checks the username and password against dbo.Utenti through a single parameterized query on the
 * shared Utility.ConnSQL connection. A match stores the user id, sets DialogResult OK and closes
 * the form. A miss shows an error, clears the password and moves the focus back to it. Database
 * errors appear in the same label, and the form stays open for another try. Enter presses Accedi
 * and Esc presses Esci.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel
{
    /// <summary>
    /// Login against dbo.Utenti (Username, Password as stored). On success sets
    /// Utility.idUtenteConnesso and closes; closed without a login, the program ends (Program.Main).
    /// </summary>
    public class frmLogin : Form
    {
        private readonly TextBox txtUtente = new TextBox { Name = "txtUtente", Location = new Point(110, 20), Width = 200 };
        private readonly TextBox txtPassword = new TextBox { Name = "txtPassword", Location = new Point(110, 55), Width = 200, UseSystemPasswordChar = true };
        private readonly Label lblErrore = new Label { Name = "lblErrore", Location = new Point(20, 88), Size = new Size(300, 20), ForeColor = Color.Firebrick };
        private readonly Button btnAccedi = new Button { Name = "btnAccedi", Text = "Accedi", Location = new Point(150, 115), Width = 75 };
        private readonly Button btnEsci = new Button { Name = "btnEsci", Text = "Esci", Location = new Point(235, 115), Width = 75, DialogResult = DialogResult.Cancel };

        public frmLogin()
        {
            Text = "SyviVel - Accesso";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(330, 155);
            Controls.Add(new Label { Text = "Utente", Location = new Point(20, 23), AutoSize = true });
            Controls.Add(new Label { Text = "Password", Location = new Point(20, 58), AutoSize = true });
            Controls.AddRange(new Control[] { txtUtente, txtPassword, lblErrore, btnAccedi, btnEsci });
            AcceptButton = btnAccedi;
            CancelButton = btnEsci;
            btnAccedi.Click += btnAccedi_Click;
            // Run by Application.Run, not ShowDialog: the button's DialogResult alone does not close the form.
            btnEsci.Click += (s, e) => Close();
        }

        private void btnAccedi_Click(object sender, EventArgs e)
        {
            try
            {
                // The command does not open Utility.ConnSQL. ExecuteScalar therefore needs that
                // connection already open; otherwise the exception message ends up in lblErrore.
                using (SqlCommand cmd = new SqlCommand("SELECT TOP (1) idUtente FROM dbo.Utenti WHERE Username = @Username AND Password = @Password", Utility.ConnSQL))
                {
                    // Only the username is trimmed. " mario " matches "mario", but the password
                    // must match exactly as typed, spaces included.
                    cmd.Parameters.AddWithValue("@Username", txtUtente.Text.Trim());
                    cmd.Parameters.AddWithValue("@Password", txtPassword.Text);
                    object id = cmd.ExecuteScalar();
                    // ExecuteScalar returns null when no row matches. In that case the user id is
                    // left as it was.
                    if (id == null)
                    {
                        lblErrore.Text = "Utente o password errati.";
                        txtPassword.Clear();
                        txtPassword.Focus();
                        return;
                    }
                    // Convert.ToInt32 accepts whichever integer type the column returns.
                    Utility.idUtenteConnesso = Convert.ToInt32(id);
                }
                // DialogResult OK is set only after the id has been stored, so it marks a
                // completed login. Close is still needed because the form is not shown as a
                // dialog.
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // After an error the form stays open and the stored user id is left unchanged.
                lblErrore.Text = ex.Message;
            }
        }
    }
}
