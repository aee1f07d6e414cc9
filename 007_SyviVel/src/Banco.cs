/*
 * Counter sale screen: scanned or picked articles become Tab_Dettagli rows in a BindingList bound
 * to the grid, and Aggiorna recomputes line amounts and the VAT-inclusive total after each change.
 * ChiudiVendita turns those rows into a Tab_testa with its details, saves them with Entity
 * Framework in one SaveChanges, and may print the receipt copy. The copy is built by TestoCopia80
 * from the saved rows in the database, not from the grid, and StampaCopiaDocumento80 lays it out
 * on a single 80 mm page. VAT rates are read from Tab_Iva by Aliquota each time totals are
 * recomputed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using clsDB;
using SyviVel.Classi;

namespace SyviVel
{
    /// <summary>
    /// Counter sale: articles are read by barcode (or picked from the article list) into the
    /// sale, a customer may be chosen from the list, and "Chiudi vendita" saves it as a
    /// "Documento commerciale" (type R) paid in cash, printing the 80 mm copy when the settings
    /// ask for it. Saving is refused, like every document save, once the licence date is more
    /// than 30 days old.
    /// </summary>
    public class Banco : Form
    {
        internal TextBox txtBarcode = new TextBox { Name = "txtBarcode", Location = new Point(10, 10), Width = 250 };
        internal ComboBox cboCliente = new ComboBox { Name = "cboCliente", Location = new Point(360, 10), Width = 250, DropDownStyle = ComboBoxStyle.DropDownList, ValueMember = "idcliente", DisplayMember = "Ragione" };
        internal DataGridView dgvRighe = new DataGridView { Name = "dgvRighe", Location = new Point(10, 45), Size = new Size(760, 330), AutoGenerateColumns = true, AllowUserToAddRows = false };
        internal Label lblTotale = new Label { Name = "lblTotale", Location = new Point(10, 385), AutoSize = true, Font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold) };
        /// <summary>
        /// The sale's lines; the grid edits these objects directly, and ChiudiVendita attaches the
        /// same objects to the saved document.
        /// </summary>
        internal BindingList<Tab_Dettagli> Righe = new BindingList<Tab_Dettagli>();

        public Banco()
        {
            Text = "Vendita banco";
            ClientSize = new Size(780, 430);
            var btnCerca = new Button { Name = "btnCerca", Text = "Articoli", Location = new Point(265, 8) };
            var btnCliente = new Button { Name = "btnCliente", Text = "Clienti", Location = new Point(615, 8) };
            var btnChiudi = new Button { Name = "btnChiudi", Text = "Chiudi vendita", Location = new Point(620, 385), Size = new Size(150, 35) };
            // Enter in the barcode box adds the article, so a scanner that ends with Return adds
            // one piece per scan.
            txtBarcode.KeyDown += (s, e) => { if (e.KeyCode == Keys.Return) AvvioSearchBarcode(); };
            btnCerca.Click += (s, e) => { var lista = new frmListaArticoli(); lista.InsertDettaglio(ref txtBarcode, this); lista.ShowDialog(this); };
            btnCliente.Click += (s, e) => { var lista = new frmListaClienti(); lista.SelectClienteDaBanco(ref cboCliente, this); lista.ShowDialog(this); };
            btnChiudi.Click += (s, e) => ChiudiVendita();
            dgvRighe.DataSource = Righe;
            // Columns are generated from every Tab_Dettagli property, so after each binding all
            // but the five shown here are hidden.
            dgvRighe.DataBindingComplete += (s, e) =>
            {
                foreach (DataGridViewColumn c in dgvRighe.Columns)
                    c.Visible = c.Name == "CodArt" || c.Name == "Descrizione" || c.Name == "Quantita" || c.Name == "Unitario" || c.Name == "Importo";
            };
            // Recomputes amounts and total after the user edits a quantity or a price in the grid.
            dgvRighe.CellEndEdit += (s, e) => Aggiorna();
            Controls.AddRange(new Control[] { txtBarcode, btnCerca, cboCliente, btnCliente, dgvRighe, lblTotale, btnChiudi });
            // The loader returns the combo, which is assigned back to the field.
            Load += (s, e) => { cboCliente = Extension.CaricaComboBox(cboCliente, TabellePerCombo.Tab_Clienti, true, "idcliente, Ragione ", "", ""); Aggiorna(); };
        }

        /// <summary>
        /// Adds the article whose code or barcode is in txtBarcode: one more piece when it is
        /// already in the sale, otherwise a new line at the customer's price.
        /// </summary>
        public void AvvioSearchBarcode()
        {
            string codice = txtBarcode.Text.Trim();
            if (codice.Length == 0) return;
            var articolo = new clsArticoli(codice);
            // Cleared before the lookup result is checked, so the next scan starts with an empty
            // box even after a code that was not found.
            txtBarcode.Clear();
            txtBarcode.Focus();
            if (!articolo.ArticoloTrovato)
            {
                MessageBox.Show("Articolo non trovato: " + codice, "Vendita banco", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // Matched on the article id, so the same article read once by code and once by barcode
            // adds to one line.
            var riga = Righe.FirstOrDefault(r => r.CodArticolo == articolo.idArticolo);
            if (riga == null)
            {
                // The price is read from Utility.PrezzoResult right after this call, so the two
                // must stay together and in this order.
                Utility.GetPrezzoFinale(Utility.SafeToInt(cboCliente.SelectedValue), articolo.idArticolo);
                riga = new Tab_Dettagli { CodArt = articolo.Cod, CodArticolo = articolo.idArticolo, Descrizione = articolo.DescrArt, Iva = articolo.ArtIva, Unitam = articolo.IdUnita, Unitario = Utility.PrezzoResult.PrezzoFinale, Acquisto = articolo.PrezzoForn, SoggettoRitAcc = articolo.ConRitAcc, Mag = true, idMag = 1 };
                Righe.Add(riga);
            }
            // Runs for both a new and an existing line, so each read adds exactly one to the
            // quantity.
            riga.Quantita += 1;
            Aggiorna();
        }

        // Line amounts are net (the price list's), the total shown is with VAT.
        private decimal Aggiorna()
        {
            // Line amount is price times quantity rounded to cents, e.g. 10.00 × 3 = 30.00.
            foreach (var r in Righe) r.Importo = Math.Round(r.Unitario * (decimal)r.Quantita, 2);
            // Importo was changed on the row objects, so the grid is repainted to show the new
            // values.
            dgvRighe.Refresh();
            // VAT is rounded per line before summing, e.g. 30.00 at rate 22 adds 6.60, total
            // 36.60; each line runs a Tab_Iva query, and an unknown code counts as 0%.
            decimal totale = Righe.Sum(r => r.Importo + Math.Round(r.Importo * Aliquota(r.Iva) / 100, 2));
            lblTotale.Text = "Totale € " + totale.ToString("N2");
            return totale;
        }

        /// <summary>
        /// Saves the sale as a type R document (net lines, VAT from each line's rate) and returns
        /// its id, 0 when nothing was saved.
        /// </summary>
        internal int ChiudiVendita()
        {
            RegSettings rs = new RegSettings();
            // A licence date over 30 days old stops the save silently with 0.
            if ((DateTime.Now - DateTime.Parse(rs.SetDataLicenza)).TotalDays > 30)
                return 0;
            // An empty sale saves nothing and shows no message.
            if (Righe.Count == 0) return 0;
            // Recomputed here so Importo and the total match the current grid before they are
            // copied into the header.
            decimal totale = Aggiorna();
            // TotIVA is the total with VAT minus the net lines, e.g. 36.60 − 30.00 = 6.60; a
            // customer is stored only when the combo holds an id above 0.
            var testa = new Tab_testa
            {
                TipoDoc = "R", NDocumento = Utility.RicavaParametriDoc("R", Utility.DocumentiEnumParametri.Numerazione), DataFattura = DateTime.Now, Data_Modifica = DateTime.Now, Anno = DateTime.Now.Year,
                IdTab_Cliente = cboCliente.SelectedValue is int cliente && cliente > 0 ? cliente : (int?)null, IdTab_TipoPagamento = 1, idUtente = Utility.idUtenteConnesso,
                TotImponibile = Righe.Sum(r => r.Importo), TotIVA = totale - Righe.Sum(r => r.Importo), ImpRata = totale, ImpPagato = totale, Saldato = true, Evasa = true
            };
            // The number is derived from the document number text and date; a missing document
            // number is passed as "".
            testa.Nfattura = Utility.RicavaNumero(testa.NDocumento ?? "", testa.DataFattura);
            // The header and all lines are added together, so one SaveChanges writes the whole
            // document.
            foreach (var r in Righe) testa.Tab_Dettagli.Add(r);
            try
            {
                using (var db = new proveEntities())
                {
                    db.Tab_testa.Add(testa);
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.GetBaseException().Message, "Vendita banco", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // On a failed save the lines stay in the grid, so the sale can be closed again.
                return 0;
            }
            // IdFattura is set by the save, so the copy is printed only afterwards; print errors
            // are handled inside, so the sale is still cleared.
            if (rs.StampaDocuin80x80) StampaCopiaDocumento80(testa.IdFattura, false);
            Righe.Clear();
            Aggiorna();
            return testa.IdFattura;
        }

        private static decimal Aliquota(string codiceIva)
        {
            // Opens its own connection for each lookup; a null code is queried as "", and a code
            // not found or a NULL rate gives 0.
            using (var cn = new SqlConnection(Utility.ConString))
            using (var cmd = new SqlCommand("SELECT Aliquota FROM Tab_Iva WHERE CodiceIva = @CodiceIva", cn))
            {
                cmd.Parameters.AddWithValue("@CodiceIva", codiceIva ?? "");
                cn.Open();
                object aliquota = cmd.ExecuteScalar();
                return aliquota == null || aliquota == DBNull.Value ? 0 : Convert.ToDecimal(aliquota);
            }
        }

        /// <summary>
        /// Text of the 80 mm copy of a document: company, type, number and date, one line per
        /// article (quantity, description cut to the receipt width, amount) and the total.
        /// </summary>
        internal static string TestoCopia80(int idFattura)
        {
            // Characters per receipt line; every separator and right-aligned amount is laid out
            // against this width.
            const int larghezza = 42;
            var testo = new StringBuilder();
            using (var cn = new SqlConnection(Utility.ConString))
            {
                cn.Open();
                var cmd = new SqlCommand("SELECT t.Nfattura, t.DataFattura, t.ImpRata, d.TipiFatture, a.Ragione FROM Tab_testa t LEFT JOIN Documenti d ON d.Identificativo = t.TipoDoc LEFT JOIN Azienda a ON a.ID = 1 WHERE t.IdFattura = @IdFattura", cn);
                cmd.Parameters.AddWithValue("@IdFattura", idFattura);
                decimal totale = 0;
                using (var dr = cmd.ExecuteReader())
                {
                    // A missing document gives an empty text, which prints as a blank copy.
                    if (!dr.Read()) return "";
                    // The company and document type come from LEFT JOINs, so a missing company row
                    // or type prints empty text instead of failing.
                    testo.AppendLine(Extension.centeredString(Convert.ToString(dr["Ragione"]), larghezza));
                    testo.AppendLine(Convert.ToString(dr["TipiFatture"]) + " n. " + dr["Nfattura"] + " del " + Convert.ToDateTime(dr["DataFattura"]).ToShortDateString());
                    testo.AppendLine(new string('-', larghezza));
                    // The total printed is ImpRata, which ChiudiVendita sets to the amount with
                    // VAT, while the lines below show net amounts.
                    totale = dr["ImpRata"] == DBNull.Value ? 0 : Convert.ToDecimal(dr["ImpRata"]);
                }
                cmd = new SqlCommand("SELECT Quantita, Descrizione, Importo FROM Tab_Dettagli WHERE IdTab_Fattura = @IdFattura ORDER BY IdDettaglioFattura", cn);
                cmd.Parameters.AddWithValue("@IdFattura", idFattura);
                using (var dr = cmd.ExecuteReader())
                    while (dr.Read())
                    {
                        string importo = Convert.ToDecimal(dr["Importo"]).ToString("N2");
                        // Quantity is printed as a double, so 1 shows as "1" rather than "1.00".
                        string descrizione = Convert.ToDouble(dr["Quantita"]) + " " + Convert.ToString(dr["Descrizione"]);
                        // With a 5-character amount the text is cut to 36 characters and padded to
                        // 37, leaving at least one space before the amount ending at column 42.
                        testo.AppendLine(descrizione.Left(larghezza - importo.Length - 1).PadRight(larghezza - importo.Length) + importo);
                    }
                testo.AppendLine(new string('-', larghezza));
                string tot = totale.ToString("N2");
                // TOTALE is padded so the total ends at the same column as the line amounts.
                testo.AppendLine("TOTALE".PadRight(larghezza - tot.Length) + tot);
            }
            return testo.ToString();
        }

        /// <summary>
        /// Prints the 80 mm copy of a document on the default printer, or shows it in a print
        /// preview with anteprima.
        /// </summary>
        public static void StampaCopiaDocumento80(int idFattura, bool anteprima)
        {
            try
            {
                // Split on the same newline that AppendLine wrote, so the trailing line break
                // yields one extra empty element.
                string[] righe = TestoCopia80(idFattura).Split(new[] { Environment.NewLine }, StringSplitOptions.None);
                using (var documento = new PrintDocument())
                using (var font = new Font(FontFamily.GenericMonospace, 8))
                {
                    // Width 315 is in hundredths of an inch; the height gives 14 per text line
                    // plus 40, e.g. 10 lines make 180, all on one page.
                    documento.DefaultPageSettings.PaperSize = new PaperSize("80mm", 315, 40 + righe.Length * 14);
                    documento.DefaultPageSettings.Margins = new Margins(5, 5, 10, 10);
                    documento.PrintPage += (s, e) =>
                    {
                        // Line spacing 14 matches the page height allowance, so every line fits on
                        // the single page without a further page.
                        for (int i = 0; i < righe.Length; i++) e.Graphics.DrawString(righe[i], font, Brushes.Black, 5, 10 + i * 14);
                    };
                    if (anteprima) using (var dlg = new PrintPreviewDialog { Document = documento }) dlg.ShowDialog();
                    else documento.Print();
                }
            }
            catch (Exception ex)
            {
                // Print failures are shown here and not rethrown, so callers such as ChiudiVendita
                // carry on.
                MessageBox.Show("Errore di stampa: " + ex.Message, "Stampa 80 mm", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
