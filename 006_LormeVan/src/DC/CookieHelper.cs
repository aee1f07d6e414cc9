using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using Newtonsoft.Json;

// One copy serves LormeVan and SyviVel: LormeVan builds this file with LORMEVAN defined.
#if LORMEVAN
namespace LormeVan.DC
#else
namespace SyviVel.DC
#endif
{
    /// <summary>
    /// Keeps the portal session between runs: the cookies of the tax agency's hosts are saved to a
    /// JSON file and loaded back into a container.
    /// </summary>
    public static class CookieHelper
    {
        private class CookieSalvato
        {
            public string Name, Value, Domain, Path;
            public DateTime Expires;
            public bool Secure, HttpOnly;
        }

        /// <summary>
        /// An absent or unreadable file gives an empty container, never null.
        /// </summary>
        public static CookieContainer CaricaCookie(string path)
        {
            var container = new CookieContainer();
            if (!File.Exists(path))
                return container;
            try
            {
                foreach (var c in JsonConvert.DeserializeObject<List<CookieSalvato>>(File.ReadAllText(path)) ?? new List<CookieSalvato>())
                {
                    // Expired cookies are not loaded, as a browser would drop them.
                    if (c.Expires != DateTime.MinValue && c.Expires < DateTime.Now)
                        continue;
                    container.Add(new Cookie(c.Name, c.Value, c.Path, c.Domain) { Expires = c.Expires, Secure = c.Secure, HttpOnly = c.HttpOnly });
                }
            }
            catch (Exception ex)
            {
#if LORMEVAN
                Utility.Log("Cookie ADE non leggibili: " + ex.Message);
#else
                System.Diagnostics.Trace.WriteLine("Cookie ADE non leggibili: " + ex.Message);
#endif
            }
            return container;
        }

        /// <summary>
        /// Saves the cookies the container sends to the portal's addresses.
        /// </summary>
        public static void SalvaCookie(CookieContainer cookieJar, string path)
        {
            var lista = new List<CookieSalvato>();
            var visti = new HashSet<string>();
            // A container cannot be listed whole, so it is asked for the cookies of each address
            // the code calls (a cookie with a narrower path is only returned for its own path).
            foreach (string indirizzo in new[]
            {
                SessioneHelper.IvaServizi + "/ser/api/documenti/v1/doc/documenti/",
                SessioneHelper.IvaServizi + "/common/testata/v1/info/me",
                SessioneHelper.IvaServizi + "/instr/instradamento-fatture-rest/rs/",
                SessioneHelper.IvaServizi + "/ser/documenticommercialionline/",
                SessioneHelper.Portale + "/PortaleWeb/home"
            })
            {
                foreach (Cookie c in cookieJar.GetCookies(new Uri(indirizzo)))
                {
                    if (visti.Add(c.Domain + "|" + c.Path + "|" + c.Name))
                        lista.Add(new CookieSalvato { Name = c.Name, Value = c.Value, Domain = c.Domain, Path = c.Path, Expires = c.Expires, Secure = c.Secure, HttpOnly = c.HttpOnly });
                }
            }
            File.WriteAllText(path, JsonConvert.SerializeObject(lista, Formatting.Indented));
        }
    }
}
