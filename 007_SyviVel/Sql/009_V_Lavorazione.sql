-- Scheduled jobs (executions) of the active jobs at customers' sites: 007 frmLavorazioni, Report/frmreport.
CREATE VIEW dbo.V_Lavorazione AS
SELECT * FROM dbo.V_LavorazioneAll
WHERE Stop = 0
