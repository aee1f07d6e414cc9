-- Countries: 007 frmClienti's Nazione combo (value [Identity] into Tab_Clienti.Nazione, text Nazione; "Italia" when empty),
-- whose code its VIES button sends: the EU member states under the codes of the VIES check (Greece EL).
INSERT INTO dbo.Nazioni ([Identity], Nazione) VALUES
    ('AT', 'Austria'), ('BE', 'Belgio'), ('BG', 'Bulgaria'), ('CY', 'Cipro'), ('HR', 'Croazia'), ('DK', 'Danimarca'), ('EE', 'Estonia'),
    ('FI', 'Finlandia'), ('FR', 'Francia'), ('DE', 'Germania'), ('EL', 'Grecia'), ('IE', 'Irlanda'), ('IT', 'Italia'), ('LV', 'Lettonia'),
    ('LT', 'Lituania'), ('LU', 'Lussemburgo'), ('MT', 'Malta'), ('NL', 'Paesi Bassi'), ('PL', 'Polonia'), ('PT', 'Portogallo'),
    ('CZ', 'Repubblica Ceca'), ('RO', 'Romania'), ('SK', 'Slovacchia'), ('SI', 'Slovenia'), ('ES', 'Spagna'), ('SE', 'Svezia'), ('HU', 'Ungheria');
