-- Documents with their instalments (one row per instalment, one row with zero amounts for a document without
-- instalments): 007 Extension.ListaDocumenti, frmScadenze, frmClienti account tab, Report/frmreport, typed DataSet.
CREATE VIEW dbo.Doc_Scadenze_Riepilogo AS
SELECT t.IdFattura, t.Nfattura, t.Anno, t.DataFattura, t.TipoDoc, doc.TipiFatture, doc.GruppiSel AS GroupSel, doc.NoScadenziario,
       t.IdTab_Cliente, t.IdTab_TipoPagamento, tp.Nome, t.Agente, t.Note, t.StatoSdi, t.Evasa, t.NonImportabile,
       t.TotImponibile, t.TotIVA, ISNULL(t.ImpRata, 0) AS ImpRata,
       r.IdRata, r.NRata, ISNULL(r.ImportoRata, 0) AS ImportoRata, ISNULL(r.ImportoPagato, 0) AS ImportoPagato,
       ISNULL(r.DataScadenza, t.DataFattura) AS DataScadenza, r.DataPagato
FROM dbo.Tab_testa t
INNER JOIN dbo.Documenti doc ON doc.Identificativo = t.TipoDoc
LEFT JOIN dbo.Tab_TipoPag tp ON tp.IDTipoPag = t.IdTab_TipoPagamento
LEFT JOIN dbo.Rate r ON r.IdTabTesta = t.IdFattura
