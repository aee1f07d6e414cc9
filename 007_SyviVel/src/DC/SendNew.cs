/*
 * Sends commercial documents to the Agenzia Entrate online service over a session held in a cookie
 * container. SendDC_New first makes three preparatory calls in a fixed order: setUserChoice,
 * info/me and dati fiscali. If any of them does not answer 200, it returns a failure Esito for
 * every input document and posts nothing. Otherwise it serializes each document and POSTs it on
 * its own, collecting either the server's parsed Esito or a locally built failure. The helpers
 * supply the shared headers, the all-failed list and the timestamp used as the v query value.
 */
using DC;
using Esiti;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Net;

namespace SyviVel.DC
{
    public class SendNew
    {
        /// <summary>
        /// Every path returns exactly one entry per element of dc, in input order, so results can
        /// be paired by index. An empty dc still makes the three preparatory calls and returns an
        /// empty list.
        /// </summary>
        public List<Esito> SendDC_New(List<RootObject> dc,string cf,string piva,CookieContainer cookieJar)
        {
            List<Esiti.Esito> risposte = new List<Esiti.Esito>();

            // This assignment is process-wide and applies to every later ServicePointManager
            // connection, not only these requests.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            // STEP 5

            var client5 = new RestClient(
                "https://ivaservizi.agenziaentrate.gov.it/instr/instradamento-fatture-rest/rs/setUserChoice?v=" +
                UnixTime());

            // Every client in this method shares the same jar, so cookies set by one step are sent
            // with the next.
            client5.CookieContainer = cookieJar;

            var req5 = new RestRequest(Method.POST);
            AddHeaders(req5, "https://portale.agenziaentrate.gov.it/PortaleWeb/home?to=FATBTB");

            // cf and piva are concatenated into the JSON text as they are, without escaping.
            string body5 =
                "{\"cf\":\"" + cf + "\",\"pIva\":\"" + piva + "\",\"tipoutenza\":\"meStesso\"}";

            req5.AddParameter("application/json", body5, ParameterType.RequestBody);

            IRestResponse resp5 = client5.Execute(req5);

            // Any status other than 200, including other 2xx codes, aborts the whole batch before
            // any document is sent.
            if (resp5.StatusCode != HttpStatusCode.OK)
                return ErroreGlobale(dc, "Errore setUserChoice");

            // STEP 6

            var client6 = new RestClient(
                "https://ivaservizi.agenziaentrate.gov.it/common/testata/v1/info/me?v=" +
                UnixTime());

            client6.CookieContainer = cookieJar;

            var req6 = new RestRequest(Method.GET);
            AddHeaders(req6, "https://ivaservizi.agenziaentrate.gov.it/ser/documenticommercialionline/");

            IRestResponse resp6 = client6.Execute(req6);

            // Same all-or-nothing rule as setUserChoice, applied after the user choice has been
            // accepted.
            if (resp6.StatusCode != HttpStatusCode.OK)
                return ErroreGlobale(dc, "Errore info/me");

            // STEP 7

            var client7 = new RestClient(
                "https://ivaservizi.agenziaentrate.gov.it/ser/api/documenti/v1/doc/documenti/dati/fiscali?v=" +
                UnixTime());

            client7.CookieContainer = cookieJar;

            var req7 = new RestRequest(Method.GET);
            AddHeaders(req7, "https://ivaservizi.agenziaentrate.gov.it/ser/documenticommercialionline/");

            IRestResponse resp7 = client7.Execute(req7);

            if (resp7.StatusCode != HttpStatusCode.OK)
                return ErroreGlobale(dc, "Errore dati fiscali");

            // STEP 8 - INVIO REALE DOCUMENTI

            foreach (var documento in dc)
            {
                // A new client per document gives each POST a fresh v value in its URL.
                var client8 = new RestClient(
                    "https://ivaservizi.agenziaentrate.gov.it/ser/api/documenti/v1/doc/documenti/?v=" +
                    UnixTime());

                client8.CookieContainer = cookieJar;

                var req8 = new RestRequest(Method.POST);
                AddHeaders(req8, "https://ivaservizi.agenziaentrate.gov.it/ser/documenticommercialionline/");
                req8.AddHeader("Content-Type", "application/json");
                // Null properties are left out of the JSON entirely rather than being sent as
                // null.
                var settings = new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore
                };
                string json = JsonConvert.SerializeObject(documento, settings);
                
                req8.AddParameter("application/json", json, ParameterType.RequestBody);

                IRestResponse resp8 = client8.Execute(req8);

                // A failed POST records the numeric status, for example 401 becomes codice "401",
                // and the loop continues with the next document.
                if (resp8.StatusCode != HttpStatusCode.OK)
                {
                    risposte.Add(new Esito
                    {
                        esito = false,
                        errori = new List<Errore>
                        {
                            new Errore
                            {
                                codice = ((int)resp8.StatusCode).ToString(),
                                descrizione = "Errore POST documento"
                            }
                        }
                    });
                }
                else
                {
                    try
                    {
                        // Only JsonException is caught. A body that deserializes to nothing adds a
                        // null entry.
                        risposte.Add(JsonConvert.DeserializeObject<Esito>(resp8.Content));
                    }
                    catch (JsonException)
                    {
                        risposte.Add(new Esito
                        {
                            esito = false,
                            errori = new List<Errore>
                            {
                                new Errore
                                {
                                    // This branch runs only after a 200, so codice is always "200"
                                    // here.
                                    codice = ((int)resp8.StatusCode).ToString(),
                                    descrizione = "Risposta POST documento non valida"
                                }
                            }
                        });
                    }
                }
            }

            return risposte;
        }

        // ==========================================
        // FUNZIONI DI SUPPORTO
        // ==========================================

        void AddHeaders(RestRequest req, string referer)
        {
            req.AddHeader("User-Agent", "Mozilla/5.0");
            req.AddHeader("Accept", "application/json, text/plain, */*");
            req.AddHeader("Origin", "https://ivaservizi.agenziaentrate.gov.it");
            req.AddHeader("Referer", referer);
        }

        /// <summary>
        /// Builds one failure per document carrying the same message and codice "ERR", keeping the
        /// one-entry-per-document shape.
        /// </summary>
        List<Esiti.Esito> ErroreGlobale(List<RootObject> dc, string msg)
        {
            List<Esiti.Esito> risposte = new List<Esiti.Esito>();

            foreach (var d in dc)
            {
                risposte.Add(new Esiti.Esito
                {
                    esito = false,
                    errori = new List<Errore>
                    {
                        new Errore { codice = "ERR", descrizione = msg }
                    }
                });
            }

            return risposte;
        }

        /// <summary>
        /// Milliseconds since the Unix epoch as a decimal string, used as the v parameter so each
        /// URL differs.
        /// </summary>
        string UnixTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }

    }
}
