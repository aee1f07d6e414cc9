/*
 * Downloads the PDF of a submitted document and opens files with the shell. ScaricaPdfDocumento
 * uses the caller's CookieContainer to reuse an existing session against
 * SessioneHelper.IvaServizi, saves the response bytes into the target folder, and returns the full
 * path. ApriPdf takes such a path and launches it with the default associated viewer.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Diagnostics;

namespace LormeVan.DC
{
    public static class PdfHelper
    {
        public static string ScaricaPdfDocumento(
            string idtrx,
            CookieContainer cookieJar,
            string cartellaDestinazione,
            bool regalo)
        {
            // All three arguments are checked before any folder is created or request is sent.
            if (string.IsNullOrWhiteSpace(idtrx))
                throw new Exception("idtrx vuoto.");

            if (cookieJar == null)
                throw new Exception("CookieContainer nullo.");

            if (string.IsNullOrWhiteSpace(cartellaDestinazione))
                throw new Exception("Cartella destinazione non valida.");

            if (!Directory.Exists(cartellaDestinazione))
                Directory.CreateDirectory(cartellaDestinazione);

            // The current time in milliseconds changes the query string on every call; the instant
            // is the same whatever the local offset.
            string v = DateTimeOffset.Now.ToUnixTimeMilliseconds().ToString();

            string url =
                SessioneHelper.IvaServizi + "/ser/api/documenti/v1/doc/documenti/" +
                idtrx +
                "/stampa/?v=" + v +
                "&regalo=" + (regalo ? "true" : "false");

            // The handler uses the caller's container, so session cookies are sent, and any
            // cookies the server sets are written back into that same container.
            using (var handler = new HttpClientHandler())
            {
                handler.CookieContainer = cookieJar;
                handler.UseCookies = true;

                using (var http = new HttpClient(handler))
                {
                    http.DefaultRequestHeaders.Clear();
                    http.DefaultRequestHeaders.TryAddWithoutValidation("Accept", "application/pdf,application/octet-stream,*/*");
                    http.DefaultRequestHeaders.TryAddWithoutValidation("Origin", SessioneHelper.IvaServizi);
                    http.DefaultRequestHeaders.TryAddWithoutValidation("Referer", SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");
                    http.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "Mozilla/5.0");

                    // The call blocks on Result, so the calling thread waits for the whole
                    // download.
                    var resp = http.GetAsync(url).Result;

                    if (!resp.IsSuccessStatusCode)
                    {
                        // On a non-success status, the response body text is included in the
                        // exception message along with the numeric code.
                        string errBody = resp.Content.ReadAsStringAsync().Result;
                        throw new Exception(
                            "Errore download PDF: " + (int)resp.StatusCode + " - " + errBody);
                    }

                    byte[] pdfBytes = resp.Content.ReadAsByteArrayAsync().Result;

                    string suggestedName = "DocumentoCommerciale_" + idtrx + ".pdf";

                    if (resp.Content.Headers.ContentDisposition != null &&
                        !string.IsNullOrWhiteSpace(resp.Content.Headers.ContentDisposition.FileName))
                    {
                        // A server-supplied file name replaces the default
                        // DocumentoCommerciale_<idtrx>.pdf name, with surrounding quotes removed.
                        suggestedName = resp.Content.Headers.ContentDisposition.FileName.Trim('"');
                    }

                    string fullPath = Path.Combine(cartellaDestinazione, suggestedName);
                    // An existing file with the same name is overwritten.
                    File.WriteAllBytes(fullPath, pdfBytes);

                    return fullPath;
                }
            }
        }

        public static void ApriPdf(string pathFile)
        {
            // A blank path is ignored silently, while a non-blank path to a missing file throws.
            if (string.IsNullOrWhiteSpace(pathFile))
                return;

            if (!File.Exists(pathFile))
                throw new Exception("File PDF non trovato: " + pathFile);

            var psi = new ProcessStartInfo();
            psi.FileName = pathFile;          // apre con visualizzatore predefinito
            // Shell execution is required to open a document by its file association rather than
            // as an executable.
            psi.UseShellExecute = true;

            Process.Start(psi);
        }
    }
}
