using BeautySalon.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace BeautySalon.Models
{
    public class Operatore
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    public class Cliente
    {
        public int Id { get; set; }
        public string Nome { get; set; }
    }

    public class Articolo
    {
        public int Id { get; set; }
        public string Descrizione { get; set; }
        public decimal Prezzo { get; set; }
        public decimal? Durata { get; set; }
        public decimal AliquotaIva { get; set; }
        public decimal PrezzoIvato => PrezziRules.Lordo(Prezzo, AliquotaIva);
        public int? IdCategoria { get; set; }
        public string NomeCategoria { get; set; }
        /// <summary>
        /// A missing or zero duration marks a retail item rather than a treatment.
        /// </summary>
        public bool IsTrattamento => (Durata ?? 0) > 0;
    }

    // Turno/eccezione dell'operatore. IdTurno resta il nome storico della chiave.
    public class TurnoUtente
    {
        public int IdTurno { get; set; }
        public int IdUtente { get; set; }
        public DateTime Inizio { get; set; }
        public DateTime Fine { get; set; }
        public string Tipo { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// An empty type counts as a normal working shift; any other type marks an absence.
        /// </summary>
        public bool Lavorativo => string.IsNullOrWhiteSpace(Tipo) || string.Equals(Tipo, "Turno", StringComparison.OrdinalIgnoreCase);
    }

    public class OrarioSettimanale
    {
        public int IdUtente { get; set; }
        public int Giorno { get; set; } // 1=lunedì ... 7=domenica
        public TimeSpan Inizio { get; set; }
        public TimeSpan Fine { get; set; }
    }

    public class SettimanaOperatore
    {
        public List<OrarioSettimanale> Fasce { get; set; }
        public string Versione { get; set; }
    }

    // Una riga della seduta: unità di vendita/costificazione distinta dal legacy.
    public class BeautySedutaDettaglio
    {
        public int IdDettaglio { get; set; }
        public int IdArticolo { get; set; }
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; } = 1m;
        // Netto canonico (paritetico a RigaVendita.PrezzoUnitario): la UI espone invece il
        // lordo memorizzando solo il cambiamento. Questo evita deviazioni di arrotondamento
        // nelle modifiche che non toccano il prezzo.
        public decimal Prezzo { get; set; }
        public decimal? Durata { get; set; }
        // Visualizzazione/documento fiscale: percentuale e lordo risolti dall'articolo al caricamento.
        public decimal AliquotaIva { get; set; }
        // True per le righe provenienti dal catalogo; false conserva un'eventuale
        // aliquota manuale su seduta storica, battute o movimenti senza articolo.
        public bool IvaDaAnagrafica { get; set; }
        public decimal PrezzoIvato
        {
            get => PrezziRules.Lordo(Prezzo, AliquotaIva);
            // Only an actual change rewrites the net, so an untouched gross price never shifts the
            // stored net by rounding.
            set { if (value != PrezzoIvato) Prezzo = PrezziRules.Netto(value, AliquotaIva); }
        }
        public decimal Sconto { get; set; }
        /// <summary>
        /// Computed from the gross price, so the line amount already includes VAT.
        /// </summary>
        public decimal Importo => PrezziRules.TotaleRiga(Quantita, PrezzoIvato, Sconto);
        public string Note { get; set; }
        public int? Ordine { get; set; }
    }

    public class BeautySeduta
    {
        public int IdSeduta { get; set; }
        public int IdCliente { get; set; }
        public int IdUtente { get; set; }
        public DateTime DataOraInizio { get; set; }
        public DateTime? DataOraFine { get; set; }
        public string Stato { get; set; } = "Prenotato";
        public string Note { get; set; }
        public decimal? Totale { get; set; }
        public decimal? TotaleIvato { get; set; }
        public DateTime DataInserimento { get; set; }
        public int? IdUtenteInserimento { get; set; }
        public DateTime? DataModifica { get; set; }
        public int? IdUtenteModifica { get; set; }
        // La seduta è multi-trattamento; le vecchie colonne articolo restano solo storiche.
        public ObservableCollection<BeautySedutaDettaglio> Dettagli { get; set; } = new ObservableCollection<BeautySedutaDettaglio>();
        public string VersioneOriginale { get; set; }

        /// <summary>
        /// New sessions default to 09:00 today.
        /// </summary>
        public BeautySeduta() { DataOraInizio = DateTime.Today.AddHours(9); }
    }

    public class AgendaSeduta
    {
        public int IdSeduta { get; set; }
        public int IdCliente { get; set; }
        public int IdUtente { get; set; }
        public DateTime Inizio { get; set; }
        public DateTime Fine { get; set; }
        public string Stato { get; set; }
        public decimal Totale { get; set; }
        public string Trattamenti { get; set; }
        public string Note { get; set; }
    }

    public class AgendaGiorno
    {
        public List<Operatore> Operatori { get; set; }
        public List<TurnoUtente> Turni { get; set; }
        public List<AgendaSeduta> Sedute { get; set; }
    }

    // Riepilogo di un intervallo di documenti commerciali fiscali.
    public class RiepilogoStatistiche
    {
        public int NumeroDocumenti { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Iva { get; set; }
        public decimal Incasso { get; set; }
        public decimal IncassoContanti { get; set; }
        public decimal IncassoElettronico { get; set; }
        public decimal Costi { get; set; }
        /// <summary>
        /// Margin is taken on the net taxable amount, not on takings.
        /// </summary>
        public decimal Margine => Imponibile - Costi;
    }

    public class StatisticaArticolo
    {
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal Vendite { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Vendite - Costi;
    }

    public class StatisticaCategoria
    {
        public string Categoria { get; set; }
        public decimal Quantita { get; set; }
        public decimal Vendite { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Vendite - Costi;
    }

    public class StatisticaCliente
    {
        public string Cliente { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Margine { get; set; }
    }

    public class StatisticaCameriere
    {
        public string Cameriere { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Margine { get; set; }
    }

    // Andamento nei giorni della settimana: `Ordine` evita l'ordinamento alfabetico di SQL Server.
    public class StatisticaGiornoSettimana
    {
        public int Ordine { get; set; }
        public string Giorno { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Imponibile - Costi;
        /// <summary>
        /// Zero documents give an average of zero instead of a division by zero.
        /// </summary>
        public decimal ScontrinoMedio => Documenti == 0 ? 0m : Incasso / Documenti;
    }

    public class StatisticaMese
    {
        public int Anno { get; set; }
        public int Mese { get; set; }
        public string Descrizione { get; set; }
        public int Documenti { get; set; }
        public decimal Incasso { get; set; }
        public decimal Imponibile { get; set; }
        public decimal Costi { get; set; }
        public decimal Margine => Imponibile - Costi;
        /// <summary>
        /// Same zero guard as the weekday average.
        /// </summary>
        public decimal ScontrinoMedio => Documenti == 0 ? 0m : Incasso / Documenti;
    }

    public class StoricoSeduta
    {
        public int Id { get; set; }
        public DateTime Data { get; set; }
        public string Operatore { get; set; }
        public string Stato { get; set; }
        public string Note { get; set; }
        // Riepilogo paritetico all'agenda (STRING_AGG sulle righe), piu' l'importo dedicato.
        public string Trattamenti { get; set; }
        public decimal? TotaleIvato { get; set; }
    }

    public class StoricoRiga
    {
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal? Durata { get; set; }
        public decimal Sconto { get; set; }
        public decimal? Importo { get; set; }
        public decimal? PrezzoIvato { get; set; }
        public string Note { get; set; }
    }

    // Anagrafica cliente completa: include partita IVA. Non passa da Cliente,
    // che rappresenta il semplice catalogo mostrato nei combo di ricerca.
    public class ClienteScheda
    {
        public string Versione { get; set; }
        public int IdCliente { get; set; }
        public string Ragione { get; set; }
        public string PartitaIva { get; set; }
        public string CodiceFiscale { get; set; }
        public bool ClienteAttivo { get; set; }
        public string Indirizzo { get; set; }
        public string Cap { get; set; }
        public string Localita { get; set; }
        public string Provincia { get; set; }
        public string Telefono { get; set; }
        public string Cellulare { get; set; }
        public string Mail { get; set; }
        public string Commento { get; set; }
        public string MailPec { get; set; }
        public int? IdAgente { get; set; }
        public bool PubblicaAmministrazione { get; set; }
        public string CodiceDestinatario { get; set; }
        /// <summary>
        /// Mobile and VAT number are appended only when present.
        /// </summary>
        public string Etichetta => Ragione
            + (string.IsNullOrWhiteSpace(Cellulare) ? string.Empty : " - Cell. " + Cellulare)
            + (string.IsNullOrWhiteSpace(PartitaIva) ? string.Empty : " - P.IVA " + PartitaIva);
    }

    // Consuntivo tabellare del conto: il DB e' la sola fonte dei progressivi.
    public class RigaContoParziale
    {
        public int IdMovimento { get; set; }
        public int? IdRigaPadre { get; set; }
        public int IdArticolo { get; set; }
        public string Descrizione { get; set; }
        public decimal Quantita { get; set; }
        public decimal QuantitaResidua { get; set; }
        public decimal QuantitaDaDocumentare { get; set; }
        // Campo storico mantenuto per ambienti non ancora aggiornati: paritetico a `PrezzoUnitario`.
        public decimal PrezzoUnitarioIvato { get; set; }
        // Campo canonico legacy: netto sul database, lordo nell'unico editor del conto.
        public decimal PrezzoUnitario { get; set; }
        public decimal Sconto { get; set; }
        public decimal PrezzoOriginale { get; set; }
        public decimal PrezzoOriginaleIvato { get; set; }
        public decimal Costo { get; set; }
        public decimal Totale { get; set; }
        public decimal ImportoIva { get; set; }
        public decimal AliquotaIva { get; set; }
        public string Iva { get; set; }
        public string Codice { get; set; }
        public bool Aggiunta { get; set; }
        public string Categoria { get; set; }
        public bool ComponenteCombo { get; set; }
        // Totale usato dai grafici: i diritti pagati come componente separata non vengono contati due volte.
        public decimal ImportoStatistico { get; set; }
        // Non appartiene al DB: lo gestisce la UI di documentazione/incasso del conto.
        public bool Selezionata { get; set; }
        public bool Documentata { get; set; }
        /// <summary>
        /// Lines already documented cannot be selected again.
        /// </summary>
        public bool Selezionabile => !Documentata;
        public string Etichetta => Descrizione;
        /// <summary>
        /// Quantity zero denotes a removed component, shown as "Senza".
        /// </summary>
        public string EtichettaFiglia => ComponenteCombo ? "(MC) " + Descrizione : (Quantita == 0m ? "− Senza " : "+ ") + Descrizione;
        public System.Collections.Generic.List<RigaContoParziale> Figli { get; set; } = new System.Collections.Generic.List<RigaContoParziale>();
        // Imponibile residuo della dichiarazione, non più il totale incassato della riga.
        public decimal ImponibileDaDocumentare => Quantita == 0m ? 0m
            : AliquotaIva == 0m ? decimal.Round(Totale * QuantitaDaDocumentare / Quantita, 4) : decimal.Round(PrezzoUnitario * QuantitaDaDocumentare, 4);
    }

    // Dati emittente per la filigrana PDF documenti.
    // Valorizzati dalla schermata Impostazioni > Azienda.
    public class DatiAzienda
    {
        public string Ragione { get; set; }
        public string Indirizzo { get; set; }
        public string Localita { get; set; }
        public string Cap { get; set; }
        public string Provincia { get; set; }
        public string Cellulare { get; set; }
        public string Telefono { get; set; }
        public string PartitaIva { get; set; }
        // Mittente della posta e server SMTP (Impostazioni > Sistema/Email):
        // PasswordEmail viene cifrata dalla UI prima di scrivere su anag_emittente.
        public string Email { get; set; }
        public string Smtp { get; set; }
        public string PasswordEmail { get; set; }
        public int PortaSmtp { get; set; }
        public bool UsaSslEmail { get; set; }
    }
}
