/*
 * Shows or exports a Crystal Report chosen by a TypeReport value. The constructor stores a query
 * fragment, the report kind, extra text and an export flag. When the form loads, a switch on the
 * kind builds SQL by joining the stored fragment into a fixed SELECT, fills a table of the typed
 * dataset through Utility.ConnSQL, binds that table to a precompiled report or to a .rpt file
 * loaded from the program folder, and hands the report to the viewer. For the document and
 * work-schedule reports the flag sends the output to a PDF in PDFEsportati instead. Dispose
 * releases whatever ReportDocument the viewer holds.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Data.SqlClient;
using CrystalDecisions.CrystalReports.Engine;
using System.Data;
using System.Reflection;

namespace SyviVel.Report
{

	public class frmreport : Form
	{
		/// <summary>
		/// Its role depends on the report kind. It can be a WHERE/ORDER tail appended to a fixed
		/// query, a complete query (rptListaArticoli, rptListaDoc), a document id (rptDocumento) or
		/// an article code placed after CodArticolo= (rptArtForniture, rptArtMovimenti).
		/// </summary>
		string MstringaSql;
		/// <summary>
		/// Becomes the "ragione" formula text for some reports; for rptMagazzino it is appended
		/// after the HAVING clause instead.
		/// </summary>
		string altriDati;
		/// <summary>
		/// When true, rptDocumento and rptScadeLav are exported to PDF and never shown in the
		/// viewer.
		/// </summary>
		bool mInvioMail;
		/// <summary>
		/// Chooses the branch in frmreport_Load; a value with no case leaves the viewer without a
		/// report.
		/// </summary>
		TypeReport typeReport;
		private CrystalDecisions.Windows.Forms.CrystalReportViewer crystalReportViewer1;
		/// <summary>
		/// The precompiled reports are all created with the form, whichever kind is requested;
		/// objRpt is also the report whose text objects procesSQL rewrites.
		/// </summary>
		private rptListaClienti objRpt = new rptListaClienti();
		private rptCliente objRptcli = new rptCliente();
		private rptContoCliente objrptContoCliente = new rptContoCliente();
		private rptArticolo objrptArticolo = new rptArticolo();
		private rptArtForniture objrptArticoloForn = new rptArtForniture();
		private rptListaArticoli objRptlArticoli = new rptListaArticoli();
		private rptListaDocumenti objRptListadoc = new rptListaDocumenti();
		private rptDocumento objRptDocumento = new rptDocumento();
		private rptScadenze objrptScadenze = new rptScadenze();
		private rptMagazzino objrptMagazzino = new rptMagazzino();
		private rptRiepilogo objrptRiepilogo = new rptRiepilogo();
		private rptScadeLav objrptScadeLav = new rptScadeLav();
		private rptDipendenti objrptListaDip = new rptDipendenti();
        private rptAttestati objrptAttestati = new rptAttestati();
        private rptAttestato objrptAttestato = new rptAttestato();
        private rptPnota objrptpnota = new rptPnota();
        private rptMovimentiMag objMovMag = new rptMovimentiMag();
        private rptScadenzeRate objScadeRate = new rptScadenzeRate();
        System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Values are only stored here; frmreport_Load reads them when the form is shown. With the
		/// default AltriDati "", the formula fields receive the literal "" (an empty string).
		/// </summary>
		public frmreport(string mstringaSql, TypeReport tipor, string AltriDati = "", bool InvioMail = false)
		{
			typeReport = tipor;
			MstringaSql = mstringaSql;
			altriDati = AltriDati;
			mInvioMail = InvioMail;
			InitializeComponent();
		}



		/// <summary>
		/// Resolves the .rpt file for the document report. MstringaSql must parse as an int greater
		/// than zero, so "0", "" or "12a" throw. The query reads the document header's type and its
		/// NomeReport. LEFT JOIN keeps a header whose type has no Documenti row, giving a NULL name
		/// that falls back to the default. No row at all means the header is gone.
		/// </summary>
		private string PercorsoReportDocumento()
		{
			if (!int.TryParse(MstringaSql, out int idDocumento) || idDocumento <= 0) throw new InvalidOperationException("Selezionare un documento salvato prima di stampare.");
			DataTable dt = new DataTable();
			const string sql = @"SELECT D.NomeReport
FROM dbo.Tab_testa T
LEFT JOIN dbo.Documenti D ON D.Identificativo = T.TipoDoc
WHERE T.IdFattura = @Id";
			using (SqlCommand cmd = new SqlCommand(sql, Utility.ConnSQL))
			{
				// The id is passed as a typed parameter rather than concatenated.
				cmd.Parameters.Add("@Id", SqlDbType.Int).Value = idDocumento;
				using (SqlDataAdapter da = new SqlDataAdapter(cmd)) da.Fill(dt);
			}
			if (dt.Rows.Count == 0) throw new InvalidOperationException("Il documento selezionato non esiste più.");
			// NULL becomes null so ValidaPercorsoReport picks the default file name.
			string configurato = dt.Rows[0].IsNull("NomeReport") ? null : Convert.ToString(dt.Rows[0]["NomeReport"]);
			return ValidaPercorsoReport(configurato, Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
		}
		/// <summary>
		/// Turns a configured report name into a full path inside cartella. A blank or null name
		/// becomes rptDocumento.rpt; others are trimmed. The name is refused when it holds a
		/// directory part ("sub\\x.rpt" gives GetFileName "x.rpt", which differs), holds an invalid
		/// file-name character, or lacks a .rpt extension (compared case-insensitively, so
		/// "Buono.RPT" passes). Example: " rptBuono.rpt " becomes cartella\rptBuono.rpt, which must
		/// exist or FileNotFoundException is thrown.
		/// </summary>
		internal static string ValidaPercorsoReport(string nome, string cartella)
		{
			nome = string.IsNullOrWhiteSpace(nome) ? "rptDocumento.rpt" : nome.Trim();
			if (Path.GetFileName(nome) != nome || nome.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || !string.Equals(Path.GetExtension(nome), ".rpt", StringComparison.OrdinalIgnoreCase))
				throw new InvalidOperationException("Documenti.NomeReport deve contenere solo il nome del file .rpt, ad esempio rptBuono.rpt.");
			string percorso = Path.Combine(cartella, nome);
			if (!File.Exists(percorso)) throw new FileNotFoundException("Report non trovato. Copiare il file nella cartella del programma:\r\n" + percorso, percorso);
			return percorso;
		}
		/// <summary>
		/// Each case fills ds under a table name and binds exactly that table to its report, so the
		/// name passed to Fill and the one read back must match. Any SQL or fill error outside the
		/// try blocks propagates out of the Load handler.
		/// </summary>
		private void frmreport_Load(object sender, EventArgs e)
		{
			SyviVel.DC.V_Documenti ds = new SyviVel.DC.V_Documenti();
			string path;
			string srtSql = null;
			SqlDataAdapter da;
			switch (typeReport)
			{
				case TypeReport.rptListaClienti:
				case TypeReport.rptCliente:
					// Both client reports share this query. Because "idCliente >0" already opens
					// the WHERE, a filter tail must begin with AND or ORDER BY.
					srtSql = "SELECT * FROM V_Clienti WHERE idCliente >0 " + MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "V_Clienti");
					if (typeReport == TypeReport.rptListaClienti)
					{

						objRpt.SetDataSource(ds.Tables["V_Clienti"]);
						crystalReportViewer1.ReportSource = objRpt;
						crystalReportViewer1.Refresh();
					}
					else if (typeReport == TypeReport.rptCliente)
					{
						objRptcli.SetDataSource(ds.Tables["V_Clienti"]);
						crystalReportViewer1.ReportSource = objRptcli;
						crystalReportViewer1.Refresh();
					}
					break;
				case TypeReport.rptContoCliente:
					// MstringaSql sits between FROM and GROUP BY, so it must be a WHERE clause or
					// empty. Payments are summed per installment amount and document, in date
					// order.
					srtSql = "SELECT ImpRata, Nfattura, DataFattura, SUM(ImportoPagato) AS ImportoPagato, TipiFatture, Nome, IdFattura FROM Doc_Scadenze_Riepilogo " + MstringaSql + " GROUP BY " +
					" ImpRata, Nfattura, DataFattura, TipiFatture, Nome, IdFattura  Order By DataFattura ";
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "Doc_Scadenze_Riepilogo");
					objrptContoCliente.SetDataSource(ds.Tables["Doc_Scadenze_Riepilogo"]);
					// Wrapping in double quotes makes the text a Crystal string literal; altriDati
					// "Rossi" becomes "Rossi" with its quotes.
					objrptContoCliente.DataDefinition.FormulaFields["ragione"].Text = "\"" + altriDati + "\"";
					crystalReportViewer1.ReportSource = objrptContoCliente;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptArticolo:
					// The tail follows the view name directly, so it supplies the whole
					// WHERE/ORDER part.
					srtSql = "SELECT * FROM V_Articoli " + MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "V_Articoli");
					objrptArticolo.SetDataSource(ds.Tables["V_Articoli"]);
					crystalReportViewer1.ReportSource = objrptArticolo;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptArtForniture:
					// MstringaSql is placed unquoted after CodArticolo=, so it must be a numeric
					// code. Acquisto = 1 restricts rows to purchase documents, newest first.
					srtSql = "SELECT Tab_testa.idFattura, Tab_testa.IdTab_Cliente, Tab_testa.Nfattura, Tab_testa.DataFattura, Tab_Clienti.Ragione, Documenti.TipiFatture, Tab_Dettagli.Quantita, Tab_Dettagli.Unitario, Tab_Dettagli.Importo, Tab_Dettagli.Sconto, Tab_Dettagli.Sconto1, Tab_Dettagli.Sconto2 FROM Tab_testa INNER JOIN Tab_Dettagli ON Tab_testa.IdFattura = Tab_Dettagli.IdTab_Fattura INNER JOIN Documenti ON Tab_testa.TipoDoc = Documenti.Identificativo LEFT OUTER JOIN Tab_Clienti ON Tab_testa.IdTab_Cliente = Tab_Clienti.IdCliente "+ "WHERE (Documenti.Acquisto = 1) AND CodArticolo= " + MstringaSql + " ORDER BY dbo.Tab_testa.DataFattura DESC";
                    da = new SqlDataAdapter(srtSql, Utility.ConnSQL);

					da.Fill(ds, "DTARTFORNITURE");
					objrptArticoloForn.SetDataSource(ds.Tables["DTARTFORNITURE"]);
					crystalReportViewer1.ReportSource = objrptArticoloForn;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptListaArticoli:
					// Here MstringaSql is the complete query, run as given.
					srtSql = MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "ListaArticoli");
					objRptlArticoli.SetDataSource(ds.Tables["ListaArticoli"]);
					crystalReportViewer1.ReportSource = objRptlArticoli;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptListaDoc:
					srtSql = MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "ListaDocumenti");
					objRptListadoc.SetDataSource(ds.Tables["ListaDocumenti"]);
					crystalReportViewer1.ReportSource = objRptListadoc;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptArtMovimenti:
					// Same columns, table name and report as rptArtForniture, but for non-purchase
					// documents not converted into an invoice (ConvertInFatt = 0). The same layout
					// therefore lists sales movements.
					srtSql = "SELECT Tab_testa.idFattura, Tab_testa.IdTab_Cliente, Tab_testa.Nfattura, Tab_testa.DataFattura, Tab_Clienti.Ragione, Documenti.TipiFatture, Tab_Dettagli.Quantita, Tab_Dettagli.Unitario, Tab_Dettagli.Importo, Tab_Dettagli.Sconto, Tab_Dettagli.Sconto1, Tab_Dettagli.Sconto2 "+
					"FROM Tab_testa INNER JOIN Tab_Dettagli ON Tab_testa.IdFattura = Tab_Dettagli.IdTab_Fattura "+
					"INNER JOIN Documenti ON Tab_testa.TipoDoc = Documenti.Identificativo "+
					"LEFT OUTER JOIN Tab_Clienti ON Tab_testa.IdTab_Cliente = Tab_Clienti.IdCliente "+
					"WHERE (Documenti.Acquisto =0 AND Tab_Testa.ConvertInFatt=0) AND CodArticolo= " + MstringaSql + " ORDER BY dbo.Tab_testa.DataFattura DESC";
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);

					da.Fill(ds, "DTARTFORNITURE");
					objrptArticoloForn.SetDataSource(ds.Tables["DTARTFORNITURE"]);
					crystalReportViewer1.ReportSource = objrptArticoloForn;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptDocumento:
					// Any failure (bad id, missing header, rejected name, missing file) shows a
					// warning and closes the form. break skips the rest of the case.
					try { path = PercorsoReportDocumento(); }
					catch (Exception rex) { MessageBox.Show(this, rex.Message, "Stampa documento", MessageBoxButtons.OK, MessageBoxIcon.Warning); Close(); break; }
					// This branch uses a fresh ReportDocument loaded from the resolved file, so
					// each document type can have its own layout.
					ReportDocument objRptDocumento = new ReportDocument();
					// PercorsoReportDocument has already confirmed MstringaSql is a positive
					// integer, so only a number is concatenated here.
					srtSql = "SELECT * FROM V_RPTDOC WHERE idFattura= " + MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "V_RPTDOC");
					objRptDocumento.Load(path);
					objRptDocumento.SetDataSource(ds.Tables["V_RPTDOC"]);

					// In export mode the file goes to PDFEsportati under the base directory, named
					// after the id (id 57 gives Documento_57.pdf). The finally block closes and
					// disposes the report whether or not the export succeeds, so the viewer gets
					// no report.
					if (mInvioMail)
					{
						try
						{
							// ✅ Percorso dove salvare il PDF
							string cartellaPDF = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFEsportati");

							if (!Directory.Exists(cartellaPDF))
							{
								Directory.CreateDirectory(cartellaPDF);
							}

							// ✅ Nome del file PDF
							string nomeFile = $"Documento_{MstringaSql}.pdf";
							string percorsoCompleto = Path.Combine(cartellaPDF, nomeFile);

							// ✅ Esportare il PDF
							objRptDocumento.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, percorsoCompleto);
						}
						catch (Exception ex)
						{
							// The error is only shown, not rethrown.
							MessageBox.Show("❌ Errore durante l'esportazione in PDF: " + ex.Message);
						}
						finally
						{
							objRptDocumento.Close();
							objRptDocumento.Dispose();
						}
					}
					else
					{
						// Once the viewer holds it, the report is released in Dispose.
						crystalReportViewer1.ReportSource = objRptDocumento;
						crystalReportViewer1.Refresh();
					}
					break;
				case TypeReport.rptScadenze:
					 // MstringaSql goes after "(IdFattura > 0) " and directly before "GROUP BY",
					 // so a tail must begin with AND and end with a space. HAVING keeps only
					 // documents with a residual. Example: ImpRata 100 with payments 40 and 60
					 // gives residuo 0 and is dropped; 100 with 30 gives 70 and is kept.
					 srtSql = "SELECT TOP (100) PERCENT Doc_Scadenze_Riepilogo.ImpRata,Doc_Scadenze_Riepilogo.Nfattura,Doc_Scadenze_Riepilogo.DataFattura, SUM(Doc_Scadenze_Riepilogo.ImportoPagato)  AS ImportoPagato, Doc_Scadenze_Riepilogo.TipiFatture, dbo.Doc_Scadenze_Riepilogo.Nome,Doc_Scadenze_Riepilogo.IdFattura, Doc_Scadenze_Riepilogo.ImpRata - SUM(Doc_Scadenze_Riepilogo.ImportoPagato) AS residuo,Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.Note " +
					"FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente " +
					"WHERE(Doc_Scadenze_Riepilogo.IdFattura > 0) " + MstringaSql + "GROUP BY Doc_Scadenze_Riepilogo.ImpRata, Doc_Scadenze_Riepilogo.Nfattura, dbo.Doc_Scadenze_Riepilogo.DataFattura," +
					"Doc_Scadenze_Riepilogo.TipiFatture, Doc_Scadenze_Riepilogo.Nome, Doc_Scadenze_Riepilogo.IdFattura, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.Note " +
					" HAVING (ImpRata - SUM(ImportoPagato) <> 0) ORDER BY Doc_Scadenze_Riepilogo.DataFattura";

					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "Doc_Scadenze_Riepilogo");
				objrptScadenze.SetDataSource(ds.Tables["Doc_Scadenze_Riepilogo"]);
				crystalReportViewer1.ReportSource = objrptScadenze;
				crystalReportViewer1.Refresh();
				break;
                case TypeReport.rptScadenzeClientiGroup:
                    // Totals per customer. Rows flagged NonImportabile, NoScadenziario or Evasa
                    // are excluded, and NULL counts as 0 for NonImportabile and Evasa. It fills
                    // the same table name and report as rptScadenze, but with the columns impRata,
                    // Ragione and Pagato.
                    srtSql = "SELECT SUM(Doc_Scadenze_Riepilogo.ImpRata) AS impRata, dbo.Tab_Clienti.Ragione, SUM(dbo.Doc_Scadenze_Riepilogo.ImportoPagato) AS Pagato FROM Doc_Scadenze_Riepilogo INNER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente WHERE (Doc_Scadenze_Riepilogo.NonImportabile = 0 OR Doc_Scadenze_Riepilogo.NonImportabile IS NULL) AND(Doc_Scadenze_Riepilogo.NoScadenziario = 0) AND (Doc_Scadenze_Riepilogo.Evasa = 0 OR Doc_Scadenze_Riepilogo.Evasa IS NULL) " + MstringaSql + " " + "GROUP BY Tab_Clienti.Ragione"; ;
                    da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
                    da.Fill(ds, "Doc_Scadenze_Riepilogo");
                    objrptScadenze.SetDataSource(ds.Tables["Doc_Scadenze_Riepilogo"]);
                    crystalReportViewer1.ReportSource = objrptScadenze;
                    crystalReportViewer1.Refresh();
                    break;
                case TypeReport.rptScadenzeRate:
                    // For each row (no grouping), the amount is ImportoRata unless that is 0, in
                    // which case ImpRata is used. Example: ImportoRata 0, ImpRata 500,
                    // ImportoPagato 200 gives ImpRata 500 and residuo 300.
                    srtSql = "SELECT TotImponibile,TotIVA, CASE WHEN dbo.Doc_Scadenze_Riepilogo.ImportoRata = 0 THEN dbo.Doc_Scadenze_Riepilogo.ImpRata ELSE dbo.Doc_Scadenze_Riepilogo.ImportoRata END AS ImpRata, Nfattura, DataFattura,DataScadenza, ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, CASE WHEN dbo.Doc_Scadenze_Riepilogo.ImportoRata = 0 THEN dbo.Doc_Scadenze_Riepilogo.ImpRata ELSE dbo.Doc_Scadenze_Riepilogo.ImportoRata END - ImportoPagato AS residuo, Tab_Clienti.Ragione FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente WHERE(Idfattura > 0) " + MstringaSql + "  Order By DataFattura ";
                da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
                da.Fill(ds, "ScadenziarioRate");
                objScadeRate.SetDataSource(ds.Tables["ScadenziarioRate"]);
                crystalReportViewer1.ReportSource = objScadeRate;
                crystalReportViewer1.Refresh();
                break;
                case TypeReport.rptMagazzino:
				// Stock per article: Rimanenza = SUM(Caricata − Scaricata), valued at the last,
				// first and average cost, and Guadagno = SUM(Importo − Acquisto). Example:
				// UltimoCosto 2.5, loaded 10, unloaded 4 gives Rimanenza 6 and RimanenzaUltimo 15.
				// MstringaSql acts as the WHERE clause before GROUP BY. altriDati follows HAVING
				// (CodArticolo>0), so it must begin with AND.
				srtSql = "SELECT dbo.V_Magazzino.CodArticolo, dbo.V_Magazzino.DescrArt, dbo.V_Magazzino.Cod, dbo.V_Magazzino.UltimoCosto, dbo.V_Magazzino.PrimoCosto, dbo.V_Magazzino.MedioCosto,   dbo.V_Magazzino.UltimoCosto* SUM(dbo.V_Magazzino.Caricata - dbo.V_Magazzino.Scaricata) AS RimanenzaUltimo, dbo.V_Magazzino.PrimoCosto * SUM(dbo.V_Magazzino.Caricata - dbo.V_Magazzino.Scaricata) AS RimanenzaPrimo, dbo.V_Magazzino.MedioCosto * SUM(dbo.V_Magazzino.Caricata - dbo.V_Magazzino.Scaricata) AS RimanenzaMedia, SUM(dbo.V_Magazzino.Scaricata) AS Scaricata,  SUM(dbo.V_Magazzino.Caricata) AS Caricata, SUM(dbo.V_Magazzino.Caricata - dbo.V_Magazzino.Scaricata) AS Rimanenza, SUM(dbo.V_Magazzino.Acquisto) AS AcquistoTotale, SUM(dbo.V_Magazzino.Importo) AS VenditaTotale, SUM(dbo.V_Magazzino.Importo - dbo.V_Magazzino.Acquisto) AS Guadagno, AVG(dbo.V_Magazzino.AcquistoSingolo) AS AcquistoSingoloMedia, dbo.V_Magazzino.NomeCatArt, dbo.V_Magazzino.NomeMarca, dbo.V_Magazzino.NomeSotto, dbo.V_Ordinati.SommaDiQuantita AS Ordinato, dbo.V_Magazzino.QRiordino,dbo.V_Magazzino.IdCategoria, dbo.V_Magazzino.IdSotto, dbo.V_Magazzino.IdTabMarca " +
				                                       " FROM dbo.V_Magazzino LEFT OUTER JOIN dbo.V_Ordinati ON dbo.V_Magazzino.CodArticolo = dbo.V_Ordinati.CodArticolo " + MstringaSql + " GROUP BY dbo.V_Magazzino.CodArticolo, dbo.V_Magazzino.DescrArt, dbo.V_Magazzino.Cod, dbo.V_Magazzino.UltimoCosto, dbo.V_Magazzino.PrimoCosto, dbo.V_Magazzino.MedioCosto, dbo.V_Magazzino.NomeCatArt, dbo.V_Magazzino.NomeMarca, dbo.V_Magazzino.NomeSotto, dbo.V_Ordinati.SommaDiQuantita, dbo.V_Magazzino.QRiordino,dbo.V_Magazzino.IdCategoria, dbo.V_Magazzino.IdSotto, dbo.V_Magazzino.IdTabMarca " + " HAVING (dbo.V_Magazzino.CodArticolo>0) " + altriDati ;

				da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
				da.Fill(ds, "RPTMAGAZZINO");
				objrptMagazzino.SetDataSource(ds.Tables["RPTMAGAZZINO"]);
				crystalReportViewer1.ReportSource = objrptMagazzino;
				crystalReportViewer1.Refresh();
				break;
			case TypeReport.RiepilogoDoc:
					// Same grouping as rptScadenze plus TotImponibile and TotIVA. Without a HAVING
					// clause, fully paid documents are included too.
					srtSql = "SELECT TOP (100) PERCENT Doc_Scadenze_Riepilogo.ImpRata,Doc_Scadenze_Riepilogo.Nfattura,Doc_Scadenze_Riepilogo.DataFattura, SUM(Doc_Scadenze_Riepilogo.ImportoPagato)  AS ImportoPagato, Doc_Scadenze_Riepilogo.TipiFatture, dbo.Doc_Scadenze_Riepilogo.Nome,Doc_Scadenze_Riepilogo.IdFattura, Doc_Scadenze_Riepilogo.ImpRata - SUM(Doc_Scadenze_Riepilogo.ImportoPagato) AS residuo,Doc_Scadenze_Riepilogo.TotImponibile,Doc_Scadenze_Riepilogo.TotIVA, Tab_Clienti.Ragione " +
					"FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente " +
					"WHERE(Doc_Scadenze_Riepilogo.IdFattura > 0) " + MstringaSql + "GROUP BY Doc_Scadenze_Riepilogo.ImpRata, Doc_Scadenze_Riepilogo.Nfattura, dbo.Doc_Scadenze_Riepilogo.DataFattura," +
					"Doc_Scadenze_Riepilogo.TipiFatture, Doc_Scadenze_Riepilogo.Nome, Doc_Scadenze_Riepilogo.IdFattura,Doc_Scadenze_Riepilogo.TotImponibile,Doc_Scadenze_Riepilogo.TotIVA, Tab_Clienti.Ragione ORDER BY Doc_Scadenze_Riepilogo.DataFattura";


					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "Doc_Scadenze_Riepilogo");
					objrptRiepilogo.SetDataSource(ds.Tables["Doc_Scadenze_Riepilogo"]);
					crystalReportViewer1.ReportSource = objrptRiepilogo;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.rptScadeLav:
					// The layout is loaded from rptScadeLav.rpt in the program folder and forced
					// to landscape before binding.
					ReportDocument reportLavorazioni = new ReportDocument();
					srtSql = "SELECT * FROM V_Lavorazione WHERE idCliente>0 "+MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					// If the fill fails, each row the typed V_Lavorazione table marks as erroneous
					// is shown. Loading and binding then continue with whatever rows were filled.
					try
					{
						da.Fill(ds, "V_Lavorazione");
					}
					catch (Exception)
					{

						DataRow[] errRows;
						errRows = ds.V_Lavorazione.GetErrors();
						foreach (DataRow errRow in errRows)
						{
							MessageBox.Show(errRow.RowError);
						}
					}
					reportLavorazioni.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/rptScadeLav.rpt");
					reportLavorazioni.PrintOptions.PaperOrientation = CrystalDecisions.Shared.PaperOrientation.Landscape;
					reportLavorazioni.SetDataSource(ds.Tables["V_Lavorazione"]);
                    if (mInvioMail)
                    {
                        try
                        {
                            // ✅ Percorso dove salvare il PDF
                            string cartellaPDF = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PDFEsportati");

                            if (!Directory.Exists(cartellaPDF))
                            {
                                Directory.CreateDirectory(cartellaPDF);
                            }

                            // ✅ Nome del file PDF
                            string nomeFile = $"Lavorazione.pdf";
                            string percorsoCompleto = Path.Combine(cartellaPDF, nomeFile);
                            if (File.Exists(percorsoCompleto)) File.Delete(percorsoCompleto);

                            // ✅ Esportare il PDF
                            reportLavorazioni.ExportToDisk(CrystalDecisions.Shared.ExportFormatType.PortableDocFormat, percorsoCompleto);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("❌ Errore durante l'esportazione in PDF: " + ex.Message);
                        }
                        finally
                        {
                            reportLavorazioni.Close();
                            reportLavorazioni.Dispose();
                        }
                    }
                    else
                    {
                        crystalReportViewer1.ReportSource = reportLavorazioni;
                        crystalReportViewer1.Refresh();
                    }
					break;
				case TypeReport.ListaDipendenti:
					// The tail is appended straight after "IdMansione" with no space, so it must
					// begin with a space.
					srtSql = "SELECT Tab_Dipendente.*, Tab_Mansione.DescrMansione FROM Tab_Dipendente LEFT OUTER JOIN Tab_Mansione ON Tab_Dipendente.IdMansione = Tab_Mansione.IdMansione" + MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "VistaDip");
					// The formula text is set before the data is bound; altriDati is quoted as in
					// rptContoCliente.
					objrptListaDip.DataDefinition.FormulaFields["ragione"].Text = "\"" + altriDati + "\"";
					objrptListaDip.SetDataSource(ds.Tables["VistaDip"]);
					crystalReportViewer1.ReportSource = objrptListaDip;
					crystalReportViewer1.Refresh();
					break;
				case TypeReport.ListaAttestati:
					// The inner joins drop certificates whose article, employee or employee's
					// customer has no matching row. Employee surname and name are joined with a
					// space, and a NULL Nome becomes ''.
					srtSql = "SELECT Tab_Attestati.idAttestato, Tab_Attestati.IdCliente, Tab_Attestati.IdDipendente, Tab_Attestati.idArticolo, Tab_Attestati.DataRilascio, Tab_Attestati.DataScade, Tab_Attestati.Nascondi, Tab_Attestati.Aggiornato, Tab_Attestati.Comunicato, Tab_Attestati.Durata, Tab_Attestati.NoteAtt, Tab_Articoli.DescrArt, dbo.Tab_Dipendente.Cognome + ' ' + ISNULL(dbo.Tab_Dipendente.Nome, '') AS Cognome, Tab_Clienti.Ragione, Tab_Dipendente.Ruolo, Tab_Dipendente.ComuneNDip, Tab_Dipendente.DataNDip, Tab_Dipendente.CodFiscaleDip, Tab_Attestati.DataCorsoDal, Tab_Attestati.DataCorsoAl, Tab_Attestati.DurataCorso FROM Tab_Attestati INNER JOIN Tab_Articoli ON Tab_Attestati.idArticolo = Tab_Articoli.IdArticolo INNER JOIN Tab_Dipendente ON Tab_Attestati.IdDipendente = Tab_Dipendente.idDipendente INNER JOIN Tab_Clienti ON Tab_Dipendente.IdCliente = Tab_Clienti.IdCliente "+MstringaSql;
					da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
					da.Fill(ds, "VistaAttestati");
					objrptAttestati.DataDefinition.FormulaFields["ragione"].Text = "\"" + altriDati + "\"";
					objrptAttestati.SetDataSource(ds.Tables["VistaAttestati"]);
					crystalReportViewer1.ReportSource = objrptAttestati;
					crystalReportViewer1.Refresh();
					break;
                case TypeReport.pnota:
                    // The tail sits between the view name and ORDER BY, so it is a WHERE clause or
                    // empty.
                    srtSql = "SELECT * From V_Pnota " + MstringaSql + " ORDER By Data";
                    da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
                    da.Fill(ds, "VistaPnota");
                    objrptpnota.SetDataSource(ds.Tables["VistaPnota"]);
                    crystalReportViewer1.ReportSource = objrptpnota;
                    crystalReportViewer1.Refresh();
                    break;
                case TypeReport.Attestato:
                    srtSql = "SELECT * FROM V_Lavorazione " + MstringaSql;
                    ReportDocument objrptAttestato = new ReportDocument();
                    da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
                    da.Fill(ds, "V_Lavorazione");
                    // The report file is loaded again for every current row and bound to the whole
                    // table each time, so the template chosen for the last row is the one shown.
                    // An empty PA (DBNull.ToString() is "") or false uses rptAttestato.rpt, and
                    // true uses rptAttestatoPA.rpt. With no rows the viewer gets no report.
                    DataRow[] drs = ds.Tables["V_Lavorazione"].Select(null, null, DataViewRowState.CurrentRows);
                    foreach (DataRow dr in drs)
                    {
                        if (dr["PA"].ToString().Trim()=="")
                        {
                            objrptAttestato.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/rptAttestato.rpt");
                            objrptAttestato.SetDataSource(ds.Tables["V_Lavorazione"]);
                            crystalReportViewer1.ReportSource = objrptAttestato;
                            crystalReportViewer1.Refresh();
                        }
                        else
                        {
                            // The cast needs PA to hold a boolean whenever it is not empty.
                            if ((bool)dr["PA"])
                            {
                                objrptAttestato.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/rptAttestatoPA.rpt");
                                objrptAttestato.SetDataSource(ds.Tables["V_Lavorazione"]);
                                crystalReportViewer1.ReportSource = objrptAttestato;
                                crystalReportViewer1.Refresh();
                            }
                            else
                            {
                                objrptAttestato.Load(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/rptAttestato.rpt");
                                objrptAttestato.SetDataSource(ds.Tables["V_Lavorazione"]);
                                crystalReportViewer1.ReportSource = objrptAttestato;
                                crystalReportViewer1.Refresh();
                            }
                        }
                    }
   
                    break;
                case TypeReport.rptMovMag:
                    // Only rows from documents that move stock (MovMag <> 0) and are not converted
                    // into invoices are kept. The joins bring in customer, category and
                    // subcategory where they exist. MstringaSql follows the closing parenthesis
                    // directly, so it must begin with " AND".
                    srtSql = "SELECT Tab_Dettagli.IdDettaglioFattura, Tab_Dettagli.Descrizione,Tab_Dettagli.Acquisto, Tab_Articoli.Cod, Tab_Articoli.IdArticolo, Tab_testa.DataFattura, Tab_Dettagli.Quantita, Tab_Dettagli.Unitario, Tab_Clienti.Ragione, Tab_Clienti.IdCliente, Tab_CategoriaArt.NomeCatArt, Tab_CategoriaArt.IdCategoriaArt, Tab_Sotto.NomeSotto, Tab_Sotto.IdSottoCat, Documenti.MovDare, Documenti.MovAvere, Tab_Dettagli.Importo, Documenti.TipiFatture, Tab_testa.Nfattura,Tab_Testa.Anno ";
                    srtSql += "FROM Documenti INNER JOIN dbo.Tab_Clienti RIGHT OUTER JOIN Tab_testa ON Tab_Clienti.IdCliente = Tab_testa.IdTab_Cliente ON Documenti.Identificativo = Tab_testa.TipoDoc INNER JOIN Tab_CategoriaArt RIGHT OUTER JOIN Tab_Articoli ON Tab_CategoriaArt.IdCategoriaArt = Tab_Articoli.IdCategoria INNER JOIN Tab_Dettagli ON Tab_Articoli.IdArticolo = Tab_Dettagli.CodArticolo ON Tab_testa.IdFattura = Tab_Dettagli.IdTab_Fattura LEFT OUTER JOIN Tab_Sotto ON Tab_Articoli.IdSotto = Tab_Sotto.IdSottoCat ";
                    srtSql = srtSql + "WHERE (Tab_testa.ConvertInFatt = 0) AND(Documenti.MovMag <> 0)"+MstringaSql;

                    da = new SqlDataAdapter(srtSql, Utility.ConnSQL);
                    da.Fill(ds, "VistaMovMag");
                    objMovMag.SetDataSource(ds.Tables["VistaMovMag"]);
                    crystalReportViewer1.ReportSource = objMovMag;
                    crystalReportViewer1.Refresh();
                    break;
            }

		}

		/// <summary>
		/// Rewrites MstringaSql so every selected field is aliased COLUMN1, COLUMN2, and so on, and
		/// copies each field's text into objRpt's report object at index g + 1. The whole query is
		/// upper-cased first. The field list is the text between the first SELECT and the first
		/// FROM, split on commas. Example: "select a, b from t" becomes "SELECT  A AS COLUMN1,  B
		/// AS COLUMN2 FROM T". The report needs a TextObject at each index from 1 to the field
		/// count.
		/// </summary>
		public string procesSQL()
		{
			string strRtn = null;
			string srtsql = null;
			string Campi = null;
			string rest = null;
			int pos = 0;
			int pos1 = 0;
			string[] arrCampi = null;
			string[] separators = {","};
			int g = 0;
			TextObject txtobj;

			// Upper-casing makes the SELECT/FROM search case-insensitive, but it also changes any
			// literals in the query.
			srtsql = MstringaSql.ToUpper();
			pos = srtsql.IndexOf("SELECT");
			pos1 = srtsql.IndexOf("FROM");

			// Skips the six letters of SELECT so only the field text stays in Campi.
			pos = pos + 6;

			Campi = srtsql.Substring(pos, pos1 - pos);
			rest = srtsql.Substring(pos1, srtsql.Length - pos1);
			arrCampi = Campi.Split(',');

			Campi = "";

			//contruzione sql visualizzazione campi da report
			for (g = 0; g <= arrCampi.Length - 1; g++)
			{
				// Only the first field lacks the leading ", " separator; both branches write the
				// same report object.
				if (g > 0)
				{
					Campi = Campi + ", " + arrCampi[g].ToString() + " AS COLUMN" + (g + 1);
					Campi.Trim();
					txtobj = (TextObject) objRpt.ReportDefinition.ReportObjects[g + 1];
					txtobj.Text = arrCampi[g].ToString();
				}
				else
				{
					Campi = Campi + arrCampi[g].ToString() + " AS COLUMN" + (g + 1);
					Campi.Trim();
					txtobj = (TextObject) objRpt.ReportDefinition.ReportObjects[g + 1];
					txtobj.Text = arrCampi[g].ToString();
				}
			}

		strRtn = "SELECT " + Campi + " " + rest;
		return strRtn;
		}

		private void crystalReportViewer1_Load(object sender, EventArgs e)
		{

		}

		protected override void Dispose(bool disposing)
		{

			if (disposing && components != null)
			{
				components.Dispose();
			}
			// The report shown is released with the form, so repeated reports do not keep their print jobs.
			if (disposing && crystalReportViewer1.ReportSource is ReportDocument mostrato)
			{
				mostrato.Close();
				mostrato.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.crystalReportViewer1 = new CrystalDecisions.Windows.Forms.CrystalReportViewer();
            this.SuspendLayout();
            // 
            // crystalReportViewer1
            // 
            this.crystalReportViewer1.ActiveViewIndex = -1;
            this.crystalReportViewer1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.crystalReportViewer1.Cursor = System.Windows.Forms.Cursors.Default;
            this.crystalReportViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.crystalReportViewer1.Location = new System.Drawing.Point(0, 0);
            this.crystalReportViewer1.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.crystalReportViewer1.Name = "crystalReportViewer1";
            this.crystalReportViewer1.Size = new System.Drawing.Size(1160, 663);
            this.crystalReportViewer1.TabIndex = 0;
            this.crystalReportViewer1.ToolPanelView = CrystalDecisions.Windows.Forms.ToolPanelViewType.None;
            this.crystalReportViewer1.Load += new System.EventHandler(this.crystalReportViewer1_Load);
            // 
            // frmreport
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1160, 663);
            this.Controls.Add(this.crystalReportViewer1);
            this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
            this.Name = "frmreport";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Report";
            this.Load += new System.EventHandler(this.frmreport_Load);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Enum values are matched only by the cases in frmreport_Load. The Tab_* values and Utenti
		/// have no case there, so the form opens with an empty viewer.
		/// </summary>
		public enum TypeReport
		{
			rptListaClienti,
			rptListaArticoli,
			rptListaDoc,
			rptCliente,
			rptContoCliente,
			rptArticolo,
			rptArtForniture,
			rptArtMovimenti,
			rptDocumento,
			rptScadenze,
			rptMagazzino,
			Tab_Banche,
			Tab_Causali,
			Tab_Colori,
			Tab_FRicorsive,
			Tab_Iva,
			Tab_Marche,
			Tab_Magazzino,
			Tab_Porto,
			Tab_Postazione,
			Tab_Stati,
			Tab_taglie,
			Tab_TipoPag,
			Tab_Turni,
			Tab_UbiMag,
			Tab_Unita,
			Tab_Visite,
			Utenti,
			RiepilogoDoc,
			rptScadeLav,
			ListaDipendenti,
			ListaAttestati,
			Attestato,
			pnota,
            rptMovMag,
			rptScadenzeRate,
			rptScadenzeClientiGroup,
		}

	}
}
