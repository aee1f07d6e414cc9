-- Tab_testa.UnivocoXML, the e-invoice's progressive (ProgressivoInvio and file IT<CF>_<UnivocoXML>.xml, 007 Classi/clsXMLPA;
-- an SDI receipt IT<CF>_<UnivocoXML>_RC_001.xml finds its invoice by it, SDI/SDIADE), is given to each document when it is
-- inserted: its IdFattura (digits only, unique, within the format's 10 characters).
ALTER TABLE dbo.Tab_testa DROP COLUMN UnivocoXML;
ALTER TABLE dbo.Tab_testa ADD UnivocoXML AS CONVERT(nvarchar(10), IdFattura);
