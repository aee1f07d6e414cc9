-- Price of an article for a customer (007 Utility.GetPrezzoFinale, reads two decimals): the customer's usual price list
-- (Tab_Clienti.ListinoAbituale: 0 = ListA, 1 = ListB, 2 = ListC, 3 = supplier price PrezzoForn; no customer: ListA) less the
-- customer's discount % (Tab_Clienti.Sconto), and the same with the article's VAT added. No row for an unknown article.
CREATE PROCEDURE dbo.sp_CalcolaPrezzoFinale
    @IdCliente int,
    @IdArticolo int
AS
BEGIN
    SET NOCOUNT ON;
    SELECT CONVERT(decimal(19,4), ROUND(p.Prezzo * (100 - p.Sconto) / 100, 4)) AS PrezzoFinale,
           CONVERT(decimal(19,4), ROUND(p.Prezzo * (100 - p.Sconto) / 100 * (100 + p.Aliquota) / 100, 4)) AS PrezzoFinaleIvato
    FROM (
        SELECT CONVERT(decimal(19,4), CASE ISNULL(c.ListinoAbituale, 0)
                   WHEN 1 THEN a.ListB WHEN 2 THEN a.ListC WHEN 3 THEN ISNULL(a.PrezzoForn, 0) ELSE a.ListA END) AS Prezzo,
               CONVERT(decimal(19,4), ISNULL(c.Sconto, 0)) AS Sconto,
               CONVERT(decimal(19,4), ISNULL(i.Aliquota, 0)) AS Aliquota
        FROM dbo.Tab_Articoli a
        LEFT JOIN dbo.Tab_Clienti c ON c.IdCliente = @IdCliente
        LEFT JOIN dbo.Tab_Iva i ON i.CodiceIva = a.ArtIva
        WHERE a.IdArticolo = @IdArticolo
    ) p;
END
