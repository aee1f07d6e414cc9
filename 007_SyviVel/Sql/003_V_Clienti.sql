-- Customers for the customer reports (007 Report/frmreport: SELECT * FROM V_Clienti WHERE idCliente > 0 ...).
CREATE VIEW dbo.V_Clienti AS
SELECT c.*, tp.Nome AS NomePagamento, ag.RagioneA
FROM dbo.Tab_Clienti c
LEFT JOIN dbo.Tab_TipoPag tp ON tp.IDTipoPag = c.TabTipoPag
LEFT JOIN dbo.Tab_Agenti ag ON ag.IdAgente = c.idAgente
