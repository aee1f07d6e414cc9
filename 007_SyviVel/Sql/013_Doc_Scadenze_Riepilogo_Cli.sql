-- One row per document with what is still to be collected (ImpRata less the instalments paid), grouped by customer
-- in 007 Extension.ListaDocumenti (Raggruppa).
CREATE VIEW dbo.Doc_Scadenze_Riepilogo_Cli AS
SELECT t.IdFattura, t.IdTab_Cliente, t.Anno, t.DataFattura, t.TipoDoc, doc.TipiFatture, doc.NoScadenziario, t.Evasa, t.NonImportabile,
       ISNULL(t.ImpRata, 0) - ISNULL((SELECT SUM(r.ImportoPagato) FROM dbo.Rate r WHERE r.IdTabTesta = t.IdFattura), 0) AS ImpRata
FROM dbo.Tab_testa t
INNER JOIN dbo.Documenti doc ON doc.Identificativo = t.TipoDoc
