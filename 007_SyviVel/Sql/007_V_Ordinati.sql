-- Quantity on open orders (type O, not yet evaded) per article, joined to V_Magazzino by the stock report.
CREATE VIEW dbo.V_Ordinati AS
SELECT d.CodArticolo, SUM(d.Quantita) AS SommaDiQuantita
FROM dbo.Tab_Dettagli d
INNER JOIN dbo.Tab_testa t ON t.IdFattura = d.IdTab_Fattura
WHERE t.TipoDoc = 'O' AND ISNULL(t.Evasa, 0) = 0 AND d.CodArticolo IS NOT NULL
GROUP BY d.CodArticolo
