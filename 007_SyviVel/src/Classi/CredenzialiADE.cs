/*
 * Changes the password of an online account through two HTTP calls to the base address in
 * Telematici, using credentials kept in static properties. Callers set codFisc, pincode, oldpw,
 * newpw and newpwf, then await EseguiOperazioneAsync, which fetches the form page and then posts
 * those five fields to the change endpoint. Because the properties are static, every caller shares
 * them, and concurrent callers overwrite each other's values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Net.WebSockets;
using RestSharp;
using Newtonsoft.Json.Linq;
using System.Net.Http;

namespace SyviVel.Classi
{
    class CredenzialiADE
    {

        public static string codFisc { get; set; }
        public static string pincode { get; set; }
        public static string oldpw { get; set; }
        public static string newpw { get; set; }
        public static string newpwf { get; set; }
        public static string Piva { get; set; }
        /// <summary>
        /// Base address of the password service; the appSetting AdeTelematiciUrl points it elsewhere.
        /// </summary>
        public static string Telematici = System.Configuration.ConfigurationManager.AppSettings["AdeTelematiciUrl"] ?? "https://telematici.agenziaentrate.gov.it";

        public static async Task<bool> EseguiOperazioneAsync()
        {
            try
            {
                // One client serves both requests, so any cookie set by the GET response is sent
                // again with the POST by the handler's default cookie container.
                using (var client = new HttpClient())
                {
                    // 1. Chiamata GET
                    var response = await client.GetAsync(Telematici + "/Abilitazione/RipristinaPassword/IRipristinaPassword.jsp");
                    string content = await response.Content.ReadAsStringAsync();
                    Console.WriteLine("Risposta GET: " + content);

                    // 2. Contenuto per la POST
                    var postContent = new FormUrlEncodedContent(new[]
                    {
                        new KeyValuePair<string, string>("codFisc", codFisc),
                        new KeyValuePair<string, string>("pincode", pincode),
                        new KeyValuePair<string, string>("oldpw", oldpw),
                        new KeyValuePair<string, string>("newpw", newpw),
                        new KeyValuePair<string, string>("newpwf", newpwf)
                    });

                    var postResponse = await client.PostAsync(Telematici + "/Abilitazione/RipristinaPassword/RipristinaPassword.do", postContent);
                    string postResult = await postResponse.Content.ReadAsStringAsync();
                    Console.WriteLine("Risposta POST: " + postResult);

                    // Success means only a 2xx status; the response body is printed, not examined.
                    // Any exception, such as a network failure, yields false instead.
                    return postResponse.IsSuccessStatusCode;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Errore: " + ex.Message);
                return false;
            }
        }
    }
}
