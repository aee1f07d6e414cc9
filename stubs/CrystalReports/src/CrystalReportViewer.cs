// Stand-in for the Crystal Reports runtime (CrystalDecisions.Windows.Forms): the viewer control. It shows the report
// plainly: its title and formula values on top, the bound table in a grid below.
using System.Windows.Forms;
using CrystalDecisions.CrystalReports.Engine;

namespace CrystalDecisions.Windows.Forms
{
    public enum ToolPanelViewType { None = 0 }

    public class CrystalReportViewer : UserControl
    {
        readonly Label header = new Label { Dock = DockStyle.Top, AutoSize = true };
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false };
        object reportSource;

        public CrystalReportViewer()
        {
            Controls.Add(grid);
            Controls.Add(header);
        }

        public int ActiveViewIndex { get; set; }
        public ToolPanelViewType ToolPanelView { get; set; }

        public object ReportSource
        {
            get { return reportSource; }
            set { reportSource = value; ShowReport(); }
        }

        public override void Refresh()
        {
            ShowReport();
            base.Refresh();
        }

        void ShowReport()
        {
            var report = reportSource as ReportDocument;
            header.Text = report == null ? "" : string.Join("\n", report.Heading());
            grid.DataSource = report?.Table;
        }
    }
}
