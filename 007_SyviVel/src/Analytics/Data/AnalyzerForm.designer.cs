using SyviVel.Analytics.Controls;

namespace SyviVel.Analytics.Data
{
    partial class AnalyzerForm
    {
        /// <summary>
        /// Variabile di progettazione necessaria.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Liberare le risorse in uso.
        /// </summary>
        /// <param name="disposing">ha valore true se le risorse gestite devono essere eliminate; false in caso contrario.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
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
            _toolbar = new System.Windows.Forms.FlowLayoutPanel();
            _analysisLabel = new System.Windows.Forms.Label();
            _analysisCombo = new System.Windows.Forms.ComboBox();
            _runButton = new System.Windows.Forms.Button();
            _newButton = new System.Windows.Forms.Button();
            _editButton = new System.Windows.Forms.Button();
            _deactivateButton = new System.Windows.Forms.Button();
            _descriptionLabel = new System.Windows.Forms.Label();
            _grid = new SyviVel.Analytics.Controls.AnalyticGrid();
            _toolbar.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolbar
            // 
            _toolbar.AutoSize = true;
            _toolbar.Controls.Add(_analysisLabel);
            _toolbar.Controls.Add(_analysisCombo);
            _toolbar.Controls.Add(_runButton);
            _toolbar.Controls.Add(_newButton);
            _toolbar.Controls.Add(_editButton);
            _toolbar.Controls.Add(_deactivateButton);
            _toolbar.Dock = System.Windows.Forms.DockStyle.Top;
            _toolbar.Location = new System.Drawing.Point(0, 0);
            _toolbar.Name = "_toolbar";
            _toolbar.Padding = new System.Windows.Forms.Padding(10);
            _toolbar.Size = new System.Drawing.Size(1184, 49);
            _toolbar.TabIndex = 0;
            _toolbar.WrapContents = false;
            // 
            // analysisLabel
            // 
            _analysisLabel.AutoSize = true;
            _analysisLabel.Location = new System.Drawing.Point(10, 18);
            _analysisLabel.Margin = new System.Windows.Forms.Padding(0, 8, 6, 0);
            _analysisLabel.Name = "_analysisLabel";
            _analysisLabel.Size = new System.Drawing.Size(40, 13);
            _analysisLabel.TabIndex = 0;
            _analysisLabel.Text = "Analisi:";
            // 
            // analysisCombo
            // 
            _analysisCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _analysisCombo.FormattingEnabled = true;
            _analysisCombo.Location = new System.Drawing.Point(59, 13);
            _analysisCombo.Name = "_analysisCombo";
            _analysisCombo.Size = new System.Drawing.Size(330, 21);
            _analysisCombo.TabIndex = 1;
            _analysisCombo.SelectedIndexChanged += new System.EventHandler(analysisCombo_SelectedIndexChanged);
            // 
            // runButton
            // 
            _runButton.AutoSize = true;
            _runButton.Location = new System.Drawing.Point(395, 13);
            _runButton.Name = "_runButton";
            _runButton.Size = new System.Drawing.Size(61, 23);
            _runButton.TabIndex = 2;
            _runButton.Text = "Esegui";
            _runButton.UseVisualStyleBackColor = true;
            _runButton.Click += new System.EventHandler(runButton_Click);
            // 
            // newButton
            // 
            _newButton.AutoSize = true;
            _newButton.Location = new System.Drawing.Point(462, 13);
            _newButton.Name = "_newButton";
            _newButton.Size = new System.Drawing.Size(88, 23);
            _newButton.TabIndex = 3;
            _newButton.Text = "Nuova analisi";
            _newButton.UseVisualStyleBackColor = true;
            _newButton.Click += new System.EventHandler(newButton_Click);
            // 
            // editButton
            // 
            _editButton.AutoSize = true;
            _editButton.Location = new System.Drawing.Point(556, 13);
            _editButton.Name = "_editButton";
            _editButton.Size = new System.Drawing.Size(64, 23);
            _editButton.TabIndex = 4;
            _editButton.Text = "Modifica";
            _editButton.UseVisualStyleBackColor = true;
            _editButton.Click += new System.EventHandler(editButton_Click);
            // 
            // deactivateButton
            // 
            _deactivateButton.AutoSize = true;
            _deactivateButton.Location = new System.Drawing.Point(626, 13);
            _deactivateButton.Name = "_deactivateButton";
            _deactivateButton.Size = new System.Drawing.Size(71, 23);
            _deactivateButton.TabIndex = 5;
            _deactivateButton.Text = "Disattiva";
            _deactivateButton.UseVisualStyleBackColor = true;
            _deactivateButton.Click += new System.EventHandler(deactivateButton_Click);
            // 
            // descriptionLabel
            // 
            _descriptionLabel.Dock = System.Windows.Forms.DockStyle.Top;
            _descriptionLabel.ForeColor = System.Drawing.Color.DimGray;
            _descriptionLabel.Location = new System.Drawing.Point(0, 49);
            _descriptionLabel.Name = "_descriptionLabel";
            _descriptionLabel.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            _descriptionLabel.Size = new System.Drawing.Size(1184, 30);
            _descriptionLabel.TabIndex = 1;
            _descriptionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grid
            // 
            _grid.Dock = System.Windows.Forms.DockStyle.Fill;
            _grid.Location = new System.Drawing.Point(0, 79);
            _grid.Name = "_grid";
            _grid.ReportTitle = "Analizzatore";
            _grid.Size = new System.Drawing.Size(1184, 642);
            _grid.SourceRow = null;
            _grid.TabIndex = 2;
            // 
            // AnalyzerForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1184, 721);
            this.Controls.Add(_grid);
            this.Controls.Add(_descriptionLabel);
            this.Controls.Add(_toolbar);
            this.MinimumSize = new System.Drawing.Size(900, 600);
            this.Name = "AnalyzerForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Analizzatore";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            _toolbar.ResumeLayout(false);
            _toolbar.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.FlowLayoutPanel _toolbar;
        private System.Windows.Forms.Label _analysisLabel;
        private System.Windows.Forms.ComboBox _analysisCombo;
        private System.Windows.Forms.Button _runButton;
        private System.Windows.Forms.Button _newButton;
        private System.Windows.Forms.Button _editButton;
        private System.Windows.Forms.Button _deactivateButton;
        private System.Windows.Forms.Label _descriptionLabel;
        private AnalyticGrid _grid;
    }
}
