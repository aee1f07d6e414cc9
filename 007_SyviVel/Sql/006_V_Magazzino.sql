-- Stock movements: one row per line of an article on a document type that moves stock (Documenti.MovMag),
-- skipping lines with Mag = 0 and documents converted into another (ConvertInFatt).
-- Purchases load (Caricata), sales unload (Scaricata); a document with SegnoMeno (credit note) does the opposite.
-- Readers: 007 frmListaArticoli (SUM(Caricata - Scaricata) by CodArticolo), Report/frmreport rptMagazzino.
CREATE VIEW dbo.V_Magazzino AS
SELECT d.CodArticolo, a.IdArticolo, a.DescrArt, a.Cod, a.QRiordino, a.IdCategoria, a.IdSotto, a.IdTabMarca,
       cat.NomeCatArt, m.NomeMarca, s.NomeSotto, t.IdFattura, t.DataFattura, t.TipoDoc,
       CASE WHEN doc.Acquisto <> doc.SegnoMeno THEN d.Quantita ELSE 0 END AS Caricata,
       CASE WHEN doc.Acquisto = doc.SegnoMeno THEN d.Quantita ELSE 0 END AS Scaricata,
       CASE WHEN doc.Acquisto = 1 THEN d.Importo ELSE d.Acquisto * d.Quantita END AS Acquisto,
       CASE WHEN doc.Acquisto = 1 THEN 0 ELSE d.Importo END AS Importo,
       CASE WHEN doc.Acquisto = 1 THEN d.Unitario ELSE d.Acquisto END AS AcquistoSingolo,
       ISNULL(a.PrezzoForn, 0) AS UltimoCosto,
       ISNULL((SELECT TOP (1) d2.Unitario FROM dbo.Tab_Dettagli d2 INNER JOIN dbo.Tab_testa t2 ON t2.IdFattura = d2.IdTab_Fattura
               INNER JOIN dbo.Documenti doc2 ON doc2.Identificativo = t2.TipoDoc
               WHERE d2.CodArticolo = d.CodArticolo AND doc2.Acquisto = 1 AND doc2.SegnoMeno = 0
               ORDER BY t2.DataFattura, d2.IdDettaglioFattura), ISNULL(a.PrezzoForn, 0)) AS PrimoCosto,
       ISNULL((SELECT AVG(d2.Unitario) FROM dbo.Tab_Dettagli d2 INNER JOIN dbo.Tab_testa t2 ON t2.IdFattura = d2.IdTab_Fattura
               INNER JOIN dbo.Documenti doc2 ON doc2.Identificativo = t2.TipoDoc
               WHERE d2.CodArticolo = d.CodArticolo AND doc2.Acquisto = 1 AND doc2.SegnoMeno = 0), ISNULL(a.PrezzoForn, 0)) AS MedioCosto
FROM dbo.Tab_Dettagli d
INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
INNER JOIN dbo.Documenti doc ON doc.Identificativo = t.TipoDoc
INNER JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.CodArticolo
LEFT JOIN dbo.Tab_CategoriaArt cat ON cat.IdCategoriaArt = a.IdCategoria
LEFT JOIN dbo.Tab_Marche m ON m.IdMarca = a.IdTabMarca
LEFT JOIN dbo.Tab_Sotto s ON s.IdSottoCat = a.IdSotto
WHERE doc.MovMag = 1 AND d.Mag = 1 AND ISNULL(t.ConvertInFatt, 0) = 0
