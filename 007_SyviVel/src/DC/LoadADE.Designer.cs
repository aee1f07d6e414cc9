namespace SyviVel.DC
{
    partial class LoadADE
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LoadADE));
            this.progressBarADE = new System.Windows.Forms.ProgressBar();
            this.lblStato = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // progressBarADE
            // 
            this.progressBarADE.Location = new System.Drawing.Point(12, 27);
            this.progressBarADE.Name = "progressBarADE";
            this.progressBarADE.Size = new System.Drawing.Size(485, 38);
            this.progressBarADE.TabIndex = 75;
            // 
            // lblStato
            // 
            this.lblStato.AutoSize = true;
            this.lblStato.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStato.Location = new System.Drawing.Point(12, 75);
            this.lblStato.Name = "lblStato";
            this.lblStato.Size = new System.Drawing.Size(231, 15);
            this.lblStato.TabIndex = 76;
            this.lblStato.Text = "Accesso Agenzia Entrate in corso...";
            // 
            // LoadADE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(509, 110);
            this.Controls.Add(this.lblStato);
            this.Controls.Add(this.progressBarADE);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "LoadADE";
            this.Text = "Connessione al portale ADE...";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ProgressBar progressBarADE;
        private System.Windows.Forms.Label lblStato;
    }
}
