/*
 * Static state and helpers shared by a WPF restaurant program: the current user, remembered login
 * credentials protected with DPAPI, a Key=value settings file, an on-screen keyboard that can open
 * when a field gets focus, a serial barcode reader, and on-screen notifications. The credentials
 * file and the settings file sit in the same per-user LocalApplicationData folder, and each saver
 * creates that folder when needed. Settings hold zero, false or null until
 * ImpostazioniProgramma.Carica runs, and TastieraTouch.Apri reads AbilitaTastieraTouch from them.
 * Notifications reuse a single NotificheWindow, created again after it closes, and obey a
 * suspension flag that also applies to messages added later.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Ports;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using GestioneRistorante.Models;

namespace GestioneRistorante
{
    /// <summary>
    /// One process-wide slot for the current user, read and written by any code. Nothing in this
    /// class clears it or guards it against concurrent access.
    /// </summary>
    public static class SessioneUtente
    {
        public static Utente Corrente { get; set; }
    }

    // Memorizza localmente le credenziali del login per ricordarle fra un avvio e l'altro.
    // La password e' cifrata con DPAPI a livello di Windows (legata al profilo utente del PC)
    // e mai salvata in chiaro sotto forma di testo leggibile.
    public static class CredenzialiMemorizzate
    {
        /// <summary>
        /// Per-user path under LocalApplicationData, in the same GestioneRistorante folder that
        /// ImpostazioniProgramma uses for its settings file.
        /// </summary>
        private static readonly string percorso = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GestioneRistorante", "credenziali.dat");

        // Prova a rileggere le credenziali salvate. Se il file e' corrotto o non e' piu' leggibile dalla stessa macchina/utente (per esempio e' passato su un altro PC), viene scartato fingendo non sia mai esistito.
        public static bool ProvaLeggere(out string username, out string password)
        {
            // Out parameters must be assigned before any return, so callers always get empty
            // strings when the method returns false.
            username = string.Empty;
            password = string.Empty;
            try
            {
                if (!File.Exists(percorso)) return false;
                // The file holds Base64 text. Malformed content makes FromBase64String throw,
                // which goes to the catch and deletes the file.
                byte[] cifrato = Convert.FromBase64String(File.ReadAllText(percorso));
                // No extra entropy is used here, which matches Salva. With CurrentUser scope, only
                // the same Windows account can decrypt the blob.
                byte[] chiaro = ProtectedData.Unprotect(cifrato, null, DataProtectionScope.CurrentUser);
                // A count of 2 splits only at the first newline, so the password may contain
                // newlines but the username must not. Example: "mario\nab\ncd" gives username
                // "mario" and password "ab\ncd".
                string[] coppia = Encoding.UTF8.GetString(chiaro).Split(new[] { '\n' }, 2);
                // A payload with no newline yields a single element and returns false. The file is
                // kept, because only the catch deletes it.
                if (coppia.Length != 2) return false;
                username = coppia[0]; password = coppia[1]; return true;
            }
            catch { Elimina(); return false; }
        }

        /// <summary>
        /// Replaces any earlier file with the Base64 of the DPAPI blob for "username\npassword".
        /// This is the exact layout ProvaLeggere splits.
        /// </summary>
        public static void Salva(string username, string password)
        {
            string cartella = Path.GetDirectoryName(percorso);
            // CreateDirectory does nothing when the folder already exists, so repeated saves are
            // fine.
            Directory.CreateDirectory(cartella);
            byte[] chiaro = Encoding.UTF8.GetBytes(username + "\n" + password);
            byte[] cifrato = ProtectedData.Protect(chiaro, null, DataProtectionScope.CurrentUser);
            File.WriteAllText(percorso, Convert.ToBase64String(cifrato));
        }

        /// <summary>
        /// Does nothing if the file is missing. ProvaLeggere also calls it from its catch to
        /// discard an unreadable file.
        /// </summary>
        public static void Elimina() { if (File.Exists(percorso)) File.Delete(percorso); }
    }

    /// <summary>
    /// Settings held in static properties. They get their defaults only inside Carica, and Salva
    /// writes them all back to a text file next to the stored credentials.
    /// </summary>
    public static class ImpostazioniProgramma
    {
        private static readonly string percorso = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "GestioneRistorante", "impostazioni.cfg");

        public static bool AbilitaCoperto { get; set; }
        public static bool RaggruppaPerCategoria { get; set; }
        public static bool RaggruppaPrecontoPerCategoria { get; set; }
        public static bool MostraBarraRapida { get; set; }
        public static bool BarraRapidaEstesa { get; set; }
        public static bool DisabilitaGestioneOrdiniQr { get; set; }
        public static bool AbilitaLiberaTavolo { get; set; }
        public static bool AbilitaUscita { get; set; }
        public static bool MostraSemprePianificazioneAsporto { get; set; }
        public static bool AbilitaTastieraTouch { get; set; }
        public static bool RiceviMessaggiSchermoReparti { get; set; }
        public static string StampantePreconto { get; set; }
        public static int DimensioneFontPreconto { get; set; }
        public static int DimensioneFontComanda { get; set; }
        public static int DimensioneFontRigheComanda { get; set; }
        public static int LarghezzaPulsantiArticoli { get; set; }
        public static int LarghezzaPulsantiTavoli { get; set; }
        public static string ProduttoreRegistratore { get; set; }
        public static string PercorsoXonXoff { get; set; }
        public static string EmailNotifiche { get; set; }
        public static int MinutiCucinaAsporto { get; set; }
        public static int CapacitaCucina { get; set; }
        public static int MinutiPizzeriaAsporto { get; set; }
        public static int CapacitaPizzeria { get; set; }
        public static int LimiteQuantitaFascia { get; set; }
        public static int OraCambioGiornata { get; set; }
        public static string PortaBarcode { get; set; }
        public static int VelocitaBarcode { get; set; }
        public static bool RitardaStampaAsportoDelivery { get; set; }
        public static int MinutiAnticipoStampaAsportoDelivery { get; set; }
        public static bool EliminaDocumentiNonStampatiChiusura { get; set; }
        public static bool InviaDocumentoCommercialeAde { get; set; }
        public static bool AvviaVenditaBanco { get; set; }
        public static string ChiaveMenuOnline { get; set; }
        public static string NomePcReteQr { get; set; }

        /// <summary>
        /// Every property is reset to its default first, so a key missing from the file keeps its
        /// default. A key that appears twice takes the value of its last line. Booleans count as
        /// true for any text other than exactly "0", including an empty value. Numbers that fail to
        /// parse are ignored, and parsed numbers are clamped into a range.
        /// </summary>
        public static void Carica()
        {
            AbilitaCoperto = true;
            RaggruppaPerCategoria = true;
            RaggruppaPrecontoPerCategoria = false;
            MostraBarraRapida = true;
            BarraRapidaEstesa = false;
            DisabilitaGestioneOrdiniQr = false;
            AbilitaLiberaTavolo = true;
            AbilitaUscita = true;
            MostraSemprePianificazioneAsporto = false;
            AbilitaTastieraTouch = false;
            RiceviMessaggiSchermoReparti = true;
            StampantePreconto = string.Empty;
            DimensioneFontPreconto = 10;
            DimensioneFontComanda = 12;
            DimensioneFontRigheComanda = 14;
            LarghezzaPulsantiArticoli = 142;
            LarghezzaPulsantiTavoli = 165;
            ProduttoreRegistratore = "Nessuno";
            PercorsoXonXoff = string.Empty;
            EmailNotifiche = string.Empty;
            MinutiCucinaAsporto = 30;
            CapacitaCucina = 3;
            MinutiPizzeriaAsporto = 15;
            CapacitaPizzeria = 3;
            LimiteQuantitaFascia = 10;
            OraCambioGiornata = 6;
            PortaBarcode = string.Empty;
            VelocitaBarcode = 9600;
            RitardaStampaAsportoDelivery = false;
            MinutiAnticipoStampaAsportoDelivery = 15;
            EliminaDocumentiNonStampatiChiusura = false;
            InviaDocumentoCommercialeAde = false;
            AvviaVenditaBanco = false;
            ChiaveMenuOnline = string.Empty;
            // The default network name for QR addresses is this PC's host name. A NomePcReteQr
            // line in the file overrides it.
            NomePcReteQr = System.Net.Dns.GetHostName();
            // If reading throws, the catch sets only AbilitaCoperto back to true. Values already
            // parsed from earlier lines stay as they are.
            try
            {
                if (File.Exists(percorso))
                {
                    var riga = File.ReadAllLines(percorso);
                    foreach (string x in riga)
                    {
                        // Each prefix ends in "=", which keeps similar keys apart.
                        // "BarraRapidaEstesa=1" does not match "BarraRapida=", and
                        // "RaggruppaPreconto=0" does not match "Raggruppa=".
                        if (x.StartsWith("Coperto=")) AbilitaCoperto = x.Substring("Coperto=".Length) != "0";
                        if (x.StartsWith("Raggruppa=")) RaggruppaPerCategoria = x.Substring("Raggruppa=".Length) != "0";
                        if (x.StartsWith("RaggruppaPreconto=")) RaggruppaPrecontoPerCategoria = x.Substring("RaggruppaPreconto=".Length) != "0";
                        if (x.StartsWith("BarraRapida=")) MostraBarraRapida = x.Substring("BarraRapida=".Length) != "0";
                        if (x.StartsWith("BarraRapidaEstesa=")) BarraRapidaEstesa = x.Substring("BarraRapidaEstesa=".Length) != "0";
                        if (x.StartsWith("DisabilitaGestioneOrdiniQr=")) DisabilitaGestioneOrdiniQr = x.Substring("DisabilitaGestioneOrdiniQr=".Length) != "0";
                        if (x.StartsWith("AbilitaLiberaTavolo=")) AbilitaLiberaTavolo = x.Substring("AbilitaLiberaTavolo=".Length) != "0";
                        if (x.StartsWith("AbilitaUscita=")) AbilitaUscita = x.Substring("AbilitaUscita=".Length) != "0";
                        if (x.StartsWith("MostraPianificazioneAsporto=")) MostraSemprePianificazioneAsporto = x.Substring("MostraPianificazioneAsporto=".Length) != "0";
                        if (x.StartsWith("TastieraTouch=")) AbilitaTastieraTouch = x.Substring("TastieraTouch=".Length) != "0";
                        if (x.StartsWith("MessaggiSchermoReparti=")) RiceviMessaggiSchermoReparti = x.Substring("MessaggiSchermoReparti=".Length) != "0";
                        // String values are taken verbatim after the "=". Only PortaBarcode,
                        // ChiaveMenuOnline and NomePcReteQr are trimmed.
                        if (x.StartsWith("StampantePreconto=")) StampantePreconto = x.Substring("StampantePreconto=".Length);
                        // Clamped to 5–16. For example, "DimensioneFontPreconto=30" gives Min(16,
                        // 30) = 16, and "abc" fails TryParse so the default 10 stays.
                        if (x.StartsWith("DimensioneFontPreconto=")) { int v; if (int.TryParse(x.Substring("DimensioneFontPreconto=".Length), out v)) DimensioneFontPreconto = Math.Max(5, Math.Min(16, v)); }
                        if (x.StartsWith("DimensioneFontComanda=")) { int v; if (int.TryParse(x.Substring("DimensioneFontComanda=".Length), out v)) DimensioneFontComanda = Math.Max(6, Math.Min(20, v)); }
                        if (x.StartsWith("DimensioneFontRigheComanda=")) { int v; if (int.TryParse(x.Substring("DimensioneFontRigheComanda=".Length), out v)) DimensioneFontRigheComanda = Math.Max(10, Math.Min(28, v)); }
                        if (x.StartsWith("LarghezzaPulsantiArticoli=")) { int v; if (int.TryParse(x.Substring("LarghezzaPulsantiArticoli=".Length), out v)) LarghezzaPulsantiArticoli = Math.Max(90, Math.Min(300, v)); }
                        if (x.StartsWith("LarghezzaPulsantiTavoli=")) { int v; if (int.TryParse(x.Substring("LarghezzaPulsantiTavoli=".Length), out v)) LarghezzaPulsantiTavoli = Math.Max(110, Math.Min(350, v)); }
                        if (x.StartsWith("ProduttoreRegistratore=")) ProduttoreRegistratore = x.Substring("ProduttoreRegistratore=".Length);
                        if (x.StartsWith("PercorsoXonXoff=")) PercorsoXonXoff = x.Substring("PercorsoXonXoff=".Length);
                        if (x.StartsWith("EmailNotifiche=")) EmailNotifiche = x.Substring("EmailNotifiche=".Length);
                        // These counts and minutes have only a floor: 0 or negative becomes 1, and
                        // there is no upper limit.
                        if (x.StartsWith("MinutiCucinaAsporto=")) { int v; if (int.TryParse(x.Substring("MinutiCucinaAsporto=".Length), out v)) MinutiCucinaAsporto = Math.Max(1, v); }
                        if (x.StartsWith("CapacitaCucina=")) { int v; if (int.TryParse(x.Substring("CapacitaCucina=".Length), out v)) CapacitaCucina = Math.Max(1, v); }
                        if (x.StartsWith("MinutiPizzeriaAsporto=")) { int v; if (int.TryParse(x.Substring("MinutiPizzeriaAsporto=".Length), out v)) MinutiPizzeriaAsporto = Math.Max(1, v); }
                        if (x.StartsWith("CapacitaPizzeria=")) { int v; if (int.TryParse(x.Substring("CapacitaPizzeria=".Length), out v)) CapacitaPizzeria = Math.Max(1, v); }
                        if (x.StartsWith("LimiteQuantitaFascia=")) { int v; if (int.TryParse(x.Substring("LimiteQuantitaFascia=".Length), out v)) LimiteQuantitaFascia = Math.Max(1, v); }
                        // Clamped to the hours 0–12. A value of 20 becomes 12.
                        if (x.StartsWith("OraCambioGiornata=")) { int v; if (int.TryParse(x.Substring("OraCambioGiornata=".Length), out v)) OraCambioGiornata = Math.Max(0, Math.Min(12, v)); }
                        if (x.StartsWith("PortaBarcode=")) PortaBarcode = x.Substring("PortaBarcode=".Length).Trim();
                        // Speeds below 1200 become 1200, and higher values pass through unchanged.
                        if (x.StartsWith("VelocitaBarcode=")) { int v; if (int.TryParse(x.Substring("VelocitaBarcode=".Length), out v)) VelocitaBarcode = Math.Max(1200, v); }
                        if (x.StartsWith("RitardaStampaAsportoDelivery=")) RitardaStampaAsportoDelivery = x.Substring("RitardaStampaAsportoDelivery=".Length) != "0";
                        // Clamped to 0–240 minutes.
                        if (x.StartsWith("MinutiAnticipoStampaAsportoDelivery=")) { int v; if (int.TryParse(x.Substring("MinutiAnticipoStampaAsportoDelivery=".Length), out v)) MinutiAnticipoStampaAsportoDelivery = Math.Max(0, Math.Min(240, v)); }
                        if (x.StartsWith("EliminaDocumentiNonStampatiChiusura=")) EliminaDocumentiNonStampatiChiusura = x.Substring("EliminaDocumentiNonStampatiChiusura=".Length) != "0";
                        if (x.StartsWith("InviaDocumentoCommercialeAde=")) InviaDocumentoCommercialeAde = x.Substring("InviaDocumentoCommercialeAde=".Length) != "0";
                        if (x.StartsWith("AvviaVenditaBanco=")) AvviaVenditaBanco = x.Substring("AvviaVenditaBanco=".Length) != "0";
                        if (x.StartsWith("ChiaveMenuOnline=")) ChiaveMenuOnline = x.Substring("ChiaveMenuOnline=".Length).Trim();
                        if (x.StartsWith("NomePcReteQr=")) NomePcReteQr = x.Substring("NomePcReteQr=".Length).Trim();
                    }
                    // A file made of a single line with no "=" is read only as the coperto flag:
                    // "0" turns it off and any other text turns it on.
                    if (riga.Length == 1 && !riga[0].Contains("=")) AbilitaCoperto = riga[0].Trim() != "0";
                }
            }
            catch { AbilitaCoperto = true; }
            // On the first load without a key, a key is generated and the whole file is written
            // right away. Carica can therefore create the file, and this Salva call sits outside
            // the try.
            if (string.IsNullOrWhiteSpace(ChiaveMenuOnline))
            {
                ChiaveMenuOnline = GeneraChiaveMenuOnline();
                Salva();
            }
        }

        /// <summary>
        /// 24 random bytes encode to exactly 32 Base64 characters (24 / 3 × 4) with no padding.
        /// Replacing '+' and '/' leaves only letters, digits, '-' and '_'. The TrimEnd finds
        /// nothing to remove at this length.
        /// </summary>
        public static string GeneraChiaveMenuOnline()
        {
            byte[] dati = new byte[24];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(dati);
            }

            return Convert.ToBase64String(dati)
                .Replace('+', '-')
                .Replace('/', '_')
                .TrimEnd('=');
        }

        public static string IndirizzoBaseQr()
        {
            string indirizzo = (NomePcReteQr ?? string.Empty).Trim().TrimEnd('/');
            if (string.IsNullOrWhiteSpace(indirizzo)) indirizzo = Dns.GetHostName();
            if (!indirizzo.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !indirizzo.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                indirizzo = "http://" + indirizzo;
            return indirizzo;
        }

        /// <summary>
        /// Null strings are written as empty, except ProduttoreRegistratore, which falls back to
        /// "Nessuno". Booleans are written as 1/0, and the last line has no trailing newline.
        /// </summary>
        public static void Salva()
        {
            // Creates the folder first, because Carica can call Salva before any file exists.
            Directory.CreateDirectory(Path.GetDirectoryName(percorso));
            // Every setting is rewritten on each save, in the same "Key=value" format Carica
            // parses.
            File.WriteAllText(percorso,
                "Coperto=" + (AbilitaCoperto ? "1" : "0") + Environment.NewLine +
                "Raggruppa=" + (RaggruppaPerCategoria ? "1" : "0") + Environment.NewLine +
                "RaggruppaPreconto=" + (RaggruppaPrecontoPerCategoria ? "1" : "0") + Environment.NewLine +
                "BarraRapida=" + (MostraBarraRapida ? "1" : "0") + Environment.NewLine +
                "BarraRapidaEstesa=" + (BarraRapidaEstesa ? "1" : "0") + Environment.NewLine +
                "DisabilitaGestioneOrdiniQr=" + (DisabilitaGestioneOrdiniQr ? "1" : "0") + Environment.NewLine +
                "AbilitaLiberaTavolo=" + (AbilitaLiberaTavolo ? "1" : "0") + Environment.NewLine +
                "AbilitaUscita=" + (AbilitaUscita ? "1" : "0") + Environment.NewLine +
                "MostraPianificazioneAsporto=" + (MostraSemprePianificazioneAsporto ? "1" : "0") + Environment.NewLine +
                "TastieraTouch=" + (AbilitaTastieraTouch ? "1" : "0") + Environment.NewLine +
                "MessaggiSchermoReparti=" + (RiceviMessaggiSchermoReparti ? "1" : "0") + Environment.NewLine +
                "StampantePreconto=" + (StampantePreconto ?? string.Empty) + Environment.NewLine +
                "DimensioneFontPreconto=" + DimensioneFontPreconto + Environment.NewLine +
                "DimensioneFontComanda=" + DimensioneFontComanda + Environment.NewLine +
                "DimensioneFontRigheComanda=" + DimensioneFontRigheComanda + Environment.NewLine +
                "LarghezzaPulsantiArticoli=" + LarghezzaPulsantiArticoli + Environment.NewLine +
                "LarghezzaPulsantiTavoli=" + LarghezzaPulsantiTavoli + Environment.NewLine +
                "ProduttoreRegistratore=" + (ProduttoreRegistratore ?? "Nessuno") + Environment.NewLine +
                "PercorsoXonXoff=" + (PercorsoXonXoff ?? string.Empty) + Environment.NewLine +
                "EmailNotifiche=" + (EmailNotifiche ?? string.Empty) + Environment.NewLine +
                "MinutiCucinaAsporto=" + MinutiCucinaAsporto + Environment.NewLine +
                "CapacitaCucina=" + CapacitaCucina + Environment.NewLine +
                "MinutiPizzeriaAsporto=" + MinutiPizzeriaAsporto + Environment.NewLine +
                "CapacitaPizzeria=" + CapacitaPizzeria + Environment.NewLine +
                "LimiteQuantitaFascia=" + LimiteQuantitaFascia + Environment.NewLine +
                "OraCambioGiornata=" + OraCambioGiornata + Environment.NewLine +
                "PortaBarcode=" + (PortaBarcode ?? string.Empty) + Environment.NewLine +
                "VelocitaBarcode=" + VelocitaBarcode + Environment.NewLine +
                "RitardaStampaAsportoDelivery=" + (RitardaStampaAsportoDelivery ? "1" : "0") + Environment.NewLine +
                "MinutiAnticipoStampaAsportoDelivery=" + MinutiAnticipoStampaAsportoDelivery + Environment.NewLine +
                "EliminaDocumentiNonStampatiChiusura=" + (EliminaDocumentiNonStampatiChiusura ? "1" : "0") + Environment.NewLine +
                "InviaDocumentoCommercialeAde=" + (InviaDocumentoCommercialeAde ? "1" : "0") + Environment.NewLine +
                "AvviaVenditaBanco=" + (AvviaVenditaBanco ? "1" : "0") + Environment.NewLine +
                "ChiaveMenuOnline=" + (ChiaveMenuOnline ?? string.Empty) + Environment.NewLine +
                "NomePcReteQr=" + (NomePcReteQr ?? string.Empty));
        }
    }

    /// <summary>
    /// Attached property that opens a single shared keyboard window when a marked element gets
    /// keyboard focus. The same window is reused and pointed at each new field.
    /// </summary>
    public static class TastieraTouch
    {
        /// <summary>
        /// The one keyboard window, or null. Closing the window resets it to null, so the next Apri
        /// builds a fresh one.
        /// </summary>
        private static TastieraTouchWindow finestra;

        /// <summary>
        /// Defaults to false. Cambiato runs on every value change and adds or removes the focus
        /// handler.
        /// </summary>
        public static readonly DependencyProperty ApriAlFocusProperty = DependencyProperty.RegisterAttached(
            "ApriAlFocus", typeof(bool), typeof(TastieraTouch), new PropertyMetadata(false, Cambiato));

        public static void SetApriAlFocus(DependencyObject elemento, bool valore) { elemento.SetValue(ApriAlFocusProperty, valore); }
        public static bool GetApriAlFocus(DependencyObject elemento) { return (bool)elemento.GetValue(ApriAlFocusProperty); }

        private static void Cambiato(DependencyObject oggetto, DependencyPropertyChangedEventArgs e)
        {
            UIElement elemento = oggetto as UIElement;
            if (elemento == null) return;
            // Removing the handler before any add keeps a repeated true from subscribing twice.
            // Removing a handler that was never added has no effect.
            elemento.GotKeyboardFocus -= Campo_GotKeyboardFocus;
            if ((bool)e.NewValue) elemento.GotKeyboardFocus += Campo_GotKeyboardFocus;
        }

        /// <summary>
        /// The sender is ignored. Apri reads Keyboard.FocusedElement instead, and passing false
        /// means the keyboard opens only while AbilitaTastieraTouch is on.
        /// </summary>
        private static void Campo_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            Apri(false);
        }

        /// <summary>
        /// Targets whatever currently has focus. The cast gives null when that element is not a
        /// TextBox.
        /// </summary>
        public static bool Apri(bool forza = false)
        {
            return Apri(Keyboard.FocusedElement as TextBox, forza);
        }

        public static bool Apri(TextBox campo, bool forza = false)
        {
            // forza bypasses the setting. Without it, the method returns false when the setting is
            // off and opens nothing.
            if (!forza && !ImpostazioniProgramma.AbilitaTastieraTouch) return false;
            try
            {
                // An instance that exists but is not loaded is treated as absent and replaced by a
                // new window.
                if (finestra == null || !finestra.IsLoaded)
                {
                    finestra = new TastieraTouchWindow(campo);
                    finestra.Closed += delegate { finestra = null; };
                    finestra.Show();
                }
                else
                {
                    // With the window already open, it is redirected to the new field and brought
                    // to the front instead of being opened again.
                    finestra.ImpostaCampo(campo);
                    finestra.Activate();
                }
                return true;
            }
            catch { return false; }
        }
    }

    /// <summary>
    /// Reads text from a serial port, collects characters into codes ended by CR or LF, and raises
    /// CodiceLetto once per code. DataReceived runs on a SerialPort worker thread, so handlers that
    /// touch WPF controls must pass work to the dispatcher.
    /// </summary>
    public sealed class LettoreBarcodeSeriale : IDisposable
    {
        /// <summary>
        /// Guards the buffer, which the receive thread and Chiudi can both touch.
        /// </summary>
        private readonly object sincronizzazione = new object();
        /// <summary>
        /// Keeps a partial code between DataReceived calls, because one scan can arrive in several
        /// chunks.
        /// </summary>
        private readonly StringBuilder buffer = new StringBuilder();
        private SerialPort porta;

        public event Action<string> CodiceLetto;

        /// <summary>
        /// Closes any port already open, so calling Avvia again switches ports. A blank name leaves
        /// the reader closed. Names are normalized as "3" to "COM3", while "com4" is kept as is.
        /// </summary>
        public void Avvia(string nomePorta, int velocita)
        {
            Chiudi();
            if (string.IsNullOrWhiteSpace(nomePorta)) return;
            string porte = nomePorta.Trim();
            if (!porte.StartsWith("COM", StringComparison.OrdinalIgnoreCase)) porte = "COM" + porte;
            // Fixed settings: 8 data bits, no parity, one stop bit, no handshake. Only the speed
            // comes from the caller.
            porta = new SerialPort(porte, velocita, Parity.None, 8, StopBits.One)
            {
                Handshake = Handshake.None
            };
            porta.DataReceived += Porta_DataReceived;
            // Open can throw for a missing or busy port. The object then stays in the field, and
            // Chiudi later disposes it without calling Close.
            porta.Open();
        }

        /// <summary>
        /// Reads all available text. A read error drops that chunk silently, while the buffer keeps
        /// any earlier partial code.
        /// </summary>
        private void Porta_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            string ricevuto;
            try { ricevuto = porta.ReadExisting(); }
            catch { return; }
            List<string> codici = new List<string>();
            lock (sincronizzazione)
            {
                foreach (char carattere in ricevuto)
                {
                    // CR and LF both end a code, and an empty buffer is skipped. "ABC\r\n"
                    // therefore produces a single "ABC" rather than an extra empty code.
                    if (carattere == '\r' || carattere == '\n')
                    {
                        if (buffer.Length == 0) continue;
                        string codice = buffer.ToString().Trim();
                        buffer.Clear();
                        if (!string.IsNullOrWhiteSpace(codice)) codici.Add(codice);
                    }
                    else if (!char.IsControl(carattere)) buffer.Append(carattere);
                }
            }
            // Codes are gathered under the lock but raised after it is released, so handlers never
            // run while holding it. Copying the delegate first guards against a handler
            // unsubscribing in between.
            Action<string> evento = CodiceLetto;
            if (evento == null) return;
            foreach (string codice in codici) evento(codice);
        }

        /// <summary>
        /// The handler is detached before closing so no further reads reach this object. The
        /// finally always clears the field and any partial code, even if Close or Dispose throws,
        /// and the exception still propagates.
        /// </summary>
        public void Chiudi()
        {
            if (porta == null) return;
            try
            {
                porta.DataReceived -= Porta_DataReceived;
                if (porta.IsOpen) porta.Close();
                porta.Dispose();
            }
            finally
            {
                porta = null;
                lock (sincronizzazione) { buffer.Clear(); }
            }
        }

        /// <summary>
        /// Safe to call more than once, because Chiudi returns at once when no port is held.
        /// </summary>
        public void Dispose()
        {
            Chiudi();
        }
    }

    /// <summary>
    /// Two kinds of notice: a short-lived toast from Mostra, and a persistent list in
    /// NotificheWindow where entries wait for a confirmation.
    /// </summary>
    public static class NotificaDissolvenza
    {
        private static NotificheWindow finestraNotifiche;
        /// <summary>
        /// Set while a comanda is in progress. While it is set, messages added later are hidden
        /// straight after being added.
        /// </summary>
        private static bool sospesePerComanda;

        /// <summary>
        /// When false, MostraFincheConfermato shows nothing and runs the confirmation action at
        /// once.
        /// </summary>
        public static bool NotificheAbilitate { get; set; } = true;

        /// <summary>
        /// Each call creates a separate toast and ignores both NotificheAbilitate and the
        /// suspension flag. The toast fades in over 180 ms, waits 2 s from loading, then fades out
        /// over 450 ms and closes itself.
        /// </summary>
        public static void Mostra(string messaggio)
        {
            // Opacity starts at 0 for the fade-in. ShowActivated false keeps focus on the current
            // window, and AllowsTransparency requires the borderless style.
            Window avviso = new Window
            {
                Width = 350, Height = 82, WindowStyle = WindowStyle.None,
                ResizeMode = ResizeMode.NoResize, AllowsTransparency = true,
                Background = Brushes.Transparent, ShowInTaskbar = false,
                ShowActivated = false, Topmost = true, Opacity = 0
            };
            Border riquadro = new Border { Background = new SolidColorBrush(Color.FromRgb(46, 155, 99)), CornerRadius = new CornerRadius(10), Padding = new Thickness(18) };
            TextBlock testo = new TextBlock
            {
                Text = "✓  " + messaggio, Foreground = Brushes.White,
                FontSize = 17, FontWeight = FontWeights.SemiBold,
                TextWrapping = TextWrapping.Wrap, VerticalAlignment = VerticalAlignment.Center
            };
            riquadro.Child = testo;
            avviso.Content = riquadro;
            avviso.Loaded += delegate
            {
                // The position is set in Loaded, 20 px inside the top-right of the work area. With
                // a right edge at 1920, Left is 1920 − 350 − 20 = 1550.
                avviso.Left = SystemParameters.WorkArea.Right - avviso.Width - 20;
                avviso.Top = SystemParameters.WorkArea.Top + 20;
                avviso.BeginAnimation(Window.OpacityProperty, new DoubleAnimation(0, 1, TimeSpan.FromMilliseconds(180)));
                DispatcherTimer attesa = new DispatcherTimer { Interval = TimeSpan.FromSeconds(2) };
                attesa.Tick += delegate
                {
                    // Stopping the timer inside its Tick makes the fade-out start only once.
                    attesa.Stop();
                    DoubleAnimation dissolvenza = new DoubleAnimation(1, 0, TimeSpan.FromMilliseconds(450));
                    // The window closes only when the fade-out finishes, so the toast is released
                    // on its own without any caller keeping a reference.
                    dissolvenza.Completed += delegate { avviso.Close(); };
                    avviso.BeginAnimation(Window.OpacityProperty, dissolvenza);
                };
                attesa.Start();
            };
            avviso.Show();
        }

        /// <summary>
        /// When notifications are disabled, conferma runs right away and synchronously, and a null
        /// action is skipped. Otherwise the shared window is created on demand and the message is
        /// added. The suspension flag then hides it again if a comanda is open.
        /// </summary>
        public static void MostraFincheConfermato(string messaggio, Action conferma)
        {
            if (!NotificheAbilitate)
            {
                if (conferma != null) conferma();
                return;
            }
            if (finestraNotifiche == null)
            {
                finestraNotifiche = new NotificheWindow();
                finestraNotifiche.Closed += delegate { finestraNotifiche = null; };
            }
            finestraNotifiche.Aggiungi(messaggio, conferma);
            if (sospesePerComanda) finestraNotifiche.Nascondi();
        }

        /// <summary>
        /// Must be paired with RiattivaDopoComanda. The flag stays set between the two calls, so
        /// every message added meanwhile is hidden as well.
        /// </summary>
        public static void NascondiDuranteComanda()
        {
            sospesePerComanda = true;
            if (finestraNotifiche != null) finestraNotifiche.Nascondi();
        }

        /// <summary>
        /// Clears the flag and lets the existing window decide whether to reappear. When no window
        /// exists, there is nothing to show.
        /// </summary>
        public static void RiattivaDopoComanda()
        {
            sospesePerComanda = false;
            if (finestraNotifiche != null) finestraNotifiche.MostraSeNecessario();
        }
    }
}
