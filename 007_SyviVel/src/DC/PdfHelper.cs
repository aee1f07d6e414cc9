/*
 * Downloads the printable PDF of a commercial document from the Agenzia Entrate services site
 * using a caller-supplied session cookie jar, and opens a file with the shell. ScaricaPdfDocumento
 * checks its inputs and creates the folder if needed. It builds a URL carrying a timestamp and the
 * regalo flag, then issues one blocking GET. On a non-success status it throws with the status
 * code and response body. Otherwise it takes the file name from Content-Disposition when that name
 * passes the checks, writes the bytes and returns the path, which ApriPdf can then open.
 */
using System;
using System.IO;
using System.Net;
using System.Windows.Forms;

namespace SyviVel.DC
{
    public static class PdfHelper
    {
        /// <summary>
        /// The call blocks until the download ends because every async step is waited on with
        /// .Result. Network failures therefore surface as AggregateException.
        /// </summary>
        public static string ScaricaPdfDocumento(
                string idtrx,
                CookieContainer cookieJar,
                string cartellaDestinazione,
                bool regalo)
        {
            if (string.IsNullOrWhiteSpace(idtrx))
                throw new Exception("idtrx vuoto.");

            if (cookieJar == null)
                throw new Exception("CookieContainer nullo.");

            if (string.IsNullOrWhiteSpace(cartellaDestinazione))
                throw new Exception("Cartella destinazione non valida.");

            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(cartellaDestinazione))
                Directory.CreateDirectory(cartellaDestinazione);

            // QUERY PDF
            string v = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();
            // v changes every millisecond, so repeated downloads of the same idtrx never reuse a
            // URL.
            string url =
                "https://ivaservizi.agenziaentrate.gov.it/ser/api/documenti/v1/doc/documenti/" + idtrx +
                "/stampa/?v=" + v +
                "&regalo=" + (regalo ? "true" : "false");

            using (var handler = new System.Net.Http.HttpClientHandler())
            {
                // Cookies the server sets are stored back into the caller's container, so the
                // caller's session is updated in place.
                handler.CookieContainer = cookieJar;
                handler.UseCookies = true;
                using (var client = new System.Net.Http.HttpClient(handler))
                {
                    client.DefaultRequestHeaders.Clear();
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Accept", "application/pdf,application/octet-stream,*/*");
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Origin", "https://ivaservizi.agenziaentrate.gov.it");
                    client.DefaultRequestHeaders.TryAddWithoutValidation("Referer", "https://ivaservizi.agenziaentrate.gov.it/ser/documenticommercialionline/");
                    client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "Mozilla/5.0");

                    var resp = client.GetAsync(url).Result;

                    if (!resp.IsSuccessStatusCode)
                    {
                        string errBody = resp.Content.ReadAsStringAsync().Result;
                        throw new Exception("Errore download PDF: " + (int)resp.StatusCode + " - " + errBody);
                    }

                    byte[] pdfBytes = resp.Content.ReadAsByteArrayAsync().Result;

                    // nome file: proviamo a prenderlo dagli header, altrimenti usiamo uno standard
                    string nomeFile = "DocumentoCommerciale_" + idtrx + ".pdf";

                    // Example: a header name of "a/b.pdf" loses its quotes, then everything up to
                    // the last slash, leaving b.pdf. Names that are blank, dot or double dot, or
                    // that contain invalid characters, fall back to the default.
                    if (resp.Content.Headers.ContentDisposition != null &&
                        !string.IsNullOrWhiteSpace(resp.Content.Headers.ContentDisposition.FileName))
                    {
                        string nomeHeader = resp.Content.Headers.ContentDisposition.FileName.Trim('"');
                        // LastIndexOfAny returns -1 when there is no separator, so +1 keeps the
                        // whole name.
                        nomeHeader = nomeHeader.Substring(nomeHeader.LastIndexOfAny(new[] { '/', '\\' }) + 1).Trim();

                        if (!string.IsNullOrWhiteSpace(nomeHeader) &&
                            nomeHeader != "." && nomeHeader != ".." &&
                            nomeHeader.IndexOfAny(Path.GetInvalidFileNameChars()) < 0)
                        {
                            nomeFile = nomeHeader;
                        }
                    }

                    string pathCompleto = Path.Combine(cartellaDestinazione, nomeFile);
                    // An existing file with the same name is overwritten.
                    File.WriteAllBytes(pathCompleto, pdfBytes);

                    return pathCompleto;
                }
            }
        }
        /// <summary>
        /// A blank path is ignored silently, while a missing file throws. UseShellExecute hands the
        /// file to whatever program is associated with its extension.
        /// </summary>
        public static void ApriPdf(string pathFile)
        {
            if (string.IsNullOrWhiteSpace(pathFile)) return;

            if (!File.Exists(pathFile))
                throw new Exception("File PDF non trovato: " + pathFile);

            var psi = new System.Diagnostics.ProcessStartInfo
            {
                FileName = pathFile,
                UseShellExecute = true
            };

            System.Diagnostics.Process.Start(psi);
        }
    }
}
