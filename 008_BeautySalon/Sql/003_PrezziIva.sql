-- VAT rate kept on each session line and the session total with VAT.
ALTER TABLE dbo.Beauty_SeduteDettagli ADD AliquotaIva decimal(6,3) NULL;
ALTER TABLE dbo.Beauty_Sedute ADD TotaleIvato money NULL;
