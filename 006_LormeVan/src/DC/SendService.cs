/*
 * Posts commercial documents to the tax agency's documents API over a cookie session that is
 * already logged in. SendDC_DopoLogin first probes the session with two GETs, info/me and the
 * fiscal-data endpoint. If either probe fails, every document gets the same failed Esito and
 * nothing is sent. Otherwise each document is serialized to JSON without null fields, its VAT
 * rates are logged, and it is posted on its own, giving one Esito per document in input order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Esiti;
using System.Windows.Forms;
using System.Net.Http;
using RestSharp;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Management;

namespace LormeVan.DC
{
	public class SendService
	{
		public List<Esiti.Esito> SendDC_DopoLogin(List<DC.RootObject> documenti, CookieContainer cookieJar)
		{
			List<Esiti.Esito> esiti = new List<Esiti.Esito>();

			if(!TestInfoMe(cookieJar))
				return ErroreGlobale(documenti, "Sessione non valida (info/me)");

			if(!TestDatiFiscali(cookieJar))
				return ErroreGlobale(documenti, "Contesto documento non disponibile");

			foreach(var d in documenti)
			{
				try
				{
					var client = new RestClient(
						SessioneHelper.IvaServizi + "/ser/api/documenti/v1/doc/documenti/?v="
						+ UnixTime());
					client.CookieContainer = cookieJar;

					var req = new RestRequest(Method.POST);
					AddHeaders(req);

					var settings = new JsonSerializerSettings
					{
						NullValueHandling = NullValueHandling.Ignore
					};

					string body = JsonConvert.SerializeObject(d, settings);
					var jsonInvio = JObject.Parse(body);
					// The body is parsed again only to log each accounting element's aliquotaIVA.
					// The string body is what gets sent, not the parsed copy.
					var elementiInvio = jsonInvio.SelectToken("documentoCommerciale.elementiContabili") as JArray;
					if(elementiInvio != null)
					{
						for(int i = 0; i < elementiInvio.Count; i++)
						{
							Utility.Log("DIAGNOSTICA_IVA_DCW10 elemento=" + i +
								" aliquotaIVA=" + (string)elementiInvio[i]["aliquotaIVA"] +
								" eseguibile=" + Application.ExecutablePath);
						}
					}

					req.AddParameter("application/json", body, ParameterType.RequestBody);

					var resp = client.Execute(req);

					// Any status other than 200, including other 2xx codes, is recorded as a
					// failure with the numeric status, and the loop moves on to the next document.
					if(resp.StatusCode != HttpStatusCode.OK)
					{
						esiti.Add(new Esiti.Esito
						{
							esito=false,
							errori=new List<Esiti.Errore>
							{
								new Esiti.Errore
								{
									codice=((int)resp.StatusCode).ToString(),
									descrizione="Errore POST documento"
								}
							}
						});
						continue;
					}

					// On 200, the response body itself is deserialized as the Esito.
					esiti.Add(JsonConvert.DeserializeObject<Esiti.Esito>(resp.Content));
				}
				catch(Exception ex)
				{
					// An exception affects only the current document, so the remaining documents
					// are still sent.
					esiti.Add(new Esiti.Esito
					{
						esito=false,
						errori=new List<Esiti.Errore>
						{
							new Esiti.Errore
							{
								codice="EX",
								descrizione=ex.Message
							}
						}
					});
				}
			}

			return esiti;
		}

		// ===============================
		// TEST SESSIONE ADE
		// ===============================

		private bool TestInfoMe(CookieContainer cookieJar)
		{
			var client = new RestClient(
				SessioneHelper.IvaServizi + "/common/testata/v1/info/me?v="
				+ UnixTime());

			client.CookieContainer = cookieJar;

			var req = new RestRequest(Method.GET);
			AddHeaders(req);

			var resp = client.Execute(req);

			// Success needs both status 200 and the text utenteAutenticato in the body. A 200
			// without that text counts as an invalid session.
			return resp.StatusCode == HttpStatusCode.OK &&
				   resp.Content.Contains("utenteAutenticato");
		}

		private bool TestDatiFiscali(CookieContainer cookieJar)
		{
			var client = new RestClient(
				SessioneHelper.IvaServizi + "/ser/api/documenti/v1/doc/documenti/dati/fiscali?v="
				+ UnixTime());

			client.CookieContainer = cookieJar;

			var req = new RestRequest(Method.GET);
			AddHeaders(req);

			var resp = client.Execute(req);

			return resp.StatusCode == HttpStatusCode.OK &&
				   resp.Content.Contains("identificativiFiscali");
		}

		// ===============================
		// HEADER STANDARD ADE
		// ===============================

		private void AddHeaders(RestRequest req)
		{
			req.AddHeader("Accept", "application/json, text/plain, */*");
			req.AddHeader("Origin",
				SessioneHelper.IvaServizi);
			req.AddHeader("Referer",
				SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");
			req.AddHeader("User-Agent",
				"Mozilla/5.0");
			req.AddHeader("Content-Type",
				"application/json;charset=UTF-8");
		}

		/// <summary>
		/// Milliseconds since the Unix epoch, used as the v query value so each call gets a fresh
		/// URL.
		/// </summary>
		private string UnixTime()
		{
			return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString();
		}

		/// <summary>
		/// Returns one failed Esito per input document, so results still line up with documents by
		/// position. An empty input gives an empty list.
		/// </summary>
		private List<Esiti.Esito> ErroreGlobale(List<DC.RootObject> docs, string msg)
		{
			List<Esiti.Esito> lst = new List<Esiti.Esito>();

			foreach(var d in docs)
			{
				lst.Add(new Esiti.Esito
				{
					esito=false,
					errori=new List<Esiti.Errore>
					{
						new Esiti.Errore
						{
							codice="ERR",
							descrizione=msg
						}
					}
				});
			}

			return lst;
		}
	}
}
