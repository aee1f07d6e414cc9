namespace SyviVel.Tabelle
{
    partial class frmPnota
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
            System.Windows.Forms.Label dataFatturaLabel;
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPnota));
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.button2 = new System.Windows.Forms.Button();
            this.dataAl = new System.Windows.Forms.DateTimePicker();
            this.dataDal = new System.Windows.Forms.DateTimePicker();
            this.label4 = new System.Windows.Forms.Label();
            this.txtAnno = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cboBanche = new System.Windows.Forms.ComboBox();
            this.txtTotUB = new System.Windows.Forms.TextBox();
            this.txtTotEB = new System.Windows.Forms.TextBox();
            this.txtTotUC = new System.Windows.Forms.TextBox();
            this.txtTotEC = new System.Windows.Forms.TextBox();
            this.button4 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.TotaleC = new System.Windows.Forms.TextBox();
            this.totaleB = new System.Windows.Forms.TextBox();
            this.txtDescr = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            dataFatturaLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // dataFatturaLabel
            // 
            dataFatturaLabel.AutoSize = true;
            dataFatturaLabel.Location = new System.Drawing.Point(18, 15);
            dataFatturaLabel.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            dataFatturaLabel.Name = "dataFatturaLabel";
            dataFatturaLabel.Size = new System.Drawing.Size(92, 17);
            dataFatturaLabel.TabIndex = 34;
            dataFatturaLabel.Text = "Data Dal - Al:";
            // 
            // dataGridView1
            // 
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Location = new System.Drawing.Point(3, 75);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.Size = new System.Drawing.Size(1034, 501);
            this.dataGridView1.TabIndex = 4;
            this.dataGridView1.UserAddedRow += new System.Windows.Forms.DataGridViewRowEventHandler(this.dataGridView1_UserAddedRow);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(858, 5);
            this.button2.Margin = new System.Windows.Forms.Padding(4);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(76, 62);
            this.button2.TabIndex = 7;
            this.button2.Text = "Chiudi";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // dataAl
            // 
            this.dataAl.Location = new System.Drawing.Point(333, 13);
            this.dataAl.Margin = new System.Windows.Forms.Padding(4);
            this.dataAl.Name = "dataAl";
            this.dataAl.Size = new System.Drawing.Size(230, 22);
            this.dataAl.TabIndex = 35;
            this.dataAl.ValueChanged += new System.EventHandler(this.dataAl_ValueChanged);
            // 
            // dataDal
            // 
            this.dataDal.Location = new System.Drawing.Point(108, 13);
            this.dataDal.Margin = new System.Windows.Forms.Padding(4);
            this.dataDal.Name = "dataDal";
            this.dataDal.Size = new System.Drawing.Size(217, 22);
            this.dataDal.TabIndex = 33;
            this.dataDal.ValueChanged += new System.EventHandler(this.dataDal_ValueChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(59, 47);
            this.label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(52, 17);
            this.label4.TabIndex = 37;
            this.label4.Text = "ANNO:";
            // 
            // txtAnno
            // 
            this.txtAnno.Location = new System.Drawing.Point(108, 43);
            this.txtAnno.Margin = new System.Windows.Forms.Padding(4);
            this.txtAnno.Name = "txtAnno";
            this.txtAnno.Size = new System.Drawing.Size(55, 22);
            this.txtAnno.TabIndex = 36;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(330, 48);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(52, 17);
            this.label2.TabIndex = 39;
            this.label2.Text = "Banca:";
            // 
            // cboBanche
            // 
            this.cboBanche.FormattingEnabled = true;
            this.cboBanche.Location = new System.Drawing.Point(384, 41);
            this.cboBanche.Margin = new System.Windows.Forms.Padding(4);
            this.cboBanche.Name = "cboBanche";
            this.cboBanche.Size = new System.Drawing.Size(179, 24);
            this.cboBanche.TabIndex = 38;
            // 
            // txtTotUB
            // 
            this.txtTotUB.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtTotUB.Location = new System.Drawing.Point(776, 584);
            this.txtTotUB.Margin = new System.Windows.Forms.Padding(4);
            this.txtTotUB.Name = "txtTotUB";
            this.txtTotUB.Size = new System.Drawing.Size(139, 22);
            this.txtTotUB.TabIndex = 42;
            // 
            // txtTotEB
            // 
            this.txtTotEB.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtTotEB.Location = new System.Drawing.Point(645, 584);
            this.txtTotEB.Margin = new System.Windows.Forms.Padding(4);
            this.txtTotEB.Name = "txtTotEB";
            this.txtTotEB.Size = new System.Drawing.Size(129, 22);
            this.txtTotEB.TabIndex = 41;
            // 
            // txtTotUC
            // 
            this.txtTotUC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtTotUC.Location = new System.Drawing.Point(379, 584);
            this.txtTotUC.Margin = new System.Windows.Forms.Padding(4);
            this.txtTotUC.Name = "txtTotUC";
            this.txtTotUC.Size = new System.Drawing.Size(139, 22);
            this.txtTotUC.TabIndex = 45;
            // 
            // txtTotEC
            // 
            this.txtTotEC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.txtTotEC.Location = new System.Drawing.Point(248, 584);
            this.txtTotEC.Margin = new System.Windows.Forms.Padding(4);
            this.txtTotEC.Name = "txtTotEC";
            this.txtTotEC.Size = new System.Drawing.Size(129, 22);
            this.txtTotEC.TabIndex = 44;
            // 
            // button4
            // 
            this.button4.Image = global::SyviVel.Properties.Resources.print_icon;
            this.button4.Location = new System.Drawing.Point(942, 5);
            this.button4.Margin = new System.Windows.Forms.Padding(4);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(117, 62);
            this.button4.TabIndex = 47;
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new System.EventHandler(this.button4_Click);
            // 
            // button3
            // 
            this.button3.Image = global::SyviVel.Properties.Resources.download_icon_magnifier_search_tool_icon_1320185595590287674_512;
            this.button3.Location = new System.Drawing.Point(721, 5);
            this.button3.Margin = new System.Windows.Forms.Padding(4);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(129, 62);
            this.button3.TabIndex = 40;
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button1
            // 
            this.button1.Image = global::SyviVel.Properties.Resources.Save_icon4;
            this.button1.Location = new System.Drawing.Point(571, 5);
            this.button1.Margin = new System.Windows.Forms.Padding(4);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(142, 62);
            this.button1.TabIndex = 6;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // TotaleC
            // 
            this.TotaleC.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.TotaleC.BackColor = System.Drawing.SystemColors.Control;
            this.TotaleC.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.TotaleC.Location = new System.Drawing.Point(526, 587);
            this.TotaleC.Margin = new System.Windows.Forms.Padding(4);
            this.TotaleC.Name = "TotaleC";
            this.TotaleC.Size = new System.Drawing.Size(111, 15);
            this.TotaleC.TabIndex = 48;
            // 
            // totaleB
            // 
            this.totaleB.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.totaleB.BackColor = System.Drawing.SystemColors.Control;
            this.totaleB.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.totaleB.Location = new System.Drawing.Point(923, 587);
            this.totaleB.Margin = new System.Windows.Forms.Padding(4);
            this.totaleB.Name = "totaleB";
            this.totaleB.Size = new System.Drawing.Size(111, 15);
            this.totaleB.TabIndex = 49;
            // 
            // txtDescr
            // 
            this.txtDescr.Location = new System.Drawing.Point(220, 43);
            this.txtDescr.Margin = new System.Windows.Forms.Padding(4);
            this.txtDescr.Name = "txtDescr";
            this.txtDescr.Size = new System.Drawing.Size(102, 22);
            this.txtDescr.TabIndex = 50;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(171, 47);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(49, 17);
            this.label1.TabIndex = 51;
            this.label1.Text = "Descr:";
            // 
            // frmPnota
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(1041, 612);
            this.Controls.Add(this.txtDescr);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.totaleB);
            this.Controls.Add(this.TotaleC);
            this.Controls.Add(this.txtAnno);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.txtTotUC);
            this.Controls.Add(this.txtTotEC);
            this.Controls.Add(this.txtTotUB);
            this.Controls.Add(this.txtTotEB);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cboBanche);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.dataAl);
            this.Controls.Add(this.dataDal);
            this.Controls.Add(dataFatturaLabel);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.dataGridView1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmPnota";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Prima nota";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPnota_FormClosing);
            this.Load += new System.EventHandler(this.frmPnota_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.DateTimePicker dataAl;
        private System.Windows.Forms.DateTimePicker dataDal;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtAnno;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cboBanche;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.TextBox txtTotUB;
        private System.Windows.Forms.TextBox txtTotEB;
        private System.Windows.Forms.TextBox txtTotUC;
        private System.Windows.Forms.TextBox txtTotEC;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.TextBox TotaleC;
        private System.Windows.Forms.TextBox totaleB;
        private System.Windows.Forms.TextBox txtDescr;
        private System.Windows.Forms.Label label1;
    }
}
