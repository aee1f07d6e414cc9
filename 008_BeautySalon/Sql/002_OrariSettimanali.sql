-- Weekly working hours per operator (Giorno 1-7, Monday = 1), expanded by the agenda together with the dated exceptions in TurniUtenti.
CREATE TABLE dbo.Beauty_OrariSettimanali (
    IdOrario int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IdUtente int NOT NULL,
    Giorno tinyint NOT NULL,
    OraInizio time NOT NULL,
    OraFine time NOT NULL
);
