namespace EseguiSQL {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    partial class Form1 {
        private Label label1;
        private Button button1;
        private Button button2;
        private Label label2;
        private IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(Form1));
            this.label1 = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.label2 = new Label();
            this.SuspendLayout();

            this.label1.AutoSize = true;
            this.label1.Font = new Font("Microsoft Sans Serif", 16.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new Point(104, 50);
            this.label1.Name = "label1";
            this.label1.Size = new Size(660, 32);
            this.label1.TabIndex = 0;
            this.label1.Text = "INSTALLAZIONE DI SQL SERVER COMPLETATA.";

            this.button1.Location = new Point(433, 188);
            this.button1.Name = "button1";
            this.button1.Size = new Size(223, 60);
            this.button1.TabIndex = 1;
            this.button1.Text = "CREA DB";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Visible = false;
            this.button1.Click += new EventHandler(this.button1_Click);

            this.button2.Location = new Point(209, 188);
            this.button2.Name = "button2";
            this.button2.Size = new Size(223, 60);
            this.button2.TabIndex = 2;
            this.button2.Text = "INSTALLA DB";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Visible = false;
            this.button2.Click += new EventHandler(this.button2_Click);

            this.label2.AutoSize = true;
            this.label2.Font = new Font("Microsoft Sans Serif", 16.2F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new Point(310, 116);
            this.label2.Name = "label2";
            this.label2.Size = new Size(250, 32);
            this.label2.TabIndex = 3;
            this.label2.Text = "Chiudere e riaprire";

            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(861, 260);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "SQL SERVER";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
