-- One row per document line with header, customer, company and document type, for the document print
-- (007 Report/frmreport: SELECT * FROM V_RPTDOC WHERE idFattura = ...).
CREATE VIEW dbo.V_RPTDOC AS
SELECT t.IdFattura, t.Nfattura, t.Anno, t.DataFattura, t.TipoDoc, doc.TipiFatture, doc.LetteraNum, t.LetteraNumerazione,
       t.IdTab_Cliente, t.Note, t.Causale, t.FIndirizzo, t.FCap, t.FLocalita, t.FProvincia, t.Destinazione, t.NColli, t.Peso,
       t.DataOraInizio, t.ImpRata, t.TotImponibile, t.TotIVA, t.ImpRitenuta, t.ScontoDoc, t.SpeseTrasp, t.Bollo, t.ImportoBollo,
       tp.Nome AS Pagamento, cau.NomeCausale, po.NomePorto, inc.NomeIncaricato, asp.NomeAspetto, b.NomeBanca, b.IBAN AS IBANBanca,
       c.Ragione, c.Indirizzo, c.Cap, c.Localita, c.Provincia, c.PIva, c.CodFiscale, c.Tel, c.Mail, c.MailPec, c.CodiceCliFE,
       d.IdDettaglioFattura, d.CodArt, d.CodArticolo, d.Descrizione, d.Quantita, d.Unitam, d.Unitario, d.UnitarioIvato, d.Sconto,
       d.Sconto1, d.Sconto2, d.Importo, d.ImportoIva, d.Iva, i.Aliquota, d.Note AS NoteRiga, d.Nlotto, d.ScadeLotto,
       az.Ragione AS RagioneAziendale, az.Indirizzo AS IndirizzoAziendale, az.Cap AS CapAziendale, az.Localita AS LocalitaAziendale,
       az.PR AS PRAziendale, az.PIva AS PIvaAziendale, az.CodFiscale AS CodFiscaleAziendale, az.Tel AS TelAziendale,
       az.Mail AS MailAziendale, az.Logo
FROM dbo.Tab_testa t
INNER JOIN dbo.Tab_Dettagli d ON d.IdTab_Fattura = t.IdFattura
LEFT JOIN dbo.Documenti doc ON doc.Identificativo = t.TipoDoc
LEFT JOIN dbo.Tab_Clienti c ON c.IdCliente = t.IdTab_Cliente
LEFT JOIN dbo.Tab_Iva i ON i.CodiceIva = d.Iva
LEFT JOIN dbo.Tab_TipoPag tp ON tp.IDTipoPag = t.IdTab_TipoPagamento
LEFT JOIN dbo.Tab_Causali cau ON cau.IdCausale = t.IdCausale
LEFT JOIN dbo.Tab_Porto po ON po.IdPorto = t.IdPorto
LEFT JOIN dbo.Tab_IncTrasporto inc ON inc.IdIncaricato = t.IdIncaricato
LEFT JOIN dbo.Tab_Aspetti asp ON asp.IdAspetto = t.IdAspetto
LEFT JOIN dbo.Tab_Banche b ON b.IdBanca = t.IdBanca
LEFT JOIN dbo.Azienda az ON az.ID = 1
