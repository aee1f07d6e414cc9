/*
 * Holds the configurable base addresses and a standalone session check against the user-info
 * endpoint, written with HttpClient. Both addresses are read from appSettings once, when the type
 * is first used, and fall back to built-in defaults when a key is missing. TestInfoMe returns true
 * only for a successful response whose body contains utenteAutenticato, and it turns any exception
 * into false.
 */
using System;
using System.Configuration;
using System.Net;
using System.Net.Http;

namespace SyviVel.DC
{
    public static class SessioneHelper
    {
        /// <summary>
        /// Base addresses of the tax agency's services and login portal; the appSettings
        /// AdeIvaServiziUrl and AdePortaleUrl point them elsewhere.
        /// </summary>
        public static string IvaServizi = ConfigurationManager.AppSettings["AdeIvaServiziUrl"] ?? "https://ivaservizi.agenziaentrate.gov.it";
        public static string Portale = ConfigurationManager.AppSettings["AdePortaleUrl"] ?? "https://portale.agenziaentrate.gov.it";

        public static bool TestInfoMe(CookieContainer cookieJar)
        {
            try
            {
                // The handler uses the caller's container, so the session cookies are sent and any
                // cookies set by the response are stored back into that same container.
                using (var httpHandler = new HttpClientHandler())
                {
                    httpHandler.CookieContainer = cookieJar;
                    httpHandler.UseCookies = true;

                    using (var client = new HttpClient(httpHandler))
                    {
                        // Origin and Referer come from the configured base, so they follow any
                        // override of AdeIvaServiziUrl.
                        client.DefaultRequestHeaders.Clear();
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Accept", "application/json, text/plain, */*");
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Origin", IvaServizi);
                        client.DefaultRequestHeaders.TryAddWithoutValidation("Referer", IvaServizi + "/ser/documenticommercialionline/");
                        client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "Mozilla/5.0");

                        string url = IvaServizi + "/common/testata/v1/info/me?v="
                                     + DateTimeOffset.Now.ToUnixTimeMilliseconds();

                        // Blocking on Result makes the call synchronous, and a failed task throws
                        // an AggregateException, which the catch below absorbs.
                        var result = client.GetAsync(url).Result;
                        var body = result.Content.ReadAsStringAsync().Result;

                        // IsSuccessStatusCode accepts any 2xx status, which is looser than the
                        // exact 200 check in SendService.
                        return (result.IsSuccessStatusCode && body.Contains("utenteAutenticato"));
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
