-- Includes documents into another (007 frmIncludiDoc): @IdDocumentiString is the comma-separated list of the source
-- IdFattura values, @IDfatturaDestinazione the receiving document, @Descr the receiving document's description
-- ("-->Fattura n° 5 del ..."), @ConvertDoc the setting MagazzinoDocOriginale.
-- For each source document, in date order, the receiving document gets a reference line ("Rif. <type> n° <number> del <date>")
-- followed by a copy of the source's lines. The source documents are marked evaded and not importable again, linked through
-- IdInseritoIn, and their notes get @Descr. With @ConvertDoc = 1 the stock movement stays on the source documents (the copies
-- get Mag = 0); with 0 it passes to the receiving document (the sources are marked converted, ConvertInFatt = 1).
CREATE PROCEDURE dbo.INSERTINDOC
    @IdDocumentiString nvarchar(max),
    @IDfatturaDestinazione int,
    @Descr nvarchar(500),
    @ConvertDoc bit
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Lista nvarchar(max);
    SET @Lista = ',' + REPLACE(ISNULL(@IdDocumentiString, ''), ' ', '') + ',';

    INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, CodArt, CodArticolo, Descrizione, Quantita, Acquisto, Unitario, Importo,
        SoggettoRitAcc, Iva, Mag, Note, Sconto, Sconto1, Sconto2, Unitam, Nlotto, ScadeLotto, idMag, NumeroDDT, DataDDT,
        UnitarioIvato, UnitarioIva, ImportoIva, ComponenteCombo, ImportoStatistico)
    SELECT @IDfatturaDestinazione, r.CodArt, r.CodArticolo, r.Descrizione, r.Quantita, r.Acquisto, r.Unitario, r.Importo,
        r.SoggettoRitAcc, r.Iva, r.Mag, r.Note, r.Sconto, r.Sconto1, r.Sconto2, r.Unitam, r.Nlotto, r.ScadeLotto, r.idMag,
        r.NumeroDDT, r.DataDDT, r.UnitarioIvato, r.UnitarioIva, r.ImportoIva, r.ComponenteCombo, r.ImportoStatistico
    FROM (
        SELECT t.DataFattura AS DataOrdine, t.IdFattura AS IdOrdine, 0 AS Riga, CAST(NULL AS nvarchar(50)) AS CodArt,
               CAST(NULL AS int) AS CodArticolo,
               CAST(N'Rif. ' + ISNULL(doc.TipiFatture, t.TipoDoc) + N' n° ' + CONVERT(nvarchar(20), t.Nfattura)
                    + N' del ' + CONVERT(nvarchar(10), t.DataFattura, 103) AS nvarchar(max)) AS Descrizione,
               CAST(0 AS real) AS Quantita, CAST(0 AS money) AS Acquisto, CAST(0 AS money) AS Unitario, CAST(0 AS money) AS Importo,
               CAST(0 AS bit) AS SoggettoRitAcc, CAST(NULL AS nvarchar(10)) AS Iva, CAST(0 AS bit) AS Mag,
               CAST(NULL AS nvarchar(max)) AS Note, CAST(0 AS real) AS Sconto, CAST(0 AS real) AS Sconto1, CAST(0 AS real) AS Sconto2,
               CAST(NULL AS nvarchar(10)) AS Unitam, CAST(NULL AS nvarchar(50)) AS Nlotto, CAST(NULL AS datetime) AS ScadeLotto,
               0 AS idMag, CAST(NULL AS nvarchar(50)) AS NumeroDDT, CAST(NULL AS datetime) AS DataDDT,
               CAST(NULL AS money) AS UnitarioIvato, CAST(NULL AS money) AS UnitarioIva, CAST(NULL AS money) AS ImportoIva,
               CAST(0 AS bit) AS ComponenteCombo, CAST(NULL AS money) AS ImportoStatistico
        FROM dbo.Tab_testa t
        LEFT JOIN dbo.Documenti doc ON doc.Identificativo = t.TipoDoc
        WHERE @Lista LIKE '%,' + CONVERT(nvarchar(20), t.IdFattura) + ',%' AND t.IdFattura <> @IDfatturaDestinazione
        UNION ALL
        SELECT t.DataFattura, t.IdFattura, d.IdDettaglioFattura, d.CodArt, d.CodArticolo, d.Descrizione, d.Quantita, d.Acquisto,
               d.Unitario, d.Importo, d.SoggettoRitAcc, d.Iva, CASE WHEN @ConvertDoc = 1 THEN CAST(0 AS bit) ELSE d.Mag END, d.Note,
               d.Sconto, d.Sconto1, d.Sconto2, d.Unitam, d.Nlotto, d.ScadeLotto, d.idMag, d.NumeroDDT, d.DataDDT, d.UnitarioIvato,
               d.UnitarioIva, d.ImportoIva, d.ComponenteCombo, d.ImportoStatistico
        FROM dbo.Tab_testa t
        INNER JOIN dbo.Tab_Dettagli d ON d.IdTab_Fattura = t.IdFattura
        WHERE @Lista LIKE '%,' + CONVERT(nvarchar(20), t.IdFattura) + ',%' AND t.IdFattura <> @IDfatturaDestinazione
    ) r
    ORDER BY r.DataOrdine, r.IdOrdine, r.Riga;

    UPDATE dbo.Tab_testa
    SET Evasa = 1, NonImportabile = 1, IdInseritoIn = @IDfatturaDestinazione,
        ConvertInFatt = CASE WHEN @ConvertDoc = 1 THEN ConvertInFatt ELSE 1 END,
        Note = CASE WHEN Note IS NULL OR Note = '' THEN @Descr ELSE Note + ' ' + @Descr END
    WHERE @Lista LIKE '%,' + CONVERT(nvarchar(20), IdFattura) + ',%' AND IdFattura <> @IDfatturaDestinazione;
END
