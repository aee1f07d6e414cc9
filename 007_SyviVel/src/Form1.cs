/*
 * Reads row ids and URLs from a SQL table, downloads each HTTP or HTTPS page, pulls fields out of
 * fixed list-item positions in the HTML and writes them back with a parameterized UPDATE. Form1
 * starts a run on Load or from its retry button and shows progress through a Progress callback. It
 * closes itself only after a run with no skipped rows. RtUpdater drives the sequence: read all
 * rows, then for each row validate, download, parse and save. A bad page skips only its row, while
 * network failure after two attempts or any save error ends the run. UpdateSummary is shared by
 * the updater, the progress callback and the final messages.
 */
using Aspose.Html;
using Aspose.Html.Collections;
using Aspose.Html.Dom;
using Aspose.Html.Net;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace SyviVel
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Built in code rather than in the designer; its Click reuses Form1_Load, so a retry
        /// follows exactly the same path as the first load.
        /// </summary>
        private readonly Button retryButton = new Button();
        /// <summary>
        /// Holds a source only while a run is active; the finally block disposes and clears it, and
        /// OnFormClosing cancels it.
        /// </summary>
        private CancellationTokenSource operation;
        /// <summary>
        /// running blocks a second concurrent run. closing is set by a clean run or by a close
        /// request during a run, and the finally block then calls Close.
        /// </summary>
        private bool running, closing;
        public Form1()
        {
            InitializeComponent();
            // Shows up to several lines of status text in the box.
            textBox1.ReadOnly = true; textBox1.Multiline = true; textBox1.Height = 75;
            retryButton.Text = "Riprova"; retryButton.SetBounds(7, 150, 120, 30); retryButton.Visible = false;
            retryButton.Click += Form1_Load; Controls.Add(retryButton);
        }

        /// <summary>
        /// This async void handler must catch everything itself, because an exception escaping it
        /// would not return to any caller.
        /// </summary>
        private async void Form1_Load(object sender, EventArgs e)
        {
            if (running) return;
            running = true; retryButton.Visible = false;
            // A fresh source is needed for each run because the previous one was disposed in
            // finally.
            operation = new CancellationTokenSource(); progressBar1.Value = 0;
            var summary = new UpdateSummary();
            try
            {
                textBox1.Text = "Lettura del database...";
                // A missing or blank connection string becomes a ConfigurationErrorsException,
                // which gets the configuration message below.
                var setting = ConfigurationManager.ConnectionStrings["SyviVel.Properties.Settings.ConnectionString"];
                if (setting == null || string.IsNullOrWhiteSpace(setting.ConnectionString)) throw new ConfigurationErrorsException("Connessione SQL mancante.");
                // Disposes the HttpClient when the run ends, including on exceptions.
                using (var downloader = new PageDownloader())
                {
                    var updater = new RtUpdater(new SqlRtRepository(setting.ConnectionString), downloader);
                    // Created on the UI thread, so the lambda runs there and can update controls
                    // directly.
                    var progress = new Progress<UpdateProgress>(p =>
                    {
                        // Reports can still arrive after the run has finished or while the form is
                        // closing, so late ones are dropped.
                        if (IsDisposed || closing || !running) return;
                        // Maximum is at least 1 so an empty table is valid: Total 0 gives Maximum
                        // 1 and Value 0. Value is clamped to the maximum.
                        progressBar1.Maximum = Math.Max(1, p.Total); progressBar1.Value = Math.Min(p.Completed, progressBar1.Maximum);
                        textBox1.Text = string.Format("Elaborati {0}/{1}; aggiornati {2}; ignorati {3}.", p.Completed, p.Total, summary.Updated, summary.Skipped);
                    });
                    await updater.RunAsync(summary, progress, operation.Token);
                }
                // With no skipped rows, closing is set and the finally block closes the form;
                // otherwise the form stays open with the retry button.
                if (summary.Skipped == 0) closing = true;
                else textBox1.Text = "Completato. " + Summary(summary) + " Alcune pagine non sono valide; puoi riprovare.";
            }
            catch (NetworkUnavailableException) { textBox1.Text = "Rete o servizio non disponibile. " + Summary(summary) + " Riprova quando torna disponibile."; }
            catch (OperationCanceledException) { if (!closing) textBox1.Text = "Tempo di lettura del database scaduto. " + Summary(summary) + " Puoi riprovare."; }
            catch (SqlException) { textBox1.Text = "Database non disponibile o errore SQL. " + Summary(summary) + " Verifica la rete e riprova."; }
            catch (ConfigurationErrorsException) { textBox1.Text = "Configurazione del database non valida. Controllare il file di configurazione."; }
            catch (Exception ex) { textBox1.Text = "Operazione interrotta (" + ex.GetType().Name + "). " + Summary(summary); }
            finally { operation.Dispose(); operation = null; running = false; if (closing && !IsDisposed) Close(); else if (!IsDisposed) retryButton.Visible = true; }
        }

        /// <summary>
        /// SaveUncertain is still true only if an exception struck between its set and clear in
        /// RunAsync, so the last UPDATE may or may not have committed.
        /// </summary>
        private static string Summary(UpdateSummary summary) { return string.Format("Aggiornati: {0}; ignorati: {1}.", summary.Updated, summary.Skipped) + (summary.SaveUncertain ? " L'ultimo salvataggio va verificato." : ""); }
        /// <summary>
        /// During a run the close is refused and the token cancelled. Once the run unwinds, finally
        /// calls Close again, and with running now false that close goes through.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e) { if (running) { closing = true; operation.Cancel(); textBox1.Text = "Interruzione in corso..."; e.Cancel = true; } base.OnFormClosing(e); }
    }

    internal sealed class RtRow { public object Id; public string Url; }
    internal sealed class UpdateSummary { public int Updated, Skipped; public bool SaveUncertain; }
    internal sealed class UpdateProgress { public int Total, Completed; }
    /// <summary>
    /// Thrown by PageDownloader once both attempts fail. It is not caught per row, so it stops the
    /// whole run.
    /// </summary>
    internal sealed class NetworkUnavailableException : Exception { public NetworkUnavailableException(Exception inner) : base("Rete o servizio non disponibile dopo due tentativi.", inner) { } }
    internal interface IPageDownloader { Task<string> DownloadAsync(Uri uri, CancellationToken token); }
    internal interface IRtRepository { Task<List<RtRow>> ReadAsync(CancellationToken token); Task SaveAsync(RtRow row, Dictionary<string,object> values, CancellationToken token); }

    /// <summary>
    /// Processes rows one at a time. Only InvalidDataException from URL checking, downloading or
    /// parsing is absorbed as a skipped row.
    /// </summary>
    internal sealed class RtUpdater
    {
        private readonly IRtRepository repository; private readonly IPageDownloader downloader;
        public RtUpdater(IRtRepository repository, IPageDownloader downloader) { this.repository = repository; this.downloader = downloader; }
        public async Task RunAsync(UpdateSummary summary, IProgress<UpdateProgress> progress, CancellationToken token)
        {
            // All rows are loaded before the first progress report, so Total stays fixed for the
            // whole run.
            var rows = await repository.ReadAsync(token); int completed = 0;
            progress.Report(new UpdateProgress { Total = rows.Count, Completed = 0 });
            foreach (var row in rows)
            {
                // values stays null when the row is skipped, which prevents the save below.
                token.ThrowIfCancellationRequested(); Dictionary<string, object> values = null;
                try
                {
                    // Only absolute http or https URLs pass; a relative URL or any other scheme
                    // counts as a skipped row.
                    Uri uri; if (!Uri.TryCreate(row.Url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps)) throw new InvalidDataException("URL non HTTP/HTTPS.");
                    var html = await downloader.DownloadAsync(uri, token);
                    // The CPU-bound parse runs on the thread pool. The token only stops it from
                    // starting, not once it is under way.
                    values = await Task.Run(() => RtPageParser.Parse(html), token);
                }
                catch (InvalidDataException) { summary.Skipped++; }
                // Cancellation is checked again so no write starts after a cancel. SaveUncertain
                // brackets the save, so a failing save leaves it true for Summary to report.
                if (values != null) { token.ThrowIfCancellationRequested(); summary.SaveUncertain = true; await repository.SaveAsync(row, values, token); summary.SaveUncertain = false; summary.Updated++; }
                // Reported for every row, whether it was updated or skipped.
                progress.Report(new UpdateProgress { Total = rows.Count, Completed = ++completed });
            }
        }
    }

    internal sealed class PageDownloader : IPageDownloader, IDisposable
    {
        private readonly HttpClient client; private readonly TimeSpan retryDelay;
        /// <summary>
        /// Defaults: gzip and deflate decompression, a 20 s timeout and a 1 s retry delay. TLS 1.2
        /// is added to the process-wide protocol set.
        /// </summary>
        public PageDownloader() : this(new HttpClientHandler { AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate }, TimeSpan.FromSeconds(20), TimeSpan.FromSeconds(1)) { ServicePointManager.SecurityProtocol |= SecurityProtocolType.Tls12; }
        /// <summary>
        /// MaxResponseContentBufferSize (2,097,152 bytes) also serves as the body limit in
        /// ReadLimitedAsync.
        /// </summary>
        internal PageDownloader(HttpMessageHandler handler, TimeSpan timeout, TimeSpan retryDelay) { client = new HttpClient(handler); client.Timeout = timeout; client.MaxResponseContentBufferSize = 2 * 1024 * 1024; this.retryDelay = retryDelay; }
        public async Task<string> DownloadAsync(Uri uri, CancellationToken token)
        {
            Exception lastError = null;
            // Two attempts at most, with a delay only after the first.
            for (int attempt = 0; attempt < 2; attempt++)
            {
                token.ThrowIfCancellationRequested();
                try
                {
                    using (var response = await client.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, token))
                    {
                        int status = (int)response.StatusCode;
                        // 408, 429 and 5xx are treated as transient and retried through the
                        // HttpRequestException catch. Other failures, such as 404, raise
                        // InvalidDataException, which escapes without a retry and skips the row.
                        if (status == 408 || status == 429 || status >= 500) throw new HttpRequestException("Errore HTTP temporaneo: " + status);
                        if (!response.IsSuccessStatusCode) throw new InvalidDataException("Errore HTTP: " + status);
                        // With ResponseHeadersRead the body is not buffered by the client;
                        // ReadLimitedAsync enforces the size limit while streaming.
                        return await ReadLimitedAsync(response.Content, token);
                    }
                }
                catch (OperationCanceledException ex) { token.ThrowIfCancellationRequested(); lastError = ex; }
                catch (HttpRequestException ex) { lastError = ex; }
                catch (IOException ex) { lastError = ex; }
                // A cancel during this delay throws straight out instead of retrying.
                if (attempt == 0) await Task.Delay(retryDelay, token);
            }
            // lastError is always set here, since every way of reaching this line passes through
            // one of the catches.
            throw new NetworkUnavailableException(lastError);
        }
        public void Dispose() { client.Dispose(); }
        private async Task<string> ReadLimitedAsync(HttpContent content, CancellationToken token)
        {
            long limit = client.MaxResponseContentBufferSize;
            // An absent Content-Length makes this comparison false, so only the streaming check
            // applies.
            if (content.Headers.ContentLength > limit) throw new InvalidDataException("Pagina oltre il limite di 2 MB.");
            using (var deadline = CancellationTokenSource.CreateLinkedTokenSource(token))
            using (var stream = await content.ReadAsStreamAsync())
            using (var buffer = new MemoryStream())
            {
                // The body read gets its own deadline, the same length as the client timeout. If
                // it expires while the caller's token is live, DownloadAsync treats it as a
                // retryable failure.
                deadline.CancelAfter(client.Timeout);
                var chunk = new byte[81920]; int read;
                while ((read = await stream.ReadAsync(chunk, 0, chunk.Length, deadline.Token)) > 0)
                {
                    // Example: 2,080,000 bytes buffered plus an 81,920-byte chunk exceeds
                    // 2,097,152, so the page is rejected.
                    if (buffer.Length + read > limit) throw new InvalidDataException("Pagina oltre il limite di 2 MB.");
                    buffer.Write(chunk, 0, read);
                }
                // The original Content-Type is copied so ReadAsStringAsync can choose the charset
                // from the header.
                using (var copy = new ByteArrayContent(buffer.ToArray())) { copy.Headers.ContentType = content.Headers.ContentType; return await copy.ReadAsStringAsync(); }
            }
        }
    }

    internal static class RtPageParser
    {
        /// <summary>
        /// Fields are read by fixed li positions. Any structural mismatch throws
        /// InvalidDataException, which makes the caller skip the row.
        /// </summary>
        public static Dictionary<string,object> Parse(string html)
        {
            if (string.IsNullOrWhiteSpace(html)) throw new InvalidDataException("Pagina vuota.");
            // Rejects truncated downloads that lack a closing html tag.
            if (html.IndexOf("</html>", StringComparison.OrdinalIgnoreCase) < 0) throw new InvalidDataException("Documento HTML incompleto.");
            using (var config = new Aspose.Html.Configuration())
            {
                config.Security = Sandbox.Plugins | Sandbox.Scripts | (Sandbox)2048;
                // Inserted first so it sees every resource request before the default handlers.
                config.GetService<Aspose.Html.Services.INetworkService>().MessageHandlers.Insert(0, new BlockResources());
                // The base URI uses the reserved .invalid domain, so relative links cannot resolve
                // to a reachable host.
                using (var document = new HTMLDocument(html, "http://offline.invalid/", config))
                {
                    // At least 26 items are needed because the highest index read is 25.
                    var items = document.QuerySelectorAll("li"); if (items.Length < 26) throw new InvalidDataException("Pagina incompleta o formato cambiato.");
                    // The "Stato:" prefix is six characters; the rest, trimmed, must be non-empty.
                    string stato = items[1].TextContent.Trim(); if (!stato.StartsWith("Stato:", StringComparison.OrdinalIgnoreCase)) throw new InvalidDataException("Stato non riconosciuto."); stato = stato.Substring(6).Trim();
                    if (stato.Length == 0) throw new InvalidDataException("Stato vuoto.");
                    var values = new Dictionary<string,object> { { "Stato", stato } };
                    // PivaLab is the last 11 characters, added only if all of them are digits.
                    AddDate(values,"DataUltimaVisita",items[13].TextContent); string piva = Tail(items[15].TextContent.Trim(),11); if (piva.Length == 11 && AllDigits(piva)) values.Add("PivaLab",piva);
                    AddDate(values,"DataUltimaTrasm",items[18].TextContent); AddDate(values,"DataUpdateFW",items[20].TextContent);
                    // Firmware fields use the element's inner HTML, not its text.
                    AddFirmware(values,"FW",((HTMLElement)items[21]).InnerHTML); AddFirmware(values,"FWProduttore",((HTMLElement)items[25]).InnerHTML);
                    AddPosConnections(values, document);
                    return values;
                }
            }
        }

        /// <summary>
        /// Adds PosCollega only when the section is fully consistent. Any unexpected structure
        /// returns silently without adding it, and the other fields are kept.
        /// </summary>
        private static void AddPosConnections(Dictionary<string, object> values, HTMLDocument document)
        {
            NodeList items = document.QuerySelectorAll("#contenuto ul.file-info > li");
            Node heading = null;
            int declared = 0;
            foreach (Node item in items)
            {
                string headingText = NormalizeText(item.TextContent);
                if (!headingText.StartsWith("Elenco collegamenti attivi", StringComparison.OrdinalIgnoreCase)) continue;
                Match match = Regex.Match(headingText, @"^Elenco collegamenti attivi\s*\((\d+)\)$", RegexOptions.IgnoreCase);
                // A second heading, or one without a numeric count, abandons the section.
                if (heading == null && match.Success && int.TryParse(match.Groups[1].Value, out declared)) heading = item;
                else return;
            }
            if (heading == null) return;

            var links = new List<string>();
            bool hasBoundary = false, hasNoLinks = false;
            // Walks the siblings after the heading until a hr or the next section title.
            for (Node node = heading.NextSibling; node != null; node = node.NextSibling)
            {
                HTMLElement item = node as HTMLElement;
                if (item == null) continue;
                string text = NormalizeText(item.TextContent);
                if (item.TagName.Equals("HR", StringComparison.OrdinalIgnoreCase) || text.Equals("Elenco matricole Qrcode visualizzati", StringComparison.OrdinalIgnoreCase)) { hasBoundary = true; break; }
                // Any other element before the boundary makes the structure unrecognised.
                if (!item.TagName.Equals("LI", StringComparison.OrdinalIgnoreCase)) return;
                // Skips blank items and the column header line.
                if (text == "" || text.Equals("CF Acquirer - Terminal ID del POS", StringComparison.OrdinalIgnoreCase)) continue;
                if (text.Equals("Nessun collegamento attivo", StringComparison.OrdinalIgnoreCase)) { hasNoLinks = true; continue; }
                // Example: "ABC123 -  T01" is stored as "ABC123 - T01".
                Match link = Regex.Match(text, @"^([A-Za-z0-9]+)\s+-\s+(.+)$");
                if (!link.Success) return;
                links.Add(link.Groups[1].Value + " - " + link.Groups[2].Value.Trim());
            }
            // Example: a declared count of 2, two links, no "Nessun collegamento attivo" marker
            // and a boundary is accepted. A declared 0 requires the marker and no links.
            if (!hasBoundary || links.Count != declared || (declared == 0 ? !hasNoLinks : hasNoLinks)) return;

            string value = string.Join("\r\n", links);
            // Matches the 4000-character parameter size in BuildUpdate. Throwing here skips the
            // row instead of failing the save.
            if (value.Length > 4000) throw new InvalidDataException("Elenco POS oltre il limite di PosCollega (4000 caratteri).");
            values.Add("PosCollega", value);
        }

        /// <summary>
        /// Collapses whitespace runs to single spaces; null becomes "".
        /// </summary>
        private static string NormalizeText(string text) { return Regex.Replace(text ?? "", @"\s+", " ").Trim(); }
        /// <summary>
        /// Returns "" for short input, so the callers' length and format checks fail.
        /// </summary>
        private static string Tail(string value,int count) { return value.Length >= count ? value.Substring(value.Length - count) : ""; }
        private static bool AllDigits(string value) { foreach (char c in value) if (c < '0' || c > '9') return false; return true; }
        /// <summary>
        /// Parses the last 10 characters in three formats and stores the date at 12:00. Years
        /// before 1753 are dropped because SQL DateTime cannot hold them.
        /// </summary>
        private static void AddDate(Dictionary<string,object>v,string n,string t) { DateTime d; if (DateTime.TryParseExact(Tail(t.Trim(),10),new[]{"dd/MM/yyyy","dd-MM-yyyy","yyyy-MM-dd"},CultureInfo.InvariantCulture,DateTimeStyles.None,out d) && d.Year>=1753) v.Add(n,d.Date.AddHours(12)); }
        /// <summary>
        /// Keeps whatever follows the first 30 characters, if anything non-blank remains.
        /// </summary>
        private static void AddFirmware(Dictionary<string,object>v,string n,string t) { if (t.Length>30 && t.Substring(30).Trim().Length>0) v.Add(n,t.Substring(30).Trim()); }

        private sealed class BlockResources : MessageHandler
        {
            public override void Invoke(INetworkOperationContext context)
            {
                // Only about: and data: requests proceed; every other request gets an empty 200
                // response, so nothing is fetched over the network.
                if (context.Request.RequestUri.Protocol == "about:" || context.Request.RequestUri.Protocol == "data:") Next(context);
                else context.Response = new ResponseMessage(HttpStatusCode.OK) { Request = context.Request, Content = new Aspose.Html.Net.StringContent("") };
            }
        }
    }

    internal sealed class SqlRtRepository : IRtRepository
    {
        private readonly string connectionString;
        /// <summary>
        /// Connects within 10 s with no automatic connection retry.
        /// </summary>
        public SqlRtRepository(string connectionString) { var builder = new SqlConnectionStringBuilder(connectionString); builder.ConnectTimeout = 10; builder.ConnectRetryCount = 0; this.connectionString = builder.ConnectionString; }
        public async Task<List<RtRow>> ReadAsync(CancellationToken token)
        {
            using (var deadline = CancellationTokenSource.CreateLinkedTokenSource(token))
            using (var connection = new SqlConnection(connectionString))
            using (var command = new SqlCommand("SELECT idLavorazione, URLQRCODE FROM Tab_Lavorazione WHERE LEN(URLQRCODE)>10", connection))
            {
                // The whole read is bounded to 30 s. Expiry raises OperationCanceledException,
                // which the form reports as a database read timeout.
                deadline.CancelAfter(TimeSpan.FromSeconds(30)); command.CommandTimeout = 20;
                await connection.OpenAsync(deadline.Token);
                // LEN(URLQRCODE) > 10 leaves out NULL and short values before they reach
                // GetString.
                var rows = new List<RtRow>(); using (var reader = await command.ExecuteReaderAsync(deadline.Token)) while (await reader.ReadAsync(deadline.Token)) rows.Add(new RtRow { Id = reader.GetValue(0), Url = reader.GetString(1) });
                return rows;
            }
        }
        /// <summary>
        /// Column names come only from this fixed list and values go in as parameters. The SET
        /// clause includes only the keys present, in a fixed order.
        /// </summary>
        internal static SqlCommand BuildUpdate(RtRow row, Dictionary<string,object> values)
        {
            var command = new SqlCommand(); var sets = new List<string>(); object v;
            foreach (string name in new[]{"Stato","DataUltimaVisita","PivaLab","DataUltimaTrasm","DataUpdateFW","FW","FWProduttore","PosCollega"}) if (values.TryGetValue(name, out v))
            {
                if (name == "PosCollega" && ((string)v).Length > 4000) { command.Dispose(); throw new InvalidDataException("PosCollega supera 4000 caratteri."); }
                // String sizes follow the value length, minimum 1; DateTime values use
                // SqlDbType.DateTime.
                sets.Add("[" + name + "] = @" + name); var p = command.Parameters.Add("@" + name, v is DateTime ? SqlDbType.DateTime : SqlDbType.NVarChar); p.Value = v; if (v is string) p.Size = Math.Max(1, ((string)v).Length);
                // PosCollega always gets size 4000.
                if (name == "PosCollega") p.Size = 4000;
            }
            if (sets.Count == 0) { command.Dispose(); throw new InvalidDataException("Nessun dato valido."); }
            // AddWithValue infers the @id type from whatever object the reader returned.
            command.CommandText = "UPDATE Tab_Lavorazione SET " + string.Join(", ", sets) + " WHERE idLavorazione = @id"; command.Parameters.AddWithValue("@id", row.Id); command.CommandTimeout = 20;
            return command;
        }
        public async Task SaveAsync(RtRow row, Dictionary<string,object> values, CancellationToken token)
        {
            // Zero affected rows throws, ends the run in the form's general catch and leaves
            // SaveUncertain true.
            using (var connection = new SqlConnection(connectionString)) using (var command = BuildUpdate(row, values)) { await connection.OpenAsync(token); command.Connection = connection; int affected = await command.ExecuteNonQueryAsync(token); if (affected == 0) throw new InvalidOperationException("Record non piu presente nel database."); }
        }
    }
}
