using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using SyviVel.Analytics.Controls;
using SyviVel.Analytics.Forms;
using SyviVel.Analytics.Models;
using Xunit;

public class AnalyticGridTests : IDisposable
{
    readonly Form _host = new Form();
    readonly AnalyticGrid _grid = new AnalyticGrid { Dock = DockStyle.Fill };
    /// <summary>
    /// The grid hosts exactly one DataGridView; Single throws if it ever holds more or none.
    /// </summary>
    DataGridView Dgv => _grid.Controls.OfType<DataGridView>().Single();

    public AnalyticGridTests()
    {
        // Group labels and month names are checked in Italian, so both cultures are set before the
        // grid is built.
        Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("it-IT");
        _host.Controls.Add(_grid);
        _host.Show();
    }

    public void Dispose() => _host.Dispose();

    static DataTable Fatture()
    {
        var t = new DataTable();
        t.Columns.Add("Cliente", typeof(string));
        t.Columns.Add("Cliente__Key", typeof(int));
        t.Columns.Add("DataFattura", typeof(DateTime));
        t.Columns.Add("ImpRata", typeof(decimal));
        t.Rows.Add("Rossi", 1, DBNull.Value, 10.5m);
        t.Rows.Add("Bianchi", 2, new DateTime(2024, 3, 10), 20m);
        t.Rows.Add("Rossi", 1, new DateTime(2023, 3, 15), 5m);
        return t;
    }

    string[] Labels => Dgv.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[0].Value)).ToArray();

    // Opens the header menu of a column as a click on its header does, and returns its item.
    ToolStripMenuItem MenuItem(string column, params string[] path)
    {
        // OnColumnHeaderMouseClick is protected, so reflection is the only way to raise it without
        // a real mouse.
        var click = typeof(DataGridView).GetMethod("OnColumnHeaderMouseClick",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        click.Invoke(Dgv, new object[] { new DataGridViewCellMouseEventArgs(Dgv.Columns[column].Index, -1, 0, 0,
            new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0)) });
        // Reading the private _columnMenu field ties this helper to that name; renaming the field
        // breaks every menu test.
        var menu = (ContextMenuStrip)typeof(AnalyticGrid).GetField("_columnMenu",
            System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(_grid);
        ToolStripItemCollection items = menu.Items;
        ToolStripMenuItem item = null;
        foreach (string text in path)
        {
            item = items.OfType<ToolStripMenuItem>().FirstOrDefault(i => i.Text == text);
            // Null is returned when any step of the path is missing, so the caller's PerformClick
            // then throws.
            if (item == null) break;
            items = item.DropDownItems;
        }
        menu.Close();
        return item;
    }

    [Fact]
    public void SetData_groups_rows_and_sums_the_aggregate_in_the_total_row()
    {
        _grid.SetData(Fatture(), new[] { new GroupDefinition("Cliente", DateGroupMode.None) },
            new[] { new AggregateInfo("ImpRata", AggregateType.Sum) });

        // Groups keep the order in which they first appear, not alphabetical order: Rossi comes
        // before Bianchi.
        Assert.Equal(new[] { "▼ Cliente: Rossi   (2 righe)", "Rossi", "Rossi", "▼ Cliente: Bianchi   (1 righe)", "Bianchi", "TOTALE GENERALE" }, Labels);
        // The group header row carries its group's sum: 10.5 + 5 = 15.5. The total row carries
        // 10.5 + 20 + 5 = 35.5.
        Assert.Equal(15.5m, Dgv.Rows[0].Cells["ImpRata"].Value);
        Assert.Equal(35.5m, Dgv.Rows[5].Cells["ImpRata"].Value);
        Assert.Equal("[Σ] ImpRata", Dgv.Columns["ImpRata"].HeaderText);
        Assert.False(Dgv.Columns["Cliente__Key"].Visible);
    }

    [Fact]
    public void Grouping_a_date_column_by_month_puts_the_null_dates_under_Vuoto()
    {
        _grid.SetData(Fatture(), new[] { new GroupDefinition("DataFattura", DateGroupMode.Month) }, null);

        Assert.Equal("▼ DataFattura: (Vuoto)   (1 righe)", Labels[0]);
        // Month grouping ignores the year, so March 2023 and March 2024 share one group of 2.
        Assert.Equal("▼ DataFattura: marzo   (2 righe)", Labels[2]);
    }

    [Fact]
    public void Column_total_chosen_from_the_header_menu_fills_the_total_row()
    {
        _grid.SetData(Fatture());

        MenuItem("ImpRata", "Totale colonna", "Massimo").PerformClick();

        Assert.Equal("TOTALE GENERALE", Labels.Last());
        // The three data rows come first, so the total row is index 3; the maximum of 10.5, 20 and
        // 5 is 20.
        Assert.Equal(20m, Dgv.Rows[3].Cells["ImpRata"].Value);
        Assert.Equal("[MAX] ImpRata", Dgv.Columns["ImpRata"].HeaderText);
    }

    [Fact]
    public void Filter_on_a_lookup_column_keeps_its_rows_marks_the_header_and_can_be_removed()
    {
        _grid.SetData(Fatture());
        // The filter dialog is modal and PerformClick blocks, so a timer ticking inside its
        // message loop drives it.
        var timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            var dialog = Application.OpenForms.OfType<FilterForm>().FirstOrDefault();
            if (dialog == null) return;
            // The timer stops first so a later tick cannot act twice. The value 2 is Bianchi's
            // Cliente__Key: the lookup filter selects by key, not by text.
            timer.Stop();
            ((ComboBox)dialog.Controls.Find("cboValore", true)[0]).SelectedValue = 2;
            ((Button)dialog.Controls.Find("btnApplica", true)[0]).PerformClick();
        };
        timer.Start();

        MenuItem("Cliente", "Filtra...").PerformClick();

        Assert.Equal(new[] { "Bianchi" }, Labels);
        Assert.Equal("[F] Cliente", Dgv.Columns["Cliente"].HeaderText);
        MenuItem("Cliente", "Rimuovi filtro").PerformClick();
        // Without an aggregate there is no total row, so only the three data rows remain.
        Assert.Equal(3, Dgv.Rows.Count);
    }
}
