// Typed DataSet V_Documenti and its table adapters, as used by frmreport and frmClienti, written by hand in plain form:
// the lookup tables have the columns the screens bind to; the views take their columns from the query that fills them.
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace SyviVel.DC
{
    /// <summary>
    /// Each table object is created once in the constructor and reachable both through its get-only
    /// property and through Tables by name.
    /// </summary>
    public class V_Documenti : DataSet
    {
        public V_Documenti()
        {
            DataSetName = "V_Documenti";
            // Tables.Add rejects a second table with the same name, so adding another table named
            // like one of these five would throw.
            Tables.Add(Tab_Mansione = new Tab_MansioneDataTable());
            Tables.Add(Tab_Marche = new Tab_MarcheDataTable());
            Tables.Add(Tab_Cadenze = new Tab_CadenzeDataTable());
            Tables.Add(V_Lavorazione = new V_LavorazioneDataTable());
            Tables.Add(Doc_Scadenze_Riepilogo = new Doc_Scadenze_RiepilogoDataTable());
        }

        public Tab_MansioneDataTable Tab_Mansione { get; }
        public Tab_MarcheDataTable Tab_Marche { get; }
        public Tab_CadenzeDataTable Tab_Cadenze { get; }
        public V_LavorazioneDataTable V_Lavorazione { get; }
        public Doc_Scadenze_RiepilogoDataTable Doc_Scadenze_Riepilogo { get; }

        public class Tab_MansioneDataTable : DataTable
        {
            public Tab_MansioneDataTable() : base("Tab_Mansione")
            {
                Columns.Add("IdMansione", typeof(int));
                Columns.Add("DescrMansione", typeof(string));
            }
        }

        public class Tab_MarcheDataTable : DataTable
        {
            public Tab_MarcheDataTable() : base("Tab_Marche")
            {
                Columns.Add("IdMarca", typeof(int));
                Columns.Add("NomeMarca", typeof(string));
            }
        }

        public class Tab_CadenzeDataTable : DataTable
        {
            public Tab_CadenzeDataTable() : base("Tab_Cadenze")
            {
                Columns.Add("IdCadenza", typeof(int));
                Columns.Add("Descrizione", typeof(string));
            }
        }

        /// <summary>
        /// With no columns defined here, the first Fill adds every column of the query result,
        /// since SqlDataAdapter's default MissingSchemaAction is Add.
        /// </summary>
        public class V_LavorazioneDataTable : DataTable
        {
            public V_LavorazioneDataTable() : base("V_Lavorazione") { }
        }

        public class Doc_Scadenze_RiepilogoDataTable : DataTable
        {
            public Doc_Scadenze_RiepilogoDataTable() : base("Doc_Scadenze_Riepilogo") { }
        }
    }
}

namespace SyviVel.DC.V_DocumentiTableAdapters
{
    /// <summary>
    /// Each subclass only names a table or view; every fill reads all of its columns with SELECT *.
    /// </summary>
    public abstract class V_DocumentiTableAdapter : Component
    {
        readonly string selectSql;

        protected V_DocumentiTableAdapter(string table)
        {
            // The name is concatenated into the SQL, so it must come only from the constant names
            // the subclasses below pass in.
            selectSql = "SELECT * FROM " + table;
        }

        public bool ClearBeforeFill { get; set; } = true;

        /// <summary>
        /// Returns the row count reported by SqlDataAdapter.Fill. For the lookup tables, any result
        /// columns beyond the two defined ones are added to the table as well.
        /// </summary>
        public virtual int Fill(DataTable dataTable)
        {
            // None of these tables defines a primary key, so Fill appends rows instead of merging
            // them. Clearing first keeps a refill from doubling rows: two fills of a 5-row
            // Tab_Marche with ClearBeforeFill false leave 10 rows.
            if (ClearBeforeFill) dataTable.Clear();
            // The adapter opens and closes its own connection for this single call, so no
            // connection stays open between fills.
            using (var da = new SqlDataAdapter(selectSql, Utility.ConString)) return da.Fill(dataTable);
        }
    }

    public class Tab_MansioneTableAdapter : V_DocumentiTableAdapter { public Tab_MansioneTableAdapter() : base("Tab_Mansione") { } }
    public class Tab_MarcheTableAdapter : V_DocumentiTableAdapter { public Tab_MarcheTableAdapter() : base("Tab_Marche") { } }
    public class Tab_CadenzeTableAdapter : V_DocumentiTableAdapter { public Tab_CadenzeTableAdapter() : base("Tab_Cadenze") { } }
    public class Doc_Scadenze_RiepilogoTableAdapter : V_DocumentiTableAdapter { public Doc_Scadenze_RiepilogoTableAdapter() : base("Doc_Scadenze_Riepilogo") { } }
    /// <summary>
    /// Azienda and Tab_Articoli have no table in V_Documenti. Their Fill needs a DataTable supplied
    /// by the caller, and an empty one takes its columns from the query.
    /// </summary>
    public class AziendaTableAdapter : V_DocumentiTableAdapter { public AziendaTableAdapter() : base("Azienda") { } }
    public class Tab_ArticoliTableAdapter : V_DocumentiTableAdapter { public Tab_ArticoliTableAdapter() : base("Tab_Articoli") { } }

    /// <summary>
    /// Holds only adapter references and two options; it has no methods of its own.
    /// </summary>
    public class TableAdapterManager : Component
    {
        /// <summary>
        /// The only member has the value 0, so a new manager's UpdateOrder is InsertUpdateDelete.
        /// </summary>
        public enum UpdateOrderOption { InsertUpdateDelete = 0 }

        public UpdateOrderOption UpdateOrder { get; set; }
        public bool BackupDataSetBeforeUpdate { get; set; }
        public AziendaTableAdapter AziendaTableAdapter { get; set; }
        public Tab_ArticoliTableAdapter Tab_ArticoliTableAdapter { get; set; }
        public Tab_CadenzeTableAdapter Tab_CadenzeTableAdapter { get; set; }
        public Tab_MansioneTableAdapter Tab_MansioneTableAdapter { get; set; }
        public Tab_MarcheTableAdapter Tab_MarcheTableAdapter { get; set; }
    }
}
