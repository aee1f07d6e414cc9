-- V_XML (011) with the company's address, the seller's Sede in the e-invoice (007 Classi/clsXMLPA; the buyer's in a
-- self-invoice): IndirizzoAziendale, CapAziendale, LocalitaAziendale, PRAziendale.
ALTER VIEW dbo.V_XML AS
SELECT t.IdFattura, t.Nfattura, t.Anno, t.DataFattura, t.LetteraNumerazione, t.UnivocoXML, t.InfoDocFE, t.NumDocFE, t.DataDocFE,
       t.CIG, t.CUP, t.Causale, t.FIndirizzo, t.FCap, t.FLocalita, t.FProvincia, t.TipoRitenuta, t.TipoRitenuta AS TipoR,
       t.RitenutaAcconto, t.ImpRitenuta, t.CausaleRitenuta AS CausaleR, ISNULL(t.Bollo, 0) AS Bollo, t.ImportoBollo, t.ImpRata,
       t.TotImponibile, t.TotIVA, ISNULL(t.EsigibilitaIVA, i.EsigibilitaIVA) AS EsigibilitaIVA,
       doc.TipoDocXML, CAST(CASE WHEN doc.TipoDocXML IN ('TD16', 'TD17', 'TD18', 'TD19', 'TD20', 'TD28') THEN 1 ELSE 0 END AS bit) AS AutoFattura,
       c.Ragione, c.Indirizzo, c.Cap, c.Localita, c.Provincia AS PR, ISNULL(c.Nazione, 'IT') AS Nazione, c.PIva, c.CodFiscale,
       c.CodiceCliFE, c.MailPec, c.MailPec AS Pec, c.PA,
       az.Ragione AS RagioneAziendale, az.CodFiscale AS CodFiscaleAziendale, az.RegimeFiscale, az.CodTrasmittente, az.Univoco,
       az.Indirizzo AS IndirizzoAziendale, az.Cap AS CapAziendale, az.Localita AS LocalitaAziendale, az.PR AS PRAziendale,
       az.Tel AS TelAziendale, az.Mail AS MailAziendale, az.RifAmministrazione,
       d.IdDettaglioFattura, d.Descrizione, d.Quantita, d.Unitam, d.Importo, d.SoggettoRitAcc, d.NumeroDDT, d.DataDDT, d.FECT, d.FECV,
       d.Iva AS CodiceIva, ISNULL(i.Aliquota, 0) AS Aliquota, ci.NaturaDC AS Natura, i.RifNorma,
       ISNULL(NULLIF(d.ImportoIva, 0), ROUND(d.Importo * ISNULL(i.Aliquota, 0) / 100, 2)) AS IvaImporto,
       cp.CondizionePag, tp.ModPag, tp.IBAN, tp.Nome
FROM dbo.Tab_testa t
INNER JOIN dbo.Tab_Dettagli d ON d.IdTab_Fattura = t.IdFattura
LEFT JOIN dbo.Documenti doc ON doc.Identificativo = t.TipoDoc
LEFT JOIN dbo.Tab_Clienti c ON c.IdCliente = t.IdTab_Cliente
LEFT JOIN dbo.Tab_Iva i ON i.CodiceIva = d.Iva
LEFT JOIN dbo.Tab_ClasseIva ci ON ci.idClasse = i.Natura
LEFT JOIN dbo.Tab_TipoPag tp ON tp.IDTipoPag = t.IdTab_TipoPagamento
LEFT JOIN dbo.Tab_ClassePag cp ON cp.idClassePagamento = tp.idClassePag
LEFT JOIN dbo.Azienda az ON az.ID = 1
