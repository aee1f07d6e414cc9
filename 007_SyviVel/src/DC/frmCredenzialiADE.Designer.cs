namespace SyviVel.DC
{
    partial class frmCredenzialiADE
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCredenzialiADE));
            this.label10 = new System.Windows.Forms.Label();
            this.txtCodFiscale = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPiva = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtPinAde = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtPWDADE = new System.Windows.Forms.TextBox();
            this.button3 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.ckeAbilitaDC = new System.Windows.Forms.CheckBox();
            this.ckeAutoLormeVan = new System.Windows.Forms.CheckBox();
            this.ckeSocieta = new System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label10.Location = new System.Drawing.Point(12, 79);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(91, 13);
            this.label10.TabIndex = 90;
            this.label10.Text = "Codice fiscale:";
            // 
            // txtCodFiscale
            // 
            this.txtCodFiscale.BackColor = System.Drawing.SystemColors.Window;
            this.txtCodFiscale.Location = new System.Drawing.Point(109, 76);
            this.txtCodFiscale.Name = "txtCodFiscale";
            this.txtCodFiscale.Size = new System.Drawing.Size(190, 20);
            this.txtCodFiscale.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(12, 111);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 13);
            this.label1.TabIndex = 92;
            this.label1.Text = "Partita IVA:";
            // 
            // txtPiva
            // 
            this.txtPiva.BackColor = System.Drawing.SystemColors.Window;
            this.txtPiva.Location = new System.Drawing.Point(109, 108);
            this.txtPiva.Name = "txtPiva";
            this.txtPiva.Size = new System.Drawing.Size(190, 20);
            this.txtPiva.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(12, 142);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(32, 13);
            this.label2.TabIndex = 94;
            this.label2.Text = "PIN:";
            // 
            // txtPinAde
            // 
            this.txtPinAde.Location = new System.Drawing.Point(109, 142);
            this.txtPinAde.Name = "txtPinAde";
            this.txtPinAde.PasswordChar = '*';
            this.txtPinAde.Size = new System.Drawing.Size(190, 20);
            this.txtPinAde.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(12, 171);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(65, 13);
            this.label3.TabIndex = 165;
            this.label3.Text = "Password:";
            // 
            // txtPWDADE
            // 
            this.txtPWDADE.Location = new System.Drawing.Point(109, 171);
            this.txtPWDADE.Name = "txtPWDADE";
            this.txtPWDADE.PasswordChar = '*';
            this.txtPWDADE.Size = new System.Drawing.Size(190, 20);
            this.txtPWDADE.TabIndex = 4;
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(15, 206);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(106, 35);
            this.button3.TabIndex = 6;
            this.button3.Text = "Chiudi";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(193, 206);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(106, 35);
            this.button1.TabIndex = 5;
            this.button1.Text = "APPLICA";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // ckeAbilitaDC
            // 
            this.ckeAbilitaDC.AutoSize = true;
            this.ckeAbilitaDC.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckeAbilitaDC.Location = new System.Drawing.Point(40, 8);
            this.ckeAbilitaDC.Name = "ckeAbilitaDC";
            this.ckeAbilitaDC.Size = new System.Drawing.Size(259, 17);
            this.ckeAbilitaDC.TabIndex = 168;
            this.ckeAbilitaDC.Text = "Abilita Emissione Documento Commerciale on-line";
            this.ckeAbilitaDC.UseVisualStyleBackColor = true;
            this.ckeAbilitaDC.CheckedChanged += new System.EventHandler(this.ckeAbilitaDC_CheckedChanged);
            // 
            // ckeAutoLormeVan
            // 
            this.ckeAutoLormeVan.AutoSize = true;
            this.ckeAutoLormeVan.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckeAutoLormeVan.Location = new System.Drawing.Point(134, 31);
            this.ckeAutoLormeVan.Name = "ckeAutoLormeVan";
            this.ckeAutoLormeVan.Size = new System.Drawing.Size(165, 17);
            this.ckeAutoLormeVan.TabIndex = 186;
            this.ckeAutoLormeVan.Text = "Avvio automatico LormeVan";
            this.ckeAutoLormeVan.UseVisualStyleBackColor = true;
            // 
            // ckeSocieta
            // 
            this.ckeSocieta.AutoSize = true;
            this.ckeSocieta.CheckAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.ckeSocieta.Location = new System.Drawing.Point(237, 54);
            this.ckeSocieta.Name = "ckeSocieta";
            this.ckeSocieta.Size = new System.Drawing.Size(62, 17);
            this.ckeSocieta.TabIndex = 187;
            this.ckeSocieta.Text = "Società";
            this.ckeSocieta.UseVisualStyleBackColor = true;
            // 
            // frmCredenzialiADE
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(312, 250);
            this.Controls.Add(this.ckeSocieta);
            this.Controls.Add(this.ckeAutoLormeVan);
            this.Controls.Add(this.ckeAbilitaDC);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.txtPWDADE);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtPinAde);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtPiva);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label10);
            this.Controls.Add(this.txtCodFiscale);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmCredenzialiADE";
            this.Text = "Credenziali ADE";
            this.Load += new System.EventHandler(this.frmCredenzialiADE_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtCodFiscale;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPiva;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtPinAde;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtPWDADE;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.CheckBox ckeAbilitaDC;
        private System.Windows.Forms.CheckBox ckeAutoLormeVan;
        private System.Windows.Forms.CheckBox ckeSocieta;
    }
}
