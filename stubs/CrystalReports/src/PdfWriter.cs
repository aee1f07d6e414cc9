// Part of the stand-in for the Crystal Reports runtime: writes the PDF of ExportToDisk, text lines in Courier
// (a standard PDF font, so nothing is embedded), A4, wrapped to the page width between fields, as many pages as needed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CrystalDecisions.CrystalReports.Engine
{
    internal static class PdfWriter
    {
        const int FontSize = 8, Leading = 10, Margin = 36;

        internal static void Write(string fileName, List<string> lines, bool landscape)
        {
            int width = landscape ? 842 : 595, height = landscape ? 595 : 842;
            int chars = (width - 2 * Margin) * 10 / (FontSize * 6), perPage = (height - 2 * Margin) / Leading;
            var wrapped = new List<string>();
            foreach (string line in lines)
            {
                string rest = line;
                for (int cut; rest.Length > chars; rest = rest.Substring(cut))
                {
                    cut = rest.LastIndexOf(" | ", chars - 1, StringComparison.Ordinal);
                    if (cut <= 0) cut = chars;
                    wrapped.Add(rest.Substring(0, cut));
                }
                wrapped.Add(rest);
            }

            var objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", null, "<< /Type /Font /Subtype /Type1 /BaseFont /Courier /Encoding /WinAnsiEncoding >>" };
            var kids = new StringBuilder();
            for (int first = 0; first == 0 || first < wrapped.Count; first += perPage)
            {
                var text = new StringBuilder("BT /F1 " + FontSize + " Tf " + Leading + " TL " + Margin + " " + (height - Margin) + " Td\n");
                for (int i = first; i < wrapped.Count && i < first + perPage; i++)
                    text.Append('(').Append(wrapped[i].Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)").Replace("\r", " ").Replace("\n", " ")).Append(") Tj T*\n");
                text.Append("ET");
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + width + " " + height + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                kids.Append(objects.Count).Append(" 0 R ");
                objects.Add("<< /Length " + Encoding.GetEncoding(1252).GetByteCount(text.ToString()) + " >>\nstream\n" + text + "\nendstream");
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + (objects.Count - 3) / 2 + " >>";

            // Windows-1252's default fallback writes '?' for each character it lacks, so such text
            // is lost here, whereas Crystal Reports' export keeps it.
            Encoding enc = Encoding.GetEncoding(1252);
            using (var stream = new FileStream(fileName, FileMode.Create))
            {
                var offsets = new List<long>();
                void Put(string s) { byte[] b = enc.GetBytes(s); stream.Write(b, 0, b.Length); }
                Put("%PDF-1.4\n");
                for (int i = 0; i < objects.Count; i++)
                {
                    offsets.Add(stream.Position);
                    Put((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
                }
                long xref = stream.Position;
                Put("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
                foreach (long o in offsets) Put(o.ToString("0000000000") + " 00000 n \n");
                Put("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF\n");
            }
        }
    }
}
