/*
 * A WinForms user control that shows a DataTable in a read-only DataGridView and lets the user
 * filter, sort, group (with date buckets) and total its columns from a menu opened by clicking a
 * column header. Each menu handler edits the shared state (filters, group columns, aggregates,
 * date modes, sort column) and then calls BuildGrid. BuildGrid rebuilds the whole grid: it
 * filters, sorts and materializes the rows, recreates the columns with marked headers, then writes
 * group headers and detail rows in nested order and a grand total row. Every grid row carries a
 * RowInfo tag that the expand/collapse, visibility, double-click and row-id code read back.
 * SetData supplies the table, and a loading overlay covers the grid while it rebuilds.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SyviVel.Analytics.Forms;
using SyviVel.Analytics.Models;
using System.Drawing;

namespace SyviVel.Analytics.Controls
{
    /// <summary>
    /// Column naming rules drive several behaviours: names ending "__Key" or "__RowId" are hidden
    /// in the grid, a "__Key" twin supplies group keys and may hold a lookup column's filter, and
    /// the first "__RowId" column is what GetRowId returns. The columns DataFattura and ImpRata get
    /// fixed formats, and ImpRata is also summed into every group header.
    /// </summary>
    public class AnalyticGrid : UserControl
    {
        /// <summary>
        /// The table being shown; null until SetData, in which case BuildGrid leaves the grid
        /// empty. Its column ordinals double as grid column indexes because BuildGrid adds grid
        /// columns in the same order.
        /// </summary>
        private DataTable _source;

        /// <summary>
        /// Grouped column names, outermost first; a name's index is the nesting level used by
        /// BuildGroup, RowInfo.Level and the compress/expand commands.
        /// </summary>
        private List<string> _groupColumns;
        /// <summary>
        /// Holds at most one entry per column, because SetAggregate changes an existing entry
        /// instead of adding another; a non-empty list makes BuildGrid add the grand total row.
        /// </summary>
        private List<AggregateInfo> _aggregates;
        /// <summary>
        /// Cleared and refilled on every header click, so check marks and optional items always
        /// match the current state.
        /// </summary>
        private ContextMenuStrip _columnMenu;
        /// <summary>
        /// Name of the grid column whose header was last clicked; every menu handler acts on it, so
        /// it must be set before the menu is shown.
        /// </summary>
        private string _selectedColumnName;
        /// <summary>
        /// Active filters, each of which must match; menuFiltro_Click replaces any earlier filter
        /// with the same stored column name, and a lookup column's filter may be stored under its
        /// "__Key" name.
        /// </summary>
        private List<FilterInfo> _filters;
        /// <summary>
        /// Column to sort by, or null to keep the table's own row order.
        /// </summary>
        private string _sortColumn;
        /// <summary>
        /// Bucket mode per grouped date column; a missing entry is read as grouping by day in both
        /// GetGroupValue and FormatGroupValue.
        /// </summary>
        private Dictionary<string, DateGroupMode> _dateGroupModes;
        
        /// <summary>
        /// Created once from the grid font in the constructor and shared by rows rather than built
        /// per row.
        /// </summary>
        private Font _fontNormal;
        private Font _fontBold;

        /// <summary>
        /// Full-size panel laid over the grid during a rebuild, holding a centred card with a label
        /// and a marquee bar.
        /// </summary>
        private Panel _loadingOverlay;
        private Panel _loadingCard;
        private Label _loadingLabel;
        private ProgressBar _loadingProgress;

        /// <summary>
        /// After BuildGrid its columns always mirror _source.Columns one to one and in the same
        /// order.
        /// </summary>
        private DataGridView dgv;

        public DataRow SourceRow { get; set; }
        /// <summary>
        /// Title handed to the printed report; the constructor sets a default.
        /// </summary>
        public string ReportTitle { get; set; }
        /// <summary>
        /// Raised with empty arguments; the handler makes the clicked row current first, so
        /// subscribers read it through GetCurrentRowId.
        /// </summary>
        public event EventHandler DetailRowDoubleClick;
        /// <summary>
        /// Direction for _sortColumn; SetData resets it to ascending.
        /// </summary>
        private bool _sortAscending = true;

        private IContainer components = null;


        /// <summary>
        /// Kind of each grid row, kept in its RowInfo tag and used to pick styling, visibility and
        /// which rows react to clicks.
        /// </summary>
        private enum AnalyticRowType
        {
            GroupHeader,
            Detail,
            SubTotal,
            GrandTotal
        }

        /// <summary>
        /// Per-row metadata stored in DataGridViewRow.Tag. Level is the group depth from 0 for
        /// headers and -1 for the grand total; Expanded only matters for group headers; SourceRow
        /// links a detail row back to its DataRow for GetRowId.
        /// </summary>
        private class RowInfo
        {
            public AnalyticRowType RowType { get; set; }
            public int Level { get; set; }
            public bool Expanded { get; set; }
            public DataRow SourceRow { get; set; }

            /// <summary>
            /// Rows start expanded so a freshly built grid shows every row.
            /// </summary>
            public RowInfo()
            {
                Expanded = true;
            }
        }


        /// <summary>
        /// Orders rows by _sortColumn with a key type taken from the column's DataType, so dates
        /// and numbers sort by value rather than as text. Nulls map to the smallest key (empty
        /// string, DateTime.MinValue, decimal.MinValue), so they come first ascending and last
        /// descending. OrderBy is stable, so equal keys keep their table order. Returns the input
        /// unchanged when no sort is set or the column is not in the table.
        /// </summary>
        private IEnumerable<DataRow> ApplySorting(IEnumerable<DataRow> rows)
        {
            if (string.IsNullOrEmpty(_sortColumn))
                return rows;

            DataColumn column = _source.Columns[_sortColumn];

            if (column == null)
                return rows;

            // Strings use the default string comparer, which is culture-sensitive, unlike the
            // ordinal comparisons in RowMatchesFilter.
            if (column.DataType == typeof(string))
            {
                if (_sortAscending)
                    return rows.OrderBy(r =>
                        r.IsNull(_sortColumn) ? "" : Convert.ToString(r[_sortColumn]));

                return rows.OrderByDescending(r =>
                    r.IsNull(_sortColumn) ? "" : Convert.ToString(r[_sortColumn]));
            }

            if (column.DataType == typeof(DateTime))
            {
                if (_sortAscending)
                    return rows.OrderBy(r =>
                        r.IsNull(_sortColumn) ? DateTime.MinValue : Convert.ToDateTime(r[_sortColumn]));

                return rows.OrderByDescending(r =>
                    r.IsNull(_sortColumn) ? DateTime.MinValue : Convert.ToDateTime(r[_sortColumn]));
            }

            // Every numeric type is widened to decimal, so for example an int 9 sorts before a
            // double 10.5, whereas compared as text "10.5" would come first.
            if (IsNumericColumn(column))
            {
                if (_sortAscending)
                    return rows.OrderBy(r =>
                        r.IsNull(_sortColumn) ? decimal.MinValue : Convert.ToDecimal(r[_sortColumn]));

                return rows.OrderByDescending(r =>
                    r.IsNull(_sortColumn) ? decimal.MinValue : Convert.ToDecimal(r[_sortColumn]));
            }

            // fallback
            if (_sortAscending)
                return rows.OrderBy(r => Convert.ToString(r[_sortColumn]));

            // Any other type sorts by its text in both directions; Convert.ToString turns a DBNull
            // cell into an empty string, so nulls again come first when ascending.
            return rows.OrderByDescending(r => Convert.ToString(r[_sortColumn]));
        }

        /// <summary>
        /// Sorting runs before grouping, so it orders rows inside each group and also decides the
        /// order in which groups first appear.
        /// </summary>
        private void menuOrdinaCrescente_Click(object sender, EventArgs e)
        {
            _sortColumn = _selectedColumnName;
            _sortAscending = true;
            BuildGrid();
        }

        private void menuOrdinaDecrescente_Click(object sender, EventArgs e)
        {
            _sortColumn = _selectedColumnName;
            _sortAscending = false;
            BuildGrid();
        }

        /// <summary>
        /// Clears only the sort column; the direction is left as is, and both sort handlers set it
        /// again before it is next used.
        /// </summary>
        private void menuRimuoviOrdinamento_Click(object sender, EventArgs e)
        {
            _sortColumn = null;
            BuildGrid();
        }



        /// <summary>
        /// Ignores the header row (index -1) and every row that is not a detail row, so group
        /// headers and totals never raise DetailRowDoubleClick.
        /// </summary>
        private void dgv_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
                return;

            DataGridViewRow row = dgv.Rows[e.RowIndex];

            RowInfo info = row.Tag as RowInfo;

            if (info == null)
            {
                return;
            }

            if (info.RowType != AnalyticRowType.Detail)
            {
                return;
            }

            // The event carries no row, so the clicked row is made current for GetCurrentRowId; a
            // column index of -1 falls back to the first cell.
            dgv.CurrentCell = row.Cells[e.ColumnIndex >= 0 ? e.ColumnIndex : 0];

            if (DetailRowDoubleClick != null)
            {
                DetailRowDoubleClick(this, EventArgs.Empty);
            }
        }






        /// <summary>
        /// Any header click opens the column menu at the mouse position; built-in header sorting is
        /// switched off in BuildGrid so the click does only this.
        /// </summary>
        private void dgv_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.ColumnIndex < 0)
                return;

            // Uses the column's Name, which stays the plain source column name, not HeaderText,
            // which BuildGrid decorates with marks.
            _selectedColumnName = dgv.Columns[e.ColumnIndex].Name;
            BuildColumnMenu(_selectedColumnName);
            _columnMenu.Show(Cursor.Position);
        }

        /// <summary>
        /// Fills the shared menu for one column. Which items appear depends on state: remove-filter
        /// when the column is filtered, a date submenu for DateTime columns or a single group item
        /// otherwise, ungroup and compress/expand only for grouped columns, remove-sort only for
        /// the sorted column, aggregates only for numeric columns, and remove-all-filters when any
        /// filter exists. Check marks show the current date mode, sort direction and aggregate.
        /// Handlers go onto new items each time because the old items are cleared first.
        /// </summary>
        private void BuildColumnMenu(string columnName)
        {
            _columnMenu.Items.Clear();

            // The name comes from a grid column that BuildGrid created from this same table, so
            // the lookup finds it.
            DataColumn column = _source.Columns[columnName];

            // --- FILTRA ---

            ToolStripMenuItem menuFiltra = new ToolStripMenuItem("Filtra...");
            menuFiltra.Click += menuFiltro_Click;

            // "Rimuovi filtro" is listed before "Filtra..." and appears only when this column
            // already has a filter (a lookup column's filter is stored under its "__Key" twin).
            if (_filters.Any(f => f.ColumnName == columnName || f.ColumnName == columnName + "__Key"))
            {
                var rimuoviFiltro = new ToolStripMenuItem("Rimuovi filtro");
                rimuoviFiltro.Click += menuRimuoviFiltro_Click;
                _columnMenu.Items.Add(rimuoviFiltro);
            }            
            
            _columnMenu.Items.Add(menuFiltra);

            _columnMenu.Items.Add(new ToolStripSeparator());

            // --- RAGGRUPPA PER
            if (column.DataType == typeof(DateTime))
            {
                // Date columns group through a submenu of four bucket modes instead of a single
                // item; picking a mode also adds the column to the groups.
                ToolStripMenuItem menuRaggruppaPer = new ToolStripMenuItem("Raggruppa per");

                ToolStripMenuItem menuGiorno = new ToolStripMenuItem("Giorno");
                ToolStripMenuItem menuMese = new ToolStripMenuItem("Mese");
                ToolStripMenuItem menuAnno = new ToolStripMenuItem("Anno");
                ToolStripMenuItem menuAnnoMese = new ToolStripMenuItem("Anno / Mese");

                DateGroupMode selectedMode;

                // A mode is checked only when one is stored; a date column grouped through SetData
                // with DateGroupMode.None has no entry, so nothing is checked although grouping
                // uses days.
                if (_dateGroupModes.TryGetValue(columnName, out selectedMode))
                {
                    switch (selectedMode)
                    {
                        case DateGroupMode.Day:
                            menuGiorno.Checked = true;
                            break;

                        case DateGroupMode.Month:
                            menuMese.Checked = true;
                            break;

                        case DateGroupMode.Year:
                            menuAnno.Checked = true;
                            break;

                        case DateGroupMode.YearMonth:
                            menuAnnoMese.Checked = true;
                            break;
                    }
                }

                menuGiorno.Click += menuRaggruppaGiorno_Click;
                menuMese.Click += menuRaggruppaMese_Click;
                menuAnno.Click += menuRaggruppaAnno_Click;
                menuAnnoMese.Click += menuRaggruppaAnnoMese_Click;

                menuRaggruppaPer.DropDownItems.Add(menuGiorno);
                menuRaggruppaPer.DropDownItems.Add(menuMese);
                menuRaggruppaPer.DropDownItems.Add(menuAnno);
                menuRaggruppaPer.DropDownItems.Add(menuAnnoMese);

                _columnMenu.Items.Add(menuRaggruppaPer);
            }
            else
            {
                ToolStripMenuItem menuGruppo = new ToolStripMenuItem(
                    "Raggruppa per " + columnName
                );

                menuGruppo.Click += menuRaggruppa_Click;
                _columnMenu.Items.Add(menuGruppo);
            }

            // Both blocks test the same condition: a grouped column gets ungroup, then a separator
            // and the level-wide compress and expand commands.
            if (_groupColumns.Contains(columnName))
            {
                var rimuoviGruppo =
                    new ToolStripMenuItem("Rimuovi raggruppamento");

                rimuoviGruppo.Click += menuRimuoviRaggruppamento_Click;

                _columnMenu.Items.Add(rimuoviGruppo);
            }

            if (_groupColumns.Contains(columnName))
            {
                _columnMenu.Items.Add(new ToolStripSeparator());

                var compress = new ToolStripMenuItem("Comprimi gruppi");
                var expand = new ToolStripMenuItem("Espandi gruppi");

                compress.Click += menuComprimiGruppi_Click;
                expand.Click += menuEspandiGruppi_Click;

                _columnMenu.Items.Add(compress);
                _columnMenu.Items.Add(expand);
            }

            _columnMenu.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem menuAsc =
                new ToolStripMenuItem("Ordina crescente");

            menuAsc.Click += menuOrdinaCrescente_Click;

            _columnMenu.Items.Add(menuAsc);

            ToolStripMenuItem menuDesc =
                new ToolStripMenuItem("Ordina decrescente");

            menuDesc.Click += menuOrdinaDecrescente_Click;

            _columnMenu.Items.Add(menuDesc);

            if (_sortColumn == columnName)
            {
                var rimuoviOrd =
                    new ToolStripMenuItem("Rimuovi ordinamento");

                rimuoviOrd.Click += menuRimuoviOrdinamento_Click;

                _columnMenu.Items.Add(rimuoviOrd);
            }



            // The check mark reflects the direction only on the column that is currently sorted.
            if (_sortColumn == columnName)
            {
                if (_sortAscending)
                {

                    menuAsc.Checked = true;
                }
                else
                {

                    menuDesc.Checked = true;
                }
            }


            // --- AGGREGAZIONE (solo numeriche)

            if (IsNumericColumn(column))
            {
                _columnMenu.Items.Add(new ToolStripSeparator());

                // "Nessuno" is checked when the column has no aggregate, and choosing it is the
                // only way to remove one.
                ToolStripMenuItem menuAggregati = new ToolStripMenuItem("Totale colonna");

                ToolStripMenuItem menuSomma = new ToolStripMenuItem("Somma");
                ToolStripMenuItem menuMedia = new ToolStripMenuItem("Media");
                ToolStripMenuItem menuMin = new ToolStripMenuItem("Minimo");
                ToolStripMenuItem menuMax = new ToolStripMenuItem("Massimo");
                ToolStripMenuItem menuCount = new ToolStripMenuItem("Conteggio");

                ToolStripMenuItem menuNessuna = new ToolStripMenuItem("Nessuno");

                AggregateInfo currentAggregate =
                    _aggregates.FirstOrDefault(a => a.ColumnName == columnName);

                if (currentAggregate != null)
                {
                    switch (currentAggregate.AggregateType)
                    {
                        case AggregateType.Sum:
                            menuSomma.Checked = true;
                            break;

                        case AggregateType.Average:
                            menuMedia.Checked = true;
                            break;

                        case AggregateType.Min:
                            menuMin.Checked = true;
                            break;

                        case AggregateType.Max:
                            menuMax.Checked = true;
                            break;

                        case AggregateType.Count:
                            menuCount.Checked = true;
                            break;
                    }
                }

                if (currentAggregate == null)
                {
                    menuNessuna.Checked = true;
                }

                menuSomma.Click += menuSomma_Click;
                menuMedia.Click += menuMedia_Click;
                menuMin.Click += menuMinimo_Click;
                menuMax.Click += menuMassimo_Click;
                menuCount.Click += menuConteggio_Click;
                menuNessuna.Click += menuNessunaAggregazione_Click;

                menuAggregati.DropDownItems.Add(menuSomma);
                menuAggregati.DropDownItems.Add(menuMedia);
                menuAggregati.DropDownItems.Add(menuMin);
                menuAggregati.DropDownItems.Add(menuMax);
                menuAggregati.DropDownItems.Add(menuCount);
                menuAggregati.DropDownItems.Add(new ToolStripSeparator());
                menuAggregati.DropDownItems.Add(menuNessuna);

                _columnMenu.Items.Add(menuAggregati);
            }

            // Shown under every column as soon as any filter is active, not only under filtered
            // columns.
            if (_filters.Count > 0)
            {
                _columnMenu.Items.Add(new ToolStripSeparator());

                ToolStripMenuItem menuRimuoviTutti =
                    new ToolStripMenuItem("Rimuovi tutti i filtri");

                menuRimuoviTutti.Click += menuRimuoviTuttiFiltri_Click;

                _columnMenu.Items.Add(menuRimuoviTutti);
            }

            _columnMenu.Items.Add(new ToolStripSeparator());

            // The print commands appear in every column menu and do not depend on the clicked
            // column.
            var menuStampa = new ToolStripMenuItem("Stampa");

            var menuAnteprima =
                new ToolStripMenuItem("Anteprima di stampa");

            var menuStampante =
                new ToolStripMenuItem("Stampa...");

            menuAnteprima.Click += menuAnteprimaStampa_Click;
            menuStampante.Click += menuStampa_Click;

            menuStampa.DropDownItems.Add(menuAnteprima);
            menuStampa.DropDownItems.Add(menuStampante);

            _columnMenu.Items.Add(menuStampa);

        }

        /// <summary>
        /// The four date handlers differ only in the mode they pass to SetDateGrouping.
        /// </summary>
        private void menuRaggruppaGiorno_Click(object sender, EventArgs e)
        {
            SetDateGrouping(DateGroupMode.Day);
        }

        private void menuRaggruppaMese_Click(object sender, EventArgs e)
        {
            SetDateGrouping(DateGroupMode.Month);
        }

        private void menuRaggruppaAnno_Click(object sender, EventArgs e)
        {
            SetDateGrouping(DateGroupMode.Year);
        }

        private void menuRaggruppaAnnoMese_Click(object sender, EventArgs e)
        {
            SetDateGrouping(DateGroupMode.YearMonth);
        }

        /// <summary>
        /// Stores the mode for the selected column and adds the column as the innermost group level
        /// if it is not grouped yet; an already grouped column keeps its level and only changes
        /// buckets. Example: with column A grouped, choosing "Mese" on DataFattura nests month
        /// groups under each A group.
        /// </summary>
        private void SetDateGrouping(DateGroupMode mode)
        {
            _dateGroupModes[_selectedColumnName] = mode;

            if (!_groupColumns.Contains(_selectedColumnName))
            {
                _groupColumns.Add(_selectedColumnName);
            }

            BuildGrid();
        }

        private void menuSomma_Click(object sender, EventArgs e)
        {
            SetAggregate(AggregateType.Sum);
        }

        private void menuMedia_Click(object sender, EventArgs e)
        {
            SetAggregate(AggregateType.Average);
        }

        private void menuMinimo_Click(object sender, EventArgs e)
        {
            SetAggregate(AggregateType.Min);
        }

        private void menuMassimo_Click(object sender, EventArgs e)
        {
            SetAggregate(AggregateType.Max);
        }

        private void menuConteggio_Click(object sender, EventArgs e)
        {
            SetAggregate(AggregateType.Count);
        }

        /// <summary>
        /// Keeps one aggregate per column: an existing entry has its type changed in place,
        /// otherwise a new entry is appended after the others.
        /// </summary>
        private void SetAggregate(AggregateType aggregateType)
        {
            AggregateInfo existing =
                _aggregates.FirstOrDefault(a =>
                    a.ColumnName == _selectedColumnName);

            if (existing == null)
            {
                _aggregates.Add(
                    new AggregateInfo(
                        _selectedColumnName,
                        aggregateType
                    )
                );
            }
            else
            {
                existing.AggregateType = aggregateType;
            }

            BuildGrid();
        }

        /// <summary>
        /// Removes a filter stored under either the column's own name or its "__Key" twin, the same
        /// two names BuildColumnMenu and BuildGrid check.
        /// </summary>
        private void menuRimuoviFiltro_Click(object sender, EventArgs e)
        {
            _filters.RemoveAll(f => f.ColumnName == _selectedColumnName || f.ColumnName == _selectedColumnName + "__Key");

            BuildGrid();
        }

        private void menuRimuoviTuttiFiltri_Click(object sender, EventArgs e)
        {
            _filters.Clear();

            BuildGrid();
        }

        /// <summary>
        /// Opens FilterForm for the selected column. On OK, a null result is reported and nothing
        /// changes; otherwise any filter with the same stored column name is removed before the new
        /// one is added, so each stored name keeps at most one filter.
        /// </summary>
        private void menuFiltro_Click(object sender, EventArgs e)
        {
            DataColumn column = _source.Columns[_selectedColumnName];

            using (FilterForm form = new FilterForm(column, _source))
            {
                if (form.ShowDialog(this) == DialogResult.OK)
                {
                    FilterInfo filtro = form.Filter;

                    if (filtro == null)
                    {
                        MessageBox.Show(
                            "Il filtro non è stato creato correttamente."
                        );

                        return;
                    }

                    _filters.RemoveAll(f =>
                        f != null &&
                        f.ColumnName == filtro.ColumnName
                    );

                    _filters.Add(filtro);

                    BuildGrid();
                }
            }
        }

        /// <summary>
        /// Only these seven CLR types count as numeric; any other type gets no aggregate menu and
        /// sorts through the text fallback.
        /// </summary>
        private bool IsNumericColumn(DataColumn column)
        {
            Type type = column.DataType;

            return type == typeof(byte)
                || type == typeof(short)
                || type == typeof(int)
                || type == typeof(long)
                || type == typeof(float)
                || type == typeof(double)
                || type == typeof(decimal);
        }

        /// <summary>
        /// Appends the column as the innermost group level; a column that is already grouped is not
        /// added twice.
        /// </summary>
        private void menuRaggruppa_Click(object sender, EventArgs e)
        {
            if (!_groupColumns.Contains(_selectedColumnName))
            {
                _groupColumns.Add(_selectedColumnName);
            }

            BuildGrid();
        }

        /// <summary>
        /// Removing a group also forgets its date mode, so grouping the column again starts from
        /// days.
        /// </summary>
        private void menuRimuoviRaggruppamento_Click(object sender, EventArgs e)
        {
            _groupColumns.Remove(_selectedColumnName);
            _dateGroupModes.Remove(_selectedColumnName);

            BuildGrid();
        }

        /// <summary>
        /// Removes the column's aggregate; when none remain, BuildGrid no longer adds the grand
        /// total row.
        /// </summary>
        private void menuNessunaAggregazione_Click(
            object sender,
            EventArgs e
        )
        {
            _aggregates.RemoveAll(a =>
                a.ColumnName == _selectedColumnName
            );

            BuildGrid();
        }


        /// <summary>
        /// Only a click in the label column (the first visible one, where group labels are written)
        /// on a group header toggles it; clicks anywhere else do nothing.
        /// </summary>
        private void dgv_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            int labelColumnIndex = GetLabelColumnIndex();

            if (e.RowIndex < 0 || e.ColumnIndex != labelColumnIndex)
                return;

            DataGridViewRow row = dgv.Rows[e.RowIndex];

            RowInfo info = row.Tag as RowInfo;

            if (info == null || info.RowType != AnalyticRowType.GroupHeader)
            {
                return;
            }

            // toggle expanded
            info.Expanded = !info.Expanded;

            // update arrow glyph
            string text =
                Convert.ToString(row.Cells[labelColumnIndex].Value);

            // The arrow is swapped inside the stored cell text instead of rebuilding the row, so
            // the value and row count in the label stay as built.
            if (info.Expanded)
                text = text.Replace("▶", "▼");
            else
                text = text.Replace("▼", "▶");

            row.Cells[labelColumnIndex].Value = text;

            // refresh visibility
            UpdateGroupVisibility();
        }

        /// <summary>
        /// Recomputes every row's Visible in one pass from the Expanded flags, relying on
        /// BuildGroup's order where each header comes before its nested headers and details.
        /// expandedLevels holds the flags of the current chain of ancestor headers. Example: a
        /// collapsed level-0 header gives [false]; the next level-1 header trims nothing, sees
        /// false and hides, then pushes its own flag; details below it hide; the next level-0
        /// header trims to empty and shows. Children keep their own flags, so re-expanding a parent
        /// restores their earlier state.
        /// </summary>
        private void UpdateGroupVisibility()
        {
            List<bool> expandedLevels = new List<bool>();

            for (int i = 0; i < dgv.Rows.Count; i++)
            {
                DataGridViewRow row = dgv.Rows[i];
                RowInfo info = row.Tag as RowInfo;

                if (info == null)
                    continue;

                // ----------------------------------------------------
                // GRAND TOTAL
                // ----------------------------------------------------

                if (info.RowType ==
                    AnalyticRowType.GrandTotal)
                {
                    // The grand total stays visible whatever groups are collapsed.
                    row.Visible = true;
                    continue;
                }

                // ----------------------------------------------------
                // GROUP HEADER
                // ----------------------------------------------------

                if (info.RowType ==
                    AnalyticRowType.GroupHeader)
                {
                    // A header at level n ends the subtrees of earlier headers at level n or
                    // deeper, so their flags are dropped.
                    while (expandedLevels.Count > info.Level)
                    {
                        expandedLevels.RemoveAt(
                            expandedLevels.Count - 1
                        );
                    }

                    bool parentVisible = true;

                    foreach (bool expanded in expandedLevels)
                    {
                        if (!expanded)
                        {
                            parentVisible = false;
                            break;
                        }
                    }

                    row.Visible = parentVisible;

                    // Pushed only after this header's own visibility is set, because its flag
                    // affects just the rows below it.
                    expandedLevels.Add(info.Expanded);

                    continue;
                }

                // ----------------------------------------------------
                // DETAIL/SUBTOTAL
                // ----------------------------------------------------

                bool visible = true;

                // Detail and subtotal rows show only when every ancestor header on the stack is
                // expanded.
                foreach (bool expanded in expandedLevels)
                {
                    if (!expanded)
                    {
                        visible = false;
                        break;
                    }
                }

                row.Visible = visible;
            }
        }
        /// <summary>
        /// Shows the table with no preset groups or aggregates.
        /// </summary>
        public void SetData(DataTable source)
        {
            SetData(source, null, null);
        }

        /// <summary>
        /// Replaces the data and resets all user state (groups, aggregates, filters, date modes,
        /// sort) before applying the defaults, then rebuilds once. Defaults that are null, have a
        /// blank name or name a column the table lacks are skipped without notice. Aggregates are
        /// copied into new AggregateInfo objects, so later menu changes edit the copies rather than
        /// the caller's objects. A null source leaves an empty grid.
        /// </summary>
        public void SetData(
    DataTable source,
    IEnumerable<GroupDefinition> defaultGroups,
    IEnumerable<AggregateInfo> defaultAggregates)
        {
            _source = source;

            _groupColumns.Clear();
            _aggregates.Clear();
            _filters.Clear();
            _dateGroupModes.Clear();

            _sortColumn = null;
            _sortAscending = true;

            if (_source != null && defaultGroups != null)
            {
                foreach (GroupDefinition definition in defaultGroups)
                {
                    if (definition == null ||
                        string.IsNullOrWhiteSpace(definition.ColumnName))
                    {
                        continue;
                    }

                    if (!_source.Columns.Contains(definition.ColumnName))
                    {
                        continue;
                    }

                    _groupColumns.Add(definition.ColumnName);

                    // DateGroupMode.None stores nothing, which GetGroupValue later reads as
                    // grouping by day.
                    if (definition.DateGroupMode != DateGroupMode.None)
                    {
                        _dateGroupModes[definition.ColumnName] =
                            definition.DateGroupMode;
                    }
                }
            }

            if (_source != null && defaultAggregates != null)
            {
                foreach (AggregateInfo aggregate in defaultAggregates)
                {
                    if (aggregate == null ||
                        string.IsNullOrWhiteSpace(aggregate.ColumnName))
                    {
                        continue;
                    }

                    if (!_source.Columns.Contains(aggregate.ColumnName))
                    {
                        continue;
                    }

                    _aggregates.Add(
                        new AggregateInfo(
                            aggregate.ColumnName,
                            aggregate.AggregateType
                        )
                    );
                }
            }

            BuildGrid();
        }

        /// <summary>
        /// Rebuilds the grid from _source and the current state. Filters run first, then sorting,
        /// and the result is materialized once with ToList so BuildGroup and the grand total reuse
        /// the same rows instead of re-running the filter chain. Columns are recreated in table
        /// order, which keeps grid column indexes equal to DataColumn ordinals for the cell writes
        /// elsewhere. The early return for a null source still passes through finally, so the
        /// overlay is hidden and the grid shown empty.
        /// </summary>
        private void BuildGrid()
        {
            BeginGridUpdate();

            try
            {
                dgv.Columns.Clear();
                dgv.Rows.Clear();

                if (_source == null)
                    return;

                // Null entries are dropped here so RowMatchesFilter can read filtro.ColumnName
                // without checking.
                _filters.RemoveAll(f => f == null);

                IEnumerable<DataRow> rows = GetFilteredRows();

                rows = ApplySorting(rows)
                    .ToList();

                foreach (DataColumn column in _source.Columns)
                {
                    int index = dgv.Columns.Add(
                        column.ColumnName,
                        column.ColumnName
                    );

                    // Sorting is done by ApplySorting; built-in header sorting is turned off so a
                    // header click only opens the column menu.
                    dgv.Columns[index].SortMode =
                        DataGridViewColumnSortMode.NotSortable;

                    // Key and row-id columns stay in the grid, so cells still line up by ordinal,
                    // but are hidden from view.
                    if (column.ColumnName.EndsWith(
                            "__Key",
                            StringComparison.OrdinalIgnoreCase) ||
                        column.ColumnName.EndsWith(
                            "__RowId",
                            StringComparison.OrdinalIgnoreCase))
                    {
                        dgv.Columns[index].Visible = false;
                    }
                }

                // Fixed display formats for two known column names, applied only when the table
                // has them.
                if (dgv.Columns.Contains("DataFattura"))
                {
                    dgv.Columns["DataFattura"].DefaultCellStyle.Format =
                        "dd/MM/yyyy";
                }

                if (dgv.Columns.Contains("ImpRata"))
                {
                    dgv.Columns["ImpRata"].DefaultCellStyle.Format =
                        "N2";

                    dgv.Columns["ImpRata"].DefaultCellStyle.Alignment =
                        DataGridViewContentAlignment.MiddleRight;
                }

                // Marks are prefixed one after another, so each later mark ends up further left.
                // Example: a filtered, grouped column with a sum, sorted ascending, reads "[↑] [Σ]
                // [G] [F] Name". Name itself is left unchanged, so lookups by column name keep
                // working.
                foreach (DataGridViewColumn column in dgv.Columns)
                {
                    string header = column.Name;

                    bool isFiltered =
                        _filters.Any(f =>
                            f != null &&
                            (f.ColumnName == column.Name || f.ColumnName == column.Name + "__Key")
                        );

                    if (isFiltered)
                    {
                        header = "[F] " + header;
                    }

                    bool isGrouped =
                        _groupColumns.Contains(column.Name);

                    if (isGrouped)
                    {
                        header = "[G] " + header;
                    }

                    AggregateInfo aggregateInfo =
                        _aggregates.FirstOrDefault(a =>
                            a.ColumnName == column.Name
                        );

                    if (aggregateInfo != null)
                    {
                        switch (aggregateInfo.AggregateType)
                        {
                            case AggregateType.Sum:
                                header = "[Σ] " + header;
                                break;

                            case AggregateType.Average:
                                header = "[AVG] " + header;
                                break;

                            case AggregateType.Min:
                                header = "[MIN] " + header;
                                break;

                            case AggregateType.Max:
                                header = "[MAX] " + header;
                                break;

                            case AggregateType.Count:
                                header = "[#] " + header;
                                break;
                        }
                    }

                    if (_sortColumn == column.Name)
                    {
                        if (_sortAscending)
                        {
                            header = "[↑] " + header;
                        }
                        else
                        {
                            header = "[↓] " + header;
                        }
                    }

                    column.HeaderText = header;
                }

                // Without groups the rows are listed flat; with groups BuildGroup writes nested
                // headers and details. In both cases a grand total over all filtered rows follows
                // only when at least one aggregate is set.
                if (_groupColumns.Count == 0)
                {
                    AddDetailRows(rows);

                    if (_aggregates.Count > 0)
                    {
                        AddGrandTotal(rows);
                    }
                }
                else
                {
                    BuildGroup(rows, 0);

                    if (_aggregates.Count > 0)
                    {
                        AddGrandTotal(rows);
                    }
                }
            }
            finally
            {
                EndGridUpdate();
            }
        }

        /// <summary>
        /// Picks the column whose values decide group identity. Date columns group on their own
        /// values, bucketed later by GetGroupValue. Other columns group on their "__Key" twin when
        /// the table has one, so two rows with the same display text but different keys land in
        /// separate groups while the label still shows the display column. Otherwise the column
        /// groups on itself.
        /// </summary>
        private string GetGroupKeyColumn(string displayColumn)
        {
            DataColumn sourceColumn = _source.Columns[displayColumn];

            if (sourceColumn != null &&
                sourceColumn.DataType == typeof(DateTime))
            {
                return displayColumn;
            }

            string keyColumn = displayColumn + "__Key";

            if (_source.Columns.Contains(keyColumn))
            {
                return keyColumn;
            }

            return displayColumn;
        }

        /// <summary>
        /// Chains one lazy Where per filter, so a row must pass all of them; nothing runs until the
        /// caller enumerates, which BuildGrid does once through ToList.
        /// </summary>
        private IEnumerable<DataRow> GetFilteredRows()
        {
            IEnumerable<DataRow> rows = _source.AsEnumerable();

            foreach (FilterInfo filtro in _filters)
            {
                rows = rows.Where(r => RowMatchesFilter(r, filtro));
            }

            return rows;
        }

        /// <summary>
        /// Tests one row against one filter. The emptiness operators come first and treat
        /// whitespace-only text as empty; for every other operator a null cell fails. Then string
        /// columns compare ordinally ignoring case, DateTime values compare by date only and
        /// numeric values compare as decimals. Any operator and type combination not handled below
        /// keeps the row.
        /// </summary>
        private bool RowMatchesFilter(DataRow row, FilterInfo filtro)
        {
            object valore = row[filtro.ColumnName];

            switch (filtro.Operator)
            {
                case FilterOperator.IsEmpty:
                    return valore == DBNull.Value ||
                           string.IsNullOrWhiteSpace(Convert.ToString(valore));

                case FilterOperator.IsNotEmpty:
                    return valore != DBNull.Value &&
                           !string.IsNullOrWhiteSpace(Convert.ToString(valore));
            }

            if (valore == DBNull.Value)
                return false;

            // String handling is chosen by the column's declared type, while the date and number
            // branches below test the boxed value itself.
            if (_source.Columns[filtro.ColumnName].DataType == typeof(string))
            {
                string testo = Convert.ToString(valore);
                string filtro1 = Convert.ToString(filtro.Value1);

                switch (filtro.Operator)
                {
                    // Example: Equal with "abc" matches "ABC"; Contains with an empty Value1
                    // matches every non-null row, since IndexOf of an empty string returns 0.
                    case FilterOperator.Equal:
                        return string.Equals(testo, filtro1, StringComparison.OrdinalIgnoreCase);

                    case FilterOperator.NotEqual:
                        return !string.Equals(testo, filtro1, StringComparison.OrdinalIgnoreCase);

                    case FilterOperator.Contains:
                        return testo.IndexOf(filtro1, StringComparison.OrdinalIgnoreCase) >= 0;

                    case FilterOperator.StartsWith:
                        return testo.StartsWith(filtro1, StringComparison.OrdinalIgnoreCase);

                    case FilterOperator.EndsWith:
                        return testo.EndsWith(filtro1, StringComparison.OrdinalIgnoreCase);
                }
            }

            // Time of day is ignored on both sides. Example: Between 01/03 and 31/03 keeps a value
            // of 31/03 at 18:00, because only the dates are compared and both ends are inclusive.
            if (valore is DateTime)
            {
                DateTime data = Convert.ToDateTime(valore);
                DateTime data1 = Convert.ToDateTime(filtro.Value1);

                switch (filtro.Operator)
                {
                    case FilterOperator.Equal:
                        return data.Date == data1.Date;

                    case FilterOperator.NotEqual:
                        return data.Date != data1.Date;

                    case FilterOperator.GreaterThan:
                        return data.Date > data1.Date;

                    case FilterOperator.GreaterThanOrEqual:
                        return data.Date >= data1.Date;

                    case FilterOperator.LessThan:
                        return data.Date < data1.Date;

                    case FilterOperator.LessThanOrEqual:
                        return data.Date <= data1.Date;

                    case FilterOperator.Between:
                        DateTime data2 = Convert.ToDateTime(filtro.Value2);
                        return data.Date >= data1.Date && data.Date <= data2.Date;
                }
            }

            // Any recognised numeric type is converted to decimal, so an int cell compares
            // correctly with a Value1 held as a double or as text that Convert.ToDecimal can read.
            if (IsNumericValue(valore))
            {
                decimal numero = Convert.ToDecimal(valore);
                decimal numero1 = Convert.ToDecimal(filtro.Value1);

                switch (filtro.Operator)
                {
                    case FilterOperator.Equal:
                        return numero == numero1;

                    case FilterOperator.NotEqual:
                        return numero != numero1;

                    case FilterOperator.GreaterThan:
                        return numero > numero1;

                    case FilterOperator.GreaterThanOrEqual:
                        return numero >= numero1;

                    case FilterOperator.LessThan:
                        return numero < numero1;

                    case FilterOperator.LessThanOrEqual:
                        return numero <= numero1;

                    case FilterOperator.Between:
                        // Between is inclusive at both ends: with 10 and 20, the values 10 and 20
                        // both pass.
                        decimal numero2 = Convert.ToDecimal(filtro.Value2);
                        return numero >= numero1 && numero <= numero2;
                }
            }

            // Reached for value types not covered above, or for operators the matching branch does
            // not handle.
            return true;
        }

        /// <summary>
        /// Value-based counterpart of IsNumericColumn, applied to the boxed cell value.
        /// </summary>
        private bool IsNumericValue(object value)
        {
            return value is byte
                || value is short
                || value is int
                || value is long
                || value is float
                || value is double
                || value is decimal;
        }

        /// <summary>
        /// Writes one nesting level recursively: groups the rows by the key column for
        /// _groupColumns[level], then for each group adds its header followed by either the next
        /// level or, at the last level, the detail rows. Enumerable.GroupBy yields groups in the
        /// order of their first row and keeps row order inside each group, so the earlier sort
        /// carries through. A null key forms its own group, labelled "(Vuoto)".
        /// </summary>
        private void BuildGroup(IEnumerable<DataRow> rows, int level)
        {
            string displayColumn = _groupColumns[level];
            string keyColumn = GetGroupKeyColumn(displayColumn);

            // Returns without writing anything if the group column is not in the table.
            DataColumn column = _source.Columns[displayColumn];
            if (column == null)
                return;

            // Keys are boxed values compared with Equals, so boxed ints of the same value, or
            // dates bucketed to the same day, fall into one group.
            var groups = rows.GroupBy(r => GetGroupValue(r, keyColumn));

            foreach (var group in groups)
            {
                object key = group.Key;

                // The label uses the first row's display value rather than the key; for a date
                // bucket that is the row's full date, which FormatGroupValue reduces to the
                // bucket.
                object displayValue =
                    GetGroupDisplayValue(group, displayColumn, key);

                AddGroupHeader(displayColumn, displayValue, level, group);

                if (level < _groupColumns.Count - 1)
                {
                    BuildGroup(group, level + 1);
                }
                else
                {
                    AddDetailRows(group);
                }
            }
        }

        /// <summary>
        /// Returns the display column value of the group's first row, null when that cell is null,
        /// and the key when the column is missing or the group is empty.
        /// </summary>
        private object GetGroupDisplayValue(
            IEnumerable<DataRow> rows,
            string displayColumn,
            object keyValue)
        {
            if (!_source.Columns.Contains(displayColumn))
                return keyValue;

            DataRow firstRow = rows.FirstOrDefault();

            if (firstRow == null)
                return keyValue;

            // FormatGroupValue labels a null value "(Vuoto)".
            if (firstRow.IsNull(displayColumn))
                return null;

            return firstRow[displayColumn];
        }

        /// <summary>
        /// Computes a row's group key. Non-date values are returned as they are. Dates are bucketed
        /// by the column's mode: Month gives the month number alone, so March of two different
        /// years forms one group; Year gives the year; YearMonth gives the first day of that month;
        /// Day, or no stored mode, gives the date without time.
        /// </summary>
        private object GetGroupValue(DataRow row, string columnName)
        {
            if (row.IsNull(columnName))
                return null;

            DataColumn column = _source.Columns[columnName];
            object value = row[columnName];

            if (column.DataType != typeof(DateTime))
                return value;

            DateTime dateValue = Convert.ToDateTime(value);

            DateGroupMode mode;

            if (!_dateGroupModes.TryGetValue(columnName, out mode))
            {
                mode = DateGroupMode.Day;
            }

            switch (mode)
            {
                case DateGroupMode.Month:
                    return dateValue.Month;

                case DateGroupMode.Year:
                    return dateValue.Year;

                case DateGroupMode.YearMonth:
                    return new DateTime(
                        dateValue.Year,
                        dateValue.Month,
                        1
                    );
            }

            return dateValue.Date;
        }

        /// <summary>
        /// Adds a bold header row tagged with its level. The label goes in the label column,
        /// indented four spaces per level, with an arrow, the column, the formatted value and the
        /// row count. Example: level 1, column Zona, value 7, three rows gives four spaces then "▼
        /// Zona: 7   (3 righe)". When the table has ImpRata, that column receives the group's sum
        /// unless it is the label column itself.
        /// </summary>
        private void AddGroupHeader(
            string columnName,
            object value,
            int level,
            IEnumerable<DataRow> rows)
        {
            // Materialized because the rows are counted and then walked again for the ImpRata sum.
            List<DataRow> groupRows = rows.ToList();

            int index = dgv.Rows.Add();
            DataGridViewRow row = dgv.Rows[index];

            row.Tag = new RowInfo
            {
                RowType = AnalyticRowType.GroupHeader,
                Level = level,
                Expanded = true
            };

            ApplyRowStyle(row, AnalyticRowType.GroupHeader, level);

            // ---------------------------------
            // CONTEGGIO RIGHE DEL GRUPPO
            // ---------------------------------

            int recordCount = groupRows.Count;

            // ---------------------------------
            // TOTALE RIGA
            // ---------------------------------

            decimal totalAmount = 0;

            // Each amount goes through ToDecimal, so null cells and text that does not parse add 0
            // to the header total.
            if (_source.Columns.Contains("ImpRata"))
            {
                for (int i = 0; i < groupRows.Count; i++)
                {
                    totalAmount += ToDecimal(
                        groupRows[i]["ImpRata"]
                    );
                }
            }

            // ---------------------------------
            // TESTO
            // ---------------------------------

            int labelColumnIndex = GetLabelColumnIndex();

            row.Cells[labelColumnIndex].Value =
                new string(' ', level * 4) +
                "▼ " +
                columnName +
                ": " +
                FormatGroupValue(columnName, value) +
                "   (" +
                recordCount.ToString() +
                " righe)";

            // ---------------------------------
            // COLONNA IMPORTO ALLINEATA
            // ---------------------------------

            if (_source.Columns.Contains("ImpRata"))
            {
                // The table ordinal is used as the grid cell index, which holds because grid
                // columns mirror the table's order.
                int impRataIndex =
                    _source.Columns["ImpRata"].Ordinal;

                if (impRataIndex != labelColumnIndex)
                {
                    row.Cells[impRataIndex].Value =
                        totalAmount;
                }
            }

            // Set after ApplyRowStyle, so header rows end up 25 pixels high instead of the style's
            // 26.
            row.Height = 25;
        }

        /// <summary>
        /// Turns a group value into label text. Null becomes "(Vuoto)" and non-date columns use
        /// plain text. Date columns follow their mode: Day as dd/MM/yyyy, Month as the month name
        /// only, Year as the number, YearMonth as month name and year. Month and Year accept either
        /// a DateTime or a plain number, since the value may be a row's date or a key from
        /// GetGroupValue. Names use the current culture.
        /// </summary>
        private string FormatGroupValue(string columnName, object value)
        {
            if (value == null || value == DBNull.Value)
                return "(Vuoto)";

            DataColumn sourceColumn = _source.Columns[columnName];

            if (sourceColumn.DataType != typeof(DateTime))
            {
                return Convert.ToString(value);
            }

            DateGroupMode mode;

            if (!_dateGroupModes.TryGetValue(columnName, out mode))
            {
                mode = DateGroupMode.Day;
            }

            switch (mode)
            {
                case DateGroupMode.Day:
                    return Convert.ToDateTime(value)
                        .ToString("dd/MM/yyyy");

                case DateGroupMode.Month:

                    int monthValue;

                    if (value is DateTime)
                    {
                        monthValue = ((DateTime)value).Month;
                    }
                    else
                    {
                        monthValue = Convert.ToInt32(value);
                    }

                    // The fixed year and day only carry the month for formatting its name; any
                    // month from 1 to 12 is valid here.
                    return new DateTime(
                        2000,
                        monthValue,
                        1
                    ).ToString("MMMM");

                case DateGroupMode.Year:

                    int yearValue;

                    if (value is DateTime)
                    {
                        yearValue = ((DateTime)value).Year;
                    }
                    else
                    {
                        yearValue = Convert.ToInt32(value);
                    }

                    return yearValue.ToString();

                case DateGroupMode.YearMonth:
                    return Convert.ToDateTime(value)
                        .ToString("MMMM yyyy");
            }

            return Convert.ToDateTime(value)
                .ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// Adds one row per source row in the given order, copying every cell by ordinal, hidden
        /// key and row-id columns included. Each row is tagged Detail with its DataRow so GetRowId
        /// can read the id later.
        /// </summary>
        private void AddDetailRows(IEnumerable<DataRow> rows)
        {
            foreach (DataRow row in rows)
            {
                int index = dgv.Rows.Add();
                DataGridViewRow grigia = dgv.Rows[index];

                for (int i = 0; i < _source.Columns.Count; i++)
                {
                    grigia.Cells[i].Value = row[i];
                }

                grigia.Tag = new RowInfo
                {
                    RowType = AnalyticRowType.Detail,
                    SourceRow = row
                };

                // Detail rows get only the regular font here; their colours and height come from
                // the grid defaults, as ApplyRowStyle is not called for them.
                grigia.DefaultCellStyle.Font = _fontNormal;
            }
        }

        /// <summary>
        /// Group labels and the total label go in the first visible column, so hidden "__Key" or
        /// "__RowId" columns before it are skipped; 0 is returned when no column is visible.
        /// </summary>
        private int GetLabelColumnIndex()
        {
            foreach (DataGridViewColumn column in dgv.Columns)
            {
                if (column.Visible)
                    return column.Index;
            }

            return 0;
        }

        /// <summary>
        /// Sets background, text colour, font and height for a row according to its type.
        /// </summary>
        private void ApplyRowStyle(
            DataGridViewRow row,
            AnalyticRowType rowType,
            int level)
        {
            switch (rowType)
            {
                case AnalyticRowType.GroupHeader:

                    row.DefaultCellStyle.BackColor =
                        Color.FromArgb(230, 235, 240);

                    row.DefaultCellStyle.ForeColor =
                        Color.FromArgb(40, 40, 40);

                    row.DefaultCellStyle.Font = _fontBold;
                    row.Height = 26;
                    break;

                case AnalyticRowType.Detail:

                    row.DefaultCellStyle.BackColor =
                        Color.White;

                    row.DefaultCellStyle.ForeColor =
                        Color.Black;

                    row.DefaultCellStyle.Font = _fontBold;
                    row.Height = 22;
                    break;

                case AnalyticRowType.SubTotal:

                    row.DefaultCellStyle.BackColor =
                        Color.FromArgb(245, 245, 245);

                    row.DefaultCellStyle.ForeColor =
                        Color.Black;

                    row.DefaultCellStyle.Font = _fontBold;
                    row.Height = 24;
                    break;

                case AnalyticRowType.GrandTotal:

                    row.DefaultCellStyle.BackColor =
                        Color.FromArgb(210, 220, 230);

                    row.DefaultCellStyle.ForeColor =
                        Color.Black;

                    row.DefaultCellStyle.Font =
                        new Font(dgv.Font, FontStyle.Bold);
                    row.Height = 28;
                    break;
            }
        }

        private void AddSubTotal(
    IEnumerable<DataRow> rows,
    string groupColumn,
    object groupValue,
    int level)
        {
            int index = dgv.Rows.Add();
            DataGridViewRow row = dgv.Rows[index];

            row.Tag = new RowInfo
            {
                RowType = AnalyticRowType.SubTotal,
                Level = level
            };

            row.Cells[GetLabelColumnIndex()].Value =
                    new string(' ', level * 4) +
                    "Totale " + Convert.ToString(groupValue);

            foreach (AggregateInfo aggregate in _aggregates)
            {
                int targetColumnIndex =
                    _source.Columns[aggregate.ColumnName].Ordinal;

                object value =
                    CalculateAggregate(rows, aggregate);

                row.Cells[targetColumnIndex].Value = value;
            }

            ApplyRowStyle(
                row,
                AnalyticRowType.SubTotal,
                level
            );
        }

        /// <summary>
        /// Computes one aggregate over the rows, reading each cell through ToDecimal so nulls and
        /// unparsable text count as 0. Example: values 10, null and 20 give Sum 30, Average 10 and
        /// Min 0, and Count gives 3 because it counts rows, not values. Average, Min and Max return
        /// 0 for no rows, where the LINQ calls would throw; Sum over no rows is already 0.
        /// </summary>
        private object CalculateAggregate(
            IEnumerable<DataRow> rows,
            AggregateInfo aggregate)
        {
            string columnName = aggregate.ColumnName;

            switch (aggregate.AggregateType)
            {
                case AggregateType.Sum:
                    return rows.Sum(r => ToDecimal(r[columnName]));

                case AggregateType.Average:
                    if (!rows.Any())
                        return 0;

                    return rows.Average(r => ToDecimal(r[columnName]));

                case AggregateType.Min:
                    if (!rows.Any())
                        return 0;

                    return rows.Min(r => ToDecimal(r[columnName]));

                case AggregateType.Max:
                    if (!rows.Any())
                        return 0;

                    return rows.Max(r => ToDecimal(r[columnName]));

                case AggregateType.Count:
                    return rows.Count();
            }

            return null;
        }

        /// <summary>
        /// Appends the TOTALE GENERALE row at level -1 and writes each aggregate into its column by
        /// ordinal, computed over all filtered rows rather than per group.
        /// </summary>
        private void AddGrandTotal(IEnumerable<DataRow> rows)
        {
            int index = dgv.Rows.Add();
            DataGridViewRow row = dgv.Rows[index];

            row.Tag = new RowInfo
            {
                RowType = AnalyticRowType.GrandTotal,
                Level = -1
            };

            row.Cells[GetLabelColumnIndex()].Value =
                    "TOTALE GENERALE";

            foreach (AggregateInfo aggregate in _aggregates)
            {
                int targetColumnIndex =
                    _source.Columns[aggregate.ColumnName].Ordinal;

                object value =
                    CalculateAggregate(rows, aggregate);

                row.Cells[targetColumnIndex].Value = value;
            }

            ApplyRowStyle(row, AnalyticRowType.GrandTotal, -1);
        }

        /// <summary>
        /// Converts a cell to decimal through its text using decimal.TryParse in the current
        /// culture; null, DBNull and text that does not parse give 0. Example: with a comma decimal
        /// separator, the text "12,5" becomes 12.5.
        /// </summary>
        private decimal ToDecimal(object value)
        {
            if (value == null || value == DBNull.Value)
                return 0;

            decimal result;

            if (decimal.TryParse(
                    Convert.ToString(value),
                    out result))
            {
                return result;
            }

            return 0;
        }

        /// <summary>
        /// Collapses every header at the selected column's level; its index in _groupColumns is the
        /// level BuildGroup gave those headers, and -1 means the column is not grouped.
        /// </summary>
        private void menuComprimiGruppi_Click(object sender, EventArgs e)
        {
            int level = _groupColumns.IndexOf(_selectedColumnName);

            if (level < 0)
                return;

            SetGroupLevelExpanded(level, false);
        }

        private void menuEspandiGruppi_Click(object sender, EventArgs e)
        {
            int level = _groupColumns.IndexOf(_selectedColumnName);

            if (level < 0)
                return;

            SetGroupLevelExpanded(level, true);
        }

        /// <summary>
        /// Sets Expanded on every header at one level, swaps their arrows, then recomputes
        /// visibility once for the whole grid. Headers at other levels keep their own flags.
        /// </summary>
        private void SetGroupLevelExpanded(int level, bool expanded)
        {
            foreach (DataGridViewRow row in dgv.Rows)
            {
                RowInfo info = row.Tag as RowInfo;

                if (info == null)
                    continue;

                if (info.RowType !=
                    AnalyticRowType.GroupHeader)
                    continue;

                if (info.Level != level)
                    continue;

                info.Expanded = expanded;

                string text =
                    Convert.ToString(row.Cells[GetLabelColumnIndex()].Value);

                if (expanded)
                {
                    text = text.Replace("▶", "▼");
                }
                else
                {
                    text = text.Replace("▼", "▶");
                }

                row.Cells[GetLabelColumnIndex()].Value = text;
            }

            UpdateGroupVisibility();
        }

        /// <summary>
        /// Builds a report over the grid as it currently stands and previews it with ReportTitle;
        /// Print does the same but sends it to the printer.
        /// </summary>
        public void PrintPreview()
        {
            Reporting.AnalyticReport report =
                new Reporting.AnalyticReport(dgv);

            report.Title = ReportTitle;

            report.PrintPreview();
        }

        public void Print()
        {
            Reporting.AnalyticReport report =
                new Reporting.AnalyticReport(dgv);

            report.Title = ReportTitle;

            report.Print();
        }

        private void menuAnteprimaStampa_Click(object sender, EventArgs e)
        {
            PrintPreview();
        }

        private void menuStampa_Click(object sender, EventArgs e)
        {
            Print();
        }

        /// <summary>
        /// Returns the value of the first column whose name ends in "__RowId" for a detail row, or
        /// null for an out-of-range index, a row that is not a detail row, a table without such a
        /// column, or a null id. The search runs on the DataRow's own table, so the column being
        /// hidden in the grid does not matter.
        /// </summary>
        public object GetRowId(int rowIndex)
        {
            if (rowIndex < 0 ||
                rowIndex >= dgv.Rows.Count)
            {
                return null;
            }

            DataGridViewRow row =
                dgv.Rows[rowIndex];

            RowInfo info =
                row.Tag as RowInfo;

            if (info == null ||
                info.RowType !=
                    AnalyticRowType.Detail ||
                info.SourceRow == null)
            {
                return null;
            }

            DataColumn idColumn =
                info.SourceRow.Table.Columns
                    .Cast<DataColumn>()
                    .FirstOrDefault(c =>
                        c.ColumnName.EndsWith(
                            "__RowId",
                            StringComparison.OrdinalIgnoreCase));

            if (idColumn == null)
                return null;

            object value =
                info.SourceRow[idColumn];

            if (value == DBNull.Value)
                return null;

            return value;
        }

        /// <summary>
        /// Null when no row is current; after DetailRowDoubleClick the current row is the one that
        /// was double-clicked.
        /// </summary>
        public object GetCurrentRowId()
        {
            if (dgv.CurrentRow == null)
                return null;

            return GetRowId(
                dgv.CurrentRow.Index);
        }





        /// <summary>
        /// Shows the overlay before hiding the grid, so the user sees a message rather than an
        /// empty area while BuildGrid works.
        /// </summary>
        private void BeginGridUpdate()
        {
            ShowLoadingOverlay();

            dgv.SuspendLayout();
            dgv.Visible = false;
        }

        /// <summary>
        /// Undoes BeginGridUpdate; the grid is shown again before columns are sized to the
        /// displayed cells, then the overlay is hidden.
        /// </summary>
        private void EndGridUpdate()
        {
            dgv.Visible = true;
            dgv.ResumeLayout();

            dgv.AutoResizeColumns(
            DataGridViewAutoSizeColumnsMode.DisplayedCells);

            HideLoadingOverlay();
        }

        /// <summary>
        /// Builds the overlay once: a light panel filling the control, holding a fixed 360 by 100
        /// white card with the label on top and a marquee bar at the bottom. It is added after the
        /// grid and stays hidden until ShowLoadingOverlay brings it to the front.
        /// </summary>
        private void InitializeLoadingOverlay()
        {
            _loadingOverlay = new Panel
            {
                BackColor = Color.FromArgb(245, 245, 245),
                Dock = DockStyle.Fill,
                Visible = false
            };

            _loadingCard = new Panel
            {
                BackColor = Color.White,
                BorderStyle = BorderStyle.FixedSingle,
                Size = new Size(360, 100)
            };

            _loadingLabel = new Label
            {
                Dock = DockStyle.Top,
                Height = 48,
                Text = "Caricamento dati...",
                TextAlign = ContentAlignment.MiddleCenter
            };

            _loadingProgress = new ProgressBar
            {
                Dock = DockStyle.Bottom,
                Height = 22,
                Margin = new Padding(24),
                Style = ProgressBarStyle.Marquee,
                MarqueeAnimationSpeed = 30
            };

            _loadingCard.Controls.Add(_loadingProgress);
            _loadingCard.Controls.Add(_loadingLabel);

            _loadingOverlay.Controls.Add(_loadingCard);

            // Keeps the card centred whenever the overlay changes size.
            _loadingOverlay.Resize += loadingOverlay_Resize;

            this.Controls.Add(_loadingOverlay);

            CenterLoadingCard();
        }

        private void loadingOverlay_Resize(
            object sender,
            EventArgs e)
        {
            CenterLoadingCard();
        }

        /// <summary>
        /// Centres the card with integer division. Example: a 605 by 369 overlay and the 360 by 100
        /// card give Left 122 and Top 134.
        /// </summary>
        private void CenterLoadingCard()
        {
            if (_loadingOverlay == null ||
                _loadingCard == null)
            {
                return;
            }

            _loadingCard.Left =
                (_loadingOverlay.ClientSize.Width -
                 _loadingCard.Width) / 2;

            _loadingCard.Top =
                (_loadingOverlay.ClientSize.Height -
                 _loadingCard.Height) / 2;
        }

        private void ShowLoadingOverlay()
        {
            if (_loadingOverlay == null)
                return;

            // The message depends on whether any group column is set.
            _loadingLabel.Text =
                _groupColumns.Count > 0
                    ? "Creazione raggruppamenti in corso..."
                    : "Caricamento dati in corso...";

            CenterLoadingCard();

            _loadingOverlay.Visible = true;
            _loadingOverlay.BringToFront();
            // Paints the overlay at once; BuildGrid runs on the UI thread, so without an immediate
            // repaint the overlay would not appear before the rebuild ends.
            _loadingOverlay.Refresh();
        }

        private void HideLoadingOverlay()
        {
            if (_loadingOverlay != null)
                _loadingOverlay.Visible = false;
        }

        /// <summary>
        /// InitializeComponent runs first because the fonts, grid settings and handlers below all
        /// need dgv. Some settings here replace designer values, such as column auto-sizing, which
        /// becomes None, and a header height fixed at 32. The state collections exist before
        /// InitializeLoadingOverlay, and ShowLoadingOverlay reads _groupColumns. Nothing is shown
        /// until SetData is called.
        /// </summary>
        public AnalyticGrid()
        {
            InitializeComponent();


            ReportTitle = "Analisi dati";
            
            _fontNormal = new Font(dgv.Font, FontStyle.Regular);
            _fontBold = new Font(dgv.Font, FontStyle.Bold);

            _groupColumns = new List<string>();
            _aggregates = new List<AggregateInfo>();

            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            dgv.BackgroundColor = Color.White;
            dgv.BorderStyle = BorderStyle.None;
            dgv.AllowUserToAddRows = false;
            dgv.AllowUserToDeleteRows = false;
            dgv.AllowUserToResizeRows = false;
            dgv.RowHeadersVisible = false;
            dgv.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dgv.MultiSelect = false;
            dgv.BackgroundColor = Color.White;
            dgv.BorderStyle = BorderStyle.None;
            dgv.CellBorderStyle = DataGridViewCellBorderStyle.SingleHorizontal;

            dgv.ColumnHeadersHeight = 32;
            dgv.ColumnHeadersHeightSizeMode =
                DataGridViewColumnHeadersHeightSizeMode.DisableResizing;

            dgv.EnableHeadersVisualStyles = false;

            dgv.ColumnHeadersDefaultCellStyle.Font =
                new Font(dgv.Font, FontStyle.Bold);

            dgv.ColumnHeadersDefaultCellStyle.BackColor =
                Color.FromArgb(235, 235, 235);

            dgv.ColumnHeadersDefaultCellStyle.ForeColor =
                Color.Black;

            dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;


            dgv.ColumnHeadersHeight = 32;

            // Wires the three grid events the control relies on: label clicks for expand and
            // collapse, header clicks for the column menu and double-clicks for
            // DetailRowDoubleClick.
            dgv.CellClick += new DataGridViewCellEventHandler(
            dgv_CellClick);

            _columnMenu = new ContextMenuStrip();

            dgv.ColumnHeaderMouseClick +=
                new DataGridViewCellMouseEventHandler(
                    dgv_ColumnHeaderMouseClick);

            _filters = new List<FilterInfo>();

            _dateGroupModes = new Dictionary<string, DateGroupMode>();

            dgv.CellDoubleClick += new
                DataGridViewCellEventHandler(dgv_CellDoubleClick);


            InitializeLoadingOverlay();
        }

        /// <summary>
        /// Disposes the designer container when disposing, then lets the base control dispose
        /// itself and its child controls such as the grid and the overlay.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup: a read-only grid docked to fill the control; the constructor then
        /// replaces several of these values.
        /// </summary>
        private void InitializeComponent()
        {
            this.dgv = new DataGridView();
            ((ISupportInitialize)(this.dgv)).BeginInit();
            this.SuspendLayout();
            // 
            // dgv
            // 
            this.dgv.AllowUserToAddRows = false;
            this.dgv.AllowUserToDeleteRows = false;
            this.dgv.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgv.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv.Dock = DockStyle.Fill;
            this.dgv.Location = new Point(0, 0);
            this.dgv.Name = "dgv";
            this.dgv.ReadOnly = true;
            this.dgv.RowHeadersVisible = false;
            this.dgv.Size = new Size(605, 369);
            this.dgv.TabIndex = 0;
            // 
            // AnalyticGrid
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.dgv);
            this.Name = "AnalyticGrid";
            this.Size = new Size(605, 369);
            ((ISupportInitialize)(this.dgv)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
