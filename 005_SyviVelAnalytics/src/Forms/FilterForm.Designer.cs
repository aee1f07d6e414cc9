using System.Windows.Forms;

namespace SyviVel.Analytics.Forms
{
    partial class FilterForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.lblColonna = new System.Windows.Forms.Label();
            this.cboOperatore = new System.Windows.Forms.ComboBox();
            this.txtValore1 = new System.Windows.Forms.TextBox();
            this.txtValore2 = new System.Windows.Forms.TextBox();
            this.btnApplica = new System.Windows.Forms.Button();
            this.btnAnnulla = new System.Windows.Forms.Button();
            this.cboValore = new System.Windows.Forms.ComboBox();
            this.dtpValore1 = new System.Windows.Forms.DateTimePicker();
            this.dtpValore2 = new System.Windows.Forms.DateTimePicker();

            this.SuspendLayout();

            // 
            // lblColonna
            // 
            this.lblColonna.AutoSize = true;
            this.lblColonna.Location = new System.Drawing.Point(12, 9);
            this.lblColonna.Name = "lblColonna";
            this.lblColonna.Size = new System.Drawing.Size(35, 13);
            this.lblColonna.TabIndex = 0;
            this.lblColonna.Text = "label1";

            // 
            // cboOperatore
            // 
            this.cboOperatore.FormattingEnabled = true;
            this.cboOperatore.Location = new System.Drawing.Point(163, 4);
            this.cboOperatore.Name = "cboOperatore";
            this.cboOperatore.Size = new System.Drawing.Size(187, 21);
            this.cboOperatore.TabIndex = 1;

            // 
            // txtValore1
            // 
            this.txtValore1.Location = new System.Drawing.Point(163, 49);
            this.txtValore1.Name = "txtValore1";
            this.txtValore1.Size = new System.Drawing.Size(187, 20);
            this.txtValore1.TabIndex = 2;

            // 
            // txtValore2
            // 
            this.txtValore2.Location = new System.Drawing.Point(163, 131);
            this.txtValore2.Name = "txtValore2";
            this.txtValore2.Size = new System.Drawing.Size(203, 20);
            this.txtValore2.TabIndex = 3;

            // 
            // btnApplica
            // 
            this.btnApplica.Location = new System.Drawing.Point(163, 166);
            this.btnApplica.Name = "btnApplica";
            this.btnApplica.Size = new System.Drawing.Size(75, 32);
            this.btnApplica.TabIndex = 4;
            this.btnApplica.Text = "Applica";
            this.btnApplica.UseVisualStyleBackColor = true;

            // 
            // btnAnnulla
            // 
            this.btnAnnulla.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnAnnulla.Location = new System.Drawing.Point(288, 166);
            this.btnAnnulla.Name = "btnAnnulla";
            this.btnAnnulla.Size = new System.Drawing.Size(75, 32);
            this.btnAnnulla.TabIndex = 5;
            this.btnAnnulla.Text = "Annulla";
            this.btnAnnulla.UseVisualStyleBackColor = true;

            // 
            // cboValore
            // 
            this.cboValore.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cboValore.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.cboValore.FormattingEnabled = true;
            this.cboValore.Location = new System.Drawing.Point(163, 31);
            this.cboValore.Name = "cboValore";
            this.cboValore.Size = new System.Drawing.Size(187, 21);
            this.cboValore.TabIndex = 6;
            this.cboValore.Visible = false;

            // 
            // dtpValore1
            // 
            this.dtpValore1.Location = new System.Drawing.Point(163, 75);
            this.dtpValore1.Name = "dtpValore1";
            this.dtpValore1.Size = new System.Drawing.Size(200, 20);
            this.dtpValore1.TabIndex = 7;
            this.dtpValore1.Visible = false;

            // 
            // dtpValore2
            // 
            this.dtpValore2.Location = new System.Drawing.Point(163, 101);
            this.dtpValore2.Name = "dtpValore2";
            this.dtpValore2.Size = new System.Drawing.Size(200, 20);
            this.dtpValore2.TabIndex = 8;
            this.dtpValore2.Visible = false;

            // 
            // FilterForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(378, 210);

            this.Controls.Add(this.dtpValore2);
            this.Controls.Add(this.dtpValore1);
            this.Controls.Add(this.cboValore);
            this.Controls.Add(this.btnAnnulla);
            this.Controls.Add(this.btnApplica);
            this.Controls.Add(this.txtValore2);
            this.Controls.Add(this.txtValore1);
            this.Controls.Add(this.cboOperatore);
            this.Controls.Add(this.lblColonna);

            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FilterForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Filtro";

            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblColonna;
        private System.Windows.Forms.ComboBox cboOperatore;
        private System.Windows.Forms.TextBox txtValore1;
        private System.Windows.Forms.TextBox txtValore2;
        private System.Windows.Forms.Button btnApplica;
        private System.Windows.Forms.Button btnAnnulla;
        private System.Windows.Forms.ComboBox cboValore;
        private System.Windows.Forms.DateTimePicker dtpValore1;
        private System.Windows.Forms.DateTimePicker dtpValore2;
    }
}
