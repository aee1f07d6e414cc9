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
INSERT INTO dbo.Tab_ClassePag (NomeClassePag, CondizionePag) VALUES ('Pagamento completo', 'TP02');
INSERT INTO dbo.Tab_TipoPag (Nome, idClassePag, ModPag) VALUES
    ('Contanti', 1, 'MP01'),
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
