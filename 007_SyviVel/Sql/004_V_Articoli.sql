-- Articles for the article report (007 Report/frmreport: SELECT * FROM V_Articoli WHERE idArticolo = ...).
CREATE VIEW dbo.V_Articoli AS
SELECT a.*, cat.NomeCatArt, s.NomeSotto, m.NomeMarca, i.Aliquota, i.DescrIva, f.Ragione AS RagioneFornitore
FROM dbo.Tab_Articoli a
LEFT JOIN dbo.Tab_CategoriaArt cat ON cat.IdCategoriaArt = a.IdCategoria
LEFT JOIN dbo.Tab_Sotto s ON s.IdSottoCat = a.IdSotto
LEFT JOIN dbo.Tab_Marche m ON m.IdMarca = a.IdTabMarca
LEFT JOIN dbo.Tab_Iva i ON i.CodiceIva = a.ArtIva
LEFT JOIN dbo.Tab_Clienti f ON f.IdCliente = a.Fornitore
