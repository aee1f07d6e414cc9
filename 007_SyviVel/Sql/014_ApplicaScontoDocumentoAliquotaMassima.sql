-- Gross discount on a saved document (003 conversion of an order, 008 cash desk): EXEC dbo.ApplicaScontoDocumentoAliquotaMassima
-- @IdFattura, @ScontoLordo, @Descrizione. The discount goes on the VAT code with the highest rate among those whose lines add
-- up (net + VAT) to more than the discount: one line (quantity 1, negative amounts) split into net and VAT at that rate.
-- The header's ImpRata, TotImponibile and TotIVA drop by the same amounts, so lines and header still add up to the total
-- less the discount. Error 50000 when no VAT code can take the discount.
CREATE PROCEDURE dbo.ApplicaScontoDocumentoAliquotaMassima
    @IdFattura int,
    @ScontoLordo money,
    @Descrizione nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    IF @ScontoLordo <= 0 RETURN;

    DECLARE @Iva nvarchar(10), @Aliquota int, @Netto money, @Imposta money;

    SELECT TOP (1) @Iva = d.Iva, @Aliquota = ISNULL(i.Aliquota, 0)
    FROM dbo.Tab_Dettagli d
    LEFT JOIN dbo.Tab_Iva i ON RTRIM(i.CodiceIva) = RTRIM(d.Iva)
    WHERE d.IdTab_Fattura = @IdFattura
    GROUP BY d.Iva, i.Aliquota
    HAVING SUM(ISNULL(d.Importo, 0) + ISNULL(d.ImportoIva, 0)) > @ScontoLordo
    ORDER BY ISNULL(i.Aliquota, 0) DESC;

    IF @Iva IS NULL
    BEGIN
        RAISERROR('Nessuna aliquota del documento ha un totale sufficiente per lo sconto.', 16, 1);
        RETURN;
    END

    SET @Netto = ROUND(@ScontoLordo * 100 / (100 + @Aliquota), 2);
    SET @Imposta = @ScontoLordo - @Netto;

    INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, Descrizione, Quantita, Unitario, Acquisto, Iva, Importo, Sconto, Sconto1, Sconto2,
                                  UnitarioIva, ImportoIva, UnitarioIvato, Mag, ComponenteCombo, ImportoStatistico)
    VALUES (@IdFattura, @Descrizione, 1, -@Netto, 0, @Iva, -@Netto, 0, 0, 0, -@ScontoLordo, -@Imposta, -@ScontoLordo, 0, 0, 0);

    UPDATE dbo.Tab_testa
    SET ImpRata = ISNULL(ImpRata, 0) - @ScontoLordo,
        TotImponibile = ISNULL(TotImponibile, 0) - @Netto,
        TotIVA = ISNULL(TotIVA, 0) - @Imposta
    WHERE IdFattura = @IdFattura;
END
