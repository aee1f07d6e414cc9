-- Supplier invoice from a FatturaPA XML (007 SDI.SDIADE: PEC mailbox or files imported from disk):
-- EXEC dbo.InserisciFatturaXML @XmlFattura, @FileName. The supplier (CedentePrestatore) is found in Tab_Clienti by VAT number
-- (else tax code) or added as a supplier; the header goes into Tab_testa as a purchase document (the Documenti row with
-- Acquisto = 1 whose TipoDocXML is the XML's TipoDocumento, else the first purchase type), with the supplier's number and
-- date in NFornitore/DataFornitore and the totals of DatiRiepilogo; each DettaglioLinee becomes a Tab_Dettagli line whose VAT
-- code is the Tab_Iva row of the same rate. Errors of severity 16 (not an invoice, invoice already imported, bad values)
-- stop before anything is written; the caller records them in ErrXMLPassive.
CREATE PROCEDURE dbo.InserisciFatturaXML
    @XmlFattura nvarchar(max),
    @FileName nvarchar(255)
AS
BEGIN
    SET NOCOUNT ON;
    DECLARE @Testo nvarchar(max), @x xml, @Msg nvarchar(500);
    DECLARE @PIva nvarchar(20), @CodFiscale nvarchar(20), @Ragione nvarchar(255), @Nome nvarchar(100), @Cognome nvarchar(100),
        @Indirizzo nvarchar(255), @Civico nvarchar(20), @Cap nvarchar(10), @Comune nvarchar(100), @Provincia nvarchar(5), @Nazione nvarchar(2),
        @TipoDocumento nvarchar(4), @Data date, @Numero nvarchar(50), @Totale decimal(18,2), @TotImponibile decimal(18,2), @TotIva decimal(18,2),
        @TipoDoc nvarchar(2), @IdFornitore int, @IdFattura int, @NFattura int;
    DECLARE @Righe TABLE (NumeroLinea int, CodArt nvarchar(50), Descrizione nvarchar(max), Quantita decimal(18,8), UnitaMisura nvarchar(10),
        Prezzo decimal(18,8), Totale decimal(18,8), Aliquota decimal(6,2));

    -- An nvarchar text cannot carry its encoding declaration into the xml type.
    SET @Testo = @XmlFattura;
    IF LEFT(@Testo, 5) = '<?xml' SET @Testo = STUFF(@Testo, 1, CHARINDEX('?>', @Testo) + 1, '');
    SET @x = CAST(@Testo AS xml);

    SELECT @PIva = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:DatiAnagrafici/*:IdFiscaleIVA/*:IdCodice)[1]', 'nvarchar(20)'),
        @CodFiscale = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:DatiAnagrafici/*:CodiceFiscale)[1]', 'nvarchar(20)'),
        @Ragione = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:DatiAnagrafici/*:Anagrafica/*:Denominazione)[1]', 'nvarchar(255)'),
        @Nome = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:DatiAnagrafici/*:Anagrafica/*:Nome)[1]', 'nvarchar(100)'),
        @Cognome = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:DatiAnagrafici/*:Anagrafica/*:Cognome)[1]', 'nvarchar(100)'),
        @Indirizzo = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:Sede/*:Indirizzo)[1]', 'nvarchar(255)'),
        @Civico = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:Sede/*:NumeroCivico)[1]', 'nvarchar(20)'),
        @Cap = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:Sede/*:CAP)[1]', 'nvarchar(10)'),
        @Comune = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:Sede/*:Comune)[1]', 'nvarchar(100)'),
        @Provincia = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:Sede/*:Provincia)[1]', 'nvarchar(5)'),
        @Nazione = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaHeader/*:CedentePrestatore/*:Sede/*:Nazione)[1]', 'nvarchar(2)'),
        @TipoDocumento = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaBody/*:DatiGenerali/*:DatiGeneraliDocumento/*:TipoDocumento)[1]', 'nvarchar(4)'),
        @Data = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaBody/*:DatiGenerali/*:DatiGeneraliDocumento/*:Data)[1]', 'date'),
        @Numero = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaBody/*:DatiGenerali/*:DatiGeneraliDocumento/*:Numero)[1]', 'nvarchar(50)'),
        @Totale = @x.value('(/*:FatturaElettronica/*:FatturaElettronicaBody/*:DatiGenerali/*:DatiGeneraliDocumento/*:ImportoTotaleDocumento)[1]', 'decimal(18,2)');

    IF @Ragione IS NULL SET @Ragione = LTRIM(RTRIM(ISNULL(@Nome, '') + ' ' + ISNULL(@Cognome, '')));
    IF @Numero IS NULL OR @Data IS NULL OR ISNULL(@Ragione, '') = '' OR (@PIva IS NULL AND @CodFiscale IS NULL)
    BEGIN
        SET @Msg = 'Il file ' + ISNULL(@FileName, '') + ' non contiene una fattura elettronica valida (cedente, numero o data mancanti).';
        RAISERROR(@Msg, 16, 1);
        RETURN;
    END

    INSERT INTO @Righe (NumeroLinea, CodArt, Descrizione, Quantita, UnitaMisura, Prezzo, Totale, Aliquota)
    SELECT l.value('(*:NumeroLinea)[1]', 'int'), l.value('(*:CodiceArticolo/*:CodiceValore)[1]', 'nvarchar(50)'),
        l.value('(*:Descrizione)[1]', 'nvarchar(max)'), l.value('(*:Quantita)[1]', 'decimal(18,8)'), l.value('(*:UnitaMisura)[1]', 'nvarchar(10)'),
        l.value('(*:PrezzoUnitario)[1]', 'decimal(18,8)'), l.value('(*:PrezzoTotale)[1]', 'decimal(18,8)'), l.value('(*:AliquotaIVA)[1]', 'decimal(6,2)')
    FROM @x.nodes('/*:FatturaElettronica/*:FatturaElettronicaBody/*:DatiBeniServizi/*:DettaglioLinee') AS t(l);

    SELECT @TotImponibile = SUM(r.value('(*:ImponibileImporto)[1]', 'decimal(18,2)')), @TotIva = SUM(r.value('(*:Imposta)[1]', 'decimal(18,2)'))
    FROM @x.nodes('/*:FatturaElettronica/*:FatturaElettronicaBody/*:DatiBeniServizi/*:DatiRiepilogo') AS t(r);

    SELECT TOP (1) @TipoDoc = Identificativo FROM dbo.Documenti WHERE Acquisto = 1 AND TipoDocXML = @TipoDocumento ORDER BY ID;
    IF @TipoDoc IS NULL SELECT TOP (1) @TipoDoc = Identificativo FROM dbo.Documenti WHERE Acquisto = 1 ORDER BY ID;

    SELECT TOP (1) @IdFornitore = IdCliente FROM dbo.Tab_Clienti
    WHERE (@PIva IS NOT NULL AND PIva = @PIva) OR (@PIva IS NULL AND CodFiscale = @CodFiscale)
    ORDER BY Fornitore DESC, IdCliente;

    IF @IdFornitore IS NOT NULL AND EXISTS (SELECT 1 FROM dbo.Tab_testa WHERE IdTab_Cliente = @IdFornitore AND TipoDoc = @TipoDoc
        AND NFornitore = @Numero AND YEAR(DataFornitore) = YEAR(@Data))
    BEGIN
        SET @Msg = 'Fattura ' + @Numero + ' di ' + @Ragione + ' già importata (file ' + ISNULL(@FileName, '') + ').';
        RAISERROR(@Msg, 16, 1);
        RETURN;
    END

    IF @IdFornitore IS NULL
    BEGIN
        INSERT INTO dbo.Tab_Clienti (Ragione, Indirizzo, Localita, Provincia, Cap, Nazione, PIva, CodFiscale, Fornitore, Cliente)
        VALUES (@Ragione, LTRIM(RTRIM(ISNULL(@Indirizzo, '') + ' ' + ISNULL(@Civico, ''))), @Comune, @Provincia, @Cap, @Nazione, @PIva, @CodFiscale, 1, 0);
        SET @IdFornitore = SCOPE_IDENTITY();
    END
    ELSE
        UPDATE dbo.Tab_Clienti SET Fornitore = 1 WHERE IdCliente = @IdFornitore;

    SELECT @NFattura = ISNULL(MAX(Nfattura), 0) + 1 FROM dbo.Tab_testa WHERE TipoDoc = @TipoDoc AND Anno = YEAR(@Data);

    INSERT INTO dbo.Tab_testa (Nfattura, IdTab_Cliente, DataFattura, DataFornitore, NFornitore, TipoDoc, Anno, TotImponibile, TotIVA, ImpRata,
        FIndirizzo, FCap, FLocalita, FProvincia, Note, Data_Modifica)
    VALUES (@NFattura, @IdFornitore, @Data, @Data, @Numero, @TipoDoc, YEAR(@Data), @TotImponibile, @TotIva,
        ISNULL(@Totale, ISNULL(@TotImponibile, 0) + ISNULL(@TotIva, 0)), @Indirizzo, @Cap, @Comune, @Provincia, 'File XML: ' + ISNULL(@FileName, ''), GETDATE());
    SET @IdFattura = SCOPE_IDENTITY();

    INSERT INTO dbo.Tab_Dettagli (IdTab_Fattura, CodArt, Descrizione, Quantita, Acquisto, Unitario, Importo, Iva, Unitam, ImportoIva, Mag, idMag)
    SELECT @IdFattura, r.CodArt, r.Descrizione, ISNULL(r.Quantita, 1), ISNULL(r.Prezzo, 0), ISNULL(r.Prezzo, 0), ISNULL(r.Totale, 0),
        (SELECT TOP (1) i.CodiceIva FROM dbo.Tab_Iva i WHERE i.Aliquota = r.Aliquota ORDER BY i.IdCodIva),
        r.UnitaMisura, ROUND(ISNULL(r.Totale, 0) * ISNULL(r.Aliquota, 0) / 100, 2), 1, 1
    FROM @Righe r
    ORDER BY r.NumeroLinea;
END
