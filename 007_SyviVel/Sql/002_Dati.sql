-- Rows the programs need before any user data.
-- Azienda: the programs read and update the row with ID = 1 (007 Utility.CreateDocumenti, frmSettings; 006; 003/008 read the first row).
INSERT INTO dbo.Azienda (ID) VALUES (1);

-- Document types (TipoDoc / Documenti.Identificativo). R, P, B, D: 008 cash desk; R, F: 003 and 006; O: 003/006 orders;
-- A, Z: 007 supplier documents (frmDocumento). GruppiSel V/C = sales counted in the statistics.
-- MovDare/MovAvere: stock loaded/unloaded (007 stock movements report).
INSERT INTO dbo.Documenti (Identificativo, TipiFatture, Numerazione, dare, Acquisto, MovMag, MovDare, MovAvere, Importabile, SegnoMeno, NoScadenziario, GruppiSel, TipoDocXML) VALUES
    ('R', 'Documento commerciale', 'R', 1, 0, 1, 0, 1, 0, 0, 1, 'C', NULL),
    ('F', 'Fattura', 'F', 1, 0, 1, 0, 1, 0, 0, 0, 'V', 'TD01'),
    ('P', 'Preventivo', 'P', 1, 0, 0, 0, 0, 1, 0, 1, 'P', NULL),
    ('B', 'Buono di consegna', 'B', 1, 0, 1, 0, 1, 1, 0, 1, 'B', NULL),
    ('D', 'DDT', 'D', 1, 0, 1, 0, 1, 1, 0, 1, 'D', NULL),
    ('O', 'Ordine', 'O', 1, 0, 0, 0, 0, 1, 0, 1, 'O', NULL),
    ('A', 'Fattura fornitore', 'A', 0, 1, 1, 1, 0, 0, 0, 0, 'A', 'TD01'),
    ('Z', 'Nota di credito fornitore', 'Z', 0, 1, 1, 0, 1, 0, 1, 0, 'A', 'TD04');

-- Payment types 1-5 hard-coded by 003/008 (cash desk) and 007 (statistics); 007 edits only IDTipoPag > 5.
-- Type 1 is named as frmClienti sets a new customer's default payment.
INSERT INTO dbo.Tab_ClassePag (NomeClassePag, CondizionePag) VALUES ('Pagamento completo', 'TP02');
INSERT INTO dbo.Tab_TipoPag (Nome, idClassePag, ModPag) VALUES
    ('CONTANTE', 1, 'MP01'),
    ('Pagamento elettronico', 1, 'MP08'),
    ('Non riscosso', 1, 'MP05'),
    ('Buoni pasto', 1, 'MP08'),
    ('Assegno', 1, 'MP02');

-- VAT: the classes Tab_Iva.Natura points to, code '0' (007 frmDocumento lines; IdCodIva 1 is not editable in frm_Iva)
-- and the ordinary rate 22 (006/007 DC default).
INSERT INTO dbo.Tab_ClasseIva (DescrizioneClasse, NaturaDC) VALUES ('Operazioni imponibili', NULL), ('Operazioni esenti', 'N4');
INSERT INTO dbo.Tab_Iva (CodiceIva, Aliquota, DescrIva, PLU, Natura) VALUES ('0', 0, 'Esente', NULL, 2), ('22', 22, 'Aliquota ordinaria 22%', 1, 1);

-- Unit of measure written by 007 frmDocumento ("PZ").
INSERT INTO dbo.Tab_Unita (IdUnita, Unita) VALUES ('PZ', 'Pezzi');

-- Tax regimes of the e-invoice (FatturaPA RegimeFiscale): the only source of Azienda.RegimeFiscale (007 frmSettings combo, V_XML).
INSERT INTO dbo.Tab_ClasseRegime (CodiceRegime, NomeRegime) VALUES
    ('RF01', N'Ordinario'),
    ('RF02', N'Contribuenti minimi (art. 1, c. 96-117, L. 244/07)'),
    ('RF04', N'Agricoltura e attività connesse e pesca (artt. 34 e 34-bis, DPR 633/72)'),
    ('RF05', N'Vendita sali e tabacchi (art. 74, c. 1, DPR 633/72)'),
    ('RF06', N'Commercio fiammiferi (art. 74, c. 1, DPR 633/72)'),
    ('RF07', N'Editoria (art. 74, c. 1, DPR 633/72)'),
    ('RF08', N'Gestione servizi telefonia pubblica (art. 74, c. 1, DPR 633/72)'),
    ('RF09', N'Rivendita documenti di trasporto pubblico e di sosta (art. 74, c. 1, DPR 633/72)'),
    ('RF10', N'Intrattenimenti, giochi e altre attività (art. 74, c. 6, DPR 633/72)'),
    ('RF11', N'Agenzie viaggi e turismo (art. 74-ter, DPR 633/72)'),
    ('RF12', N'Agriturismo (art. 5, c. 2, L. 413/91)'),
    ('RF13', N'Vendite a domicilio (art. 25-bis, c. 6, DPR 600/73)'),
    ('RF14', N'Rivendita beni usati, oggetti d''arte, d''antiquariato o da collezione (art. 36, DL 41/95)'),
    ('RF15', N'Agenzie di vendite all''asta di oggetti d''arte, antiquariato o da collezione (art. 40-bis, DL 41/95)'),
    ('RF16', N'IVA per cassa P.A. (art. 6, c. 5, DPR 633/72)'),
    ('RF17', N'IVA per cassa (art. 32-bis, DL 83/2012)'),
    ('RF18', N'Altro'),
    ('RF19', N'Regime forfettario (art. 1, c. 54-89, L. 190/2014)');
