/*
 * Sends pending department order tickets, cancellations and free-text department messages to
 * printers and email queues, collecting failures as text instead of throwing. InviaPendenti holds
 * a named mutex for the whole run, so a second caller, even from another process, skips the round
 * instead of sending the same lines twice. It handles cancellations and messages first, then each
 * order with unprinted lines, grouping the lines by department (IdMarca) and sending each group to
 * that department's destinations. Lines are marked sent only when every send for their department
 * succeeds, so a failure leaves them pending for the next call. DestinazioniStampaUniche makes
 * sure one physical printer gets one copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using GestioneRistorante.Data;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    public static class InvioComandeReparti
    {
        // Evita invii paralleli se due postazioni aprono la stessa pagina.
        private static readonly Mutex mutexInvioComande = new Mutex(false, "GestioneRistorante_InvioComande");

        // In caso di errore non vengono segnate come inviate e verranno riprovate.
        public static List<string> InviaPendenti(RistoranteRepository archivio, int? idOrdineForzato = null)
        {
            List<string> esito = new List<string>();
            // A busy mutex returns the empty list at once. The return sits before the try, so
            // ReleaseMutex in the finally runs only after a successful acquire.
            if (!mutexInvioComande.WaitOne(0)) return esito;
            try
            {
                archivio.AggiornaStatoStampaOrdini();
                // With a forced order id, cancellations and department messages are skipped and
                // only that order's lines are read.
                if (!idOrdineForzato.HasValue)
                    esito.AddRange(InviaAnnullamenti(archivio));
                archivio.IgnoraAggiunteSenzaPadre();
                // Destinations and brands are read once and reused for every order and department
                // in this run.
                List<StampanteComanda> destinazioni = archivio.LeggiStampantiComanda();
                List<Marca> marche = archivio.LeggiMarche();
                if (!idOrdineForzato.HasValue)
                    esito.AddRange(InviaMessaggiReparti(archivio, destinazioni));
                IEnumerable<int> ordini = archivio.LeggiOrdiniConRigheDaStampare(idOrdineForzato, idOrdineForzato.HasValue);

                foreach (int idOrdine in ordini)
                {
                    List<RigaStampaComanda> righe = archivio.LeggiRigheDaStampare(idOrdine);
                    string cameriere = archivio.LeggiCameriereOrdine(idOrdine);
                    string sala = archivio.LeggiSalaOrdine(idOrdine);
                    // Per tavoli raggruppati mostra tutti i tavoli, ad esempio "Tavolo 1-2-3".
                    string tavolo = archivio.LeggiDescrizioneTavoliOrdine(idOrdine);
                    // Falls back to the order's destination name when there is no grouped-table
                    // description.
                    if (string.IsNullOrWhiteSpace(tavolo)) tavolo = archivio.LeggiDestinazioneOrdine(idOrdine);
                    // Example: order number 12, blank waiter, hall "Terrazza" gives "n. 12 -
                    // Terrazza". The order description and the pickup time are each appended on a
                    // new line when not blank.
                    string intestazione = "n. " + archivio.LeggiNumeroOrdine(idOrdine)
                        + (string.IsNullOrWhiteSpace(cameriere) ? string.Empty : " - " + cameriere)
                        + (string.IsNullOrWhiteSpace(sala) ? string.Empty : " - " + sala);
                    string descrizioneOrdine = archivio.LeggiDescrizioneOrdine(idOrdine);
                    if (!string.IsNullOrWhiteSpace(descrizioneOrdine))
                        intestazione = intestazione + "\n" + descrizioneOrdine;
                    string orarioRitiro = archivio.LeggiOrarioRitiroOrdine(idOrdine);
                    if (!string.IsNullOrWhiteSpace(orarioRitiro))
                        intestazione = intestazione + "\n" + orarioRitiro;

                    // Un reparto non configurato non deve bloccare gli altri reparti della stessa comanda.
                    List<IGrouping<int, RigaStampaComanda>> reparti = righe.GroupBy(r => r.IdMarca).ToList();
                    // Each department is handled on its own, and a continue skips only that
                    // department. Its lines stay pending, except in the disabled case below.
                    foreach (IGrouping<int, RigaStampaComanda> reparto in reparti)
                    {
                        List<RigaStampaComanda> righeReparto = reparto.ToList();
                        // Groups are never empty, so index 0 is always present. The first line's
                        // department name labels the messages and printouts.
                        string destinazione = righeReparto[0].NomeMarca;
                        // Key 0 means no department was assigned. The lines are reported but not
                        // marked, so they come back on every run.
                        if (reparto.Key == 0)
                        {
                            esito.Add("Comanda " + idOrdine + ": righe senza reparto assegnato.");
                            continue;
                        }
                        List<StampanteComanda> destinazioniReparto = destinazioni.Where(s => s.IdMarca == reparto.Key).ToList();
                        if (destinazioniReparto.Count == 0)
                        {
                            esito.Add("Comanda " + idOrdine + ": nessuna destinazione configurata per " + destinazione + ".");
                            continue;
                        }
                        // A single disabled destination is enough to mark the whole department's
                        // lines as sent with nothing printed or emailed, even if its other
                        // destinations are enabled.
                        if (destinazioniReparto.Any(s => s.Disabilitata))
                        {
                            // Un monitor disabilitato non stampa ma consuma le relative righe.
                            archivio.SegnaRigheInviate(righeReparto.Select(r => r.IdMovimento));
                            continue;
                        }
                        // A destination can deliver if it prints, or if it emails and has a
                        // non-blank address.
                        bool ciSonoModalitaInvio = destinazioniReparto.Any(s => s.InviaStampa || (s.InviaEmail && !string.IsNullOrWhiteSpace(s.Email)));
                        if (!ciSonoModalitaInvio)
                        {
                            esito.Add("Comanda " + idOrdine + ": nessuna modalita di invio attiva per " + destinazione + ".");
                            continue;
                        }
                        // The reminder with other departments' lines is built only when this
                        // department's brand has StampaAltriReparti set; otherwise null is passed.
                        Marca marcaReparto = marche.FirstOrDefault(m => m.IdMarca == reparto.Key);
                        string promemoria = marcaReparto != null && marcaReparto.StampaAltriReparti
                            ? CreaPromemoriaAltriReparti(reparti, reparto.Key, destinazioni, marche)
                            : null;
                        // Stays true unless something in the try throws.
                        bool stampato = true;
                        try
                        {
                            // Emails are queued before any printing. If a later print throws, the
                            // queued emails stay queued and the unmarked lines will be sent again
                            // on the next run.
                            foreach (StampanteComanda destinazionePdf in destinazioniReparto)
                                if (destinazionePdf.InviaEmail) InvioEmailComanda.Accoda(destinazionePdf.Email, destinazione, intestazione, righeReparto, false, promemoria);
                            foreach (StampanteComanda destinazioneReparto in DestinazioniStampaUniche(destinazioniReparto))
                                StampaComanda.Stampa(destinazioneReparto.NomeStampante, destinazione, intestazione, righeReparto, promemoria, tavolo);
                            // The table ticket is printed only when the order has a main table, on
                            // the StampaTalloncino destinations, with one copy per printer.
                            int? idTavolo = archivio.LeggiTavoloPrincipaleOrdine(idOrdine);
                            if (idTavolo.HasValue)
                            {
                                IEnumerable<StampanteComanda> talloncini = DestinazioniStampaUniche(destinazioniReparto.Where(s => s.StampaTalloncino));
                                string denominazioneTavolo = archivio.LeggiDestinazioneOrdine(idOrdine);
                                foreach (StampanteComanda talloncino in talloncini)
                                    StampaTalloncino.Stampa(talloncino.NomeStampante, destinazione, denominazioneTavolo, descrizioneOrdine);
                            }
                        }
                        catch (Exception ex)
                        {
                            // The first exception stops the remaining sends for this department
                            // only. Its message goes into the result and the lines stay pending.
                            stampato = false;
                            esito.Add(ex.Message);
                        }
                        if (stampato)
                            archivio.SegnaRigheInviate(righeReparto.Select(r => r.IdMovimento));
                    }
                }
                // Distinct collapses repeats, for example the same printer error raised for
                // several orders.
                return esito.Distinct().ToList();
            }
            finally { mutexInvioComande.ReleaseMutex(); }
        }

        /// <summary>
        /// Sends free-text messages to the printers of their department that are enabled and have
        /// printing on; messages never go by email. A message with no such printer is marked sent
        /// and dropped. A print failure leaves it unsent and reports it with its id.
        /// </summary>
        private static List<string> InviaMessaggiReparti(RistoranteRepository archivio, List<StampanteComanda> stampanti)
        {
            List<string> esito = new List<string>();
            foreach (MessaggioReparto messaggio in archivio.LeggiMessaggiRepartiDaInviare())
            {
                List<StampanteComanda> destinazioni = stampanti.Where(s => s.IdMarca == messaggio.IdMarca && !s.Disabilitata && s.InviaStampa).ToList();
                if (destinazioni.Count == 0) { archivio.SegnaMessaggioRepartoInviato(messaggio.IdMessaggio); continue; }
                // Example header: "Comanda n. 12 - Tavolo 4", with the order description on a
                // second line when present.
                string ordine = "Comanda n. " + archivio.LeggiNumeroOrdine(messaggio.IdOrdine);
                string destinazione = archivio.LeggiDestinazioneOrdine(messaggio.IdOrdine);
                if (!string.IsNullOrWhiteSpace(destinazione)) ordine = ordine + " - " + destinazione;
                string descrizione = archivio.LeggiDescrizioneOrdine(messaggio.IdOrdine);
                if (!string.IsNullOrWhiteSpace(descrizione)) ordine = ordine + "\n" + descrizione;
                try
                {
                    foreach (StampanteComanda destinazioneMessaggio in DestinazioniStampaUniche(destinazioni))
                        StampaMessaggioReparto.Stampa(destinazioneMessaggio.NomeStampante, messaggio.Reparto, ordine, messaggio.Testo);
                    archivio.SegnaMessaggioRepartoInviato(messaggio.IdMessaggio);
                }
                catch (Exception ex) { esito.Add("Messaggio " + messaggio.IdMessaggio + ": " + ex.Message); }
            }
            return esito;
        }

        /// <summary>
        /// Keeps only print-enabled entries with a non-blank printer name, groups them by trimmed
        /// name ignoring case, and takes the first of each group. For example, "Cucina" and "
        /// cucina " give one print. Used for order tickets, table tickets, messages and
        /// cancellations.
        /// </summary>
        private static IEnumerable<StampanteComanda> DestinazioniStampaUniche(IEnumerable<StampanteComanda> destinazioni)
        {
            // Monitor e stampante possono puntare alla stessa stampante fisica.
            return destinazioni
                .Where(s => s.InviaStampa && !string.IsNullOrWhiteSpace(s.NomeStampante))
                .GroupBy(s => s.NomeStampante.Trim(), StringComparer.OrdinalIgnoreCase)
                .Select(gruppo => gruppo.First());
        }

        /// <summary>
        /// Follows the same per-department steps as the main loop, but for cancelled lines. It
        /// reads the destinations itself and marks lines through SegnaAnnullamentiInviati. The
        /// cancellation flag is passed to the email queue, with no reminder and no table text for
        /// printing.
        /// </summary>
        private static List<string> InviaAnnullamenti(RistoranteRepository archivio)
        {
            List<string> esito = new List<string>();
            List<StampanteComanda> stampanti = archivio.LeggiStampantiComanda();
            foreach (int idOrdine in archivio.LeggiOrdiniConAnnullamenti())
            {
                List<RigaStampaComanda> annullati = archivio.LeggiAnnullamenti(idOrdine);
                foreach (IGrouping<int, RigaStampaComanda> reparto in annullati.GroupBy(r => r.IdMarca))
                {
                    List<StampanteComanda> destinazioniReparto = stampanti.Where(s => s.IdMarca == reparto.Key).ToList();
                    // A missing department and a department with no destinations share the same
                    // message; both leave the cancellations pending.
                    if (reparto.Key == 0 || destinazioniReparto.Count == 0) { esito.Add("Annullamento comanda " + idOrdine + ": reparto non configurato."); continue; }
                    if (destinazioniReparto.Any(s => s.Disabilitata)) { archivio.SegnaAnnullamentiInviati(reparto.Select(r => r.IdMovimento)); continue; }
                    string cameriere = archivio.LeggiCameriereOrdine(idOrdine);
                    // The header starts with "ANNULLAMENTO" and adds the pre-bill heading of the
                    // order on its own line.
                    string intestazione = "ANNULLAMENTO\nn. " + archivio.LeggiNumeroOrdine(idOrdine)
                        + (string.IsNullOrWhiteSpace(cameriere) ? string.Empty : " - " + cameriere)
                        + "\n" + archivio.LeggiIntestazionePreconto(idOrdine);
                    string orarioRitiro = archivio.LeggiOrarioRitiroOrdine(idOrdine);
                    if (!string.IsNullOrWhiteSpace(orarioRitiro)) intestazione = intestazione + "\n" + orarioRitiro;
                    // Checked after the header is built; with no delivery mode the cancellations
                    // stay pending.
                    if (!destinazioniReparto.Any(s => s.InviaStampa || (s.InviaEmail && !string.IsNullOrWhiteSpace(s.Email)))) { esito.Add("Annullamento comanda " + idOrdine + ": nessuna modalita di invio attiva."); continue; }
                    bool stampato = true;
                    try
                    {
                        foreach (StampanteComanda destinazioneAnnullamento in destinazioniReparto)
                            if (destinazioneAnnullamento.InviaEmail) InvioEmailComanda.Accoda(destinazioneAnnullamento.Email, reparto.First().NomeMarca, intestazione, reparto, true, null);
                        foreach (StampanteComanda destinazioneAnnullamento in DestinazioniStampaUniche(destinazioniReparto))
                            StampaComanda.Stampa(destinazioneAnnullamento.NomeStampante, reparto.First().NomeMarca, intestazione, reparto, null, null);
                    }
                    catch (Exception ex) { stampato = false; esito.Add(ex.Message); }
                    if (stampato) archivio.SegnaAnnullamentiInviati(reparto.Select(r => r.IdMovimento));
                }
            }
            return esito;
        }

        /// <summary>
        /// Lists the lines of the order's other departments. A department is included only if it is
        /// assigned, has an enabled destination that can deliver, and its brand also has
        /// StampaAltriReparti. Returns null when nothing is listed.
        /// </summary>
        private static string CreaPromemoriaAltriReparti(IEnumerable<IGrouping<int, RigaStampaComanda>> reparti, int idRepartoCorrente, List<StampanteComanda> stampanti, List<Marca> marche)
        {
            List<string> righePromemoria = new List<string>();
            foreach (IGrouping<int, RigaStampaComanda> altroReparto in reparti.Where(r => r.Key != idRepartoCorrente && r.Key != 0 && stampanti.Any(s => s.IdMarca == r.Key && !s.Disabilitata && (s.InviaStampa || (s.InviaEmail && !string.IsNullOrWhiteSpace(s.Email)))) && marche.Any(m => m.IdMarca == r.Key && m.StampaAltriReparti)))
            {
                // Il promemoria non copia le aggiunte.
                List<RigaStampaComanda> righe = altroReparto.Where(r => !r.Aggiunta).ToList();
                // A department whose lines are all add-ons adds nothing, not even its heading.
                if (righe.Count == 0) continue;
                // Combo-menu lines are left out of the total but still listed below. Example:
                // quantities 2, 0.5 and a 1 combo line give "2.5"; a whole total such as 3 prints
                // as "3".
                float totale = righe.Where(r => !r.MenuCombo).Sum(r => r.Quantita);
                righePromemoria.Add(righe[0].NomeMarca + " - " + totale.ToString("0.##"));
                foreach (RigaStampaComanda riga in righe)
                {
                    // Priority 0 gets "**P** " and 2 gets "**D** "; any other value gets no
                    // marker.
                    string priorita = riga.Priorita == 0 ? "**P** " : riga.Priorita == 2 ? "**D** " : string.Empty;
                    // Combo components, flagged or recognised by their note text, get six spaces
                    // of indent; the other lines get two.
                    string indentazione = riga.ComponenteCombo || string.Equals(riga.Nota, "Componente menu combo", StringComparison.OrdinalIgnoreCase) ? "      " : "  ";
                    righePromemoria.Add(indentazione + priorita + riga.Quantita.ToString("0.##") + " x " + riga.Descrizione);
                }
            }
            return righePromemoria.Count == 0 ? null : string.Join("\n", righePromemoria);
        }
    }
}
