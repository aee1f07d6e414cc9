/*
 * Imports SdI electronic invoices and their delivery notifications, either from a PEC mailbox over
 * IMAP or from files picked on the PC, and records them in a SQL Server database. On the mail
 * path, messages are searched by sender and classified by subject. Their .xml and .p7m attachments
 * are extracted into a scratch folder, and each file goes to ElaboraEArchiviaFile, which unwraps
 * P7M, validates the XML, and then either updates an invoice's SdI state (when the name's third
 * underscore part is a notification code) or inserts a passive invoice through a stored procedure.
 * The per-file outcomes decide whether the message is flagged and moved, moved to ERRORI, or left
 * in the inbox. The local-file path classifies by content instead, unpacks zip files recursively
 * and reuses the same per-file routine. All SQL goes through the shared Utility.ConnSQL
 * connection, opened by AssicuraConnessioneAperta, and diagnostics go to a daily log file.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security.Cryptography.Pkcs;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Linq;
using SyviVel.Classi;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;
using UniqueId = MailKit.UniqueId;

namespace SyviVel.SDI
{
    /// <summary>
    /// Static class with no fields: the only state its methods share is the folder tree under
    /// Fatture_PEC in the application directory, the shared SQL connection and the daily log file.
    /// </summary>
    public static class SDIADE
    {

        /// <summary>
        /// Processes every matching PEC message in one IMAP session; filtro limits it to passive
        /// invoices or notifications only, while Tutto keeps both. Any exception outside the
        /// per-file routine ends the whole run and is shown as a network error, so later messages
        /// in the list are not processed.
        /// </summary>
        public static async Task ProcessaPecCompleteAsync(FiltroPec filtro)
        {
            // Counts only passive-invoice files imported successfully across all messages;
            // notification files never add to it, and the closing notification appears only when
            // it is above zero.
            int totaleFattureCaricate = 0;

            RegSettings regsett = new RegSettings();
            // ServicePointManager.SecurityProtocol is process-wide, so this setting also affects
            // any other ServicePointManager-based connection the application opens afterwards.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // Esiti and Passive are scratch folders that are emptied before each message;
            // Elaborati\Esiti and Elaborati\Passive keep the cleaned XML of every file processed
            // successfully.
            string baseDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fatture_PEC");
            string dirEsiti = Path.Combine(baseDir, "Esiti");
            string dirPassive = Path.Combine(baseDir, "Passive");
            string dirElaborati = Path.Combine(baseDir, "Elaborati");
            string dirElaboratiEsiti = Path.Combine(dirElaborati, "Esiti");
            string dirElaboratiPassive = Path.Combine(dirElaborati, "Passive");

            // CreateDirectory does nothing for folders that already exist, so repeated runs are
            // fine.
            Directory.CreateDirectory(baseDir);
            Directory.CreateDirectory(dirEsiti);
            Directory.CreateDirectory(dirPassive);
            Directory.CreateDirectory(dirElaborati);
            Directory.CreateDirectory(dirElaboratiEsiti);
            Directory.CreateDirectory(dirElaboratiPassive);

            GestoreNotifica notifica = new GestoreNotifica();
            notifica.MostraNotifica("Controllo fatture ed esiti in corso...", "Notifica", ToolTipIcon.Info);

            using (var client = new ImapClient())
            {
                try
                {
                    // The final true asks for an SSL connection; int.Parse throws on a non-numeric
                    // port setting, and that exception reaches the catch below like a network
                    // failure.
                    await client.ConnectAsync(RegSettings.RicavaCampoAzienda("ImapPec"), int.Parse(RegSettings.RicavaCampoAzienda("PortaIMAP")), true);
                    await client.AuthenticateAsync(RegSettings.RicavaCampoAzienda("PEC"), RegSettings.RicavaCampoAzienda("PwdPEC"));
                    // Read-write access is required because imported messages are flagged Seen and
                    // messages are moved to other folders.
                    await client.Inbox.OpenAsync(FolderAccess.ReadWrite);

                    // When DownloadPecgiaLette is set, messages already read are searched again;
                    // otherwise only unseen ones are. In both cases the sender must contain the
                    // SdI PEC domain.
                    var statoQuery = regsett.DownloadPecgiaLette ? SearchQuery.All : SearchQuery.NotSeen;
                    var query = statoQuery.And(SearchQuery.FromContains("@pec.fatturapa.it"));

                    var uids = await client.Inbox.SearchAsync(query);

                    foreach (var uid in uids)
                    {
                        var message = await client.Inbox.GetMessageAsync(uid);

                        // A null subject becomes empty, which RiconosciTipoDaOggetto classifies as
                        // Altro, so such a message is skipped.
                        string oggetto = (message.Subject ?? "").Trim();
                        var tipo = RiconosciTipoDaOggetto(oggetto);

                        if (tipo == TipoMessaggioPec.Altro)
                            continue;

                        // Filtered-out messages are skipped before any folder is touched, so they
                        // are neither moved nor flagged.
                        if (filtro == FiltroPec.SoloPassive && tipo != TipoMessaggioPec.FatturaPassiva)
                            continue;

                        if (filtro == FiltroPec.SoloEsiti && tipo != TipoMessaggioPec.Esito)
                            continue;



                        string cartellaDownload;
                        string cartellaElaboratiFinale;

                        // Notifications use the Esiti folders; everything else reaching this point
                        // is a passive invoice and uses the Passive folders.
                        if (tipo == TipoMessaggioPec.Esito)
                        {
                            cartellaDownload = dirEsiti;
                            cartellaElaboratiFinale = dirElaboratiEsiti;
                        }
                        else
                        {
                            cartellaDownload = dirPassive;
                            cartellaElaboratiFinale = dirElaboratiPassive;
                        }

                        // Emptying the scratch folder first means the GetFiles loop below sees
                        // only this message's attachments, plus none left over from an earlier
                        // failure.
                        SvuotaCartella(cartellaDownload);

                        // trovati is the number of attachments actually written to disk. When it
                        // is zero, no file is processed, all three flags stay false, and the
                        // message falls into the ignored branch.
                        int trovati = EstraiRicorsivo(message.Body, cartellaDownload);

                        // Precedence used below: one successful file marks the whole message
                        // imported, even if other files failed. Errors count only when nothing
                        // succeeded, and ignored files only matter when there is neither.
                        bool almenoUnFileElaborato = false;
                        bool erroreRealePresente = false;
                        bool almenoUnFileIgnorato = false;


                        if (trovati > 0)
                        {
                            var di = new DirectoryInfo(cartellaDownload);

                            foreach (var file in di.GetFiles())
                            {
                                // A successful file is deleted from the scratch folder after
                                // archiving; failed or ignored files remain until the next
                                // SvuotaCartella.
                                EsitoElaborazioneFile esito = await ElaboraEArchiviaFile(file.FullName, cartellaElaboratiFinale);
                                ScriviLog(dirlogPath(), $"FILE={file.Name} | ESITO={esito}");


                                switch (esito)
                                {
                                    case EsitoElaborazioneFile.ElaboratoOk:
                                        almenoUnFileElaborato = true;
                                        // Notification files set almenoUnFileElaborato but are not
                                        // added to the passive-invoice total.
                                        if (tipo == TipoMessaggioPec.FatturaPassiva)
                                            totaleFattureCaricate++;
                                        break;

                                    case EsitoElaborazioneFile.Errore:
                                        erroreRealePresente = true;
                                        break;

                                    case EsitoElaborazioneFile.Ignorato:
                                        almenoUnFileIgnorato = true;
                                        break;
                                }
                            }
                        }


                        // TrimEnd is needed because Path.GetFileName returns an empty string for a
                        // path ending in a separator. The result is "Esiti" or "Passive", so
                        // imported mails go to an IMAP folder with the same name as the local
                        // archive subfolder.
                        string nomeCartella = Path.GetFileName(cartellaElaboratiFinale.TrimEnd(Path.DirectorySeparatorChar));
                        // Both IMAP folders are looked up, or created, for every message, even
                        // though at most one of them is used.
                        IMailFolder cartellaImportate = OttieniOCreaCartella(client, nomeCartella);
                        IMailFolder cartellaErrori = OttieniOCreaCartella(client, "ERRORI");


                        // regola principale
                        if (almenoUnFileElaborato)
                        {
                            ScriviLog(dirlogPath(), $"MAIL UID={uid} -> IMPORTATA");
                            // ArchiviaMessaggio compares this literal string; any other value
                            // sends the message to ERRORI.
                            await ArchiviaMessaggio(client.Inbox, uid, "IMPORTATE", cartellaImportate, cartellaErrori);
                        }
                        else if (erroreRealePresente)
                        {
                            ScriviLog(dirlogPath(), $"MAIL UID={uid} -> ERRORE");
                            await ArchiviaMessaggio(client.Inbox, uid, "ERRORI", cartellaImportate, cartellaErrori);
                        }
                        else
                        {
                            // Nothing is flagged or moved here, so the message stays in the inbox,
                            // and a later run's search can return it again.
                            ScriviLog(dirlogPath(), $"MAIL UID={uid} -> IGNORATA (rimane in inbox)");
                            // anche DatiCert.xml / smime.p7s
                            // non marcare come letta
                            // non spostare
                        }

                        ScriviLog(dirlogPath(), $"FINE MAIL UID={uid}");
                        ScriviLog(dirlogPath(), "----------------------------------------");

                    }

                    // Reached only when no exception occurred; after an error the using block
                    // disposes the client without a logout.
                    await client.DisconnectAsync(true);

                    if (totaleFattureCaricate > 0)
                    {
                        notifica.MostraNotifica($"Fatture passive caricate: {totaleFattureCaricate}", "Notifica", ToolTipIcon.Info);
                    }
                }
                catch (Exception ex)
                {

                    // Per-file failures are caught inside ElaboraEArchiviaFile, so what arrives
                    // here comes from connecting, authenticating, searching, fetching or folder
                    // operations.
                    MessageBox.Show("Controlla la connessione! Errore generale di rete: " + ex.Message);
                }
            }
        }


        /// <summary>
        /// The "IMPORTATE" route adds the Seen flag before moving, so the message arrives in the
        /// import folder already read. The error route moves it without changing flags. The silent
        /// argument true means the server is not asked to return the updated flags.
        /// </summary>
        private static async Task ArchiviaMessaggio(IMailFolder inbox, UniqueId uid, string cartellaDestinazione, IMailFolder cartellaImportate, IMailFolder cartellaErrori)
        {
            if (cartellaDestinazione == "IMPORTATE")
            {
                await inbox.AddFlagsAsync(uid, MessageFlags.Seen, true);
                await inbox.MoveToAsync(uid, cartellaImportate);
            }
            else
            {
                await inbox.MoveToAsync(uid, cartellaErrori);
            }
        }
        /// <summary>
        /// Looks only at the direct children of the first personal namespace's root, comparing
        /// names case-insensitively. When none matches, it creates a folder that can hold messages.
        /// These are synchronous IMAP calls made on the same client as the async ones.
        /// </summary>
        private static IMailFolder OttieniOCreaCartella(ImapClient client, string nomeCartella)
        {
            var root = client.GetFolder(client.PersonalNamespaces[0]);

            foreach (var f in root.GetSubfolders(false))
            {
                if (string.Equals(f.Name, nomeCartella, StringComparison.OrdinalIgnoreCase))
                    return f;
            }

            return root.Create(nomeCartella, true);
        }
        /// <summary>
        /// Returns Ignorato for signature files, daticert files, non-XML/P7M files, and passive
        /// invoices when XML download is off. It returns Errore when a notification's invoice is
        /// not found or any step throws, and ElaboratoOk only after the XML is archived. fase
        /// always holds the current step, so the error logs show where processing stopped.
        /// </summary>
        private static async Task<EsitoElaborazioneFile> ElaboraEArchiviaFile(string filePath, string cartellaElaborati)
        {
            // Holds the XML extracted from a P7M so it can be removed after archiving; it stays
            // null for plain XML files.
            string fileTempCreato = null;
            string fase = "Preparazione file";

            try
            {
                string nomeFileOriginale = Path.GetFileName(filePath);
                string nomeLower = nomeFileOriginale.ToLowerInvariant();
                string ext = Path.GetExtension(nomeFileOriginale).ToLowerInvariant();

                // The signature and daticert checks run before the extension check, so these files
                // are counted as ignored, never as errors.
                if (ext == ".p7s" || nomeLower == "smime.p7s")
                    return EsitoElaborazioneFile.Ignorato;

                if (nomeLower.StartsWith("daticert"))
                    return EsitoElaborazioneFile.Ignorato;


                // processiamo solo XML o P7M
                if (ext != ".xml" && ext != ".p7m")
                    return EsitoElaborazioneFile.Ignorato;

                string fileXmlDaUsare;

                if (ext == ".p7m")
                {
                    // Example: "IT01_ABC.xml.p7m" gives "IT01_ABC.xml", which is written next to
                    // the P7M and used from here on as the XML file and its archive name.
                    string nomeXml = Path.GetFileNameWithoutExtension(nomeFileOriginale);
                    fileTempCreato = Path.Combine(Path.GetDirectoryName(filePath), nomeXml);
                    fase = "Estrazione P7M";
                    SbustaP7M(filePath, fileTempCreato);
                    fileXmlDaUsare = fileTempCreato;
                }
                else
                {
                    fileXmlDaUsare = filePath;
                }

                fase = "Lettura e verifica XML";
                // LeggiXmlPulito trims the text and VerificaXml parses it; either one throws on
                // bad content, and the catch then reports the fase "Lettura e verifica XML".
                string contenutoXml = LeggiXmlPulito(fileXmlDaUsare);
                VerificaXml(contenutoXml);

                string nomeFileXmlFinale = Path.GetFileName(fileXmlDaUsare);
                string nomeBase = Path.GetFileNameWithoutExtension(nomeFileXmlFinale);


                // Example: the base name "IT12345678901_ABCDE_RC_001" splits so that parti[1] =
                // "ABCDE", the value looked up as UnivocoXML, and parti[2] = "RC". A name with
                // fewer than three parts, or with another third part, is treated as a passive
                // invoice.
                string[] parti = nomeBase.Split('_');
                bool elaborato = false;

                // Se il nome file rispetta il formato:
                // IT12345678901_XXXXX_RC_001.xml o simili
                if (parti.Length >= 3 && new[] { "RC", "NS", "MT", "EC", "DT", "MC" }.Contains(parti[2].ToUpperInvariant()))
                {
                    // MT passes the check above, but UpdateStatoFattura has no state for it and
                    // returns without writing, while the file is still counted as processed.
                    string codiceEsito = parti[2].ToUpperInvariant();  //RC,NS,MT,EC,DT,MC

                    // The description is computed before the invoice lookup, so it is produced
                    // even when the invoice is then not found.
                    string descrErr = ParseSdIXml(contenutoXml);

                    fase = "Ricerca fattura: UnivocoXML=" + parti[1];


                    // GetFatturaId returns 0 when there is no match, and that routes to the
                    // not-found branch.
                    int idFatt = GetFatturaId(parti[1]);
                    if (idFatt > 0)
                    {
                        fase = "Aggiornamento esito: idFattura=" + idFatt + ", codice=" + codiceEsito;
                        UpdateStatoFattura(idFatt, codiceEsito, descrErr);
                        elaborato = true;

                        // Only a rejection (NS) shows a balloon, naming the customer of the
                        // rejected invoice.
                        if (codiceEsito == "NS")
                        {
                            GestoreNotifica notifica = new GestoreNotifica();
                            notifica.MostraNotifica("File XML non valido " + RagioneClienteDaFattura(idFatt), "Errore SdI: Fattura scartata", ToolTipIcon.Error);
                        }

                    }
                    else
                    {
                        // elaborato stays false, so the method returns Errore and the mail path
                        // moves the message to ERRORI.
                        RegistraDiagnostica("FILE=" + nomeFileOriginale + " | FASE=" + fase + " | SQL=" + LeggiStatoConnessione() + " | Fattura non trovata");
                    }
                }
                else
                {
                    // With DownloadFattXML off, the file is ignored rather than failed, so a
                    // message containing only such files stays in the inbox.
                    RegSettings sett = new RegSettings();
                    // fattura passiva vera
                    if (!sett.DownloadFattXML)
                        return EsitoElaborazioneFile.Ignorato;

                    fase = "Salvataggio fattura passiva";
                    // SalvaFatturaPassivaSuDB rethrows SQL errors; the catch below then turns them
                    // into Errore.
                    SalvaFatturaPassivaSuDB(contenutoXml, nomeFileXmlFinale);
                    elaborato = true;
                }

                if (!elaborato)
                    return EsitoElaborazioneFile.Errore;

                // RendiNomeUnivoco adds a numeric suffix, so an earlier archived copy with the
                // same name is never overwritten.
                fase = "Scrittura archivio XML";
                string destinazioneFinale = Path.Combine(cartellaElaborati, nomeFileXmlFinale);
                destinazioneFinale = RendiNomeUnivoco(destinazioneFinale);

                // The cleaned text is written, not the original bytes. Encoding.UTF8 writes a byte
                // order mark, which LeggiXmlPulito strips when the file is read again.
                File.WriteAllText(destinazioneFinale, contenutoXml, Encoding.UTF8);

                // Failed deletions are ignored; a file left behind in a scratch folder is removed
                // by the next SvuotaCartella.
                if (File.Exists(filePath))
                {
                    try { File.Delete(filePath); } catch { }
                }

                if (!string.IsNullOrWhiteSpace(fileTempCreato) && File.Exists(fileTempCreato))
                {
                    try { File.Delete(fileTempCreato); } catch { }
                }

                return EsitoElaborazioneFile.ElaboratoOk;
            }
            catch (Exception ex)
            {
                // Failures are logged twice: in the daily log and in errore_import_xml.txt inside
                // the archive folder. A message box is shown before returning, so processing waits
                // until the user closes it.
                string statoConnessione = LeggiStatoConnessione();
                RegistraDiagnostica("FILE=" + filePath + " | FASE=" + fase + " | SQL=" + statoConnessione + " | " + ex);
                try
                {
                    string logPath = Path.Combine(cartellaElaborati, "errore_import_xml.txt");

                    File.AppendAllText(logPath,
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | File: " + filePath +
                        " | Fase: " + fase +
                        " | SQL: " + statoConnessione +
                        " | Errore: " + ex.ToString() + Environment.NewLine + Environment.NewLine);
                }
                catch { }
                MessageBox.Show("Errore in ElaboraEArchiviaFile: " + ex.Message);
                return EsitoElaborazioneFile.Errore;
            }
        }

        /// <summary>
        /// Throws on blank text, on text not starting with '&lt;', and through XmlDocument.LoadXml
        /// on anything that is not well-formed XML; it returns nothing when the text is valid.
        /// </summary>
        private static void VerificaXml(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                throw new Exception("Contenuto XML vuoto.");

            // Shows at most the first 100 characters, and Math.Min keeps Substring within range
            // for shorter text.
            if (!xml.StartsWith("<"))
                throw new Exception("Il contenuto non sembra XML valido. Inizio file: " + xml.Substring(0, Math.Min(100, xml.Length)));

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
        }

        private static string LeggiXmlPulito(string filePath)
        {
            string xml;

            using (StreamReader sr = new StreamReader(filePath, true))
            {
                xml = sr.ReadToEnd();
            }

            if (string.IsNullOrWhiteSpace(xml))
                throw new Exception("Il file è vuoto.");

            // rimuove BOM, caratteri invisibili e spazi all’inizio
            xml = xml.TrimStart('\uFEFF', '\u200B', '\0', ' ', '\t', '\r', '\n');

            // se c’è roba prima di <, la taglia
            int idx = xml.IndexOf('<');
            if (idx > 0)
                xml = xml.Substring(idx);

            xml = xml.Trim();

            return xml;
        }


        /// <summary>
        /// Only a blank subject gives Altro; a subject containing "INVIO FILE" in any letter case
        /// is a passive invoice, and every other subject counts as a notification.
        /// </summary>
        private static TipoMessaggioPec RiconosciTipoDaOggetto(string oggetto)
        {
            if (string.IsNullOrWhiteSpace(oggetto))
                return TipoMessaggioPec.Altro;

            string o = oggetto.Trim().ToUpperInvariant();

            // fatture passive ricevute
            if (o.Contains("INVIO FILE"))
            {
                return TipoMessaggioPec.FatturaPassiva;
            }
            else
            {
                return TipoMessaggioPec.Esito;
            }
        }
        /// <summary>
        /// Used both for mail subjects and for local file contents.
        /// </summary>
        public enum TipoMessaggioPec
        {
            Esito,
            FatturaPassiva,
            Altro
        }

        /// <summary>
        /// The categories returned by RiconosciTipoDaXml, based on the XML root element.
        /// </summary>
        public enum TipoFileXml
        {
            FatturaPassiva,
            Esito,
            Altro
        }
        /// <summary>
        /// Tutto applies no restriction; the other two values keep only one message type.
        /// </summary>
        public enum FiltroPec
        {
            Tutto,
            SoloPassive,
            SoloEsiti
        }

        /// <summary>
        /// Ignorato is neither a success nor an error, so it never sends a message to ERRORI by
        /// itself.
        /// </summary>
        public enum EsitoElaborazioneFile
        {
            Ignorato,
            ElaboratoOk,
            Errore
        }

        /// <summary>
        /// Deletes files and subfolders one by one and ignores each failure, so a locked item
        /// survives without stopping the rest.
        /// </summary>
        private static void SvuotaCartella(string cartella)
        {
            if (!Directory.Exists(cartella)) return;

            foreach (var file in Directory.GetFiles(cartella))
            {
                try { File.Delete(file); } catch { }
            }

            foreach (var dir in Directory.GetDirectories(cartella))
            {
                try { Directory.Delete(dir, true); } catch { }
            }
        }


        /// <summary>
        /// Returns the path unchanged when it is free; otherwise it tries name_1, name_2, and so
        /// on. Example: with a.xml and a_1.xml present, it returns a_2.xml.
        /// </summary>
        private static string RendiNomeUnivoco(string filePath)
        {
            if (!File.Exists(filePath)) return filePath;

            string dir = Path.GetDirectoryName(filePath);
            string name = Path.GetFileNameWithoutExtension(filePath);
            string ext = Path.GetExtension(filePath);

            int i = 1;
            string nuovo;

            do
            {
                nuovo = Path.Combine(dir, $"{name}_{i}{ext}");
                i++;
            } while (File.Exists(nuovo));

            return nuovo;
        }

        /// <summary>
        /// Walks the MIME tree depth-first: it recurses into multipart children and into the body
        /// of embedded messages, and writes only leaf parts with an .xml or .p7m file name. It
        /// returns the number of files written.
        /// </summary>
        public static int EstraiRicorsivo(MimeEntity entity, string cartellaDestinazione)
        {
            int estrazioni = 0;

            if (entity == null) return estrazioni;

            if (entity is Multipart multipart)
            {
                foreach (var sub in multipart)
                {
                    estrazioni += EstraiRicorsivo(sub, cartellaDestinazione);
                }
            }
            else if (entity is MessagePart messagePart)
            {
                if (messagePart.Message != null && messagePart.Message.Body != null)
                {
                    estrazioni += EstraiRicorsivo(messagePart.Message.Body, cartellaDestinazione);
                }
            }
            else if (entity is MimePart mimePart)
            {
                string filename = mimePart.FileName;

                if (!string.IsNullOrWhiteSpace(filename))
                {
                    string nomeLower = filename.ToLowerInvariant();
                    string ext = Path.GetExtension(filename).ToLowerInvariant();

                    // Only the extension decides, compared in lower case, so "FATTURA.XML" is
                    // kept.
                    bool interessante = ext == ".xml" || ext == ".p7m";

                    // escludi esplicitamente le ricevute/allegati tecnici
                    if (nomeLower == "smime.p7s" || ext == ".p7s")
                        interessante = false;

                    if (!interessante)
                        return estrazioni;


                    try
                    {
                        // Path.GetFileName drops any directory part of the attachment name. The
                        // full-path comparison below then skips any name whose final path would
                        // not sit directly in the destination folder.
                        string nomeFile = Path.GetFileName(filename);
                        if (string.IsNullOrWhiteSpace(nomeFile))
                            return estrazioni;

                        string cartellaBase = Path.GetFullPath(cartellaDestinazione);
                        string finalPath = Path.GetFullPath(Path.Combine(cartellaBase, nomeFile));
                        if (!string.Equals(Path.GetDirectoryName(finalPath), cartellaBase.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                            return estrazioni;

                        // Attachments with the same name, within one message or in nested parts,
                        // all survive as name, name_1, and so on.
                        finalPath = RendiNomeUnivoco(finalPath);

                        using (var stream = File.Create(finalPath))
                        {
                            // DecodeTo removes the transfer encoding, such as base64, and writes
                            // the raw attachment bytes.
                            mimePart.Content.DecodeTo(stream);
                        }

                        // Counted only after a complete write; a part that fails to decode is
                        // skipped without stopping the walk.
                        estrazioni++;
                    }
                    catch
                    {
                        // allegato corrotto o non decodificabile: si ignora
                    }
                }
            }

            return estrazioni;

        }


        /// <summary>
        /// Sends the XML and file name to the InserisciFatturaXML stored procedure on the shared
        /// connection. On a SqlException it logs, records errors of severity class 16 or higher in
        /// ErrXMLPassive, and rethrows, so the caller returns Errore. A failure while recording the
        /// error is only logged and does not replace the original exception.
        /// </summary>
        private static void SalvaFatturaPassivaSuDB(string xmlContent, string nomeFile)
        {
            try
            {
                using (SqlCommand cmd = new SqlCommand("InserisciFatturaXML", Utility.ConnSQL))
                {
                    cmd.CommandType = CommandType.StoredProcedure;

                    cmd.Parameters.Add("@XmlFattura", SqlDbType.NVarChar).Value = xmlContent;
                    cmd.Parameters.Add("@FileName", SqlDbType.NVarChar, 255).Value = nomeFile;
                    AssicuraConnessioneAperta(cmd.Connection);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (SqlException ex)
            {
                RegistraDiagnostica("FILE=" + nomeFile + " | FASE=Salvataggio fattura passiva | SQL=" + LeggiStatoConnessione() + " | " + ex);
                try
                {
                    // Errors below severity class 16 are only logged, not written to the error
                    // table.
                    if (ex.Class >= 16)
                        InsertErrorePassive(nomeFile, ex.Message);
                }
                catch (Exception recordEx)
                {
                    RegistraDiagnostica("FILE=" + nomeFile + " | FASE=Registrazione errore fattura passiva | SQL=" + LeggiStatoConnessione() + " | " + recordEx);
                }

                // A bare throw keeps the original stack trace for the caller's diagnostics.
                throw;
            }
        }

        /// <summary>
        /// Null values are replaced with empty strings, because a parameter whose Value is null is
        /// treated as not supplied.
        /// </summary>
        private static void InsertErrorePassive(string nomeFile, string Errore)
        {
            string Wsql = "INSERT INTO ErrXMLPassive(" +
                            "NomeFile," +
                            "MessaggioErrore)" +
                            "VALUES(" +
                            "@NomeFile," +
                            "@MessaggioErrore)";

            using (SqlCommand csql = new SqlCommand(Wsql, Utility.ConnSQL))
            {
                csql.Parameters.AddWithValue("@NomeFile", nomeFile ?? "");
                csql.Parameters.AddWithValue("@MessaggioErrore", Errore ?? "");
                AssicuraConnessioneAperta(csql.Connection);
                csql.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Decodes the whole CMS SignedData file in memory and writes only its embedded content,
        /// which is the signed XML.
        /// </summary>
        private static void SbustaP7M(string fileP7M, string fileOutputXml)
        {
            byte[] p7mBytes = File.ReadAllBytes(fileP7M);

            SignedCms cms = new SignedCms();
            cms.Decode(p7mBytes);

            File.WriteAllBytes(fileOutputXml, cms.ContentInfo.Content);
        }

        /// <summary>
        /// Builds the description stored with a notification. It returns null for blank input,
        /// "SCARTO: ..." listing every Errore element, "ESITO: " with the first Esito element's
        /// text, "OK (Documento letto)" when there is neither, and "ERRORE: XML non valido" when
        /// parsing fails. Elements are matched by local name, so namespaces do not matter.
        /// </summary>
        public static string ParseSdIXml(string xml)
        {
            if (string.IsNullOrWhiteSpace(xml))
                return null;

            try
            {
                XDocument doc = XDocument.Parse(xml);
                XElement root = doc.Root;
                if (root == null) return null;

                // Cerca errore (NotificaScarto / MancataConsegna)
                var errori = root.Descendants().Where(x => x.Name.LocalName == "Errore");
                if (errori.Any())
                {
                    // Example: two Errore elements with codes c1, c2 and descriptions d1, d2 give
                    // "SCARTO: [c1] d1 | [c2] d2".
                    var msgs = errori.Select(err =>
                    {
                        // A missing Codice or Descrizione child becomes null, which interpolates
                        // as empty, for example "[] d1".
                        string codice = err.Elements().FirstOrDefault(x => x.Name.LocalName == "Codice")?.Value;
                        string descr = err.Elements().FirstOrDefault(x => x.Name.LocalName == "Descrizione")?.Value;
                        return $"[{codice}] {descr}";
                    });
                    return "SCARTO: " + string.Join(" | ", msgs);
                }

                // Cerca esito (RicevutaConsegna ed EsitoEmmittenteEnte OK)
                var esito = root.Descendants().FirstOrDefault(x => x.Name.LocalName ==  "Esito");
                if (esito != null)
                {
                    return "ESITO: " + esito.Value;
                }
                else
                {
                    return "OK (Documento letto)";
                }

            }
            catch
            {
                return "ERRORE: XML non valido";
            }
        }

        /// <summary>
        /// Every SQL call in this class uses this method on the shared connection. A Broken
        /// connection is closed and reopened and a Closed one is opened. Any other non-Open state,
        /// such as Connecting or Executing, is left as it is, and the method then throws. Failures
        /// are logged with the starting and final state and rethrown.
        /// </summary>
        private static void AssicuraConnessioneAperta(SqlConnection connessione)
        {
            if (connessione == null)
                throw new InvalidOperationException("Connessione SQL non inizializzata.");

            ConnectionState statoIniziale = connessione.State;

            try
            {
                if (connessione.State == ConnectionState.Broken)
                    connessione.Close();

                if (connessione.State == ConnectionState.Closed)
                    connessione.Open();

                if (connessione.State != ConnectionState.Open)
                    throw new InvalidOperationException("Connessione SQL non disponibile: " + connessione.State);
            }
            catch (Exception ex)
            {
                RegistraDiagnostica("Apertura SQL | Stato iniziale=" + statoIniziale + " | Stato finale=" + connessione.State + " | " + ex);
                throw;
            }
        }

        /// <summary>
        /// Empty or null input returns 0 without a query. ExecuteScalar reads the first column of
        /// the first row, so with several matching rows only one id is used, and no row or a NULL
        /// gives 0.
        /// </summary>
        private static int GetFatturaId(string identificativoSdI)
        {
            if (string.IsNullOrEmpty(identificativoSdI))
                return 0;
            using (SqlCommand cmd = new SqlCommand("SELECT idFattura FROM Tab_testa WHERE UnivocoXML=@id", Utility.ConnSQL))
            {
                cmd.Parameters.Add("@id", System.Data.SqlDbType.VarChar, 50).Value = identificativoSdI;
                AssicuraConnessioneAperta(cmd.Connection);
                object res = cmd.ExecuteScalar();
                if (res == null || res == DBNull.Value)
                    return 0;
                return Convert.ToInt32(res);
            }
        }
        /// <summary>
        /// Returns an empty string when the invoice has no matching customer or a NULL name, so the
        /// notification text stays valid.
        /// </summary>
        private static string RagioneClienteDaFattura(int idFattura)
        {
            using (SqlCommand cmd = new SqlCommand("SELECT Tab_Clienti.Ragione FROM Tab_Clienti INNER JOIN Tab_testa ON Tab_Clienti.IdCliente = Tab_testa.IdTab_Cliente WHERE idFattura=@id", Utility.ConnSQL))
            {
                cmd.Parameters.Add("@id", System.Data.SqlDbType.Int).Value = idFattura;
                AssicuraConnessioneAperta(cmd.Connection);
                object ragione = cmd.ExecuteScalar();
                return (ragione != null && ragione != DBNull.Value) ? ragione.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Maps the notification code to a state text; MT and any other code return without
        /// touching the database. EsitoSdi stores the raw code. The WHERE clause leaves rows
        /// already marked RC unchanged: for example, after RC a later DT updates 0 rows, and that
        /// count is written to the log.
        /// </summary>
        public static void UpdateStatoFattura(int idFattura, string tipoNotifica, string descrizione)
        {
            string stato;

            if (tipoNotifica == "NS")
            {
                stato = "SCARTATA";
            }
            else if (tipoNotifica == "RC") stato = "CONSEGNATA";
            else if (tipoNotifica == "EC") stato = "ESITO";
            else if (tipoNotifica == "DT") stato = "DECORRENZA";
            else if (tipoNotifica == "MC") stato = "MANCATA CONSEGNA";
            else return;

            string sql = @"
            UPDATE tab_testa
            SET StatoSdi = @Stato,
                EsitoSdi = @Scartata,
                DescrEsitoSdi= @DescrizioneEsito,
                DataUltimoAggiornamento=GetDate()
            WHERE idFattura = @IdFattura  AND (EsitoSdi <> 'RC' OR EsitoSdi IS NULL);";



            using (var cmd = new SqlCommand(sql, Utility.ConnSQL))
            {
                cmd.Parameters.AddWithValue("@Stato", stato);
                cmd.Parameters.AddWithValue("@Scartata", tipoNotifica);
                // A null description is sent as DBNull, because AddWithValue with null would leave
                // the parameter unsupplied.
                cmd.Parameters.AddWithValue("@DescrizioneEsito", (object)descrizione ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IdFattura", idFattura);

                AssicuraConnessioneAperta(cmd.Connection
);

                int righeAggiornate = cmd.ExecuteNonQuery();
                RegistraDiagnostica("Aggiornamento esito | idFattura=" + idFattura + " | Codice=" + tipoNotifica + " | Righe restituite=" + righeAggiornate);
            }
        }

        /// <summary>
        /// Classifies by the local name of the root element, ignoring any namespace prefix; text
        /// that cannot be parsed gives Altro.
        /// </summary>
        private static TipoFileXml RiconosciTipoDaXml(string xml)
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(xml);

                switch (doc.DocumentElement.LocalName)
                {
                    case "FatturaElettronica":
                        return TipoFileXml.FatturaPassiva;

                    case "RicevutaConsegna":
                    case "NotificaScarto":
                    case "NotificaMancataConsegna":
                    case "NotificaEsito":
                    case "AttestazioneTrasmissioneFattura":
                    case "MetadatiInvioFile":
                        return TipoFileXml.Esito;

                    default:
                        return TipoFileXml.Altro;
                }
            }
            catch
            {
                return TipoFileXml.Altro;
            }
        }
        /// <summary>
        /// One log file per day, named with yyyyMMdd, so every write on the same day goes to the
        /// same file. The Log folder is recreated on each call when it is missing.
        /// </summary>
        static string dirlogPath()
        {
            //Popola indirizzi cartelle
            string baseDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fatture_PEC");
            string dirLog = Path.Combine(baseDir, "Log");
            Directory.CreateDirectory(dirLog);

            return Path.Combine(dirLog, "log_pec_" + DateTime.Now.ToString("yyyyMMdd") + ".txt");
        }

        /// <summary>
        /// Creates today's log if it is missing, so there is always something to open.
        /// UseShellExecute true makes Windows open the .txt with its associated program.
        /// </summary>
        public static void ApriUltimoLOG()
        {
            string logPath = dirlogPath();

            if (!File.Exists(logPath))
            {
                File.WriteAllText(logPath, "Log creato il " + DateTime.Now + Environment.NewLine);
            }

            var psi = new ProcessStartInfo
            {
                FileName = logPath,
                UseShellExecute = true
            };

            Process.Start(psi);
        }
        /// <summary>
        /// Used only to build log text: it returns the state name or a placeholder and never
        /// throws.
        /// </summary>
        private static string LeggiStatoConnessione()
        {
            try
            {
                SqlConnection connessione = Utility.ConnSQL;
                return connessione == null ? "Non inizializzata" : connessione.State.ToString();
            }
            catch (Exception ex)
            {
                return "Non disponibile (" + ex.GetType().Name + ")";
            }
        }

        private static void RegistraDiagnostica(string testo)
        {
            try
            {
                ScriviLog(dirlogPath(), testo);
            }
            catch
            {
                // La diagnostica non deve bloccare la lavorazione PEC
            }
        }

        /// <summary>
        /// Appends a timestamped line; any I/O failure is swallowed so logging never interrupts an
        /// import.
        /// </summary>
        private static void ScriviLog(string path, string testo)
        {
            try
            {
                System.IO.File.AppendAllText(
                    path,
                    DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " | " + testo + Environment.NewLine
                );
            }
            catch { }
        }
        /// <summary>
        /// Classifies by matching root-element tags in the raw text, allowing a namespace prefix.
        /// Example: "&lt;p:FatturaElettronica versione=..." matches the first pattern. Notification
        /// types other than the three listed, and unreadable files, give Altro.
        /// </summary>
        private static TipoMessaggioPec RiconosciTipoDaContenuto(string filePath)
        {
            try
            {
                string xml = File.ReadAllText(filePath);

                // FILE VERO (root with or without a namespace prefix, e.g. <p:FatturaElettronica)
                if (Regex.IsMatch(xml, @"<(\w+:)?FatturaElettronica\b"))
                    return TipoMessaggioPec.FatturaPassiva;

                // ESITI / NOTIFICHE
                if (Regex.IsMatch(xml, @"<(\w+:)?(RicevutaConsegna|NotificaScarto|NotificaMancataConsegna)\b"))
                {
                    return TipoMessaggioPec.Esito;
                }

                return TipoMessaggioPec.Altro;
            }
            catch
            {
                return TipoMessaggioPec.Altro;
            }
        }



        /// <summary>
        /// Handles one local file. It returns true when at least one file processed from it ends as
        /// ElaboratoOk. Every call creates a new Temp\&lt;GUID&gt; folder for its working copy, and
        /// this method never deletes that folder.
        /// </summary>
        public static async Task<bool> ProcessaFileFisicoAsync(
    string fileOrigine,
    FiltroPec filtro,
    string baseDir)
        {
            string dirEsiti = Path.Combine(baseDir, "Esiti");
            string dirPassive = Path.Combine(baseDir, "Passive");
            string dirElaborati = Path.Combine(baseDir, "Elaborati");
            string dirElaboratiEsiti = Path.Combine(dirElaborati, "Esiti");
            string dirElaboratiPassive = Path.Combine(dirElaborati, "Passive");

            Directory.CreateDirectory(dirEsiti);
            Directory.CreateDirectory(dirPassive);
            Directory.CreateDirectory(dirElaboratiEsiti);
            Directory.CreateDirectory(dirElaboratiPassive);

            string ext = Path.GetExtension(fileOrigine).ToLower();

            string fileTemp;
            // The GUID keeps the working folders of nested calls, such as files unpacked from a
            // zip, apart from each other.
            string tempDir = Path.Combine(baseDir, "Temp", Guid.NewGuid().ToString());
            Directory.CreateDirectory(tempDir);

            // A .zip is unpacked and each file in it processed on its own.
            if (ext == ".zip")
            {
                bool almenoUnoDaZip = false;
                using (ZipArchive zip = new ZipArchive(File.OpenRead(fileOrigine), ZipArchiveMode.Read))
                {
                    // Entries with an empty Name are directory entries and are skipped. Files from
                    // subfolders are flattened into tempDir by name, and duplicate names get a
                    // numeric suffix.
                    foreach (ZipArchiveEntry voce in zip.Entries.Where(v => v.Name != ""))
                    {
                        using (Stream origine = voce.Open())
                        using (FileStream estratto = File.Create(RendiNomeUnivoco(Path.Combine(tempDir, voce.Name))))
                            origine.CopyTo(estratto);
                    }
                }
                // Each unpacked file goes through this same method, so a zip inside a zip is
                // unpacked too, and each file is filtered and classified on its own.
                foreach (string estratto in Directory.GetFiles(tempDir))
                {
                    if (await ProcessaFileFisicoAsync(estratto, filtro, baseDir))
                        almenoUnoDaZip = true;
                }
                return almenoUnoDaZip;
            }

            fileTemp = Path.Combine(tempDir, Path.GetFileName(fileOrigine));
            File.Copy(fileOrigine, fileTemp, true);

            // Local files have no mail subject, so the type comes from the XML content instead of
            // RiconosciTipoDaOggetto.
            TipoMessaggioPec tipo = RiconosciTipoDaContenuto(fileTemp);

            if (tipo == TipoMessaggioPec.Altro)
            {
                ScriviLog(dirlogPath(),
                    $"FILE={Path.GetFileName(fileOrigine)} | IGNORATO");
                return false;
            }

            if (filtro == FiltroPec.SoloPassive && tipo != TipoMessaggioPec.FatturaPassiva)
                return false;

            if (filtro == FiltroPec.SoloEsiti && tipo != TipoMessaggioPec.Esito)
                return false;

            string cartellaDownload;
            string cartellaElaboratiFinale;

            if (tipo == TipoMessaggioPec.Esito)
            {
                cartellaDownload = dirEsiti;
                cartellaElaboratiFinale = dirElaboratiEsiti;
            }
            else
            {
                cartellaDownload = dirPassive;
                cartellaElaboratiFinale = dirElaboratiPassive;
            }

            // After emptying the folder only this one copy is placed there, so the loop below
            // processes exactly that file.
            SvuotaCartella(cartellaDownload);
            string destinazione = Path.Combine(cartellaDownload, Path.GetFileName(fileTemp));
            File.Copy(fileTemp, destinazione, true);

            FileInfo[] files = new DirectoryInfo(cartellaDownload).GetFiles();

            bool almenoUnoOk = false;

            foreach (var file in files)
            {
                var esito = await ElaboraEArchiviaFile(file.FullName, cartellaElaboratiFinale);

                ScriviLog(dirlogPath(),
                    $"FILE={file.Name} | ESITO={esito}");

                if (esito == EsitoElaborazioneFile.ElaboratoOk)
                    almenoUnoOk = true;
            }

            return almenoUnoOk;
        }

        /// <summary>
        /// Processes the files the user selects; the total counts selected files that produced at
        /// least one success, so a zip counts once however many invoices it held.
        /// </summary>
        public static async Task ImportaFileDaPcAsync(FiltroPec filtro)
        {
            string baseDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fatture_PEC");

            int totale = 0;

            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Title = "Seleziona file fatture / esiti";
                ofd.Filter = "XML/P7M/ZIP|*.xml;*.p7m;*.zip";
                ofd.Multiselect = true;

                if (ofd.ShowDialog() != DialogResult.OK)
                    return;

                foreach (string file in ofd.FileNames)
                {
                    bool ok = await ProcessaFileFisicoAsync(file, filtro, baseDir);

                    if (ok)
                        totale++;
                }
            }

            MessageBox.Show($"File elaborati correttamente: {totale}");
        }

        /// <summary>
        /// Reads only the top level of the chosen folder, because GetFiles without a search option
        /// does not recurse. Extensions are compared in lower case, so .XML and .P7M are included.
        /// </summary>
        public static async Task ImportaCartellaDaPcAsync(FiltroPec filtro)
        {
            string baseDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fatture_PEC");

            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
                if (fbd.ShowDialog() != DialogResult.OK)
                    return;

                var files = Directory.GetFiles(fbd.SelectedPath, "*.*")
                    .Where(f =>
                    {
                        var ext = Path.GetExtension(f).ToLower();
                        return ext == ".xml" || ext == ".p7m" || ext == ".zip";
                    });

                int totale = 0;

                foreach (string file in files)
                {
                    bool ok = await ProcessaFileFisicoAsync(file, filtro, baseDir);

                    if (ok)
                        totale++;
                }

                // Like ImportaFileDaPcAsync, the total counts files with at least one success, not
                // individual invoices.
                MessageBox.Show($"File elaborati: {totale}");
            }
        }


    }
}
