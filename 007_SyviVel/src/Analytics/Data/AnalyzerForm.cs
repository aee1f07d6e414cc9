/*
 * Lists the active saved analyses from dbo.AnalisiSalvate in a drop-down, runs the selected one's
 * stored SQL into the analytic grid with its saved groups and aggregates, and lets the user
 * create, edit or deactivate analyses. The list is loaded when the form is first shown and
 * reloaded after each successful save or deactivation. Each analysis keeps its grid configuration
 * as JSON in one column, which is deserialized per row on load and serialized back on save. All
 * database work goes through ExecuteQuery and ExecuteNonQuery, which share Utility.ConnSQL and
 * close it only when they opened it themselves.
 */
using SyviVel.Analytics.Controls;
using SyviVel.Analytics.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace SyviVel.Analytics.Data
{
    /// <summary>
    /// Form di consultazione e configurazione delle analisi salvate.
    /// </summary>
    public partial class AnalyzerForm : Form
    {
        /// <summary>
        /// One serializer both reads and writes the configuration JSON, so the stored format
        /// round-trips through the same rules.
        /// </summary>
        private readonly JavaScriptSerializer _serializer;
        /// <summary>
        /// Replaced as a whole on each successful load and used directly as the combo's data
        /// source.
        /// </summary>
        private List<SavedAnalysis> _analyses;

        public AnalyzerForm()
        {
            InitializeComponent();
            _serializer = new JavaScriptSerializer();
            _analyses = new List<SavedAnalysis>();

            // Loading is deferred to Shown, so the query runs when the window appears rather than
            // when the form is constructed.
            Shown += analyzerForm_Shown;
        }

        private void analyzerForm_Shown(object sender, EventArgs e)
        {
            LoadAnalyses();
        }

        private void LoadAnalyses()
        {
            try
            {
                const string sql = @"
SELECT IdAnalisi, Nome, Descrizione, QuerySql,
       ConfigurazioneJson, TitoloStampa
FROM dbo.AnalisiSalvate
WHERE Attiva = 1
ORDER BY Nome";

                // If the query or the row mapping throws, the catch below reports it and _analyses
                // and the combo keep their previous contents.
                var table = ExecuteQuery(sql);
                _analyses = table.AsEnumerable()
                                 .Select(CreateSavedAnalysis)
                                 .ToList();

                // Clearing the source first drops the old binding and items before the new list is
                // bound.
                _analysisCombo.DataSource = null;
                _analysisCombo.DataSource = _analyses;
                // Called directly so the label matches the new selection, including the
                // placeholder text when the list is empty.
                UpdateSelectedAnalysisDescription();
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Impossibile caricare le analisi salvate:\r\n\r\n" + ex.Message,
                    "Analizzatore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private SavedAnalysis CreateSavedAnalysis(DataRow row)
        {
            var configuration = new AnalysisConfiguration();
            // Missing, blank or malformed JSON, and JSON that deserializes to null, all yield a
            // default configuration, so one bad row does not stop the whole list from loading.
            var json = row.Field<string>("ConfigurazioneJson");
            if (!string.IsNullOrWhiteSpace(json))
            {
                try
                {
                    configuration = _serializer.Deserialize<AnalysisConfiguration>(json)
                                ?? new AnalysisConfiguration();
                }
                catch (Exception)
                {
                    configuration = new AnalysisConfiguration();
                }
            }

            return new SavedAnalysis
            {
                IdAnalisi = row.Field<int>("IdAnalisi"),
                Nome = row.Field<string>("Nome"),
                Descrizione = row.Field<string>("Descrizione"),
                QuerySql = row.Field<string>("QuerySql"),
                TitoloStampa = row.Field<string>("TitoloStampa"),
                Configurazione = configuration
            };
        }

        private SavedAnalysis SelectedAnalysis
        {
            // Null when nothing is selected or the list is empty, and every action below checks
            // for that.
            get { return _analysisCombo.SelectedItem as SavedAnalysis; }
        }

        private void analysisCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateSelectedAnalysisDescription();
        }

        private void UpdateSelectedAnalysisDescription()
        {
            var analysis = SelectedAnalysis;
            // A null description shows as an empty label, and no selection shows a hint to create
            // an analysis.
            _descriptionLabel.Text = analysis != null
                ? analysis.Descrizione ?? ""
                : "Nessuna analisi disponibile. Usa “Nuova analisi” per crearne una.";
        }

        private void runButton_Click(object sender, EventArgs e)
        {
            var analysis = SelectedAnalysis;
            if (analysis == null)
                return;

            try
            {
                // The stored SQL text is run as is, with no parameters.
                var table = ExecuteQuery(analysis.QuerySql);
                // The print title falls back to the name when blank, e.g. TitoloStampa "  " with
                // Nome "Vendite" gives "Vendite".
                _grid.ReportTitle = string.IsNullOrWhiteSpace(analysis.TitoloStampa)
                    ? analysis.Nome
                    : analysis.TitoloStampa;

                _grid.SetData(
                    table,
                    analysis.Configurazione.Groups,
                    analysis.Configurazione.Aggregates);
            }
            catch (Exception ex)
            {
                MessageBox.Show(
                    "Errore durante l'esecuzione dell'analisi:\r\n\r\n" + ex.Message,
                    "Analizzatore",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private void newButton_Click(object sender, EventArgs e)
        {
            // Null opens the editor for a new analysis; SaveAnalysis then picks insert or update
            // from the IdAnalisi of the returned analysis.
            EditAnalysis(null);
        }

        private void editButton_Click(object sender, EventArgs e)
        {
            if (SelectedAnalysis != null)
                EditAnalysis(SelectedAnalysis);
        }

        private void EditAnalysis(SavedAnalysis analysis)
        {
            using (var editor = new AnalysisEditorForm(analysis))
            {
                // Any result other than OK leaves both the database and the list untouched.
                if (editor.ShowDialog(this) != DialogResult.OK)
                    return;

                SaveAnalysis(editor.Analysis);
                LoadAnalyses();
            }
        }

        private void SaveAnalysis(SavedAnalysis analysis)
        {
            // Serialized once before branching, because both the insert and the update store it.
            string json = _serializer.Serialize(analysis.Configurazione);

            // An id of 0 marks an analysis that has no row yet; the INSERT leaves IdAnalisi,
            // Attiva and DataModifica to the table itself.
            if (analysis.IdAnalisi == 0)
            {
                const string sql = @"
INSERT INTO dbo.AnalisiSalvate
    (Nome, Descrizione, QuerySql, ConfigurazioneJson, TitoloStampa)
VALUES
    (@Nome, @Descrizione, @QuerySql, @ConfigurazioneJson, @TitoloStampa);";

                ExecuteNonQuery(sql,
                    GetAnalysisParameters(analysis, json));
            }
            else
            {
                const string sql = @"
UPDATE dbo.AnalisiSalvate
SET Nome = @Nome,
    Descrizione = @Descrizione,
    QuerySql = @QuerySql,
    ConfigurazioneJson = @ConfigurazioneJson,
    TitoloStampa = @TitoloStampa,
    DataModifica = GETDATE()
WHERE IdAnalisi = @IdAnalisi;";

                // The shared parameter array is copied into a list so that @IdAnalisi can be added
                // for the WHERE clause.
                var parameters = new List<SqlParameter>(
                    GetAnalysisParameters(analysis, json));
                parameters.Add(new SqlParameter("@IdAnalisi", analysis.IdAnalisi));
                ExecuteNonQuery(sql, parameters.ToArray());
            }
        }

        private SqlParameter[] GetAnalysisParameters(SavedAnalysis analysis,
                                             string configurationJson)
        {
            // Descrizione and TitoloStampa go as DBNull when null, because a parameter whose value
            // is null is not sent to SQL Server; Nome and QuerySql are passed as they are.
            return new[]
            {
        new SqlParameter("@Nome", analysis.Nome),
        new SqlParameter("@Descrizione", (object)analysis.Descrizione ?? DBNull.Value),
        new SqlParameter("@QuerySql", analysis.QuerySql),
        new SqlParameter("@ConfigurazioneJson", configurationJson),
        new SqlParameter("@TitoloStampa", (object)analysis.TitoloStampa ?? DBNull.Value)
            };
        }

        /// <summary>
        /// Deactivation is soft: the row stays, but Attiva = 0 keeps it out of the list, since
        /// LoadAnalyses filters on Attiva = 1.
        /// </summary>
        private void deactivateButton_Click(object sender, EventArgs e)
        {
            var analysis = SelectedAnalysis;
            if (analysis == null)
                return;

            var result = MessageBox.Show(
                "Disattivare l'analisi “" + analysis.Nome + "”?",
                "Analizzatore",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Question);
            if (result != DialogResult.Yes)
                return;

            const string sql = "UPDATE dbo.AnalisiSalvate SET Attiva = 0, DataModifica = GETDATE() WHERE IdAnalisi = @IdAnalisi";
            ExecuteNonQuery(sql, new SqlParameter("@IdAnalisi", analysis.IdAnalisi));
            // Reloaded so the deactivated analysis disappears from the combo.
            LoadAnalyses();
        }

        /// <summary>
        /// Fills a new DataTable from the query; parameters may be empty, in which case none are
        /// added.
        /// </summary>
        private DataTable ExecuteQuery(string sql, params SqlParameter[] parameters)
        {
            var table = new DataTable();
            bool openHere = false;
            try
            {
                // The connection is opened only if it is not already open, and the finally block
                // closes it only in that case, so a caller who opened it finds it still open.
                if (Utility.ConnSQL.State != ConnectionState.Open)
                { Utility.ConnSQL.Open(); openHere = true; }
                using (var cmd = new SqlCommand(sql, Utility.ConnSQL))
                {
                    if (parameters != null && parameters.Length > 0)
                        cmd.Parameters.AddRange(parameters);

                    using (var adapter = new SqlDataAdapter(cmd))
                        adapter.Fill(table);
                }
                return table;
            }
            finally
            {
                if (openHere && Utility.ConnSQL.State == ConnectionState.Open)
                    Utility.ConnSQL.Close();
            }
        }

        /// <summary>
        /// Returns the affected row count, which the callers here ignore, and handles the shared
        /// connection the same way ExecuteQuery does.
        /// </summary>
        private int ExecuteNonQuery(string sql, params SqlParameter[] parameters)
        {
            bool openHere = false;
            try
            {
                if (Utility.ConnSQL.State != ConnectionState.Open)
                { Utility.ConnSQL.Open(); openHere = true; }
                using (var cmd = new SqlCommand(sql, Utility.ConnSQL))
                {
                    if (parameters != null && parameters.Length > 0)
                        cmd.Parameters.AddRange(parameters);

                    return cmd.ExecuteNonQuery();
                }
            }
            finally
            {
                if (openHere && Utility.ConnSQL.State == ConnectionState.Open)
                    Utility.ConnSQL.Close();
            }
        }
    }
}
