/*
 * Dialog that creates or edits an appointment and hands the result back through AppuntamentoCreato
 * with DialogResult OK. Opened with a date, the property stays null until saving builds a new
 * appointment. Opened with an appointment, it holds a copy, so the caller's object changes only if
 * the caller copies the result back.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace SyviVel.Utili
{
    public class FormAppuntamento : Form
    {
        private Button button1;
        private DateTimePicker dtpDataOra;
        private TextBox txtTitolo;
        private TextBox txtDescrizione;
        private Label label1;
        private TextBox txtDescrE;
        private Label label2;
        private Label label3;
        private Label label4;
        private Label label5;
        private Button button2;

        public Appuntamento AppuntamentoCreato { get; private set; }

        private IContainer components = null;

        public FormAppuntamento(DateTime data)
        {
            InitializeComponent();
            dtpDataOra.Value = data;
        }

        /// <summary>
        /// Copies each field, Id included, so the result can be matched to the stored appointment
        /// and the delete button knows which one to remove.
        /// </summary>
        public FormAppuntamento(Appuntamento app)
        {
            InitializeComponent();
            Appuntamento app2 = new Appuntamento();
            app2.Id = app.Id;
            app2.DataOra = app.DataOra;
            app2.Titolo = app.Titolo;
            app2.Descrizione = app.Descrizione;
            app2.DescrEseguito = app.DescrEseguito;

            AppuntamentoCreato = app2;
            dtpDataOra.Value = app.DataOra;
            txtTitolo.Text = app.Titolo;
            txtDescrizione.Text = app.Descrizione;
            txtDescrE.Text = app.DescrEseguito;
        }

        private void FormAppuntamento_Load(object sender, EventArgs e)
        {
            // Only the display format changes here; the value set by the constructor is kept.
            dtpDataOra.Format = DateTimePickerFormat.Custom;
            dtpDataOra.CustomFormat = "dd/MM/yyyy HH:mm";
            dtpDataOra.ShowUpDown = true; // Permette di spostarsi tra giorno, mese, etc. senza calendario
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Null only after the date constructor; the new appointment keeps its default Id.
            if (AppuntamentoCreato == null) AppuntamentoCreato = new Appuntamento();

            AppuntamentoCreato.DataOra = dtpDataOra.Value;
            AppuntamentoCreato.Titolo = txtTitolo.Text;
            AppuntamentoCreato.Descrizione = txtDescrizione.Text;
            AppuntamentoCreato.DescrEseguito = txtDescrE.Text;

            // For a modal dialog, setting DialogResult already closes the form; the Close call
            // also covers a form shown non-modally.
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Deletes a stored appointment at once through the repository and returns OK, so the
        /// caller redraws. Opened with a date there is nothing stored: the dialog closes as Cancel
        /// and the caller adds nothing.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (AppuntamentoCreato == null)
            {
                this.DialogResult = DialogResult.Cancel;
                this.Close();
                return;
            }

            Appuntamento app = AppuntamentoCreato;
            AppuntamentoRepository.Elimina(app.Id);

            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(FormAppuntamento));
            this.dtpDataOra = new DateTimePicker();
            this.txtTitolo = new TextBox();
            this.txtDescrizione = new TextBox();
            this.label1 = new Label();
            this.txtDescrE = new TextBox();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.label5 = new Label();
            this.button2 = new Button();
            this.button1 = new Button();
            this.SuspendLayout();
            // 
            // dtpDataOra
            // 
            this.dtpDataOra.Location = new Point(109, 28);
            this.dtpDataOra.Name = "dtpDataOra";
            this.dtpDataOra.Size = new Size(243, 22);
            this.dtpDataOra.TabIndex = 1;
            // 
            // txtTitolo
            // 
            this.txtTitolo.Location = new Point(109, 56);
            this.txtTitolo.Name = "txtTitolo";
            this.txtTitolo.Size = new Size(529, 22);
            this.txtTitolo.TabIndex = 2;
            // 
            // txtDescrizione
            // 
            this.txtDescrizione.Location = new Point(109, 85);
            this.txtDescrizione.Margin = new Padding(4);
            this.txtDescrizione.Multiline = true;
            this.txtDescrizione.Name = "txtDescrizione";
            this.txtDescrizione.Size = new Size(529, 84);
            this.txtDescrizione.TabIndex = 37;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new Point(45, 28);
            this.label1.Name = "label1";
            this.label1.Size = new Size(49, 17);
            this.label1.TabIndex = 38;
            this.label1.Text = "DATA:";
            // 
            // txtDescrE
            // 
            this.txtDescrE.Location = new Point(109, 177);
            this.txtDescrE.Margin = new Padding(4);
            this.txtDescrE.Multiline = true;
            this.txtDescrE.Name = "txtDescrE";
            this.txtDescrE.Size = new Size(529, 84);
            this.txtDescrE.TabIndex = 39;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new Point(12, 59);
            this.label2.Name = "label2";
            this.label2.Size = new Size(82, 17);
            this.label2.TabIndex = 40;
            this.label2.Text = "Nominativo:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new Point(8, 101);
            this.label3.Name = "label3";
            this.label3.Size = new Size(86, 17);
            this.label3.TabIndex = 41;
            this.label3.Text = "Descrizione:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new Point(8, 191);
            this.label4.Name = "label4";
            this.label4.Size = new Size(82, 17);
            this.label4.TabIndex = 42;
            this.label4.Text = "Descrizione";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new Point(38, 208);
            this.label5.Name = "label5";
            this.label5.Size = new Size(56, 17);
            this.label5.TabIndex = 43;
            this.label5.Text = "Interna:";
            // 
            // button2
            // 
            this.button2.Image = global::SyviVel.Properties.Resources.cancella_OK;
            this.button2.Location = new Point(109, 285);
            this.button2.Name = "button2";
            this.button2.Size = new Size(76, 67);
            this.button2.TabIndex = 44;
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            // 
            // button1
            // 
            this.button1.Image = global::SyviVel.Properties.Resources.Salva;
            this.button1.Location = new Point(519, 285);
            this.button1.Name = "button1";
            this.button1.Size = new Size(119, 67);
            this.button1.TabIndex = 0;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // FormAppuntamento
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(668, 364);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtDescrE);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtDescrizione);
            this.Controls.Add(this.txtTitolo);
            this.Controls.Add(this.dtpDataOra);
            this.Controls.Add(this.button1);
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Name = "FormAppuntamento";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Appuntamento";
            this.Load += new EventHandler(this.FormAppuntamento_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
