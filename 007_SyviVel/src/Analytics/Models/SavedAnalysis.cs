using System.Collections.Generic;

namespace SyviVel.Analytics.Models
{
    /// <summary>
    /// A row of dbo.AnalisiSalvate; IdAnalisi 0 means not saved yet.
    /// </summary>
    public class SavedAnalysis
    {
        public int IdAnalisi { get; set; }
        public string Nome { get; set; }
        public string Descrizione { get; set; }
        public string QuerySql { get; set; }
        public string TitoloStampa { get; set; }
        public AnalysisConfiguration Configurazione { get; set; } = new AnalysisConfiguration();

        // The analysis combo has no DisplayMember, so it shows this text.
        public override string ToString() => Nome;
    }

    /// <summary>
    /// The grid's default grouping and totals, stored as JSON in AnalisiSalvate.ConfigurazioneJson.
    /// </summary>
    public class AnalysisConfiguration
    {
        public List<GroupDefinition> Groups { get; set; } = new List<GroupDefinition>();
        public List<AggregateInfo> Aggregates { get; set; } = new List<AggregateInfo>();
    }
}
