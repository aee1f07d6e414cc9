/*
 * Resets a password on the tax agency's telematic service. Callers first set the static properties
 * with the tax code, PIN, old password and new password twice, then call EseguiOperazioneAsync. It
 * fetches the reset page with GET and then posts those values as a URL-encoded form to the reset
 * action with the same HttpClient. Both response bodies are written to the console.
 */
using System;
using System.Threading.Tasks;
using System.Net.Http;

namespace LormeVan.Classi
{
	internal class CredenzialiADE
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
		/// <summary>
		/// Returns true only when the POST answers with a 2xx status. A network error on either
		/// request is caught, printed and returned as false.
		/// </summary>
		public static async Task<bool> EseguiOperazioneAsync()
		{
			try
			{
				using(var client = new HttpClient())
				{
					// The GET body is only printed; nothing from it goes into the form.
					var response = await client.GetAsync(Telematici + "/Abilitazione/RipristinaPassword/IRipristinaPassword.jsp");
					var content = await response.Content.ReadAsStringAsync();
					Console.WriteLine("Risposta GET: " + content);

					var postContent = new FormUrlEncodedContent(new[]
					{
						new System.Collections.Generic.KeyValuePair<string,string>("codFisc", codFisc),
						new System.Collections.Generic.KeyValuePair<string,string>("pincode", pincode),
						new System.Collections.Generic.KeyValuePair<string,string>("oldpw", oldpw),
						new System.Collections.Generic.KeyValuePair<string,string>("newpw", newpw),
						new System.Collections.Generic.KeyValuePair<string,string>("newpwf", newpwf)
					});

					var postResponse = await client.PostAsync(Telematici + "/Abilitazione/RipristinaPassword/RipristinaPassword.do", postContent);
					var postResult = await postResponse.Content.ReadAsStringAsync();
					Console.WriteLine("Risposta POST: " + postResult);

					// Only the status code is checked here; the content of postResult is not
					// examined.
					return postResponse.IsSuccessStatusCode; // true se tutto ok
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine("Errore: " + ex.Message);
				return false;
			}
		}
	}
}
