-- Tables of the SyviVel database shared by SyviVel (007), LormeVan (006), GestioneRistorante (003)
-- and BeautySalon (008). Applied once by Updater.DatabaseUpdater (one file = one batch).
-- Columns read without a NULL check, or left out of the programs' INSERTs, are NOT NULL with a default.

CREATE TABLE dbo.Azienda (
    ID int NOT NULL PRIMARY KEY,
    Ragione nvarchar(255) NULL, Indirizzo nvarchar(255) NULL, NCivico nvarchar(20) NULL, Cap nvarchar(10) NULL,
    Localita nvarchar(100) NULL, PR nvarchar(5) NULL, PIva nvarchar(20) NULL, CodFiscale nvarchar(20) NULL,
    Tel nvarchar(50) NULL, Cell nvarchar(50) NULL, Mail nvarchar(255) NULL, PEC nvarchar(255) NULL, Web nvarchar(255) NULL,
    Logo nvarchar(500) NULL, LogoAllegato nvarchar(500) NULL, RegimeFiscale nvarchar(10) NULL, CodTrasmittente nvarchar(30) NULL,
    CausaleRitenuta nvarchar(10) NULL, TipoRitenuta nvarchar(10) NULL, RifAmministrazione nvarchar(50) NULL,
    cartellaserver nvarchar(500) NULL, Message nvarchar(max) NULL, NoteAzienda nvarchar(max) NULL, PercorsoXML nvarchar(500) NULL,
    SMTP nvarchar(255) NULL, Pwd nvarchar(255) NULL, PortaSMTP int NULL, MailSSL bit NOT NULL DEFAULT 0, EmailAmministra nvarchar(255) NULL,
    ImapPec nvarchar(255) NULL, PortaIMAP int NULL, SMTPPEC nvarchar(255) NULL, PortaSMTPPEC int NULL, PwdPEC nvarchar(255) NULL,
    MailSSLPEC bit NOT NULL DEFAULT 0, destinatarioXMLADE nvarchar(255) NULL, CambioPWDAde datetime NULL, Univoco nvarchar(10) NULL,
    AbbinamentoManualeArticoliXML bit NOT NULL DEFAULT 0,
    PinAgenzia nvarchar(500) NULL, PwdAgenzia nvarchar(500) NULL, PwdInizialeAgenzia nvarchar(500) NULL,
    SocietaADE bit NOT NULL DEFAULT 0, EnableDC bit NOT NULL DEFAULT 0, StampaDCPDF bit NOT NULL DEFAULT 0
);

CREATE TABLE dbo.Documenti (
    ID int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Identificativo nvarchar(2) NOT NULL UNIQUE,
    TipiFatture nvarchar(100) NOT NULL,
    Numerazione nvarchar(2) NULL,
    LetteraNum nvarchar(10) NULL,
    dare bit NOT NULL DEFAULT 0,
    Acquisto bit NOT NULL DEFAULT 0,
    MovMag bit NOT NULL DEFAULT 0,
    MovDare bit NOT NULL DEFAULT 0,
    MovAvere bit NOT NULL DEFAULT 0,
    Importabile bit NOT NULL DEFAULT 0,
    SegnoMeno bit NOT NULL DEFAULT 0,
    NoScadenziario bit NOT NULL DEFAULT 0,
    GruppiSel nvarchar(1) NULL,
    GroupSel AS GruppiSel,
    NomeReport nvarchar(255) NULL,
    TipoDocXML nvarchar(4) NULL
);

CREATE TABLE dbo.Tab_ClasseIva (idClasse int IDENTITY(1,1) NOT NULL PRIMARY KEY, DescrizioneClasse nvarchar(255) NULL, NaturaDC nvarchar(10) NULL);
CREATE TABLE dbo.Tab_Iva (
    IdCodIva int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CodiceIva nvarchar(10) NOT NULL, Aliquota int NOT NULL DEFAULT 0, DescrIva nvarchar(255) NOT NULL DEFAULT '',
    Note nvarchar(500) NULL, Indetraibile int NULL, PLU int NULL, Natura int NOT NULL DEFAULT 0, RifNorma nvarchar(255) NULL,
    EsigibilitaIVA nvarchar(10) NULL
);
CREATE TABLE dbo.Tab_ClasseRegime (CodiceRegime nvarchar(10) NOT NULL PRIMARY KEY, NomeRegime nvarchar(255) NOT NULL);
CREATE TABLE dbo.Tab_ClassePag (idClassePagamento int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeClassePag nvarchar(100) NOT NULL, CondizionePag nvarchar(10) NULL);
CREATE TABLE dbo.Tab_TipoPag (
    IDTipoPag int IDENTITY(1,1) NOT NULL PRIMARY KEY, Nome nvarchar(100) NOT NULL, idClassePag int NULL, ModPag nvarchar(10) NULL,
    IBAN nvarchar(50) NULL, Giorni int NULL, R2 int NULL, R3 int NULL, R4 int NULL, R5 int NULL, R6 int NULL, R7 int NULL, R8 int NULL,
    FineMese bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_Banche (IdBanca int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeBanca nvarchar(100) NOT NULL, IBAN nvarchar(50) NULL);
CREATE TABLE dbo.Tab_CategoriaArt (IdCategoriaArt int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeCatArt nvarchar(100) NOT NULL, OrdineStampaMenu int NULL);
CREATE TABLE dbo.Tab_Sotto (IdSottoCat int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeSotto nvarchar(100) NOT NULL);
CREATE TABLE dbo.Tab_Marche (
    IdMarca int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeMarca nvarchar(100) NOT NULL,
    StampaAltriReparti bit NOT NULL DEFAULT 0, ConcorreTempoAsporto bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_Unita (IdUnita nvarchar(10) NOT NULL PRIMARY KEY, Unita nvarchar(50) NOT NULL);
CREATE TABLE dbo.Tab_Aspetti (IdAspetto int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeAspetto nvarchar(100) NOT NULL);
CREATE TABLE dbo.Tab_Causali (IdCausale int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeCausale nvarchar(100) NOT NULL);
CREATE TABLE dbo.Tab_Porto (IdPorto int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomePorto nvarchar(100) NOT NULL);
CREATE TABLE dbo.Tab_IncTrasporto (IdIncaricato int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeIncaricato nvarchar(100) NOT NULL);
CREATE TABLE dbo.Tab_Agenti (IdAgente int IDENTITY(1,1) NOT NULL PRIMARY KEY, RagioneA nvarchar(255) NOT NULL, MailA nvarchar(255) NULL, CellA nvarchar(50) NULL);
CREATE TABLE dbo.Tab_FRicorsive (IdFascia int IDENTITY(1,1) NOT NULL PRIMARY KEY, NomeFascia nvarchar(100) NOT NULL);
CREATE TABLE dbo.Tab_Mansione (IdMansione int IDENTITY(1,1) NOT NULL PRIMARY KEY, DescrMansione nvarchar(255) NOT NULL);
CREATE TABLE dbo.Tab_Cadenze (IdCadenza int IDENTITY(1,1) NOT NULL PRIMARY KEY, Descrizione nvarchar(100) NOT NULL, Giorni int NULL);
CREATE TABLE dbo.Nazioni ([Identity] nvarchar(2) NOT NULL PRIMARY KEY, Nazione nvarchar(100) NOT NULL);

CREATE TABLE dbo.Utenti (
    idUtente int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Username nvarchar(50) NOT NULL, Password nvarchar(255) NULL, Nome nvarchar(100) NULL, Cognome nvarchar(100) NULL,
    Mail nvarchar(255) NULL, Ruolo nvarchar(50) NULL, Ristorante bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.TurniUtenti (
    IdTurno int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdUtente int NOT NULL,
    DataOraInizio datetime2 NOT NULL, DataOraFine datetime2 NOT NULL, Tipo nvarchar(30) NULL, Note nvarchar(500) NULL
);

CREATE TABLE dbo.Tab_Clienti (
    IdCliente int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Ragione nvarchar(255) NOT NULL, nome nvarchar(100) NULL, Indirizzo nvarchar(255) NULL, Localita nvarchar(100) NULL,
    Provincia nvarchar(5) NULL, Cap nvarchar(10) NULL, Nazione nvarchar(2) NULL, Cell nvarchar(50) NULL, Tel nvarchar(50) NULL,
    Fax nvarchar(50) NULL, Mail nvarchar(255) NULL, Web nvarchar(255) NULL, PIva nvarchar(20) NULL, CodFiscale nvarchar(20) NULL,
    impMax money NULL, NREA nvarchar(50) NULL, Msettore nvarchar(100) NULL, CAteco nvarchar(20) NULL, Fondo nvarchar(100) NULL,
    Consulente nvarchar(100) NULL, iban nvarchar(50) NULL, banca nvarchar(100) NULL, Sconto real NULL, ImportoRicor money NULL,
    Destina nvarchar(max) NULL, Commento nvarchar(max) NULL, MailPec nvarchar(255) NULL, DataRegistro datetime NULL DEFAULT GETDATE(),
    Fornitore bit NOT NULL DEFAULT 0, Cliente bit NOT NULL DEFAULT 1, Blocco bit NOT NULL DEFAULT 0, Problemi bit NOT NULL DEFAULT 0,
    PA bit NOT NULL DEFAULT 0, CodiceCliFE nvarchar(7) NULL, TabTipoPag int NULL, ListinoAbituale int NOT NULL DEFAULT 0,
    IdRicorsivo int NULL, idAgente int NULL
);

CREATE TABLE dbo.Tab_Articoli (
    IdArticolo int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Cod nvarchar(50) NULL, DescrArt nvarchar(500) NOT NULL, ArtIva nvarchar(10) NULL,
    ListA money NOT NULL DEFAULT 0, ListB money NOT NULL DEFAULT 0, ListC money NOT NULL DEFAULT 0,
    IdCategoria int NULL, IdSotto int NULL, IdTabMarca int NULL, Note nvarchar(max) NULL,
    CodBarre nvarchar(50) NULL, CodBarre2 nvarchar(50) NULL, CodBarre3 nvarchar(50) NULL,
    Imballo int NULL, AltroImballo nvarchar(100) NULL, Fornitore int NULL, CodFornitore nvarchar(50) NULL,
    PrezzoForn money NULL, QRiordino int NULL, QScortaIdeale decimal(18,3) NULL, IdUnita nvarchar(10) NULL,
    RicA real NULL, RicB real NULL, RicC real NULL, ConRitAcc bit NOT NULL DEFAULT 0, Sostituto nvarchar(50) NULL,
    Immagine nvarchar(500) NULL, Durata decimal(18,2) NULL, DataModifiche datetime NULL DEFAULT GETDATE(),
    Combo bit NOT NULL DEFAULT 0, Disabilitato bit NOT NULL DEFAULT 0, GetAggiunte bit NOT NULL DEFAULT 0, Ingredienti nvarchar(max) NULL
);
CREATE TABLE dbo.Tab_Distinte (
    IdArticoliDistinta int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdArticolo int NOT NULL, IdArticoloDistinta int NOT NULL,
    Quantita real NOT NULL DEFAULT 1, Descrizione nvarchar(500) NULL
);
CREATE TABLE dbo.Tab_Matricole (
    IdMatricola int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdArticolo int NOT NULL, Matricola nvarchar(100) NOT NULL, Note nvarchar(255) NULL
);
CREATE TABLE dbo.Tab_ComboCategorie (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdArticoloCombo int NOT NULL, IdCategoria int NOT NULL,
    Quantita int NOT NULL DEFAULT 1, PrezzoMassimo money NULL, Ordinamento int NOT NULL DEFAULT 0
);

-- Document header (001 clsDB Tab_testa), lines (Tab_Dettagli) and instalments (Rate).
CREATE TABLE dbo.Tab_testa (
    IdFattura int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Nfattura int NOT NULL DEFAULT 0, IdTab_Cliente int NULL, IdTab_TipoPagamento int NULL,
    DataFattura datetime NOT NULL DEFAULT GETDATE(), Data_Modifica datetime NULL, DataFornitore datetime NULL,
    DataInizioPag datetime NULL, DataPagato datetime NULL, RitenutaAcconto real NULL, Note nvarchar(max) NULL, Evasa bit NULL,
    Anticipi money NULL, FIndirizzo nvarchar(255) NULL, FCap nvarchar(10) NULL, FLocalita nvarchar(100) NULL, FProvincia nvarchar(5) NULL,
    IdCausale int NULL, DataOraInizio datetime NULL, IdPorto int NULL, IdIncaricato int NULL, NColli int NULL, IdAspetto int NULL,
    TipoDoc nvarchar(2) NULL, NDocumento nvarchar(2) NULL, Stato int NULL, ModPag int NULL, PrimaRata datetime NULL, UltimaRata datetime NULL,
    UnicaSol bit NULL, RatePagate int NULL, IdBanca int NULL, ImpRata money NULL, NFornitore nvarchar(50) NULL, Trasporto int NULL,
    ConvertInFatt bit NULL DEFAULT 0, Aperta bit NULL, NonImportabile bit NULL, ImpPagato money NULL, Agente int NULL, Peso real NULL,
    Destinazione nvarchar(max) NULL, Anno int NOT NULL DEFAULT YEAR(GETDATE()), IdInseritoIn int NULL, Descr1 nvarchar(max) NULL,
    Descr2 nvarchar(max) NULL, Saldato bit NULL, ScontoDoc money NULL, ScontoPerc real NULL, ImpPagatoSenziva money NULL,
    InsertDaPalm bit NULL DEFAULT 0, Stampato bit NULL DEFAULT 0, SpeseTrasp money NULL, PrtCF bit NULL DEFAULT 0, Volume real NULL,
    PesoNetto real NULL, Nddt nvarchar(50) NULL, NumPresidio int NULL, DataPresidio datetime NULL, IdDestPresidio int NULL,
    RifDocPresidio nvarchar(50) NULL, IdPatentino int NULL, IdMagOrigine int NULL, IdMagDest int NULL, LetteraNumerazione nvarchar(10) NULL,
    XMLInviato bit NULL DEFAULT 0, TotImponibile money NULL, TotIVA money NULL, DataDDTForn datetime NULL, ImpRitenuta money NULL,
    TipoRitenuta nvarchar(10) NULL, CausaleRitenuta nvarchar(10) NULL, Causale nvarchar(max) NULL, Bollo bit NULL, ImportoBollo real NULL,
    InfoDocFE nvarchar(50) NULL, NumDocFE nvarchar(50) NULL, DataDocFE datetime NULL, CIG nvarchar(20) NULL, CUP nvarchar(20) NULL,
    InfoDocFE1 nvarchar(50) NULL, NumDocFE1 nvarchar(50) NULL, DataDocFE1 datetime NULL, CIG1 nvarchar(20) NULL, CUP1 nvarchar(20) NULL,
    InfoDocFE2 nvarchar(50) NULL, NumDocFE2 nvarchar(50) NULL, DataDocFE2 datetime NULL, CIG2 nvarchar(20) NULL, CUP2 nvarchar(20) NULL,
    EsigibilitaIVA nvarchar(10) NULL, idUtente int NULL, nPeriodo int NULL, PercAcconto real NULL, DataConsegna datetime NULL,
    IdPrenota int NULL, PesoTotale real NULL, IdStatoLav int NOT NULL DEFAULT 0, ProgDC nvarchar(50) NULL, idtrx nvarchar(100) NULL,
    CodLotteria nvarchar(20) NULL, NomeFileDC nvarchar(255) NULL, DescrEsitoSdi nvarchar(max) NULL, StatoSdi nvarchar(50) NULL,
    UnivocoXML nvarchar(50) NULL, EsitoSdi nvarchar(50) NULL, DataUltimoAggiornamento datetime NULL
);
CREATE TABLE dbo.Tab_Dettagli (
    IdDettaglioFattura int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IdTab_Fattura int NOT NULL REFERENCES dbo.Tab_testa (IdFattura) ON DELETE CASCADE,
    CodArt nvarchar(50) NULL, CodArticolo int NULL, Descrizione nvarchar(max) NULL, Quantita real NOT NULL DEFAULT 0,
    Acquisto money NOT NULL DEFAULT 0, Unitario money NOT NULL DEFAULT 0, Importo money NOT NULL DEFAULT 0,
    SoggettoRitAcc bit NOT NULL DEFAULT 0, Iva nvarchar(10) NULL, Mag bit NOT NULL DEFAULT 1, Caricato bit NOT NULL DEFAULT 0,
    Id_TabConto int NULL, Note nvarchar(max) NULL, Sconto real NOT NULL DEFAULT 0, Sconto1 real NOT NULL DEFAULT 0,
    Sconto2 real NOT NULL DEFAULT 0, Unitam nvarchar(10) NULL, Dimensioni nvarchar(50) NULL, idTabTaglia nvarchar(20) NULL,
    idTabColore nvarchar(20) NULL, Descr1 nvarchar(max) NULL, Descr2 nvarchar(max) NULL, Unita real NOT NULL DEFAULT 0,
    Larghezza real NOT NULL DEFAULT 0, Altezza real NOT NULL DEFAULT 0, ListinoA money NULL, ListinoB money NULL, ListinoC money NULL,
    Spese money NULL, IdConto int NULL, CLASSE nvarchar(50) NULL, PRESIDIO nvarchar(50) NULL, Nlotto nvarchar(50) NULL,
    ScadeLotto datetime NULL, idMag int NOT NULL DEFAULT 0, idCaricoLotto int NULL, RicaricoA real NULL, RicaricoB real NULL,
    RicaricoC real NULL, Parcheggio money NULL, DataI rowversion, FECT nvarchar(50) NULL, FECV nvarchar(50) NULL,
    NumeroDDT nvarchar(50) NULL, DataDDT datetime NULL, RiferimentoAmministrazione nvarchar(50) NULL, AltriDatiGestionali nvarchar(255) NULL,
    QuantitaRientro real NULL, UnitarioIvato money NULL, PesoArt real NOT NULL DEFAULT 0, UpdateListini bit NULL,
    AltriDatiGestionaliTipo nvarchar(50) NULL, PercAgente real NULL, ImportoAgente money NULL, UnitarioIva money NULL, ImportoIva money NULL,
    ComponenteCombo bit NOT NULL DEFAULT 0, ImportoStatistico money NULL
);
CREATE TABLE dbo.Rate (
    IdRata int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    IdTabTesta int NOT NULL REFERENCES dbo.Tab_testa (IdFattura) ON DELETE CASCADE,
    ImportoRata money NOT NULL DEFAULT 0, ImportoPagato money NOT NULL DEFAULT 0, DataScadenza datetime NULL, DataPagato datetime NULL,
    NRata int NULL, Residuo money NULL, Descr nvarchar(255) NULL, IdTabTestaPNota int NULL, IdPagamento int NULL,
    SaldoGiorno money NULL, DescrPagamento nvarchar(100) NULL
);
CREATE TABLE dbo.Tab_ScaricoDistinta (
    IdScarico int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdDettaglio int NOT NULL, IdArticolo int NOT NULL,
    Quantita real NOT NULL DEFAULT 0, Costo money NOT NULL DEFAULT 0, Data datetime NOT NULL DEFAULT GETDATE()
);
CREATE TABLE dbo.ErrXMLPassive (
    idErr int IDENTITY(1,1) NOT NULL PRIMARY KEY, DataError datetime NOT NULL DEFAULT GETDATE(),
    MessaggioErrore nvarchar(max) NULL, NomeFile nvarchar(255) NULL
);
CREATE TABLE dbo.PNota (
    IDPN int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdBanca int NULL, NOperazione nvarchar(20) NULL, Data datetime NOT NULL DEFAULT GETDATE(),
    DescrPN nvarchar(500) NULL, EC money NULL DEFAULT 0, UC money NULL DEFAULT 0, EB money NULL DEFAULT 0, UB money NULL DEFAULT 0
);

-- Jobs at customers' sites (frmClienti, frmLavorazioni) and staff certificates.
CREATE TABLE dbo.Tab_Lavorazione (
    idLavorazione int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdCliente int NULL, IdMansione int NULL, IdCadenza int NULL,
    IdMarca int NULL, DescrLavora nvarchar(500) NULL, NoteLavora nvarchar(max) NULL, DataInizio datetime NULL,
    IndirizzoLav nvarchar(255) NULL, LocalitaLav nvarchar(100) NULL, PRLav nvarchar(5) NULL, CAPLav nvarchar(10) NULL,
    Stop bit NOT NULL DEFAULT 0, Altro nvarchar(500) NULL, ConContratto bit NOT NULL DEFAULT 0, URLQRCODE nvarchar(500) NULL,
    -- RT cash register state read from URLQRCODE by 007 Form1.
    Stato nvarchar(100) NULL, DataUltimaVisita datetime NULL, PivaLab nvarchar(11) NULL, DataUltimaTrasm datetime NULL,
    DataUpdateFW datetime NULL, FW nvarchar(100) NULL, FWProduttore nvarchar(100) NULL, PosCollega nvarchar(4000) NULL
);
CREATE TABLE dbo.Tab_Lavorazione_Eseguita (
    idLavoriEseguiti int IDENTITY(1,1) NOT NULL PRIMARY KEY,
    idLavorazione int NOT NULL REFERENCES dbo.Tab_Lavorazione (idLavorazione) ON DELETE CASCADE,
    DataScadenza datetime NULL, UtilizzaDataAttuale bit NOT NULL DEFAULT 0, DataEseguito datetime NULL,
    Noteeseguito nvarchar(max) NULL, DataIntervento datetime NULL
);
CREATE TABLE dbo.Tab_Dipendente (
    idDipendente int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdCliente int NOT NULL, Cognome nvarchar(100) NOT NULL, Nome nvarchar(100) NULL,
    IdMansione int NULL, Ruolo nvarchar(100) NULL, ComuneNDip nvarchar(100) NULL, DataNDip datetime NULL, CodFiscaleDip nvarchar(20) NULL
);
CREATE TABLE dbo.Tab_Attestati (
    idAttestato int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdCliente int NOT NULL, IdDipendente int NOT NULL, idArticolo int NOT NULL,
    DataRilascio datetime NULL, DataScade datetime NULL, Nascondi bit NOT NULL DEFAULT 0, Aggiornato bit NOT NULL DEFAULT 0,
    Comunicato bit NOT NULL DEFAULT 0, Durata int NULL, NoteAtt nvarchar(max) NULL, DataCorsoDal datetime NULL, DataCorsoAl datetime NULL,
    DurataCorso nvarchar(50) NULL
);
CREATE TABLE dbo.Appuntamenti (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, DataOra datetime NOT NULL, Titolo nvarchar(255) NULL,
    Descrizione nvarchar(max) NULL, DescrEseguito nvarchar(max) NULL
);
CREATE TABLE dbo.AnalisiSalvate (
    IdAnalisi int IDENTITY(1,1) NOT NULL PRIMARY KEY, Nome nvarchar(200) NOT NULL, Descrizione nvarchar(max) NULL,
    QuerySql nvarchar(max) NOT NULL, ConfigurazioneJson nvarchar(max) NULL, TitoloStampa nvarchar(200) NULL,
    Attiva bit NOT NULL DEFAULT 1, DataModifica datetime NOT NULL DEFAULT GETDATE()
);

-- Restaurant (003).
CREATE TABLE dbo.Tab_Sale (IdSala int IDENTITY(1,1) NOT NULL PRIMARY KEY, DescrSala nvarchar(100) NOT NULL, Commento nvarchar(500) NULL);
CREATE TABLE dbo.Tab_Tav (
    IdTav int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdSala int NULL, DescrTav nvarchar(100) NOT NULL, Commento nvarchar(500) NULL,
    Posti decimal(18,0) NULL, DaAlto decimal(18,2) NULL, DaSinistra decimal(18,2) NULL
);
CREATE TABLE dbo.Tab_Turni (IdTurno int IDENTITY(1,1) NOT NULL PRIMARY KEY, Ora time(0) NOT NULL);
CREATE TABLE dbo.Tab_Ordini (
    IdOrdine int IDENTITY(1,1) NOT NULL PRIMARY KEY, Num int NULL, DataOrdine datetime NOT NULL DEFAULT GETDATE(),
    Data_Update datetime NULL DEFAULT GETDATE(), Descrizione nvarchar(500) NULL, IdTav int NULL, PostiOcc int NULL, IdUtente int NULL,
    Evaso bit NULL DEFAULT 0, IdStato int NULL, Convertito bit NULL DEFAULT 0, PrtRisto bit NULL DEFAULT 0, Messaggio nvarchar(max) NULL,
    MessaggioLetto bit NULL DEFAULT 1, Asporto bit NULL DEFAULT 0, DataRitiro date NULL, IdTurno int NULL, Delivery bit NULL DEFAULT 0,
    IdCliente int NULL, UidQr uniqueidentifier NULL, Sospeso bit NULL DEFAULT 0, StampaInviata bit NULL DEFAULT 0,
    PrecontoRichiesto bit NULL DEFAULT 0, DividiConto bit NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_DettRisto (
    IdMovimento int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdRifOrd int NOT NULL, IdArticolo int NOT NULL, CodArticle nvarchar(50) NULL,
    DescrArticolo nvarchar(500) NULL, Quantita real NOT NULL DEFAULT 0, PrezzoUnit money NOT NULL DEFAULT 0, Acquisto money NOT NULL DEFAULT 0,
    IvaMov nvarchar(10) NOT NULL DEFAULT '', Aliquota real NOT NULL DEFAULT 0, ImportoTot money NOT NULL DEFAULT 0, UnitarioIva money NULL,
    ImportoIva money NULL, DataMov datetime NOT NULL DEFAULT GETDATE(), Completo bit NULL DEFAULT 0, Pronto bit NULL DEFAULT 0,
    QuantitaStampata real NULL DEFAULT 0, QuantitaPronta real NULL DEFAULT 0, Aggiunta bit NULL DEFAULT 0, IdRigaPadre int NULL,
    Motivazione nvarchar(500) NULL, Priorita int NULL DEFAULT 1, ComponenteCombo bit NULL DEFAULT 0, ImportoStatistico money NULL DEFAULT 0,
    Sorted int NULL
);
CREATE TABLE dbo.Tab_DocumentiRigheComanda (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdMovimento int NOT NULL, IdFattura int NOT NULL, QuantitaDocumento real NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_OrdiniTavoli (IdOrdine int NOT NULL, IdTav int NOT NULL, PRIMARY KEY (IdOrdine, IdTav));
CREATE TABLE dbo.Tab_OrdiniRepartiFatti (IdOrdine int NOT NULL, IdMarca int NOT NULL, Data datetime NOT NULL DEFAULT GETDATE(), PRIMARY KEY (IdOrdine, IdMarca));
CREATE TABLE dbo.Tab_QrConti (
    IdProgressivo int IDENTITY(1,1) NOT NULL PRIMARY KEY, Uid uniqueidentifier NOT NULL DEFAULT NEWID(), IdTavolo int NOT NULL,
    NumeroConto int NOT NULL DEFAULT 0, DataCreazione datetime NOT NULL DEFAULT GETDATE(), DataChiusura datetime NULL,
    Attivo bit NULL DEFAULT 1, SoloConsultazione bit NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_Prenotazioni (
    IdPrenotazione int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdTav int NULL, DataOraInizio datetime NOT NULL, DataOraFine datetime NOT NULL,
    Nominativo nvarchar(255) NOT NULL, Telefono nvarchar(50) NULL, NumeroPersone int NOT NULL DEFAULT 1, Note nvarchar(max) NULL,
    Stato nvarchar(1) NOT NULL DEFAULT 'P'
);
CREATE TABLE dbo.Tab_PrenotazioniAsporto (
    IdPrenotazioneAsporto int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdOrdine int NULL, DataOraRitiro datetime NOT NULL,
    Nominativo nvarchar(255) NOT NULL, Telefono nvarchar(50) NULL, Note nvarchar(max) NULL, CaricoCucina int NOT NULL DEFAULT 0,
    CaricoPizzeria int NOT NULL DEFAULT 0, Stato nvarchar(1) NOT NULL DEFAULT 'P'
);
CREATE TABLE dbo.Tab_AnnullamentiComanda (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdOrdine int NOT NULL, IdMovimentoOriginale int NULL, IdPadreOriginale int NULL,
    IdMarca int NULL, NomeMarca nvarchar(100) NULL, Descrizione nvarchar(500) NULL, Quantita real NOT NULL DEFAULT 0,
    Aggiunta bit NOT NULL DEFAULT 0, Motivazione nvarchar(500) NULL, Priorita int NOT NULL DEFAULT 1, Inviato bit NOT NULL DEFAULT 0,
    DataAnnullamento datetime NOT NULL DEFAULT GETDATE()
);
CREATE TABLE dbo.Tab_MessaggiComanda (
    IdMessaggio int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdOrdine int NOT NULL, Testo nvarchar(max) NOT NULL,
    DataMessaggio datetime NOT NULL DEFAULT GETDATE(), DaWpf bit NOT NULL DEFAULT 0, LettoWeb bit NOT NULL DEFAULT 0,
    LettoWpf bit NOT NULL DEFAULT 0, IdUtenteDestinatario int NULL
);
CREATE TABLE dbo.Tab_MessaggiReparti (
    IdMessaggio int IDENTITY(1,1) NOT NULL PRIMARY KEY, IdOrdine int NOT NULL, IdMarca int NOT NULL, Testo nvarchar(max) NOT NULL,
    DataMessaggio datetime NOT NULL DEFAULT GETDATE(), Inviato bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_MessaggiOspitiQr (
    IdMessaggio int IDENTITY(1,1) NOT NULL PRIMARY KEY, UidQr uniqueidentifier NOT NULL, Testo nvarchar(max) NOT NULL,
    DataMessaggio datetime NOT NULL DEFAULT GETDATE(), Letto bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_settPrt (
    Id int IDENTITY(1,1) NOT NULL PRIMARY KEY, IDprt int NULL, Nomeprt nvarchar(255) NULL, IdMarca int NULL, NomeMarca nvarchar(100) NULL,
    Cassa bit NOT NULL DEFAULT 0, Disabilita bit NOT NULL DEFAULT 0, Email nvarchar(255) NULL, InviaEmail bit NOT NULL DEFAULT 0,
    InviaStampa bit NOT NULL DEFAULT 1, StampaTalloncino bit NOT NULL DEFAULT 0
);
CREATE TABLE dbo.Tab_CodaEmail (
    IdEmail int IDENTITY(1,1) NOT NULL PRIMARY KEY, Destinatario nvarchar(255) NOT NULL, Oggetto nvarchar(500) NOT NULL,
    Corpo nvarchar(max) NOT NULL, DataCreazione datetime NOT NULL DEFAULT GETDATE(), Stato char(1) NOT NULL DEFAULT 'P',
    Tentativi int NOT NULL DEFAULT 0, ProssimoTentativo datetime NOT NULL DEFAULT GETDATE(), DataUltimoTentativo datetime NULL,
    DataInvio datetime NULL, Errore nvarchar(max) NULL
);
