/*
 * Plain data classes for rooms, tables, reservations, takeaway planning, users, articles and order
 * lines, filled and read elsewhere. Besides their get/set properties they hold only read-only
 * properties that build display text from their own values. The one outside dependency is
 * FasciaAsporto.Testo, which reads the kitchen and pizzeria capacities from ImpostazioniProgramma.
 */
using System;
using System.Collections.Generic;

namespace GestioneRistorante.Models
{
    public class MessaggioReparto
    {
        public int IdMessaggio { get; set; }
        public int IdOrdine { get; set; }
        public int IdMarca { get; set; }
        public string Reparto { get; set; }
        public string Testo { get; set; }
    }

    public class Sala
    {
        public int IdSala { get; set; }
        public string Descrizione { get; set; }
        public string Commento { get; set; }
        public bool Selezionata { get; set; }
    }

    public class Tavolo
    {
        public int IdTavolo { get; set; }
        public int IdSala { get; set; }
        public string Descrizione { get; set; }
        public int Posti { get; set; }
        public int Coperti { get; set; }
        public string Commento { get; set; }
        public decimal DaAlto { get; set; }
        public decimal DaSinistra { get; set; }

        public int? IdOrdineAperto { get; set; }
        public int NumeroComandeAperte { get; set; }
        public DateTime? DataOraComanda { get; set; }

        public int? IdPrenotazione { get; set; }
        public int PersonePrenotate { get; set; }
        public DateTime? DataOraPrenotazione { get; set; }
        public int NumeroPrenotazioni { get; set; }
        public bool Occupato { get; set; }
        public bool Prenotato { get; set; }
        public bool QrContoAttivo { get; set; }
        public bool PrecontoRichiesto { get; set; }
        public bool Selezionato { get; set; }

        /// <summary>
        /// Occupato takes precedence over Prenotato. An occupied table with NumeroComandeAperte=3
        /// shows 'OCCUPATO - 3 COMANDE', one with a single open order shows just 'OCCUPATO', and a
        /// table neither occupied nor booked shows 'LIBERO'.
        /// </summary>
        public string Stato
        {
            get
            {
                return Occupato
                    ? NumeroComandeAperte > 1
                        ? "OCCUPATO - " + NumeroComandeAperte + " COMANDE"
                        : "OCCUPATO"
                    : Prenotato
                        ? "PRENOTATO"
                        : "LIBERO";
            }
        }

        /// <summary>
        /// The time the order was taken, as HH:mm (19:05 gives '19:05'); empty when DataOraComanda
        /// is null.
        /// </summary>
        public string OraPresaComanda
        {
            get
            {
                return DataOraComanda.HasValue == true
                    ? DataOraComanda.Value.ToString("HH:mm")
                    : string.Empty;
            }
        }

        /// <summary>
        /// Shows the count that fits the current state, with the same precedence as Stato: covers
        /// when occupied, booked persons when reserved, otherwise seats. For example, a free 4-seat
        /// table gives 'Posti: 4'.
        /// </summary>
        public string TestoCoperti
        {
            get
            {
                return Occupato
                    ? "Coperti: " + Coperti
                    : Prenotato
                        ? "Prenotati: " + PersonePrenotate
                        : "Posti: " + Posti;
            }
        }

        /// <summary>
        /// Shown only when the table has more than one reservation that day; a single reservation
        /// yields an empty string.
        /// </summary>
        public string TestoNumeroPrenotazioni
        {
            get
            {
                return NumeroPrenotazioni > 1
                    ? "Prenotazioni giornata: " + NumeroPrenotazioni
                    : string.Empty;
            }
        }

        public string TestoOraPrenotazione
        {
            get
            {
                return DataOraPrenotazione.HasValue == true
                    ? "Prenotazione: " + DataOraPrenotazione.Value.ToString("HH:mm")
                    : string.Empty;
            }
        }
    }

    public class Prenotazione
    {
        public int IdPrenotazione { get; set; }
        public int IdTav { get; set; }
        public int IdSala { get; set; }
        public string DescrizioneTavolo { get; set; }
        public DateTime DataOraInizio { get; set; }
        public DateTime DataOraFine { get; set; }
        public int NumeroPersone { get; set; }
        public string Nominativo { get; set; }
        public string Telefono { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// For example, 20:30, table 'T5', name 'Guest' and 4 persons give '20:30 - T5 - Guest (4
        /// pers.)'.
        /// </summary>
        public string Riepilogo
        {
            get
            {
                return DataOraInizio.ToString("HH:mm")
                    + " - " + DescrizioneTavolo
                    + " - " + Nominativo
                    + " (" + NumeroPersone + " pers.)";
            }
        }
    }

    public class PrenotazioneAsporto
    {
        public int IdPrenotazioneAsporto { get; set; }
        public DateTime DataOraRitiro { get; set; }
        public string Nominativo { get; set; }
        public string Telefono { get; set; }
        public string Note { get; set; }
        public int CaricoCucina { get; set; }
        public int CaricoPizzeria { get; set; }

        /// <summary>
        /// Pickup time, name, then the kitchen (C) and pizzeria (P) load, e.g. '19:45 - Guest (C 2,
        /// P 3)'.
        /// </summary>
        public string Riepilogo
        {
            get
            {
                return DataOraRitiro.ToString("HH:mm")
                    + " - " + Nominativo
                    + " (C " + CaricoCucina + ", P " + CaricoPizzeria + ")";
            }
        }
    }

    public class FasciaAsporto
    {
        public DateTime Ora { get; set; }
        public int CaricoCucina { get; set; }
        public int CaricoPizzeria { get; set; }
        public int PrenotazioniTavoli { get; set; }
        public bool Disponibile { get; set; }

        /// <summary>
        /// Each slot shows its load against the capacity settings in ImpostazioniProgramma, e.g.
        /// 'Cucina 4/10' when CaricoCucina is 4 and CapacitaCucina is 10. The table-reservation
        /// count is added only when it is above zero. Disponibile is a plain settable property, not
        /// computed from these loads.
        /// </summary>
        public string Testo
        {
            get
            {
                return Ora.ToString("HH:mm")
                    + "  ·  "
                    + (Disponibile ? "LIBERO" : "CARICO COMPLETO")
                    + "  ·  Cucina " + CaricoCucina + "/" + ImpostazioniProgramma.CapacitaCucina
                    + "  ·  Pizzeria " + CaricoPizzeria + "/" + ImpostazioniProgramma.CapacitaPizzeria
                    + (PrenotazioniTavoli > 0
                        ? "  ·  Tavoli prenotati: " + PrenotazioniTavoli
                        : string.Empty);
            }
        }
    }

    public class RigaPianificazioneAsporto
    {
        public int IdTurno { get; set; }
        public TimeSpan Ora { get; set; }
        public string Reparto { get; set; }
        public bool Delivery { get; set; }
        public int NumeroComanda { get; set; }
        public float Quantita { get; set; }
        /// <summary>
        /// hh\:mm prints only the hours and minutes of the TimeSpan, so a value of one day or more
        /// loses its days; 18:30 prints '18:30'.
        /// </summary>
        public string Fascia { get { return Ora.ToString(@"hh\:mm"); } }
        /// <summary>
        /// Quantita uses the '0.##' format, so 3 prints '3' and 2.5 prints '2.5'. A delivery line
        /// reads, for example, 'Cucina  -  2.5 pezzi  [DELIVERY]'.
        /// </summary>
        public string Testo { get { return Reparto + "  -  " + Quantita.ToString("0.##") + " pezzi" + (Delivery ? "  [DELIVERY]" : string.Empty); } }
    }

    /// <summary>
    /// Groups planning rows by shift. Righe stays null until assigned, and both limit flags are set
    /// by the caller rather than derived from the rows.
    /// </summary>
    public class GruppoPianificazioneAsporto
    {
        public int IdTurno { get; set; }
        public string Fascia { get; set; }
        public List<RigaPianificazioneAsporto> Righe { get; set; }
        public bool RaggiungeLimiteReparto { get; set; }
        public bool SuperaLimite { get; set; }
    }

    public class Turno
    {
        public int IdTurno { get; set; }
        public TimeSpan Ora { get; set; }
        public string Descrizione { get { return Ora.ToString(@"hh\:mm"); } }
    }

    public class Utente
    {
        public int IdUtente { get; set; }
        public string Nome { get; set; }
        public string Cognome { get; set; }
        public string Username { get; set; }
        public string Ruolo { get; set; }
        /// <summary>
        /// Trim removes the separating space when either part is empty, so a Nome with a null
        /// Cognome gives the Nome alone.
        /// </summary>
        public string NomeCompleto { get { return (Nome + " " + Cognome).Trim(); } }
    }

    public class CategoriaArticolo
    {
        public int IdCategoria { get; set; }
        public string Descrizione { get; set; }
        public int OrdineStampaMenu { get; set; }
    }

    public class Articolo
    {
        public int IdArticolo { get; set; }
        public string Descrizione { get; set; }
        public string Codice { get; set; }
        public string Iva { get; set; }
        public decimal PrezzoNetto { get; set; }
        public decimal PrezzoLordo { get; set; }
        public int Aliquota { get; set; }
        public decimal Costo { get; set; }
        public bool Aggiunta { get; set; }
        public bool Combo { get; set; }
        public bool Disabilitato { get; set; }
        public int? IdCategoria { get; set; }
        public int? IdMarca { get; set; }
        public decimal ListinoB { get; set; }
        public decimal ListinoC { get; set; }
        public string CodiceBarre { get; set; }
        public int QuantitaRiordino { get; set; }
        public decimal QuantitaScortaIdeale { get; set; }
        public string Ingredienti { get; set; }
        public string Categoria { get; set; }
    }

    public class DettaglioComanda
    {
        public int IdMovimento { get; set; }
        public int IdArticolo { get; set; }
        public string Descrizione { get; set; }
        public float Quantita { get; set; }
        public decimal PrezzoUnitario { get; set; }
        public decimal Totale { get; set; }
        public decimal ImportoIva { get; set; }
        public decimal Costo { get; set; }
        public string Iva { get; set; }
        public string Codice { get; set; }
        public bool Aggiunta { get; set; }
        public bool MenuCombo { get; set; }
        public bool ComponenteCombo { get; set; }
        public decimal ImportoStatistico { get; set; }
        public bool Nuova { get; set; }
        public bool EvidenziaNuova { get; set; }
        public int Aliquota { get; set; }
        public int Priorita { get; set; }
        public string Motivazione { get; set; }
        public bool Modificata { get; set; }
        public bool Eliminata { get; set; }
        public int? IdRigaPadre { get; set; }
        public DettaglioComanda RigaPadre { get; set; }
        /// <summary>
        /// Add-on lines are indented and marked '-' when their quantity is 0 and '+' otherwise,
        /// e.g. '  + Extra cheese'; other lines show the description alone.
        /// </summary>
        public string Etichetta { get { return Aggiunta ? (Quantita == 0 ? "  - " : "  + ") + Descrizione : Descrizione; } }
        public string Categoria { get; set; }
        public string CategoriaVisuale { get; set; }
        /// <summary>
        /// Add-on lines, and lines with Priorita below 0 or equal to 1, show nothing. Priorita 0
        /// shows '**P**', and any Priorita of 2 or more shows '**D**'.
        /// </summary>
        public string Uscita { get { return Aggiunta || Priorita < 0 || Priorita == 1 ? string.Empty : Priorita == 0 ? "**P**" : "**D**"; } }
    }

    public class OrdineAperto
    {
        public int IdOrdine { get; set; }
        public int? IdTavolo { get; set; }
        public int Numero { get; set; }
        public DateTime DataOrdine { get; set; }
        public string Destinazione { get; set; }
        public string Descrizione { get; set; }
        public int NumeroContoQr { get; set; }
        public bool StampaInviata { get; set; }
        /// <summary>
        /// For example, NumeroContoQr 2, Numero 15, Destinazione 'Sala 1', 20:30 and a blank
        /// Descrizione give 'CONTO QR 2  -  15  -  Sala 1  -  20:30'. The QR prefix appears only
        /// when NumeroContoQr is above zero.
        /// </summary>
        public string Etichetta { get { return (NumeroContoQr > 0 ? "CONTO QR " + NumeroContoQr + "  -  " : string.Empty) + Numero + "  -  " + Destinazione + "  -  " + DataOrdine.ToString("HH:mm") + (string.IsNullOrWhiteSpace(Descrizione) ? string.Empty : "  -  " + Descrizione); } }
    }
}
