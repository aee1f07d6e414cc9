namespace SyviVel.Utili
{
    partial class frmPlanning
    {
        private System.Windows.Forms.MonthCalendar calendar;
        private System.Windows.Forms.ListBox lstAppuntamenti;
        private System.Windows.Forms.Button Aggiungi;
        private System.Windows.Forms.Button Modificia;
        private System.Windows.Forms.Button Elimina;
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Pulire le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate, false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Codice generato da Progettazione Windows Form

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPlanning));
            this.calendar = new System.Windows.Forms.MonthCalendar();
            this.lstAppuntamenti = new System.Windows.Forms.ListBox();
            this.Aggiungi = new System.Windows.Forms.Button();
            this.Modificia = new System.Windows.Forms.Button();
            this.Elimina = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // calendar
            // 
            this.calendar.Location = new System.Drawing.Point(702, 52);
            this.calendar.Name = "calendar";
            this.calendar.TabIndex = 0;
            this.calendar.DateChanged += new System.Windows.Forms.DateRangeEventHandler(this.calendar_DateChanged);
            // 
            // lstAppuntamenti
            // 
            this.lstAppuntamenti.FormattingEnabled = true;
            this.lstAppuntamenti.ItemHeight = 16;
            this.lstAppuntamenti.Location = new System.Drawing.Point(97, 36);
            this.lstAppuntamenti.Name = "lstAppuntamenti";
            this.lstAppuntamenti.Size = new System.Drawing.Size(461, 340);
            this.lstAppuntamenti.TabIndex = 1;
            // 
            // Aggiungi
            // 
            this.Aggiungi.Location = new System.Drawing.Point(720, 475);
            this.Aggiungi.Name = "Aggiungi";
            this.Aggiungi.Size = new System.Drawing.Size(116, 46);
            this.Aggiungi.TabIndex = 2;
            this.Aggiungi.Text = "Aggiungi";
            this.Aggiungi.UseVisualStyleBackColor = true;
            this.Aggiungi.Click += new System.EventHandler(this.Aggiungi_Click);
            // 
            // Modificia
            // 
            this.Modificia.Location = new System.Drawing.Point(842, 475);
            this.Modificia.Name = "Modificia";
            this.Modificia.Size = new System.Drawing.Size(116, 46);
            this.Modificia.TabIndex = 3;
            this.Modificia.Text = "Modificia";
            this.Modificia.UseVisualStyleBackColor = true;
            this.Modificia.Click += new System.EventHandler(this.Modificia_Click);
            // 
            // Elimina
            // 
            this.Elimina.Location = new System.Drawing.Point(964, 475);
            this.Elimina.Name = "Elimina";
            this.Elimina.Size = new System.Drawing.Size(116, 46);
            this.Elimina.TabIndex = 4;
            this.Elimina.Text = "Elimina";
            this.Elimina.UseVisualStyleBackColor = true;
            this.Elimina.Click += new System.EventHandler(this.Elimina_Click);
            // 
            // frmPlanning
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1146, 542);
            this.Controls.Add(this.Elimina);
            this.Controls.Add(this.Modificia);
            this.Controls.Add(this.Aggiungi);
            this.Controls.Add(this.lstAppuntamenti);
            this.Controls.Add(this.calendar);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmPlanning";
            this.Text = "Planning";
            this.Load += new System.EventHandler(this.frmPlanning_Load);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
