/*
 * Prints or previews the rows of a DataGridView as landscape pages, each starting with the title
 * and a repeated header row. Visible columns are taken in display order, and their on-screen
 * widths are scaled to fill the page's margin width. _rowIndex is shared across PrintPage calls:
 * each page draws rows from where the previous one stopped and asks for another page when the next
 * row does not fit. Print and PrintPreview build a fresh PrintDocument each time, and BeginPrint
 * resets the index so each print run starts at the first row.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace SyviVel.Analytics.Reporting
{
    public class AnalyticReport
    {
        /// <summary>
        /// The grid is read while pages are generated, so the printout reflects its state at that
        /// moment rather than when the report was created.
        /// </summary>
        private readonly DataGridView _grid;
        /// <summary>
        /// Index into _grid.Rows of the next row to print; it survives between PrintPage calls so
        /// each page resumes where the previous one ended.
        /// </summary>
        private int _rowIndex;

        /// <summary>
        /// Fonts are created once and reused for every page; row text uses _fontNormal or _fontBold
        /// as chosen by GetRowFont.
        /// </summary>
        private Font _fontTitle;
        private Font _fontHeader;
        private Font _fontNormal;
        private Font _fontBold;

        public string Title { get; set; }

        public AnalyticReport(DataGridView grid)
        {
            _grid = grid;

            _fontTitle = new Font("Arial", 14, FontStyle.Bold);
            _fontHeader = new Font("Arial", 8, FontStyle.Bold);
            _fontNormal = new Font("Arial", 8, FontStyle.Regular);
            _fontBold = new Font("Arial", 8, FontStyle.Bold);

            Title = "Analisi dati";
        }

        public void PrintPreview()
        {
            _rowIndex = 0;

            PrintDocument doc = CreatePrintDocument();

            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = doc;
                preview.WindowState = FormWindowState.Maximized;
                // ShowDialog blocks until the preview window closes; the pages themselves come
                // from document_PrintPage.
                preview.ShowDialog();
            }
        }

        public void Print()
        {
            _rowIndex = 0;

            PrintDocument doc = CreatePrintDocument();

            using (PrintDialog printDialog = new PrintDialog())
            {
                printDialog.Document = doc;

                // Nothing is printed when the dialog is cancelled; the printer chosen in the
                // dialog is applied to doc through Document.
                if (printDialog.ShowDialog() == DialogResult.OK)
                {
                    doc.Print();
                }
            }
        }

        private PrintDocument CreatePrintDocument()
        {
            PrintDocument doc = new PrintDocument();
            // Landscape is set on the default page settings, so the margin bounds seen in
            // PrintPage belong to a landscape page.
            doc.DefaultPageSettings.Landscape = true;
            doc.BeginPrint += document_BeginPrint;
            doc.PrintPage += document_PrintPage;
            return doc;
        }

        /// <summary>
        /// Resetting here, and not only in Print and PrintPreview, makes every run of the same
        /// document begin at the first row.
        /// </summary>
        private void document_BeginPrint(object sender, PrintEventArgs e)
        {
            _rowIndex = 0;
        }

        private void document_PrintPage(object sender, PrintPageEventArgs e)
        {
            Graphics g = e.Graphics;

            float left = e.MarginBounds.Left;
            float top = e.MarginBounds.Top;
            float availableWidth = e.MarginBounds.Width;
            float bottom = e.MarginBounds.Bottom;
            float y = top;

            // Hidden columns are skipped, and ordering by DisplayIndex makes the printout follow
            // the on-screen column order rather than the collection order.
            List<DataGridViewColumn> columns = _grid.Columns
                .Cast<DataGridViewColumn>()
                .Where(c => c.Visible)
                .OrderBy(c => c.DisplayIndex)
                .ToList();

            // With no visible column, the page ends here without even the title.
            if (columns.Count == 0)
            {
                e.HasMorePages = false;
                return;
            }

            // Sum of the on-screen widths; GetPrintColumnWidth divides by it to give each column
            // its share of the margin width.
            float totalGridWidth = columns.Sum(c => c.Width);

            // The title and header row are drawn on every page, with 30 units reserved below the
            // title.
            g.DrawString(Title, _fontTitle, Brushes.Black, left, y);
            y += 30;

            float headerHeight = GetHeaderHeight(g, columns, availableWidth, totalGridWidth);
            DrawColumnHeaders(g, columns, left, y, availableWidth, totalGridWidth, headerHeight);
            y += headerHeight;
            // Records where rows start on this page so the fit check below can tell whether any
            // row has been drawn yet.
            float firstRowY = y;

            while (_rowIndex < _grid.Rows.Count)
            {
                DataGridViewRow row = _grid.Rows[_rowIndex];

                // Hidden rows are passed over by advancing the index without drawing them.
                if (!row.Visible)
                {
                    _rowIndex++;
                    continue;
                }

                float rowHeight = GetRowHeight(g, row, columns, availableWidth, totalGridWidth);

                // A row that does not fit is left for the next page and _rowIndex is not advanced.
                // A single row taller than the whole usable area is cut to that area so printing
                // still advances.
                if (y + rowHeight > bottom)
                {
                    if (y > firstRowY)
                    {
                        e.HasMorePages = true;
                        return;
                    }

                    // For example, with bottom at 800 and y still at firstRowY 130, a row measured
                    // at 900 is drawn 670 high.
                    rowHeight = Math.Max(bottom - y, 0);
                }

                DrawRow(g, row, columns, left, y, availableWidth, totalGridWidth, rowHeight);

                y += rowHeight;
                _rowIndex++;
            }

            // Reached only after every row has been consumed, which ends the print job.
            e.HasMorePages = false;
        }

        private void DrawColumnHeaders(
            Graphics g,
            List<DataGridViewColumn> columns,
            float left,
            float y,
            float availableWidth,
            float totalGridWidth,
            float headerHeight)
        {
            float x = left;

            foreach (DataGridViewColumn column in columns)
            {
                // Computed with the same formula as in DrawRow, so header cells and data cells
                // line up.
                float width = GetPrintColumnWidth(column, availableWidth, totalGridWidth);

                RectangleF cellBounds = new RectangleF(x, y, width, headerHeight);

                // A gray fill and black border set the headers apart from data cells, which only
                // get a light gray border.
                g.FillRectangle(Brushes.Gainsboro, cellBounds);
                g.DrawRectangle(Pens.Black, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);

                // Leaves 3 units of padding on each side; GetHeaderHeight and GetRowHeight add the
                // same 6 when measuring.
                RectangleF textBounds = new RectangleF(
                    cellBounds.X + 3,
                    cellBounds.Y + 3,
                    cellBounds.Width - 6,
                    cellBounds.Height - 6);

                StringFormat format = CreateStringFormat(column.HeaderCell.Style.Alignment);

                g.DrawString(
                    column.HeaderText,
                    _fontHeader,
                    Brushes.Black,
                    textBounds,
                    format);

                // A StringFormat is created for each cell and disposed right after drawing.
                format.Dispose();

                x += width;
            }
        }

        private void DrawRow(
            Graphics g,
            DataGridViewRow row,
            List<DataGridViewColumn> columns,
            float left,
            float y,
            float availableWidth,
            float totalGridWidth,
            float rowHeight)
        {
            float x = left;
            // One font per row, so a bold row style makes every cell in that row bold.
            Font rowFont = GetRowFont(row);

            foreach (DataGridViewColumn column in columns)
            {
                float width = GetPrintColumnWidth(column, availableWidth, totalGridWidth);

                RectangleF cellBounds = new RectangleF(x, y, width, rowHeight);

                // Any row back color other than white or empty prints as WhiteSmoke rather than in
                // its own color.
                Brush backBrush = GetRowBackgroundBrush(row);
                if (backBrush != null)
                {
                    g.FillRectangle(backBrush, cellBounds);
                }

                g.DrawRectangle(Pens.LightGray, cellBounds.X, cellBounds.Y, cellBounds.Width, cellBounds.Height);

                // FormattedValue gives the text as the grid displays it; cells are looked up by
                // column.Index, the collection position, not by DisplayIndex.
                string value = Convert.ToString(row.Cells[column.Index].FormattedValue);

                RectangleF textBounds = new RectangleF(
                    cellBounds.X + 3,
                    cellBounds.Y + 3,
                    cellBounds.Width - 6,
                    cellBounds.Height - 6);

                var alignment = GetCellAlignment(row, column);
                StringFormat format = CreateStringFormat(alignment);

                g.DrawString(
                    value,
                    rowFont,
                    Brushes.Black,
                    textBounds,
                    format);

                format.Dispose();

                x += width;
            }
        }

        private float GetPrintColumnWidth(
            DataGridViewColumn column,
            float availableWidth,
            float totalGridWidth)
        {
            // Widths are proportional: with 1000 available and visible widths of 100 and 300, the
            // columns print at 250 and 750 and fill the margin width. A non-positive total falls
            // back to a fixed 50 per column.
            if (totalGridWidth <= 0)
                return 50;

            return availableWidth * column.Width / totalGridWidth;
        }

        private float GetHeaderHeight(
            Graphics g,
            List<DataGridViewColumn> columns,
            float availableWidth,
            float totalGridWidth)
        {
            // Headers are at least 24 high; header text that wraps taller raises the height of the
            // whole header row.
            float height = 24;

            foreach (DataGridViewColumn column in columns)
            {
                float width = GetPrintColumnWidth(column, availableWidth, totalGridWidth);

                // Measured at the cell width minus the padding (at least 1) with a height cap of
                // 1000, so long text wraps and reports its wrapped height.
                SizeF textSize = g.MeasureString(
                    column.HeaderText,
                    _fontHeader,
                    new SizeF(Math.Max(width - 6, 1), 1000));

                float cellHeight = textSize.Height + 6;

                if (cellHeight > height)
                {
                    height = cellHeight;
                }
            }

            return height;
        }

        private float GetRowHeight(
            Graphics g,
            DataGridViewRow row,
            List<DataGridViewColumn> columns,
            float availableWidth,
            float totalGridWidth)
        {
            // Rows are at least 22 high, and the tallest wrapped cell sets the height of the whole
            // row.
            float height = 22;
            Font font = GetRowFont(row);

            foreach (DataGridViewColumn column in columns)
            {
                float width = GetPrintColumnWidth(column, availableWidth, totalGridWidth);
                string value = Convert.ToString(row.Cells[column.Index].FormattedValue);

                SizeF textSize = g.MeasureString(
                    value,
                    font,
                    new SizeF(Math.Max(width - 6, 1), 1000));

                float cellHeight = textSize.Height + 6;

                if (cellHeight > height)
                {
                    height = cellHeight;
                }
            }

            return height;
        }

        private Font GetRowFont(DataGridViewRow row)
        {
            // Only the Bold flag of the row's own style is checked; family and size always come
            // from the report fonts.
            if (row.DefaultCellStyle.Font != null &&
                row.DefaultCellStyle.Font.Bold)
            {
                return _fontBold;
            }

            return _fontNormal;
        }

        private Brush GetRowBackgroundBrush(DataGridViewRow row)
        {
            Color color = row.DefaultCellStyle.BackColor;

            if (color == Color.Empty || color == Color.White)
            {
                return null;
            }

            return Brushes.WhiteSmoke;
        }

        private DataGridViewContentAlignment GetCellAlignment(
            DataGridViewRow row,
            DataGridViewColumn column)
        {
            // Alignment comes from the cell's own style first, then from the column's default
            // style, and otherwise MiddleLeft.
            DataGridViewContentAlignment alignment = row.Cells[column.Index].Style.Alignment;

            if (alignment != DataGridViewContentAlignment.NotSet)
            {
                return alignment;
            }

            alignment = column.DefaultCellStyle.Alignment;

            if (alignment != DataGridViewContentAlignment.NotSet)
            {
                return alignment;
            }

            return DataGridViewContentAlignment.MiddleLeft;
        }

        private StringFormat CreateStringFormat(DataGridViewContentAlignment alignment)
        {
            // EllipsisCharacter combined with LineLimit means text that overflows its box shows
            // only whole lines and ends with an ellipsis.
            StringFormat format = new StringFormat();
            format.Trimming = StringTrimming.EllipsisCharacter;
            format.FormatFlags = StringFormatFlags.LineLimit;

            // Horizontal placement follows the Left, Center or Right part of the alignment; NotSet
            // and the Left values fall to Near.
            switch (alignment)
            {
                case DataGridViewContentAlignment.TopRight:
                case DataGridViewContentAlignment.MiddleRight:
                case DataGridViewContentAlignment.BottomRight:
                    format.Alignment = StringAlignment.Far;
                    break;

                case DataGridViewContentAlignment.TopCenter:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.BottomCenter:
                    format.Alignment = StringAlignment.Center;
                    break;

                default:
                    format.Alignment = StringAlignment.Near;
                    break;
            }

            // Vertical placement follows the Top, Middle or Bottom part; NotSet and the Top values
            // fall to Near.
            switch (alignment)
            {
                case DataGridViewContentAlignment.BottomLeft:
                case DataGridViewContentAlignment.BottomCenter:
                case DataGridViewContentAlignment.BottomRight:
                    format.LineAlignment = StringAlignment.Far;
                    break;

                case DataGridViewContentAlignment.MiddleLeft:
                case DataGridViewContentAlignment.MiddleCenter:
                case DataGridViewContentAlignment.MiddleRight:
                    format.LineAlignment = StringAlignment.Center;
                    break;

                default:
                    format.LineAlignment = StringAlignment.Near;
                    break;
            }

            // The caller owns the returned StringFormat and must dispose it, as DrawColumnHeaders
            // and DrawRow do.
            return format;
        }
    }
}
