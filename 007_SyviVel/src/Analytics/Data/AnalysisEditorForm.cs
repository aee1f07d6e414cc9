/*
 * Dialog that edits a saved analysis as plain text fields: name, description, print title, SQL
 * query and two multiline boxes for groups and totals. The constructor builds the layout row by
 * row with Riga and, for an existing analysis, turns its configuration back into lines. On Salva
 * the lines are parsed again with Righe and Enum.Parse into a new AnalysisConfiguration. Only when
 * everything parses does the form set Analysis and close with OK.
 */
using SyviVel.Analytics.Models;
using System;
using System.Linq;
using System.Windows.Forms;

namespace SyviVel.Analytics.Data
{
    /// <summary>
    /// Edits a saved analysis (null: a new one). Groups are written one a line as "Colonna" or
    /// "Colonna;Month", totals as "Colonna;Sum". After OK, Analysis holds the edited copy.
    /// </summary>
    public class AnalysisEditorForm : Form
    {
        /// <summary>
        /// Stays 0 for a new analysis, since it is assigned only when an analysis is passed in, and
        /// is copied into the result so a save can tell a new row from an existing one.
        /// </summary>
        private readonly int _idAnalisi;
        private readonly TextBox _nome = new TextBox(), _descrizione = new TextBox(), _titolo = new TextBox();
        private readonly TextBox _query = Multilinea(), _gruppi = Multilinea(), _totali = Multilinea();

        public SavedAnalysis Analysis { get; private set; }

        public AnalysisEditorForm(SavedAnalysis analysis)
        {
            Text = analysis == null ? "Nuova analisi" : "Modifica analisi";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(640, 560);
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 120));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            Riga(layout, "Nome", _nome, 28);
            Riga(layout, "Descrizione", _descrizione, 28);
            Riga(layout, "Titolo stampa", _titolo, 28);
            Riga(layout, "Query SQL", _query, 180);
            Riga(layout, "Raggruppamenti", _gruppi, 80);
            Riga(layout, "Totali", _totali, 80);
            var salva = new Button { Text = "Salva", Name = "salva" };
            var annulla = new Button { Text = "Annulla", DialogResult = DialogResult.Cancel };
            salva.Click += salva_Click;
            var pulsanti = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            pulsanti.Controls.Add(annulla);
            pulsanti.Controls.Add(salva);
            // The buttons go in the row after the six field rows, because RowCount has already
            // been advanced by each Riga call; this row has no RowStyle of its own.
            layout.Controls.Add(pulsanti, 1, layout.RowCount);
            Controls.Add(layout);
            // Salva has no DialogResult, so Enter runs the validation and the form closes only
            // when salva_Click sets OK; Annulla closes at once with Cancel.
            AcceptButton = salva;
            CancelButton = annulla;

            if (analysis == null) return;
            _idAnalisi = analysis.IdAnalisi;
            _nome.Text = analysis.Nome;
            _descrizione.Text = analysis.Descrizione;
            _titolo.Text = analysis.TitoloStampa;
            _query.Text = analysis.QuerySql;
            // Writes groups back in the same text form the parser reads, e.g. column Data grouped
            // by Month gives "Data;Month", an ungrouped column gives just "Data".
            _gruppi.Lines = analysis.Configurazione.Groups.Select(g => g.DateGroupMode == DateGroupMode.None ? g.ColumnName : g.ColumnName + ";" + g.DateGroupMode).ToArray();
            _totali.Lines = analysis.Configurazione.Aggregates.Select(a => a.ColumnName + ";" + a.AggregateType).ToArray();
        }

        private static TextBox Multilinea() => new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, AcceptsReturn = true };

        private static void Riga(TableLayoutPanel layout, string etichetta, TextBox box, int altezza)
        {
            // The row is 6 pixels taller than the requested box height.
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, altezza + 6));
            // The label and the box share the row at the current RowCount, which is incremented
            // only after both are placed.
            layout.Controls.Add(new Label { Text = etichetta, AutoSize = true }, 0, layout.RowCount);
            box.Name = etichetta;
            box.Dock = DockStyle.Fill;
            layout.Controls.Add(box, 1, layout.RowCount);
            layout.RowCount++;
        }

        private void salva_Click(object sender, EventArgs e)
        {
            // Checked before parsing, so with a blank name or query the grouping text is not even
            // looked at and the dialog stays open.
            if (string.IsNullOrWhiteSpace(_nome.Text) || string.IsNullOrWhiteSpace(_query.Text))
            {
                MessageBox.Show(this, "Nome e query SQL sono obbligatori.", "Analizzatore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            try
            {
                var configurazione = new AnalysisConfiguration();
                // Enum.Parse ignores case, so "data;month" works; a missing second part means no
                // date grouping for groups and Sum for totals, and parts after the second are
                // ignored.
                foreach (var parti in Righe(_gruppi))
                    configurazione.Groups.Add(new GroupDefinition(parti[0], parti.Length > 1 ? (DateGroupMode)Enum.Parse(typeof(DateGroupMode), parti[1], true) : DateGroupMode.None));
                foreach (var parti in Righe(_totali))
                    configurazione.Aggregates.Add(new AggregateInfo(parti[0], parti.Length > 1 ? (AggregateType)Enum.Parse(typeof(AggregateType), parti[1], true) : AggregateType.Sum));

                // Analysis is built only after both lists parsed, so a failed parse leaves the
                // previous value untouched.
                Analysis = new SavedAnalysis
                {
                    IdAnalisi = _idAnalisi,
                    Nome = _nome.Text.Trim(),
                    Descrizione = _descrizione.Text.Trim() == "" ? null : _descrizione.Text.Trim(),
                    TitoloStampa = _titolo.Text.Trim() == "" ? null : _titolo.Text.Trim(),
                    QuerySql = _query.Text,
                    Configurazione = configurazione
                };
            }
            catch (ArgumentException ex)
            {
                // Enum.Parse throws ArgumentException for a name that is not in the enum, e.g.
                // "Importo;Media", which lands here and keeps the dialog open.
                MessageBox.Show(this, "Raggruppamenti o totali non validi:\r\n" + ex.Message, "Analizzatore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Skips blank lines and trims every part, e.g. "  Importo ; sum " becomes ["Importo",
        /// "sum"].
        /// </summary>
        private static string[][] Righe(TextBox box) =>
            box.Lines.Where(l => l.Trim() != "").Select(l => l.Split(';').Select(p => p.Trim()).ToArray()).ToArray();
    }
}
