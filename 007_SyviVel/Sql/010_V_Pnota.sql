-- Cash book with bank name and running totals per row (007 Tabelle/frmPnota print: SELECT * FROM V_Pnota WHERE IDPN > 0 ... ORDER BY Data).
CREATE VIEW dbo.V_Pnota AS
SELECT p.IDPN, p.IdBanca, b.NomeBanca, p.NOperazione, p.Data, p.DescrPN, p.EC, p.UC, p.EB, p.UB,
       ISNULL(p.EC, 0) - ISNULL(p.UC, 0) AS TotCassa, ISNULL(p.EB, 0) - ISNULL(p.UB, 0) AS TotBanca
FROM dbo.PNota p
LEFT JOIN dbo.Tab_Banche b ON b.IdBanca = p.IdBanca
