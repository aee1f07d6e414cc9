-- Scheduled jobs of every job, stopped ones included (007 frmLavorazioni "all" search).
CREATE VIEW dbo.V_LavorazioneAll AS
SELECT e.idLavoriEseguiti, l.idLavorazione, l.idCliente, c.Ragione, c.Tel, c.Cell, c.Mail, c.IdAgente, c.PA,
       e.DataScadenza, e.DataEseguito, e.Noteeseguito, e.DataIntervento, e.UtilizzaDataAttuale,
       l.IdMansione, ma.DescrMansione, l.IdCadenza, ca.Descrizione AS DescrCadenza, l.IdMarca, m.NomeMarca,
       l.DescrLavora, l.NoteLavora, l.DataInizio, l.IndirizzoLav, l.LocalitaLav, l.PRLav, l.CAPLav, l.ConContratto, l.Stop,
       l.Altro, l.URLQRCODE
FROM dbo.Tab_Lavorazione_Eseguita e
INNER JOIN dbo.Tab_Lavorazione l ON l.idLavorazione = e.idLavorazione
INNER JOIN dbo.Tab_Clienti c ON c.IdCliente = l.IdCliente
LEFT JOIN dbo.Tab_Mansione ma ON ma.IdMansione = l.IdMansione
LEFT JOIN dbo.Tab_Cadenze ca ON ca.IdCadenza = l.IdCadenza
LEFT JOIN dbo.Tab_Marche m ON m.IdMarca = l.IdMarca
