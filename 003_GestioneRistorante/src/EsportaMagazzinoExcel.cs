/*
 * Builds a stock report as an HTML page holding one styled table and writes it to the given path.
 * There is one table row per RigaMagazzino, in the order given. Rows with negative stock or stock
 * under the reorder level get a CSS class that colours them. Quantities use Italian number
 * formatting.
 */
using System.Globalization;
using System.IO;
using System.Security;
using System.Text;
using System.Collections.Generic;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    // Report apribile in Excel, scritto come tabella HTML.
    public static class EsportaMagazzinoExcel
    {
        /// <summary>
        /// An existing file at percorso is overwritten. An empty list still produces the heading
        /// and the column header row.
        /// </summary>
        public static void Esporta(string percorso,IList<RigaMagazzino> righe,System.DateTime data)
        {
            // Italian culture makes N2 use '.' for thousands and ',' for decimals, so 1234.5
            // becomes "1.234,50".
            var it=CultureInfo.GetCultureInfo("it-IT");
            var sb=new StringBuilder();
            sb.Append("<html><head><meta charset=\"utf-8\"><style>table{border-collapse:collapse;font-family:Arial}th{background:#26384B;color:white}td,th{border:1px solid #AAB7C4;padding:6px} .neg{background:#FFE8E8;color:#B71C1C}.sotto{background:#FFF5D6;color:#9A7200}</style></head><body>");
            sb.Append("<h2>Situazione magazzino al ").Append(data.ToString("dd/MM/yyyy")).Append("</h2><table><tr><th>Codice</th><th>Articolo</th><th>Caricato</th><th>Scaricato</th><th>Giacenza</th><th>Q.tà riordino</th><th>Ordinato</th><th>Scorta ideale</th><th>Proposta ordine</th><th>Costo unit.</th><th>Valore</th></tr>");
            foreach(var r in righe){
                // When a row is both negative and under reorder, the negative class wins because
                // it is tested first.
                string cls=r.GiacenzaNegativa?" class=\"neg\"":r.SottoRiordino?" class=\"sotto\"":string.Empty;
                // Only the article name goes through Testo, so markup characters such as < and &
                // in it do not break the table.
                sb.Append("<tr").Append(cls).Append("><td>").Append(r.IdArticolo).Append("</td><td>").Append(Testo(r.Articolo)).Append("</td>");
                sb.Append("<td>").Append(r.Caricato.ToString("N2",it)).Append("</td><td>").Append(r.Scaricato.ToString("N2",it)).Append("</td><td>").Append(r.Giacenza.ToString("N2",it)).Append("</td><td>").Append(r.QuantitaRiordino).Append("</td><td>").Append(r.Ordinato.ToString("N2",it)).Append("</td><td>").Append(r.QuantitaScortaIdeale.ToString("N2",it)).Append("</td><td>").Append(r.QuantitaProposta.ToString("N2",it)).Append("</td><td>").Append(r.CostoUnitario.ToString("N4",it)).Append("</td><td>").Append(r.Valore.ToString("N2",it)).Append("</td></tr>");
            }
            sb.Append("</table></body></html>");
            // UTF8Encoding(true) writes a byte order mark, which matches the utf-8 meta charset
            // declared in the head.
            File.WriteAllText(percorso,sb.ToString(),new UTF8Encoding(true));
        }
        /// <summary>
        /// Null becomes an empty cell, and XML special characters are replaced by entities.
        /// </summary>
        static string Testo(string valore){ return SecurityElement.Escape(valore??string.Empty); }
    }
}
