-- Link from a session to the document (Tab_testa.IdFattura) issued for it at the cash desk.
ALTER TABLE dbo.Beauty_Sedute ADD IdDocumento int NULL;
