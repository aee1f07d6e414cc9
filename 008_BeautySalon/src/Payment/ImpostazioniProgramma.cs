/*
 * Loads cash-desk settings from two key=value files and offers them as typed static properties. It
 * also saves a new validated set back to a per-user file. Each getter goes through Get, which
 * looks for a key in this order: the per-user file, then appSettings under a "Cassa." prefix, then
 * a second read-only file, then a per-property default. Salva checks every value and writes the
 * whole per-user file through SalvaFile via a temporary file. It then swaps the in-memory
 * dictionary, so later getter calls see the new values without rereading disk. The calendar token
 * is stored encrypted with DPAPI for the current Windows user.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;

namespace BeautySalon.Payment
{
    public static class ImpostazioniProgramma
    {
        /// <summary>
        /// Static initializers run in textual order, so this path must stay above locali, which
        /// reads it during type initialization.
        /// </summary>
        private static readonly string percorsoLocale = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            "BeautySalon",
            "impostazioni-cassa.cfg");
        /// <summary>
        /// Not readonly because Salva replaces it after a successful save. A missing file yields an
        /// empty dictionary, so every key then falls through to the later sources in Get.
        /// </summary>
        private static Dictionary<string, string> locali = LeggiFile(percorsoLocale);
        /// <summary>
        /// Read once at type initialization and never written back, so changes to that file are
        /// seen only after a restart.
        /// </summary>
        private static readonly Dictionary<string, string> valori = Leggi();

        public static Dictionary<string, string> LeggiFile(string percorso)
        {
            var risultato = new Dictionary<string, string>();
            if (File.Exists(percorso))
                foreach (var riga in File.ReadAllLines(percorso))
                {
                    // Splits at the first '=', so the value may contain further '=': "A=b=c" gives
                    // key "A" and value "b=c". Lines without '=', or starting with it, are
                    // skipped, and a repeated key keeps its last value.
                    int separatore = riga.IndexOf('=');
                    if (separatore > 0) risultato[riga.Substring(0, separatore)] = riga.Substring(separatore + 1);
                }
            return risultato;
        }

        public static void SalvaFile(string percorso, Dictionary<string, string> valori)
        {
            var righe = new List<string>();
            foreach (var valore in valori)
            {
                // Rejects entries that would not read back the same through LeggiFile. An '=' in
                // the key would move the split point, and a line break in either part would split
                // the entry. All entries are checked before anything touches the disk, so a bad
                // entry leaves the existing file as it was.
                if (valore.Key.IndexOfAny(new[] { '=', '\r', '\n' }) >= 0 ||
                    (valore.Value ?? string.Empty).IndexOfAny(new[] { '\r', '\n' }) >= 0)
                    throw new ArgumentException("Valore impostazione non valido.");
                righe.Add(valore.Key + "=" + valore.Value);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(percorso));
            // A unique temporary name lets the new content be fully written before it takes the
            // target's place, so a failed write never leaves a half-written settings file.
            string temporaneo = percorso + "." + Guid.NewGuid().ToString("N") + ".tmp";
            try
            {
                File.WriteAllLines(temporaneo, righe, System.Text.Encoding.UTF8);
                // File.Replace needs an existing target, hence Move on the first save.
                if (File.Exists(percorso)) File.Replace(temporaneo, percorso, null);
                else File.Move(temporaneo, percorso);
            }
            finally
            {
                // Only finds a file here when the write or the replace failed and left the
                // temporary file behind.
                if (File.Exists(temporaneo)) File.Delete(temporaneo);
            }
        }

        public static void Salva(bool uscita, bool ade, string stampante, int font, string produttore, string cartella,
                                 bool emailCliente = true, bool emailOperatore = false, int maxArticoli = 100,
                                 bool calendarioAttivo = false, string calendarioUrl = "",
                                 string calendarioToken = "")
        {
            // Calendar fields are checked only when the calendar is enabled: the URL must be
            // absolute HTTPS with no user info or query string, and the token must be non-blank.
            // When the calendar is disabled, the URL is stored as given.
            if (calendarioAttivo &&
                (!Uri.TryCreate(calendarioUrl, UriKind.Absolute, out var uri) || uri.Scheme != "https" ||
                 !string.IsNullOrEmpty(uri.UserInfo) || !string.IsNullOrEmpty(uri.Query) ||
                 string.IsNullOrWhiteSpace(calendarioToken)))
                throw new ArgumentException("Per attivare il calendario indicare URL HTTPS senza credenziali o parametri e chiave API.");
            if (maxArticoli < 1)
                throw new ArgumentException("Il massimo articoli deve essere un numero intero maggiore di zero.");
            if (font < 5 || font > 16) throw new ArgumentException("La dimensione del carattere deve essere tra 5 e 16.");
            // This comparison is exact and case-sensitive, while RegistratoreCassaFactory compares
            // the stored value ignoring case.
            if (produttore != "Nessuno" && produttore != "XON/XOFF")
                throw new ArgumentException("Seleziona il produttore del registratore.");
            if (produttore == "XON/XOFF" && !Directory.Exists(cartella))
                throw new ArgumentException("Seleziona una cartella XON/XOFF esistente.");
            // Holds the full set of keys, so the save replaces the whole per-user file and drops
            // any other key it held. The token is stored as Base64 of DPAPI output, which only the
            // same Windows user can unprotect.
            var nuovi = new Dictionary<string, string>
            {
                { "AbilitaUscita", uscita ? "1" : "0" },
                { "InviaDocumentoCommercialeAde", ade ? "1" : "0" },
                { "StampantePreconto", stampante ?? string.Empty },
                { "DimensioneFontPreconto", font.ToString() },
                { "ProduttoreRegistratore", produttore },
                { "PercorsoXonXoff", cartella ?? string.Empty },
                { "EmailPrenotazioneCliente", emailCliente ? "1" : "0" },
                { "EmailPrenotazioneOperatore", emailOperatore ? "1" : "0" },
                { "MaxArticoliTutti", maxArticoli.ToString() },
                { "CalendarioAttivo", calendarioAttivo ? "1" : "0" },
                { "CalendarioUrl", calendarioUrl ?? string.Empty },
                { "CalendarioTokenProtetto", string.IsNullOrEmpty(calendarioToken)
                    ? string.Empty
                    : Convert.ToBase64String(System.Security.Cryptography.ProtectedData.Protect(
                        System.Text.Encoding.UTF8.GetBytes(calendarioToken), null,
                        System.Security.Cryptography.DataProtectionScope.CurrentUser)) }
            };
            // locali is replaced only after SalvaFile returns, so a failed save leaves the values
            // in memory unchanged.
            SalvaFile(percorsoLocale, nuovi);
            locali = nuovi;
        }

        /// <summary>
        /// Reads a second file from another folder, parsed the same way as LeggiFile. It is
        /// consulted only as the last source before a default.
        /// </summary>
        private static Dictionary<string, string> Leggi()
        {
            var risultato = new Dictionary<string, string>();
            var percorso = Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "GestioneRistorante",
                "impostazioni.cfg");
            if (File.Exists(percorso))
                foreach (var riga in File.ReadAllLines(percorso))
                {
                    int separatore = riga.IndexOf('=');
                    if (separatore > 0) risultato[riga.Substring(0, separatore)] = riga.Substring(separatore + 1);
                }
            return risultato;
        }

        /// <summary>
        /// Example: if the per-user file lacks DimensioneFontPreconto but appSettings has
        /// Cassa.DimensioneFontPreconto=12, the result is "12", whatever the second file holds. A
        /// key present in the per-user file wins even when its value is empty.
        /// </summary>
        private static string Get(string key, string fallback)
        {
            string value;
            return locali.TryGetValue(key, out value)
                ? value
                : ConfigurationManager.AppSettings["Cassa." + key] ??
                  (valori.TryGetValue(key, out value) ? value : fallback);
        }
        /// <summary>
        /// Boolean settings are true only for the exact string "1"; "true" or " 1" read as false.
        /// </summary>
        public static bool CalendarioAttivo => Get("CalendarioAttivo", "0") == "1";
        public static string CalendarioUrl => Get("CalendarioUrl", "");
        public static string CalendarioToken
        {
            get
            {
                try
                {
                    // Any failure, such as invalid Base64 or data protected by another Windows
                    // user, is swallowed and yields an empty token.
                    string protetto = Get("CalendarioTokenProtetto", "");
                    return protetto == "" ? "" : System.Text.Encoding.UTF8.GetString(
                        System.Security.Cryptography.ProtectedData.Unprotect(Convert.FromBase64String(protetto),
                            null, System.Security.Cryptography.DataProtectionScope.CurrentUser));
                }
                catch { return ""; }
            }
        }
        public static int MaxArticoliTutti
        {
            get
            {
                int v;
                // Non-numeric, zero or negative values fall back to 100.
                return int.TryParse(Get("MaxArticoliTutti", "100"), out v) && v > 0 ? v : 100;
            }
        }
        public static bool EmailPrenotazioneCliente => Get("EmailPrenotazioneCliente", "1") == "1";
        public static bool EmailPrenotazioneOperatore => Get("EmailPrenotazioneOperatore", "0") == "1";
        /// <summary>
        /// Unlike most flags here, this one and EmailPrenotazioneCliente default to enabled when no
        /// source has the key.
        /// </summary>
        public static bool AbilitaUscita => Get("AbilitaUscita", "1") == "1";
        public static string ProduttoreRegistratore => Get("ProduttoreRegistratore", "Nessuno");
        public static string PercorsoXonXoff => Get("PercorsoXonXoff", "");
        public static string StampantePreconto => Get("StampantePreconto", "");
        public static int DimensioneFontPreconto
        {
            get
            {
                int valore;
                // Out-of-range numbers are clamped to 5..16, matching the check in Salva: "20"
                // gives 16, "3" gives 5 and "abc" gives 10.
                return int.TryParse(Get("DimensioneFontPreconto", "10"), out valore)
                    ? Math.Max(5, Math.Min(16, valore))
                    : 10;
            }
        }
        public static bool InviaDocumentoCommercialeAde => Get("InviaDocumentoCommercialeAde", "0") == "1";
    }
}
