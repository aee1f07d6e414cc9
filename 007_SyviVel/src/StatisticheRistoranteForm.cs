/*
 * Loads sales statistics for a chosen date range from a SQL Server database, shows them in a
 * window and prints them. The constructor builds the controls with CreaInterfaccia, sets the
 * default period and calls Carica. Carica runs one summary query and seven table queries through
 * Query, with Giorni and Mesi reshaping their results first, and binds the tables to the grids.
 * The summary row, the period and every table stay in fields so that Stampa can print the last
 * data that loaded, page by page. CreaInterfaccia must run before anything reads the pickers,
 * labels or grids, because they are created there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Linq;

public sealed class StatisticheRistoranteForm : Form
{
    /// <summary>
    /// Every query opens its own connection with this string; the constructor rejects a null or
    /// blank value.
    /// </summary>
    private readonly string connectionString;

    private DateTimePicker dataDa;
    private DateTimePicker dataA;
    private CheckBox soloOggi;

    /// <summary>
    /// Labels on the summary cards; Carica rewrites their text after each successful summary query.
    /// </summary>
    private Label documenti;
    private Label incasso;
    private Label contanti;
    private Label elettronico;
    private Label imponibile;
    private Label costi;
    private Label margine;

    private DataGridView prodotti;
    private DataGridView categorie;
    private DataGridView combo;
    private DataGridView clienti;
    private DataGridView camerieri;
    private DataGridView giorni;
    private DataGridView mesi;
    /// <summary>
    /// Results of the last load. The grids are bound to these tables, and Stampa reads the same
    /// tables directly.
    /// </summary>
    private DataTable datiProdotti;
    private DataTable datiCategorie;
    private DataTable datiCombo;
    private DataTable datiClienti;
    private DataTable datiCamerieri;
    private DataTable datiGiorni;
    private DataTable datiMesi;
    /// <summary>
    /// Stays null until the first summary query succeeds; Stampa returns without printing while it
    /// is null.
    /// </summary>
    private DataRow riepilogoCorrente;
    /// <summary>
    /// The period of the last successful summary query. It is used in the printed header instead of
    /// the pickers' current values.
    /// </summary>
    private DateTime periodoDa;
    private DateTime periodoA;

    /// <summary>
    /// Italian culture used by Euro, by the printed cells and by the month names in Mesi.
    /// </summary>
    private readonly System.Globalization.CultureInfo cultura = System.Globalization.CultureInfo.GetCultureInfo("it-IT");
    /// <summary>
    /// Computes the cost of each document. A combo article counts as zero. A line that has
    /// bill-of-materials unload rows costs the sum of Costo*Quantita over those rows. Any other
    /// line costs Acquisto*Quantita, so Acquisto 2.50 with Quantita 3 gives 7.50. This text is
    /// pasted as a subquery into the summary, client, user, weekday and monthly queries.
    /// </summary>
    private const string CostiDocumento =
    "SELECT d.IdTab_Fattura," +
    "SUM(CASE WHEN ISNULL(a.Combo,0)=1 THEN 0 " +
    "WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta " +
    "ELSE CONVERT(decimal(18,4),ISNULL(d.Acquisto,0))*" +
    "CONVERT(decimal(18,4),ISNULL(d.Quantita,0)) END) Costi " +
    "FROM dbo.Tab_Dettagli d " +
    "LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.CodArticolo " +
    "LEFT JOIN (SELECT IdDettaglio,SUM(CONVERT(decimal(18,4),Costo)*" +
    "CONVERT(decimal(18,4),Quantita)) CostoDistinta " +
    "FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s " +
    "ON s.IdDettaglio=d.IdDettaglioFattura " +
    "GROUP BY d.IdTab_Fattura";

    /// <summary>
    /// Aggregates without GROUP BY, so it always returns exactly one row, and ISNULL turns an empty
    /// period into zeros. A document whose type has SegnoMeno=1 is subtracted. Incasso uses ImpRata
    /// when it is present and otherwise TotImponibile+TotIVA: 10 plus 1 of VAT with no ImpRata adds
    /// 11, or -11 when negated. Payment type 1 is also added to Contanti and type 2 to Elettronico,
    /// while other types appear only in Incasso.
    /// </summary>
    private const string RiepilogoSql =
        "SELECT COUNT(*) AS NumeroDocumenti, " +
        "ISNULL(SUM(CASE WHEN d.SegnoMeno=1 THEN -ISNULL(t.TotImponibile,0) " +
        "ELSE ISNULL(t.TotImponibile,0) END),0) AS Imponibile, " +
        "ISNULL(SUM(CASE WHEN d.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) " +
        "ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END),0) AS Incasso, " +
        "ISNULL(SUM(CASE WHEN t.IdTab_TipoPagamento=1 " +
        "THEN CASE WHEN d.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) " +
        "ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END ELSE 0 END),0) AS Contanti, " +
        "ISNULL(SUM(CASE WHEN t.IdTab_TipoPagamento=2 " +
        "THEN CASE WHEN d.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) " +
        "ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END ELSE 0 END),0) AS Elettronico, " +
        "ISNULL(SUM(CASE WHEN d.SegnoMeno=1 THEN " +
        "-ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) AS Costi " +
        "FROM dbo.Tab_testa t " +
        "INNER JOIN dbo.Documenti d ON d.Identificativo=t.TipoDoc " +
        "LEFT JOIN (" + CostiDocumento + ") c " +
        "ON c.IdTab_Fattura=t.IdFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) " +
        "AND d.GroupSel IN ('V','C')";

    /// <summary>
    /// Lists the 30 articles with the highest net quantity. Combo articles and lines with
    /// non-positive quantity are excluded. A line marked as a combo component is valued at
    /// ImportoStatistico instead of Importo. Grouping is by code and description text, so one code
    /// sold under two descriptions gives two rows.
    /// </summary>
    private const string ProdottiSql =
        "SELECT TOP 30 ISNULL(CONVERT(nvarchar(1000),d.Descrizione),'') Articolo," +
        "SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -d.Quantita ELSE d.Quantita END) Quantita," +
        "SUM(CASE WHEN dDoc.SegnoMeno=1 THEN " +
        "-(CASE WHEN ISNULL(d.ComponenteCombo,0)=1 THEN ISNULL(d.ImportoStatistico,0) ELSE d.Importo END) " +
        "ELSE (CASE WHEN ISNULL(d.ComponenteCombo,0)=1 THEN ISNULL(d.ImportoStatistico,0) ELSE d.Importo END) END) Vendite," +
        "SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -(CASE WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4),d.Acquisto)*CONVERT(decimal(18,4),d.Quantita) END) " +
        "ELSE (CASE WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4),d.Acquisto)*CONVERT(decimal(18,4),d.Quantita) END) END) Costi " +
        "FROM dbo.Tab_Dettagli d " +
        "INNER JOIN dbo.Tab_testa t ON t.IdFattura=d.IdTab_Fattura " +
        "INNER JOIN dbo.Documenti dDoc ON dDoc.Identificativo=t.TipoDoc " +
        "LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.CodArticolo " +
        "LEFT JOIN (SELECT IdDettaglio,SUM(CONVERT(decimal(18,4),Costo)*CONVERT(decimal(18,4),Quantita)) CostoDistinta " +
        "FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio=d.IdDettaglioFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) " +
        "AND dDoc.GroupSel IN ('V','C') AND d.Quantita>0 AND ISNULL(a.Combo,0)=0 " +
        "GROUP BY d.CodArticolo,CONVERT(nvarchar(1000),d.Descrizione) ORDER BY SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -d.Quantita ELSE d.Quantita END) DESC";

    /// <summary>
    /// Uses the same valuation rules as the product query, grouped by category name. Articles with
    /// no category or no matching article record fall under 'Senza categoria'. Rows are ordered by
    /// net sales, not by quantity.
    /// </summary>
    private const string CategorieSql =
        "SELECT ISNULL(c.NomeCatArt,'Senza categoria') Categoria,SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -d.Quantita ELSE d.Quantita END) Quantita," +
        "SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -(CASE WHEN ISNULL(d.ComponenteCombo,0)=1 THEN ISNULL(d.ImportoStatistico,0) ELSE d.Importo END) " +
        "ELSE (CASE WHEN ISNULL(d.ComponenteCombo,0)=1 THEN ISNULL(d.ImportoStatistico,0) ELSE d.Importo END) END) Vendite," +
        "SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -(CASE WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4),d.Acquisto)*CONVERT(decimal(18,4),d.Quantita) END) " +
        "ELSE (CASE WHEN s.CostoDistinta IS NOT NULL THEN s.CostoDistinta ELSE CONVERT(decimal(18,4),d.Acquisto)*CONVERT(decimal(18,4),d.Quantita) END) END) Costi " +
        "FROM dbo.Tab_Dettagli d INNER JOIN dbo.Tab_testa t ON t.IdFattura=d.IdTab_Fattura " +
        "INNER JOIN dbo.Documenti dDoc ON dDoc.Identificativo=t.TipoDoc " +
        "LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo=d.CodArticolo " +
        "LEFT JOIN dbo.Tab_CategoriaArt c ON c.IdCategoriaArt=a.IdCategoria " +
        "LEFT JOIN (SELECT IdDettaglio,SUM(CONVERT(decimal(18,4),Costo)*CONVERT(decimal(18,4),Quantita)) CostoDistinta " +
        "FROM dbo.Tab_ScaricoDistinta GROUP BY IdDettaglio) s ON s.IdDettaglio=d.IdDettaglioFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) " +
        "AND dDoc.GroupSel IN ('V','C') AND d.Quantita>0 AND ISNULL(a.Combo,0)=0 " +
        "GROUP BY ISNULL(c.NomeCatArt,'Senza categoria') ORDER BY Vendite DESC";

    /// <summary>
    /// Only combo articles are counted, through an inner join on the article table. Their sales are
    /// Unitario*Quantita, and they are grouped by the article description only.
    /// </summary>
    private const string ComboSql =
        "SELECT a.DescrArt AS Articolo, SUM( CASE WHEN doc.SegnoMeno = 1 " +
        "THEN -d.Quantita ELSE d.Quantita END ) AS Quantita, SUM(CASE WHEN doc.SegnoMeno = 1 " +
        "THEN -( CONVERT(decimal(18,4), d.Unitario) *  CONVERT(decimal(18,4), d.Quantita) )" +
        "ELSE ( CONVERT(decimal(18,4), d.Unitario) * CONVERT(decimal(18,4), d.Quantita) ) END ) " +
        "AS Vendite FROM dbo.Tab_Dettagli d INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura " +
        "INNER JOIN dbo.Documenti doc  ON doc.Identificativo = t.TipoDoc " +
        "INNER JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo " +
        "WHERE t.DataFattura >= @Da AND t.DataFattura < DATEADD(DAY, 1, @A) " +
        "AND doc.GroupSel IN ('V', 'C') AND ISNULL(a.Combo, 0) = 1 AND d.Quantita > 0 " +
        "GROUP BY a.DescrArt ORDER BY Quantita DESC";

    /// <summary>
    /// Grouped by client id and name, so two clients sharing a name stay separate. Documents with
    /// no client, whose join yields nulls, form one 'Cliente non associato' row. Costs come from
    /// the per-document cost subquery.
    /// </summary>
    private const string ClientiSql = "SELECT ISNULL(NULLIF(LTRIM(RTRIM(cliente.Ragione)),''),'Cliente non associato') Cliente," +
        "COUNT(*) Documenti,ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END),0) Incasso," +
        "ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) Costi " +
        "FROM dbo.Tab_testa t INNER JOIN dbo.Documenti dDoc ON dDoc.Identificativo=t.TipoDoc " +
        "LEFT JOIN dbo.Tab_Clienti cliente ON cliente.IdCliente=t.IdTab_Cliente LEFT JOIN (" + CostiDocumento + ") c ON c.IdTab_Fattura=t.IdFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) AND dDoc.GroupSel IN ('V','C') " +
        "GROUP BY cliente.IdCliente,cliente.Ragione ORDER BY Incasso DESC";
    /// <summary>
    /// Grouped by the trimmed name itself rather than an id, so users with the same name are
    /// merged, and documents with no user or a blank name become 'Non assegnato'.
    /// </summary>
    private const string CamerieriSql = "SELECT ISNULL(NULLIF(LTRIM(RTRIM(a.RagioneA)),''),'Non assegnato') Utente,COUNT(*) Documenti," +
        "ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END),0) Incasso," +
        "ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) Costi " +
        "FROM dbo.Tab_testa t INNER JOIN dbo.Documenti dDoc ON dDoc.Identificativo=t.TipoDoc " +
        "LEFT JOIN dbo.Tab_Agenti a ON a.idAgente=t.Agente LEFT JOIN (" + CostiDocumento + ") c ON c.IdTab_Fattura=t.IdFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) AND dDoc.GroupSel IN ('V','C') " +
        "GROUP BY ISNULL(NULLIF(LTRIM(RTRIM(a.RagioneA)),''),'Non assegnato') ORDER BY Incasso DESC";
    /// <summary>
    /// SET DATEFIRST 1 numbers the weekdays from Monday=1 to Sunday=7, the order that Giorni
    /// expects. Margine is net taxable amount minus net costs, not Incasso minus costs.
    /// </summary>
    private const string GiorniSql = "SET DATEFIRST 1; SELECT DATEPART(WEEKDAY,t.DataFattura) Ordine,COUNT(*) Documenti,ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END),0) Incasso," +
        "ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) Costi,ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(t.TotImponibile,0) ELSE ISNULL(t.TotImponibile,0) END),0)-ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) Margine " +
        "FROM dbo.Tab_testa t INNER JOIN dbo.Documenti dDoc ON dDoc.Identificativo=t.TipoDoc LEFT JOIN (" + CostiDocumento + ") c ON c.IdTab_Fattura=t.IdFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) AND dDoc.GroupSel IN ('V','C') GROUP BY DATEPART(WEEKDAY,t.DataFattura) ORDER BY Ordine";
    /// <summary>
    /// One row per calendar year and month in the period, ordered chronologically. Margine is
    /// taxable amount minus costs, as in the weekday query.
    /// </summary>
    private const string MesiSql = "SELECT YEAR(t.DataFattura) Anno,MONTH(t.DataFattura) Mese,COUNT(*) Documenti,ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) ELSE ISNULL(t.ImpRata,ISNULL(t.TotImponibile,0)+ISNULL(t.TotIVA,0)) END),0) Incasso," +
        "ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) Costi,ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(t.TotImponibile,0) ELSE ISNULL(t.TotImponibile,0) END),0)-ISNULL(SUM(CASE WHEN dDoc.SegnoMeno=1 THEN -ISNULL(c.Costi,0) ELSE ISNULL(c.Costi,0) END),0) Margine " +
        "FROM dbo.Tab_testa t INNER JOIN dbo.Documenti dDoc ON dDoc.Identificativo=t.TipoDoc LEFT JOIN (" + CostiDocumento + ") c ON c.IdTab_Fattura=t.IdFattura " +
        "WHERE t.DataFattura>=@Da AND t.DataFattura<DATEADD(DAY,1,@A) AND dDoc.GroupSel IN ('V','C') GROUP BY YEAR(t.DataFattura),MONTH(t.DataFattura) ORDER BY Anno,Mese";

    /// <summary>
    /// Delegates to the main constructor with no icon, so the form keeps its default icon.
    /// </summary>
    public StatisticheRistoranteForm(string connectionString) : this(connectionString, null) { }

    /// <summary>
    /// Runs the first load before the form is shown, so a database error appears as a message box
    /// while the form is still being constructed.
    /// </summary>
    public StatisticheRistoranteForm(string connectionString, Icon icona)
    {
        if (string.IsNullOrWhiteSpace(connectionString)) throw new ArgumentException("La connection string è obbligatoria.", nameof(connectionString));
        this.connectionString = connectionString;
        Text = "Statistiche vendite";
        WindowState = FormWindowState.Maximized;
        StartPosition = FormStartPosition.CenterParent;
        if (icona != null) Icon = icona;
        BackColor = Color.FromArgb(245, 247, 250);
        Font = new Font("Segoe UI", 9F);
        MinimumSize = new Size(900, 600);
        // Must precede the next two lines, because the pickers do not exist until the interface is
        // built. Setting their values does not start a load because no ValueChanged handler is
        // attached.
        CreaInterfaccia();
        // The default period runs from the first day of the current month up to today.
        dataDa.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
        dataA.Value = DateTime.Today;
        Carica();
    }

    /// <summary>
    /// Builds three stacked rows: a header with the period controls, five summary cards and the
    /// main area. The two auto-size rows take their natural height, and the main area takes
    /// everything left over.
    /// </summary>
    private void CreaInterfaccia()
    {
        TableLayoutPanel contenitore = new TableLayoutPanel { Dock = DockStyle.Fill, Padding = new Padding(18), ColumnCount = 1, RowCount = 3 };
        contenitore.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        contenitore.RowStyles.Add(new RowStyle(SizeType.AutoSize));
        contenitore.RowStyles.Add(new RowStyle(SizeType.Percent, 100));
        Controls.Add(contenitore);

        Panel intestazione = new Panel { Dock = DockStyle.Top, Height = 43 };
        intestazione.Controls.Add(new Label { Text = "Statistiche vendite", Font = new Font("Segoe UI", 20F, FontStyle.Bold), ForeColor = Color.FromArgb(38, 56, 75), AutoSize = true, Location = new Point(0, 4) });
        FlowLayoutPanel comandiPeriodo = new FlowLayoutPanel { Dock = DockStyle.Right, AutoSize = true, WrapContents = false, FlowDirection = FlowDirection.LeftToRight };
        comandiPeriodo.Controls.Add(new Label { Text = "Dal", AutoSize = true, Padding = new Padding(0, 9, 4, 0) });
        dataDa = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 105 };
        dataA = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 105 };
        comandiPeriodo.Controls.Add(dataDa);
        comandiPeriodo.Controls.Add(new Label { Text = "al", AutoSize = true, Padding = new Padding(9, 9, 4, 0) });
        comandiPeriodo.Controls.Add(dataA);
        soloOggi = new CheckBox
        {
            Text = "OGGI",
            AutoSize = true,
            Font = new Font("Segoe UI", 9F, FontStyle.Bold),
            Padding = new Padding(10, 6, 4, 0)
        };
        // Checking the box locks both pickers to today and reloads. Unchecking re-enables the
        // pickers but leaves them on today, and the reload that follows covers just that one day.
        soloOggi.CheckedChanged += (a, b) =>
        {
            dataDa.Enabled = dataA.Enabled = !soloOggi.Checked;
            if (soloOggi.Checked)
            {
                dataDa.Value = dataA.Value = DateTime.Today;
            }
            Carica();
        };
        comandiPeriodo.Controls.Add(soloOggi);
        comandiPeriodo.Controls.Add(CreaPulsante("Aggiorna", Color.FromArgb(35, 70, 111), Color.White, (_, __) => Carica()));
        comandiPeriodo.Controls.Add(CreaPulsante("Stampa", Color.FromArgb(238, 242, 246), Color.FromArgb(38, 56, 75), (_, __) => Stampa()));
        intestazione.Controls.Add(comandiPeriodo);
        contenitore.Controls.Add(intestazione, 0, 0);

        // The five cards split the width evenly at 20% each. Contanti and Elettronico are detail
        // lines inside the Incasso card rather than cards of their own.
        TableLayoutPanel schede = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 5, Padding = new Padding(0, 16, 0, 14) };
        for (int i = 0; i < 5; i++) schede.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 20));
        documenti = CreaValore(); incasso = CreaValore(Color.FromArgb(36, 107, 67)); contanti = CreaDettaglio(); elettronico = CreaDettaglio(); imponibile = CreaValore(); costi = CreaValore(Color.FromArgb(154, 114, 0)); margine = CreaValore(Color.FromArgb(36, 107, 67));
        schede.Controls.Add(CreaScheda("DOCUMENTI", documenti), 0, 0);
        schede.Controls.Add(CreaScheda("INCASSO IVA INCLUSA", incasso, contanti, elettronico), 1, 0);
        schede.Controls.Add(CreaScheda("IMPONIBILE", imponibile), 2, 0);
        schede.Controls.Add(CreaScheda("COSTI", costi), 3, 0);
        schede.Controls.Add(CreaScheda("MARGINE", margine), 4, 0);
        contenitore.Controls.Add(schede, 0, 1);

        // The top row splits the width 40/25/35 among sales analysis, categories and users. The
        // bottom row is a fixed 250 px profitability panel that spans all three columns.
        TableLayoutPanel principale = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 3, RowCount = 2 };
        principale.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 40)); principale.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 25)); principale.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 35));
        principale.RowStyles.Add(new RowStyle(SizeType.Percent, 100)); principale.RowStyles.Add(new RowStyle(SizeType.Absolute, 250));
        TabControl schedaProdotti = new TabControl { Dock = DockStyle.Fill };
        prodotti = CreaGriglia(); combo = CreaGriglia(); clienti = CreaGriglia();
        schedaProdotti.TabPages.Add(CreaPagina("Prodotti", prodotti));
        schedaProdotti.TabPages.Add(CreaPagina("Articoli Combo", combo));
        schedaProdotti.TabPages.Add(CreaPagina("Clienti", clienti));
        principale.Controls.Add(CreaRiquadro("Analisi vendite", schedaProdotti), 0, 0);
        categorie = CreaGriglia();
        principale.Controls.Add(CreaRiquadro("Vendite per categoria", categorie), 1, 0);
        camerieri = CreaGriglia();
        principale.Controls.Add(CreaRiquadro("Vendite per utente", camerieri), 2, 0);
        giorni = CreaGriglia(); mesi = CreaGriglia();
        TabControl schedaRedditivita = new TabControl { Dock = DockStyle.Fill };
        schedaRedditivita.TabPages.Add(CreaPagina("Per giorno della settimana", giorni));
        schedaRedditivita.TabPages.Add(CreaPagina("Mensile", mesi));
        Control riquadroRedditivita = CreaRiquadro("Redditività", schedaRedditivita);
        principale.Controls.Add(riquadroRedditivita, 0, 1);
        principale.SetColumnSpan(riquadroRedditivita, 3);
        contenitore.Controls.Add(principale, 0, 2);
    }

    private static Button CreaPulsante(string testo, Color sfondo, Color primoPiano, EventHandler click)
    {
        Button pulsante = new Button { Text = testo, BackColor = sfondo, ForeColor = primoPiano, FlatStyle = FlatStyle.Flat, AutoSize = true, Margin = new Padding(10, 0, 0, 0), Padding = new Padding(10, 4, 10, 4) };
        pulsante.Click += click;
        return pulsante;
    }

    private static Label CreaValore() { return CreaValore(Color.FromArgb(38, 56, 75)); }

    private static Label CreaValore(Color colore)
    {
        return new Label { AutoSize = true, Font = new Font("Segoe UI", 18F, FontStyle.Bold), ForeColor = colore };
    }

    private static Label CreaDettaglio()
    {
        return new Label { AutoSize = true, ForeColor = Color.FromArgb(82, 98, 115), Font = new Font("Segoe UI", 8F) };
    }

    /// <summary>
    /// Places the title docked at the top, the main value at y=28 and the detail labels from y=60
    /// in steps of 16. The Incasso card's two details therefore sit at 60 and 76.
    /// </summary>
    private static Control CreaScheda(string titolo, Label valore, params Label[] dettagli)
    {
        Panel scheda = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Margin = new Padding(0, 0, 8, 0), Padding = new Padding(12), Height = 92 };
        Label intestazione = new Label { Text = titolo, AutoSize = true, ForeColor = Color.FromArgb(107, 122, 139), Font = new Font("Segoe UI", 8F, FontStyle.Bold), Dock = DockStyle.Top };
        scheda.Controls.Add(intestazione);
        valore.Location = new Point(12, 28);
        scheda.Controls.Add(valore);
        int posizione = 60;
        foreach (Label dettaglio in dettagli) { dettaglio.Location = new Point(12, posizione); posizione += 16; scheda.Controls.Add(dettaglio); }
        return scheda;
    }

    /// <summary>
    /// Read-only, single full-row selection and fill-width columns. Every grid in the form is
    /// created here, so a change applies to all seven.
    /// </summary>
    private static DataGridView CreaGriglia()
    {
        DataGridView griglia = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, BackgroundColor = Color.White, BorderStyle = BorderStyle.None, RowHeadersVisible = false };
        return griglia;
    }

    private static TabPage CreaPagina(string testo, Control contenuto)
    {
        TabPage pagina = new TabPage(testo);
        pagina.Controls.Add(contenuto);
        return pagina;
    }

    /// <summary>
    /// Adds the Fill content before the Top header so that docking lets the header take its strip
    /// first. The content then fills only the space below the header.
    /// </summary>
    private static Control CreaRiquadro(string titolo, Control contenuto)
    {
        Panel riquadro = new Panel { Dock = DockStyle.Fill, BackColor = Color.White, BorderStyle = BorderStyle.FixedSingle, Padding = new Padding(10), Margin = new Padding(0, 0, 8, 10) };
        Label intestazione = new Label { Text = titolo, Dock = DockStyle.Top, Height = 28, Font = new Font("Segoe UI", 12F, FontStyle.Bold), ForeColor = Color.FromArgb(38, 56, 75) };
        riquadro.Controls.Add(contenuto); riquadro.Controls.Add(intestazione);
        return riquadro;
    }

    /// <summary>
    /// Refuses a period that ends before it starts without touching any state. The summary row and
    /// period fields change only after the summary query succeeds. If a later query throws, the
    /// warning is shown and the grids keep their previous binding, while any tables already
    /// reassigned here keep their new contents.
    /// </summary>
    private void Carica()
    {
        DateTime da = dataDa.Value.Date;
        DateTime a = dataA.Value.Date;
        if (a < da) { MessageBox.Show("La data finale non può precedere quella iniziale.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
        try
        {
            // Rows[0] always exists because the summary query returns one aggregate row even for
            // an empty period.
            DataTable riepilogo = Query(RiepilogoSql, da, a); DataRow r = riepilogo.Rows[0]; riepilogoCorrente = r; periodoDa = da; periodoA = a;
            // COUNT(*) comes back as int, and the ISNULL-wrapped sums are never null, so the typed
            // Field reads do not meet DBNull.
            documenti.Text = r.Field<int>("NumeroDocumenti").ToString();
            incasso.Text = Euro(r.Field<decimal>("Incasso"));
            contanti.Text = "Contanti: " + Euro(r.Field<decimal>("Contanti"));
            elettronico.Text = "Elettronico: " + Euro(r.Field<decimal>("Elettronico"));
            imponibile.Text = Euro(r.Field<decimal>("Imponibile"));
            costi.Text = Euro(r.Field<decimal>("Costi"));
            // The margin is computed here rather than read from the query: taxable amount minus
            // costs, so 100 taxable and 60 costs shows 40.
            margine.Text = Euro(r.Field<decimal>("Imponibile") - r.Field<decimal>("Costi"));
            datiProdotti = Query(ProdottiSql, da, a);
            datiCategorie = Query(CategorieSql, da, a);
            datiCombo = Query(ComboSql, da, a);
            datiClienti = Query(ClientiSql, da, a);
            datiCamerieri = Query(CamerieriSql, da, a);
            datiGiorni = Giorni(da, a);
            datiMesi = Mesi(da, a);
            Collega(prodotti, datiProdotti); Collega(categorie, datiCategorie); Collega(combo, datiCombo); Collega(clienti, datiClienti); Collega(camerieri, datiCamerieri); Collega(giorni, datiGiorni); Collega(mesi, datiMesi);
            // Runs after binding because the grid columns exist only once DataSource is set.
            ConfiguraGrigliaGiorni(); ConfiguraGrigliaMesi();
        }
        catch (Exception ex) { MessageBox.Show("Impossibile caricare le statistiche.\n\n" + ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning); }
    }

    /// <summary>
    /// Formats decimal columns as currency through the grid's own culture, which is the thread's
    /// culture and not the Italian culture used by Euro. Integer counts stay unformatted.
    /// </summary>
    private void Collega(DataGridView griglia, DataTable dati)
    {
        griglia.DataSource = dati;
        foreach (DataGridViewColumn colonna in griglia.Columns) if (colonna.ValueType == typeof(decimal)) colonna.DefaultCellStyle.Format = "C2";
    }

    /// <summary>
    /// Hides the weekday number used for ordering and moves the name column that Giorni added to
    /// the first visible position. The Contains checks keep a missing column from throwing.
    /// </summary>
    private void ConfiguraGrigliaGiorni()
    {
        if (giorni.Columns.Contains("Ordine")) giorni.Columns["Ordine"].Visible = false;
        if (giorni.Columns.Contains("Giorno")) { giorni.Columns["Giorno"].DisplayIndex = 0; giorni.Columns["Giorno"].HeaderText = "Giorno"; }
        if (giorni.Columns.Contains("Documenti")) giorni.Columns["Documenti"].HeaderText = "Documenti"; if (giorni.Columns.Contains("Incasso")) giorni.Columns["Incasso"].HeaderText = "Incasso"; if (giorni.Columns.Contains("Costi")) giorni.Columns["Costi"].HeaderText = "Costi"; if (giorni.Columns.Contains("Margine")) giorni.Columns["Margine"].HeaderText = "Margine";
    }

    /// <summary>
    /// Hides the numeric year and month and shows the text built by Mesi as the first column,
    /// headed 'Mese'.
    /// </summary>
    private void ConfiguraGrigliaMesi()
    {
        if (mesi.Columns.Contains("Anno")) mesi.Columns["Anno"].Visible = false;
        if (mesi.Columns.Contains("Mese")) mesi.Columns["Mese"].Visible = false;
        if (mesi.Columns.Contains("MeseDescrizione")) { mesi.Columns["MeseDescrizione"].DisplayIndex = 0; mesi.Columns["MeseDescrizione"].HeaderText = "Mese"; }
        if (mesi.Columns.Contains("Documenti")) mesi.Columns["Documenti"].HeaderText = "Documenti"; if (mesi.Columns.Contains("Incasso")) mesi.Columns["Incasso"].HeaderText = "Incasso"; if (mesi.Columns.Contains("Costi")) mesi.Columns["Costi"].HeaderText = "Costi"; if (mesi.Columns.Contains("Margine")) mesi.Columns["Margine"].HeaderText = "Margine";
    }

    /// <summary>
    /// Formats with the Italian currency pattern and two decimals, so 1234.5 becomes "1.234,50 €".
    /// </summary>
    private string Euro(decimal valore) { return valore.ToString("C2", cultura); }

    /// <summary>
    /// Does nothing until a load has succeeded at least once. The period printed is the one used
    /// by the last load of the summary.
    /// </summary>
    private void Stampa()
    {
        if (riepilogoCorrente == null) return;
        using (PrintDialog finestra = new PrintDialog())
        {
            if (finestra.ShowDialog(this) != DialogResult.OK) return;
            PrintDocument documento = new PrintDocument();
            documento.PrinterSettings = finestra.PrinterSettings;
            documento.DefaultPageSettings.Margins = new Margins(40, 40, 40, 40);
            // Each section names the table columns to print in order. A table that is still null
            // is replaced with an empty one, which prints only its title.
            List<SezioneStampa> sezioni = new List<SezioneStampa>
            {
                new SezioneStampa("PRODOTTI PIÙ RICHIESTI", datiProdotti, "Articolo", "Quantita", "Vendite", "Costi"),
                new SezioneStampa("VENDITE PER CATEGORIA", datiCategorie, "Categoria", "Quantita", "Vendite", "Costi"),
                new SezioneStampa("MENU COMBO", datiCombo, "Articolo", "Quantita", "Vendite"),
                new SezioneStampa("VENDITE PER CLIENTE", datiClienti, "Cliente", "Documenti", "Incasso", "Costi"),
                new SezioneStampa("VENDITE PER UTENTE", datiCamerieri, "Utente", "Documenti", "Incasso", "Costi"),
                new SezioneStampa("REDDITIVITÀ PER GIORNO DELLA SETTIMANA", datiGiorni, "Giorno", "Documenti", "Incasso", "Costi", "Margine"),
                new SezioneStampa("REDDITIVITÀ MENSILE", datiMesi, "MeseDescrizione", "Documenti", "Incasso", "Costi", "Margine")
            };
            // These locals are captured by the PrintPage handler and survive between pages, so
            // each page resumes at the section and row where the previous page stopped.
            int sezione = 0; int riga = 0; bool primaPagina = true;
            DateTime da = periodoDa; DateTime a = periodoA;
            documento.PrintPage += (sender, e) =>
            {
                using (Font titolo = new Font("Arial", 15F, FontStyle.Bold))
                using (Font sottotitolo = new Font("Arial", 9F, FontStyle.Bold))
                using (Font font = new Font("Arial", 9F))
                {
                    // The title and period are repeated on every page, while the summary line is
                    // drawn only on the first.
                    int sinistra = e.MarginBounds.Left; int destra = e.MarginBounds.Right; int y = e.MarginBounds.Top;
                    e.Graphics.DrawString("STATISTICHE VENDITE", titolo, Brushes.Black, sinistra, y);
                    y += 26;
                    e.Graphics.DrawString("Periodo: " + da.ToString("dd/MM/yyyy") + " - " + a.ToString("dd/MM/yyyy"), font, Brushes.Black, sinistra, y);
                    y += 18;
                    if (primaPagina)
                    {
                        decimal margine = Convert.ToDecimal(riepilogoCorrente["Imponibile"]) - Convert.ToDecimal(riepilogoCorrente["Costi"]);
                        e.Graphics.DrawString("Documenti: " + riepilogoCorrente["NumeroDocumenti"] + "     Incasso: " + Euro((decimal)riepilogoCorrente["Incasso"]) + "     Imponibile: " + Euro((decimal)riepilogoCorrente["Imponibile"]) + "     Costi: " + Euro((decimal)riepilogoCorrente["Costi"]) + "     Margine: " + Euro(margine), sottotitolo, Brushes.Black, sinistra, y); y += 23;
                        primaPagina = false;
                    }
                    // Each row needs 18 px and a section heading needs 22 (a 5 px gap after the
                    // rule plus 17), so the loop keeps drawing while at least 22 px remain above
                    // the bottom margin.
                    while (sezione < sezioni.Count && y + 22 < e.MarginBounds.Bottom)
                    {
                        SezioneStampa corrente = sezioni[sezione];
                        // The heading is drawn only when a section starts at row 0, so a section
                        // that continues onto a new page gets no repeated heading. An empty
                        // section draws its heading and then moves on.
                        if (riga == 0) { e.Graphics.DrawLine(Pens.Black, sinistra, y, destra, y); y += 5; e.Graphics.DrawString(corrente.Titolo, sottotitolo, Brushes.Black, sinistra, y); y += 17; }
                        if (riga >= corrente.Dati.Rows.Count) { sezione++; riga = 0; continue; }
                        DataRow dati = corrente.Dati.Rows[riga++];
                        // Columns share the printable width equally: 700 px with 4 columns gives
                        // 175 px each, and each cell is drawn 4 px narrower as a gap. The first
                        // column is left-aligned and the rest right-aligned.
                        int colonne = corrente.Colonne.Length; float larghezza = (destra - sinistra) / (float)colonne;
                        for (int i = 0; i < colonne; i++)
                        {
                            string colonna = corrente.Colonne[i]; object valore = dati[colonna];
                            // Null prints as empty, decimals as Italian currency, and anything
                            // else through Convert.ToString with the Italian culture.
                            string testo = valore == DBNull.Value ? string.Empty : valore is decimal ? ((decimal)valore).ToString("C2", cultura) : Convert.ToString(valore, cultura);
                            RectangleF cella = new RectangleF(sinistra + i * larghezza, y, larghezza - 4, 16);
                            using (StringFormat formato = new StringFormat { Alignment = i == 0 ? StringAlignment.Near : StringAlignment.Far }) e.Graphics.DrawString(testo, font, Brushes.Black, cella, formato);
                        }
                        y += 18;
                    }
                    // Printing stops once every section has been consumed, and otherwise another
                    // page is requested.
                    e.HasMorePages = sezione < sezioni.Count;
                }
            };
            documento.Print();
        }
    }

    /// <summary>
    /// Opens a new connection for each call and binds both period bounds as DateTime parameters.
    /// The adapter opens and closes the connection itself during Fill, and every call returns a
    /// fresh table.
    /// </summary>
    private DataTable Query(string sql, DateTime da, DateTime a)
    {
        using (SqlConnection connessione = new SqlConnection(connectionString))
        using (SqlCommand comando = new SqlCommand(sql, connessione))
        using (SqlDataAdapter adapter = new SqlDataAdapter(comando))
        {
            comando.Parameters.AddWithValue("@Da", da); comando.Parameters.AddWithValue("@A", a);
            DataTable risultato = new DataTable(); adapter.Fill(risultato); return risultato;
        }
    }

    /// <summary>
    /// Always returns seven rows, Monday to Sunday, whatever the database returned. A weekday with
    /// no documents gets zero counts and amounts instead of being left out.
    /// </summary>
    private DataTable Giorni(DateTime da, DateTime a)
    {
        DataTable origine = Query(GiorniSql, da, a);
        // Clone copies the query's columns without its rows. The new rows therefore leave Ordine
        // empty and show the weekday through the added Giorno column.
        DataTable risultato = origine.Clone();
        risultato.Columns.Add("Giorno", typeof(string));
        // Index 0 is an empty placeholder, so the weekday number from the query, 1 to 7 under
        // DATEFIRST 1, indexes the name directly.
        string[] nomi = { "", "Lunedì", "Martedì", "Mercoledì", "Giovedì", "Venerdì", "Sabato", "Domenica" };
        for (int ordine = 1; ordine <= 7; ordine++)
        {
            // A linear search per weekday, which costs little since the query returns at most
            // seven rows.
            DataRow originale = origine.AsEnumerable().FirstOrDefault(riga => riga.Field<int>("Ordine") == ordine);
            DataRow nuova = risultato.NewRow(); nuova["Giorno"] = nomi[ordine];
            if (originale != null) { nuova["Documenti"] = originale["Documenti"]; nuova["Incasso"] = originale["Incasso"]; nuova["Costi"] = originale["Costi"]; nuova["Margine"] = originale["Margine"]; }
            else { nuova["Documenti"] = 0; nuova["Incasso"] = 0m; nuova["Costi"] = 0m; nuova["Margine"] = 0m; }
            risultato.Rows.Add(nuova);
        }
        return risultato;
    }

    /// <summary>
    /// Keeps the query's rows and order and adds a readable month label to each one.
    /// </summary>
    private DataTable Mesi(DateTime da, DateTime a)
    {
        DataTable dati = Query(MesiSql, da, a);
        dati.Columns.Add("MeseDescrizione", typeof(string));
        foreach (DataRow riga in dati.Rows)
        {
            int anno = Convert.ToInt32(riga["Anno"]);
            int mese = Convert.ToInt32(riga["Mese"]);
            // Formats the first day of that month as the Italian month name and year. ToTitleCase
            // then capitalises the name, so "marzo" becomes "Marzo".
            riga["MeseDescrizione"] = cultura.TextInfo.ToTitleCase(new DateTime(anno, mese, 1).ToString("MMMM yyyy", cultura));
        }
        return dati;
    }

    /// <summary>
    /// Describes one printed block: its title, the table it reads and the column names to print, in
    /// order. The title column comes first.
    /// </summary>
    private sealed class SezioneStampa
    {
        public string Titolo; public DataTable Dati; public string[] Colonne;
        public SezioneStampa(string titolo, DataTable dati, params string[] colonne) { Titolo = titolo; Dati = dati ?? new DataTable(); Colonne = colonne; }
    }
}
