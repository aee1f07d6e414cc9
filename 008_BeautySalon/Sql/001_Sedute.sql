-- BeautySalon agenda: sessions and their treatment/product lines (the base the later scripts 002-004 extend).
-- Customers, operators, articles and documents are the SyviVel tables (Tab_Clienti, Utenti, Tab_Articoli, Tab_testa).
CREATE TABLE dbo.Beauty_Sedute (
    IdSeduta int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IdCliente int NOT NULL,
    IdUtente int NOT NULL,
    DataOraInizio datetime2 NOT NULL,
    DataOraFine datetime2 NULL,
    Stato nvarchar(30) NOT NULL,
    Note nvarchar(max) NULL,
    Totale money NULL,
    DataInserimento datetime2 NOT NULL DEFAULT SYSDATETIME(),
    IdUtenteInserimento int NULL,
    DataModifica datetime2 NULL,
    IdUtenteModifica int NULL
);
CREATE TABLE dbo.Beauty_SeduteDettagli (
    IdDettaglio int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IdSeduta int NOT NULL REFERENCES dbo.Beauty_Sedute (IdSeduta) ON DELETE CASCADE,
    IdArticolo int NOT NULL,
    Quantita decimal(18,3) NOT NULL DEFAULT 1,
    Prezzo money NOT NULL DEFAULT 0,
    Durata decimal(18,0) NULL,
    Note nvarchar(500) NULL,
    Ordine int NULL,
    Sconto decimal(18,3) NULL DEFAULT 0,
    Importo money NULL
);
