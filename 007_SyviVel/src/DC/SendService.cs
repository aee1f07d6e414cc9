/*
 * Sends each commercial document as JSON to the tax agency's document endpoint, reusing a cookie
 * container that already holds a logged-in session, and returns one Esito per input document in
 * the same order. Before anything is posted, two GET probes check the session: the user-info call
 * must mention utenteAutenticato and the fiscal-data call must mention identificativiFiscali. If
 * either probe fails, every document gets the same failed result and none is sent. A failure on a
 * single document, whether a non-200 status or an exception, is recorded and the loop moves on to
 * the next document. Shared helpers add browser-like headers and a millisecond timestamp query
 * value.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using Esiti;
using Newtonsoft.Json;
using RestSharp;

namespace SyviVel.DC
{
    public class SendService
    {
        public List<Esito> SendDC_DopoLogin(List<DC.RootObject> documenti, CookieContainer cookieJar)
        {
            var output = new List<Esito>();

            // The user-info probe runs first, so an expired session is reported as a session error
            // rather than as a missing document context.
            if (!TestInfoMe(cookieJar))
                return ErroreGlobale(documenti, "Sessione non valida (info/me)");

            if (!TestDatiFiscali(cookieJar))
                return ErroreGlobale(documenti, "Contesto documento non disponibile");

            foreach (var doc in documenti)
            {
                try
                {
                    // A new client is built for each document so that each URL carries a fresh
                    // timestamp, while the shared cookie container keeps the same session.
                    var client = new RestClient(
                        "https://ivaservizi.agenziaentrate.gov.it/ser/api/documenti/v1/doc/documenti/?v="
                        + UnixTime()
                    );
                    client.CookieContainer = cookieJar;

                    var req = new RestRequest(Method.POST);
                    AddHeaders(req);

                    // Null properties are left out of the JSON body instead of being sent as
                    // explicit nulls.
                    var settings = new JsonSerializerSettings
                    {
                        NullValueHandling = NullValueHandling.Ignore
                    };

                    var json = JsonConvert.SerializeObject(doc, settings);
                    req.AddParameter("application/json", json, ParameterType.RequestBody);

                    var resp = client.Execute(req);

                    // Only exactly 200 counts as success, so a 201 would be recorded as a failure
                    // with codice "201".
                    if (resp.StatusCode != HttpStatusCode.OK)
                    {
                        output.Add(new Esito
                        {
                            esito = false,
                            errori = new List<Errore>
                            {
                                new Errore {
                                    codice = ((int)resp.StatusCode).ToString(),
                                    descrizione = "Errore POST documento"
                                }
                            }
                        });
                        continue;
                    }

                    // The body of a 200 response is parsed directly as an Esito, and a parse
                    // exception falls through to the catch below.
                    output.Add(JsonConvert.DeserializeObject<Esito>(resp.Content));
                }
                catch (Exception ex)
                {
                    // The exception message becomes the description under codice "EX", so later
                    // documents are still attempted.
                    output.Add(new Esito
                    {
                        esito = false,
                        errori = new List<Errore>
                        {
                            new Errore { codice = "EX", descrizione = ex.Message }
                        }
                    });
                }
            }

            return output;
        }

        // --------------------
        // TEST SESSIONE
        // --------------------
        private bool TestInfoMe(CookieContainer cookieJar)
        {
            var client = new RestClient(
                "https://ivaservizi.agenziaentrate.gov.it/common/testata/v1/info/me?v="
                + UnixTime()
            );
            client.CookieContainer = cookieJar;

            var req = new RestRequest(Method.GET);
            AddHeaders(req);

            var resp = client.Execute(req);
            // Both conditions must hold, so a 200 page that lacks the marker text still counts as
            // an invalid session.
            return resp.StatusCode == HttpStatusCode.OK
                   && resp.Content.Contains("utenteAutenticato");
        }

        private bool TestDatiFiscali(CookieContainer cookieJar)
        {
            var client = new RestClient(
                "https://ivaservizi.agenziaentrate.gov.it/ser/api/documenti/v1/doc/documenti/dati/fiscali?v="
                + UnixTime()
            );
            client.CookieContainer = cookieJar;

            var req = new RestRequest(Method.GET);
            AddHeaders(req);

            var resp = client.Execute(req);
            return resp.StatusCode == HttpStatusCode.OK
                   && resp.Content.Contains("identificativiFiscali");
        }

        // --------------------
        // COMMON
        // --------------------
        private void AddHeaders(RestRequest req)
        {
            req.AddHeader("Accept", "application/json, text/plain, */*");
            req.AddHeader("Origin", "https://ivaservizi.agenziaentrate.gov.it");
            req.AddHeader("Referer",
                "https://ivaservizi.agenziaentrate.gov.it/ser/documenticommercialionline/");
            req.AddHeader("User-Agent", "Mozilla/5.0");
            req.AddHeader("Content-Type", "application/json;charset=UTF-8");
        }

        /// <summary>
        /// Gives milliseconds since the Unix epoch, which changes on every call and is used as the
        /// v query value.
        /// </summary>
        private string UnixTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }

        /// <summary>
        /// Builds one identical failed Esito (codice "ERR") per document, so callers can still pair
        /// results with documents by index, and an empty input gives an empty list.
        /// </summary>
        private List<Esito> ErroreGlobale(List<DC.RootObject> docs, string msg)
        {
            var output = new List<Esito>();

            foreach (var d in docs)
            {
                output.Add(new Esito
                {
                    esito = false,
                    errori = new List<Errore>
                    {
                        new Errore { codice = "ERR", descrizione = msg }
                    }
                });
            }

            return output;
        }
    }
}
