namespace SyviVel.SDI
{
    partial class frmErroriPassive
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmErroriPassive));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Data = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.MessaggioErrore = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.NomeFile = new System.Windows.Forms.DataGridViewLinkColumn();
            this.idErr = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeColumns = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Data,
            this.MessaggioErrore,
            this.NomeFile,
            this.idErr});
            this.dataGridView1.Location = new System.Drawing.Point(1, 1);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(706, 349);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.dataGridView1.UserDeletedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView1_UserDeletedRow);
            this.dataGridView1.UserDeletingRow += new System.Windows.Forms.DataGridViewRowCancelEventHandler(this.dataGridView1_UserDeletingRow);
            // 
            // Data
            // 
            this.Data.DataPropertyName = "DataError";
            this.Data.HeaderText = "Data";
            this.Data.Name = "Data";
            this.Data.Width = 130;
            // 
            // MessaggioErrore
            // 
            this.MessaggioErrore.DataPropertyName = "MessaggioErrore";
            this.MessaggioErrore.HeaderText = "Messaggio Errore";
            this.MessaggioErrore.Name = "MessaggioErrore";
            this.MessaggioErrore.Width = 300;
            // 
            // NomeFile
            // 
            this.NomeFile.DataPropertyName = "NomeFile";
            this.NomeFile.HeaderText = "Nome File";
            this.NomeFile.Name = "NomeFile";
            this.NomeFile.Width = 200;
            // 
            // idErr
            // 
            this.idErr.DataPropertyName = "idErr";
            this.idErr.HeaderText = "idErr";
            this.idErr.Name = "idErr";
            this.idErr.Visible = false;
            // 
            // frmErroriPassive
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(708, 351);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmErroriPassive";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Errori XML Fatture Passive";
            this.Load += new System.EventHandler(this.frmErroriPassive_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data;
        private System.Windows.Forms.DataGridViewTextBoxColumn MessaggioErrore;
        private System.Windows.Forms.DataGridViewLinkColumn NomeFile;
        private System.Windows.Forms.DataGridViewTextBoxColumn idErr;
    }
}
