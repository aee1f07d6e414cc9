/*
 * Submits a batch of RootObject documents over one cookie session and returns one Esito per
 * document, in input order. Three preparatory calls (setUserChoice, info/me and dati fiscali) must
 * each return exactly HTTP 200. If any of them fails, ErroreGlobale fills the result with the same
 * failure for every document and none is posted. After that, each document is serialized and
 * posted separately, and its outcome is either built from the status code or read from the
 * response body. All requests share cookieJar, so the order of calls matters.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace LormeVan.DC
{
    public class SendNew
    {
        public List<Esiti.Esito> SendDC_New(List<RootObject> dc, string cf, string piva, CookieContainer cookieJar)
        {
            List<Esiti.Esito> isPlaceEnco = new List<Esiti.Esito>();

            // ServicePointManager is process-wide, so this forces TLS 1.2 for every later
            // connection in the process, not only these requests.
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;

            RestSharp.RestClient client;
            RestSharp.RestRequest request;
            RestSharp.IRestResponse response;

            // 1) setUserChoice
            client = new RestSharp.RestClient(
                SessioneHelper.IvaServizi + "/instr/instradamento-fatture-rest/rs/setUserChoice?v=" + UnixTime());
            client.CookieContainer = cookieJar;

            request = new RestSharp.RestRequest(RestSharp.Method.POST);

            // referer su portale
            AddHeaders(request, SessioneHelper.Portale + "/PortaleWeb/home?to=FATBTB");

            // The fixed tipoutenza value meStesso is sent together with the caller's cf and piva.
            var body = "{\"cf\":\"" + cf + "\",\"pIva\":\"" + piva + "\",\"tipoutenza\":\"meStesso\"}";
            request.AddParameter("application/json", body, RestSharp.ParameterType.RequestBody);

            response = client.Execute(request);
            // Only status OK counts as success; any other code, including other 2xx codes, ends
            // the whole batch.
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return ErroreGlobale(dc, "Errore setUserChoice");

            // 2) info/me
            client = new RestSharp.RestClient(
                SessioneHelper.IvaServizi + "/common/testata/v1/info/me?v=" + UnixTime());
            client.CookieContainer = cookieJar;

            request = new RestSharp.RestRequest(RestSharp.Method.GET);
            AddHeaders(request, SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");

            response = client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return ErroreGlobale(dc, "Errore info/me");

            // 3) dati fiscali
            client = new RestSharp.RestClient(
                SessioneHelper.IvaServizi + "/ser/api/documenti/v1/doc/documenti/dati/fiscali?v=" + UnixTime());
            client.CookieContainer = cookieJar;

            request = new RestSharp.RestRequest(RestSharp.Method.GET);
            AddHeaders(request, SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");

            response = client.Execute(request);
            if (response.StatusCode != System.Net.HttpStatusCode.OK)
                return ErroreGlobale(dc, "Errore dati fiscali");

            // 4) invio documenti
            foreach (RootObject d in dc)
            {
                // Each post gets its own client so the v query value is regenerated per document.
                client = new RestSharp.RestClient(
                    SessioneHelper.IvaServizi + "/ser/api/documenti/v1/doc/documenti/?v=" + UnixTime());
                client.CookieContainer = cookieJar;

                request = new RestSharp.RestRequest(RestSharp.Method.POST);
                AddHeaders(request, SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");

                // aggiungo solo header specifico per Content-Type
                request.AddHeader("Content-Type", "application/json");

                // Ignoring nulls omits unset properties from the JSON; for example, a null
                // resoAnnullo is left out rather than sent as null.
                var json = Newtonsoft.Json.JsonConvert.SerializeObject(d, new Newtonsoft.Json.JsonSerializerSettings
                {
                    NullValueHandling = Newtonsoft.Json.NullValueHandling.Ignore
                });

                request.AddParameter("application/json", json, RestSharp.ParameterType.RequestBody);

                response = client.Execute(request);
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    // The failure entry records the HTTP code as text, for example "400", and
                    // leaves idtrx and progressivo null.
                    isPlaceEnco.Add(new Esiti.Esito
                    {
                        esito = false,
                        errori = new List<Esiti.Errore>
                        {
                            new Esiti.Errore
                            {
                                codice = ((int)response.StatusCode).ToString(),
                                descrizione = "Errore POST documento"
                            }
                        }
                    });
                }
                else
                {
                    // A 200 response is parsed as an Esito, so its esito and errori fields come
                    // from the server and can still report a rejection.
                    isPlaceEnco.Add(Newtonsoft.Json.JsonConvert.DeserializeObject<Esiti.Esito>(response.Content));
                }
            }

            return isPlaceEnco;
        }

        private void AddHeaders(RestSharp.RestRequest req, string referer)
        {
            req.AddHeader("User-Agent", "Mozilla/5.0");
            req.AddHeader("Accept", "application/json, text/plain, */*");
            req.AddHeader("Origin", SessioneHelper.IvaServizi);
            req.AddHeader("Referer", referer);
        }

        /// <summary>
        /// Produces one failure entry per input document, so results stay aligned with dc; an empty
        /// dc gives an empty list.
        /// </summary>
        private List<Esiti.Esito> ErroreGlobale(List<RootObject> dc, string msg)
        {
            List<Esiti.Esito> res = new List<Esiti.Esito>();
            foreach (var d in dc)
            {
                res.Add(new Esiti.Esito
                {
                    esito = false,
                    errori = new List<Esiti.Errore>
                    {
                        new Esiti.Errore { codice = "ERR", descrizione = msg }
                    }
                });
            }
            return res;
        }

        /// <summary>
        /// The millisecond UTC timestamp is used as the v query value on every request.
        /// </summary>
        private string UnixTime()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
        }
    }
}
