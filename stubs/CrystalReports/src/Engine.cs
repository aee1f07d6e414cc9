// Stand-in for the Crystal Reports runtime (CrystalDecisions.CrystalReports.Engine). No layout is rendered:
// a report is its title, its formula values and the rows of the table bound with SetDataSource.
// A report file read by Load is plain text; its line "Title=..." names the report.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using CrystalDecisions.Shared;

namespace CrystalDecisions.CrystalReports.Engine
{
    public class ReportDocument : Component
    {
        internal string Title;
        internal DataTable Table;
        public PrintOptions PrintOptions { get; private set; } = new PrintOptions();
        public DataDefinition DataDefinition { get; private set; } = new DataDefinition();
        public ReportDefinition ReportDefinition { get; } = new ReportDefinition();

        // Loading replaces the report's options and formulas with the file's own.
        public void Load(string filename)
        {
            string[] lines = File.ReadAllLines(filename);
            PrintOptions = new PrintOptions();
            DataDefinition = new DataDefinition();
            Title = Path.GetFileNameWithoutExtension(filename);
            foreach (string line in lines)
                if (line.StartsWith("Title=")) Title = line.Substring(6).Trim();
        }

        public void SetDataSource(DataTable dataTable)
        {
            Table = dataTable;
        }

        public void ExportToDisk(ExportFormatType formatType, string fileName)
        {
            // Only PDF is exported here; any other format throws NotSupportedException, unlike
            // Crystal Reports, which also exports to formats such as Word and Excel.
            if (formatType != ExportFormatType.PortableDocFormat) throw new NotSupportedException(formatType.ToString());
            PdfWriter.Write(fileName, Lines(), PrintOptions.PaperOrientation == PaperOrientation.Landscape);
        }

        public void Close()
        {
            Table = null;
        }

        // The report's heading: title and formula values.
        internal List<string> Heading()
        {
            var lines = new List<string> { Title };
            foreach (FormulaFieldDefinition f in DataDefinition.FormulaFields.Items) lines.Add(f.Name + ": " + (f.Text ?? "").Trim('"'));
            return lines;
        }

        // The report's content as text lines: heading, column names, one line per row.
        internal List<string> Lines()
        {
            if (Title == null) throw new InvalidOperationException("Load report failed.");
            List<string> lines = Heading();
            if (Table == null) return lines;
            var values = new List<string>();
            foreach (DataColumn c in Table.Columns) values.Add(c.ColumnName);
            lines.Add(string.Join(" | ", values));
            foreach (DataRow r in Table.Rows)
            {
                if (r.RowState == DataRowState.Deleted) continue;
                values.Clear();
                foreach (object v in r.ItemArray) values.Add(Convert.ToString(v));
                lines.Add(string.Join(" | ", values));
            }
            return lines;
        }
    }

    public class ReportClass : ReportDocument
    {
        public ReportClass()
        {
            Title = GetType().Name;
        }
    }

    public class PrintOptions
    {
        public PaperOrientation PaperOrientation { get; set; }
    }

    public class DataDefinition
    {
        public FormulaFieldDefinitions FormulaFields { get; } = new FormulaFieldDefinitions();
    }

    public class FormulaFieldDefinitions
    {
        internal readonly List<FormulaFieldDefinition> Items = new List<FormulaFieldDefinition>();

        /// <summary>
        /// An unknown name adds a new formula field instead of failing as Crystal Reports does, so
        /// any name can be set.
        /// </summary>
        public FormulaFieldDefinition this[string fieldName]
        {
            get
            {
                FormulaFieldDefinition f = Items.Find(x => string.Equals(x.Name, fieldName, StringComparison.OrdinalIgnoreCase));
                if (f == null) Items.Add(f = new FormulaFieldDefinition { Name = fieldName });
                return f;
            }
        }
    }

    public class FormulaFieldDefinition
    {
        public string Name { get; internal set; }
        public string Text { get; set; }
    }

    public class ReportDefinition
    {
        public ReportObjects ReportObjects { get; } = new ReportObjects();
    }

    public class ReportObjects
    {
        internal readonly List<ReportObject> Items = new List<ReportObject>();

        /// <summary>
        /// No report object is ever added, so any index throws here, unlike Crystal Reports, which
        /// returns the report's own objects.
        /// </summary>
        public ReportObject this[int index] => Items[index];
    }

    public class ReportObject
    {
    }

    public class TextObject : ReportObject
    {
        public string Text { get; set; }
    }
}
