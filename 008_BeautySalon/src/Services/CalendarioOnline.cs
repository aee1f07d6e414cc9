/*
 * Publishes the salon's public calendar to an HTTPS endpoint from a background loop, keeping one
 * pending submission in a local folder per identity. Every 60 seconds the loop takes an exclusive
 * lock file and calls Invia. Invia builds a new versioned JSON payload only when there is no
 * pending payload, the URL changed, or the stored payload is not schema version 2. It skips the
 * send when the data hash matches an already confirmed submission. The payload is saved before
 * posting and marked confirmed only when the response echoes its installation id and revision, so
 * failed sends are retried unchanged.
 */
using BeautySalon.Data;
using BeautySalon.Payment;
using System;
using System.Data.SqlClient;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Script.Serialization;

namespace BeautySalon.Services {
    /// <summary>
    /// Persisted as stato.json. Installazione is generated once per folder, Revisione grows with
    /// each rebuilt payload, Impronta is the SHA-256 hex of the database text, and Confermato is
    /// set only after a matching acknowledgement.
    /// </summary>
    public sealed class StatoInvio {
        public string Installazione { get; set; }
        public long Revisione { get; set; }
        public string Impronta { get; set; }
        public string Payload { get; set; }
        public string Destinazione { get; set; }
        public bool Confermato { get; set; }
    }

    public sealed class CalendarioOnline : IDisposable {
        /// <summary>
        /// Static, so every instance writes to the same status text and the last writer wins.
        /// </summary>
        public static string Stato { get; private set; } = "Servizio disattivato";
        private readonly BeautyRepository repository;
        private readonly string cartella;
        /// <summary>
        /// Updated before each risky step so that ErroreSicuro can prefix any failure with the step
        /// that was running.
        /// </summary>
        private string fase = "Avvio";
        private readonly CancellationTokenSource stop = new CancellationTokenSource();

        public CalendarioOnline(BeautyRepository repository, string identita) {
            this.repository = repository;
            // Keying the folder by a hash of identita gives each identity its own queue and lock
            // without putting the identity text in the path.
            cartella = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "BeautySalon", "CalendarioOnline", Hash(identita));
        }

        public void Avvia() {
            // The task is not awaited; Esegui catches its own exceptions. A second concurrent loop
            // would fail to open the lock file and report an IO error.
            Task.Run(() => Esegui());
        }

        public void Dispose() {
            // Only cancels. The loop ends at the next delay or during a cancellable send.
            stop.Cancel();
        }

        private static string Hash(string value) {
            using (SHA256 hash = SHA256.Create()) {
                // Produces 64 uppercase hex characters without separators.
                return BitConverter.ToString(hash.ComputeHash(Encoding.UTF8.GetBytes(value))).Replace("-", "");
            }
        }

        /// <summary>
        /// Writing to a .tmp file and then replacing or moving it means the file at path is never
        /// left half-written by a crash during the write.
        /// </summary>
        private static void Scrivi(string path, string value) {
            string temp = path + ".tmp";
            File.WriteAllText(temp, value, Encoding.UTF8);
            if (File.Exists(path)) File.Replace(temp, path, null);
            else File.Move(temp, path);
        }

        private async Task Esegui() {
            while (!stop.IsCancellationRequested) {
                try {
                    if (!ImpostazioniProgramma.CalendarioAttivo) Stato = "Servizio disattivato";
                    else {
                        fase = "Accesso alla coda locale";
                        Directory.CreateDirectory(cartella);
                        // With FileShare.None, any other process using the same folder gets an
                        // IOException, which ErroreSicuro turns into the hint to close other
                        // instances.
                        using (new FileStream(Path.Combine(cartella, "invio.lock"), FileMode.OpenOrCreate,
                            FileAccess.ReadWrite, FileShare.None)) await Invia();
                    }
                } catch (OperationCanceledException) {
                    // A cancellation while stop is not requested comes from the 20-second
                    // HttpClient timeout, so the loop simply retries.
                    if (stop.IsCancellationRequested) break;
                    Stato = "Invio scaduto: nuovo tentativo automatico";
                } catch (Exception ex) {
                    Stato = ErroreSicuro(fase, ex, ImpostazioniProgramma.CalendarioToken);
                }
                // Waits 60 seconds after every attempt, successful or not; cancellation during the
                // wait ends the loop.
                try { await Task.Delay(TimeSpan.FromSeconds(60), stop.Token); }
                catch (OperationCanceledException) { break; }
            }
        }

        /// <summary>
        /// Picks a message by exception type. Anything else is unwrapped to its innermost
        /// exception, so nested failures report their root cause.
        /// </summary>
        public static string ErroreSicuro(string fase, Exception ex, string token) {
            if (ex is SqlException sql)
                return fase + ": errore SQL " + sql.Number + ". " + Pulisci(sql.Message, token);
            if (ex is UnauthorizedAccessException)
                return fase + ": accesso negato alla cartella locale.";
            if (ex is IOException io)
                return fase + ": " + Pulisci(io.Message, token) + " Chiudere eventuali altre istanze di BeautySalon.";
            Exception root = ex;
            while (root.InnerException != null) root = root.InnerException;
            return fase + ": " + root.GetType().Name + " — " + Pulisci(root.Message, token);
        }

        private static string Pulisci(string testo, string token) {
            if (!string.IsNullOrEmpty(token)) testo = testo.Replace(token, "[chiave nascosta]");
            // For example, "Password=abc;X" becomes "Password [nascosto];X". The result is then
            // cut to 700 characters.
            testo = Regex.Replace(testo, "(?i)(password|pwd|authorization|bearer)\\s*[:=]?\\s*[^;\\s]+", "$1 [nascosto]");
            return testo.Length > 700 ? testo.Substring(0, 700) : testo;
        }

        private async Task Invia() {
            string url = ImpostazioniProgramma.CalendarioUrl;
            string token = ImpostazioniProgramma.CalendarioToken;
            // Without an absolute https URL and a non-blank token, it returns before the queue is
            // read or written.
            if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uri) || uri.Scheme != "https" || string.IsNullOrWhiteSpace(token)) {
                Stato = "Configurare URL HTTPS e chiave API"; return;
            }
            fase = "Lettura coda locale";
            JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = 16 * 1024 * 1024 };
            string path = Path.Combine(cartella, "stato.json");
            // A fresh GUID is created only when the file is missing. A file that deserializes to
            // null throws instead, so the identity is never silently regenerated.
            StatoInvio stato = File.Exists(path) ? json.Deserialize<StatoInvio>(File.ReadAllText(path))
                : new StatoInvio { Installazione = Guid.NewGuid().ToString() };
            if (stato == null) throw new InvalidOperationException("File stato.json non valido. Non eliminarlo: contiene identità e revisione.");
            bool versionePrecedente = false;
            // A payload with no schemaVersion, or one other than 2, forces a rebuild even if it is
            // still pending.
            if (!string.IsNullOrEmpty(stato.Payload)) {
                var precedente = json.Deserialize<System.Collections.Generic.Dictionary<string, object>>(stato.Payload);
                versionePrecedente = !precedente.ContainsKey("schemaVersion") ||
                    Convert.ToInt32(precedente["schemaVersion"]) != 2;
            }
            // The only case that skips the rebuild is an unconfirmed, current-schema payload for
            // the same URL. That payload is resent verbatim even if the database has changed
            // since.
            if (!(!stato.Confermato && !string.IsNullOrEmpty(stato.Payload)) || stato.Destinazione != url || versionePrecedente) {
                fase = "Lettura calendario dal database";
                string dati = await repository.CalendarioPubblicoAsync();
                string hash = Hash(dati);
                // Data unchanged, already confirmed, and sent to the same URL: nothing is sent.
                if (!versionePrecedente && stato.Confermato && stato.Impronta == hash && stato.Destinazione == url) {
                    Stato = "Calendario aggiornato · " + DateTime.Now.ToString("HH:mm"); return;
                }
                // For example, if revision 4 was confirmed and the data then changed, revision 5
                // is saved unconfirmed before any network call.
                stato.Revisione++;
                stato.Impronta = hash;
                stato.Destinazione = url;
                stato.Confermato = false;
                // dati is embedded as parsed JSON rather than as a string, so invalid JSON throws
                // here, before anything is saved.
                stato.Payload = json.Serialize(new {
                    schemaVersion = 2,
                    installationId = stato.Installazione,
                    revision = stato.Revisione,
                    data = json.DeserializeObject(dati)
                });
                fase = "Salvataggio coda locale";
                // Saving before the POST keeps the same revision pending if the send fails or the
                // process stops.
                Scrivi(path, json.Serialize(stato));
            }
            // Checks the setting again, since it may have been switched off while the database was
            // being read.
            if (!ImpostazioniProgramma.CalendarioAttivo) return;
            fase = "Collegamento HTTPS alle API";
            Stato = "Sincronizzazione in corso";
            // Redirects are not followed, so a 3xx response is reported as an HTTP error. Only TLS
            // 1.2 is allowed, and each request times out after 20 seconds.
            using (HttpClientHandler handler = new HttpClientHandler {
                AllowAutoRedirect = false, SslProtocols = SslProtocols.Tls12
            }) using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(20) })
            using (HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url)) {
                // Sends the body immediately instead of waiting for a 100-continue response.
                request.Headers.ExpectContinue = false;
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
                request.Content = new StringContent(stato.Payload, Encoding.UTF8, "application/json");
                using (HttpResponseMessage response = await client.SendAsync(request, stop.Token)) {
                    fase = "Lettura risposta API";
                    string corpo = await response.Content.ReadAsStringAsync();
                    // On failure, the optional "error" field from a JSON body is added after
                    // cleaning. Non-JSON bodies are ignored, and the payload stays pending.
                    if (!response.IsSuccessStatusCode) {
                        string dettaglio = "";
                        try {
                            var errore = json.Deserialize<System.Collections.Generic.Dictionary<string, object>>(corpo);
                            if (errore != null && errore.ContainsKey("error")) dettaglio = " " + Pulisci(Convert.ToString(errore["error"]), token);
                        } catch (ArgumentException) { }
                        Stato = "API: errore HTTP " + (int)response.StatusCode + "." + dettaglio + " Nuovo tentativo automatico.";
                        return;
                    }
                    Conferma ack;
                    // A 2xx response with a non-JSON body also leaves the payload pending.
                    try { ack = json.Deserialize<Conferma>(corpo); }
                    catch (ArgumentException) {
                        Stato = "API: HTTP " + (int)response.StatusCode +
                            " ma la risposta non è JSON valido (potrebbe essere una pagina HTML di Aruba). Controllare api.ashx e l'URL.";
                        return;
                    }
                    // The acknowledgement must echo both installationId and revision; otherwise it
                    // could belong to another installation or to an older payload.
                    if (ack == null || ack.installationId != stato.Installazione || ack.revision != stato.Revisione) {
                        Stato = "Risposta API non valida: invio mantenuto in attesa";
                        return;
                    }
                }
            }
            fase = "Salvataggio conferma locale";
            // This is the only place a payload is confirmed. The next cycle re-reads the database
            // and compares its hash with Impronta.
            stato.Confermato = true;
            Scrivi(path, json.Serialize(stato));
            Stato = "Ultimo invio confermato: " + DateTime.Now.ToString("dd/MM HH:mm");
        }

        /// <summary>
        /// The lowercase property names match the JSON keys, which JavaScriptSerializer maps by
        /// property name.
        /// </summary>
        public sealed class Conferma {
            public string installationId { get; set; }
            public long revision { get; set; }
        }
    }
}
