/*
 * Holds the base addresses of the services and checks whether a cookie session is still
 * authenticated. The three TestInfoMe overloads share one implementation. The simplest logs the
 * failure detail, the middle one returns it, and the full one also reports whether the server
 * refused the session. The check is a synchronous GET to info/me. It passes only on a success
 * status and a body containing utenteAutenticato.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;
using System.Threading;

namespace LormeVan.DC
{
	public static class SessioneHelper
	{
		/// <summary>
		/// Base addresses of the tax agency's services and login portal; the appSettings
		/// AdeIvaServiziUrl and AdePortaleUrl point them elsewhere.
		/// </summary>
		public static string IvaServizi = ConfigurationManager.AppSettings["AdeIvaServiziUrl"] ?? "https://ivaservizi.agenziaentrate.gov.it";
		public static string Portale = ConfigurationManager.AppSettings["AdePortaleUrl"] ?? "https://portale.agenziaentrate.gov.it";

		// Verifica che la sessione sia ancora valida.
		public static bool TestInfoMe(CookieContainer cookieJar)
		{
			string dettaglio;
			bool ok = TestInfoMe(cookieJar, out dettaglio);
			if(!ok)
				Utility.Log("Verifica sessione ADE: " + dettaglio);
			return ok;
		}

		public static bool TestInfoMe(CookieContainer cookieJar, out string dettaglio)
		{
			bool sessioneRifiutata;
			return TestInfoMe(cookieJar, out dettaglio, out sessioneRifiutata);
		}

		/// <summary>
		/// Never throws. Timeouts, HTTPS errors and other exceptions all return false with
		/// dettaglio filled and sessioneRifiutata left false, which tells a refused login apart
		/// from a connection problem.
		/// </summary>
		public static bool TestInfoMe(CookieContainer cookieJar, out string dettaglio, out bool sessioneRifiutata)
		{
			sessioneRifiutata = false;
			dettaglio = "";

			if(cookieJar == null)
			{
				dettaglio = "Cookie non disponibili.";
				return false;
			}

			try
			{
				using(var handler = new HttpClientHandler())
				{
					// The caller's jar is attached, so cookies set by the response or its
					// redirects are stored back into it.
					handler.CookieContainer = cookieJar;
					handler.UseCookies = true;
					handler.AllowAutoRedirect = true;
					handler.AutomaticDecompression =
						DecompressionMethods.GZip | DecompressionMethods.Deflate;
					handler.SslProtocols = System.Security.Authentication.SslProtocols.Tls12;

					using(var http = new HttpClient(handler))
					{
						http.Timeout = TimeSpan.FromSeconds(20);
						http.DefaultRequestHeaders.TryAddWithoutValidation(
							"Accept", "application/json, text/plain, */*");
						http.DefaultRequestHeaders.TryAddWithoutValidation(
							"Origin", SessioneHelper.IvaServizi);
						http.DefaultRequestHeaders.TryAddWithoutValidation(
							"Referer", SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");
						http.DefaultRequestHeaders.TryAddWithoutValidation(
							"User-Agent", "Mozilla/5.0");

						var url = SessioneHelper.IvaServizi + "/common/testata/v1/info/me?v="
							+ DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
						using(var response = http.GetAsync(url).GetAwaiter().GetResult())
						{
							if(!response.IsSuccessStatusCode)
							{
								// Only 401 and 403 mark the session as refused. For example, a 500
								// returns false with sessioneRifiutata still false, and a 3xx
								// status that reaches this point gets the reindirizzamento note.
								sessioneRifiutata =
									response.StatusCode == HttpStatusCode.Unauthorized ||
									response.StatusCode == HttpStatusCode.Forbidden;
								dettaglio = "Controllo sessione: HTTP "
									+ (int)response.StatusCode
									+ ((int)response.StatusCode >= 300 &&
									   (int)response.StatusCode < 400
										? " (reindirizzamento)." : ".");
								return false;
							}

							var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
							// A success status whose body lacks the marker also counts as refused,
							// and the detail reports the content type.
							if(!body.Contains("utenteAutenticato"))
							{
								sessioneRifiutata = true;
								dettaglio = "HTTP " + (int)response.StatusCode
									+ ": risposta senza utenteAutenticato (tipo "
									+ (response.Content.Headers.ContentType == null
										? "non indicato"
										: response.Content.Headers.ContentType.MediaType) + ").";
								return false;
							}

							return true;
						}
					}
				}
			}
			catch(System.Threading.Tasks.TaskCanceledException)
			{
				dettaglio = "Timeout del controllo sessione (20 secondi).";
			}
			catch(HttpRequestException ex)
			{
				dettaglio = "Errore collegamento HTTPS ("
					+ (ex.InnerException == null ? ex.GetType().Name : ex.InnerException.GetType().Name)
					+ ").";
			}
			catch(Exception ex)
			{
				dettaglio = "Controllo sessione non riuscito (" + ex.GetType().Name + ").";
			}

			return false;
		}
	}
}
