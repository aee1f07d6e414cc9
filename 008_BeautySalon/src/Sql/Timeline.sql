-- Sessions overlapping [@Da, @A) for the agenda (BeautyRepository.Sedute): IdSeduta, IdCliente, IdUtente, Inizio, Fine, Stato,
-- Totale, Trattamenti, Note, none NULL. A session without an end ends at its start, and such a session inside the range is
-- returned too. Trattamenti lists the descriptions of the lines with minutes (Durata > 0) in their order.
SELECT s.IdSeduta, s.IdCliente, s.IdUtente, s.DataOraInizio AS Inizio, COALESCE(s.DataOraFine, s.DataOraInizio) AS Fine, s.Stato,
       COALESCE(s.Totale, 0) AS Totale,
       COALESCE(STUFF((SELECT ', ' + COALESCE(a.DescrArt, 'Articolo non disponibile')
                       FROM dbo.Beauty_SeduteDettagli d LEFT JOIN dbo.Tab_Articoli a ON a.IdArticolo = d.IdArticolo
                       WHERE d.IdSeduta = s.IdSeduta AND d.Durata > 0 ORDER BY d.Ordine, d.IdDettaglio
                       FOR XML PATH(''), TYPE).value('.', 'nvarchar(max)'), 1, 2, ''), '') AS Trattamenti,
       COALESCE(s.Note, '') AS Note
FROM dbo.Beauty_Sedute s
WHERE s.DataOraInizio < @A AND (COALESCE(s.DataOraFine, s.DataOraInizio) > @Da OR s.DataOraInizio >= @Da)
ORDER BY s.DataOraInizio, s.IdSeduta
