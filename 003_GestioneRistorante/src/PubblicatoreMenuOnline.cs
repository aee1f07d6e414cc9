/*
 * Publishes the restaurant's current menu to a remote web service as JSON. Pubblica checks that an
 * access key and an 11-digit VAT number exist, then reads the company data, articles and
 * categories from the repository. It builds nested dictionaries: categories that have active,
 * non-supplement items, plus a separate supplements list, with Voce shaping each item the same way
 * in both. The payload is POSTed with the key in a header. Validation failures and remote failures
 * both surface as InvalidOperationException.
 */
using GestioneRistorante.Data;
using GestioneRistorante.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;

namespace GestioneRistorante
{
    public static class PubblicatoreMenuOnline
    {
        // appSetting UrlPubblicazioneMenu, by default the service's own address.
        private static string UrlPubblicazione=>System.Configuration.ConfigurationManager.AppSettings["UrlPubblicazioneMenu"]??"https://www.menu-publisher.example/menudigitale/pubblica-menu.php";

        public static void Pubblica() {
            // The key is checked before any database read or network call, so a missing key fails
            // fast.
            var repo=new RistoranteRepository(); if(string.IsNullOrWhiteSpace(ImpostazioniProgramma.ChiaveMenuOnline)) throw new InvalidOperationException("Chiave del menù digitale non disponibile.");
            // Every non-digit is stripped before the length check, so "IT 12345678901" becomes
            // "12345678901" and passes, while a null VAT number becomes empty and is rejected.
            var azienda=repo.LeggiDatiAzienda(); var pivaLocale=Regex.Replace(azienda.PartitaIva??string.Empty,"[^0-9]",string.Empty); if(pivaLocale.Length!=11)throw new InvalidOperationException("La Partita IVA in Azienda deve contenere 11 cifre per pubblicare il menù.");
            var articoli=repo.LeggiArticoliGestione(); var categorie=repo.LeggiCategoriePerStampaMenu(); var menu=new List<Dictionary<string,object>>();
            // Categories are sent in print order, then by name; a category with no enabled
            // non-supplement items is skipped entirely.
            foreach(var cat in categorie.OrderBy(c=>c.OrdineStampaMenu).ThenBy(c=>c.Descrizione)){var voci=articoli.Where(a=>a.IdCategoria==cat.IdCategoria&&!a.Disabilitato&&!a.Aggiunta).OrderBy(a=>a.Descrizione).ToList();if(voci.Count==0)continue;
                menu.Add(new Dictionary<string,object>{{"nome",cat.Descrizione},{"ordine",cat.OrdineStampaMenu},{"articoli",voci.Select(Voce).ToList()}});}
            // Supplements are excluded from every category above and sent only in this flat list.
            var supp=articoli.Where(a=>a.Aggiunta&&!a.Disabilitato).OrderBy(a=>a.Descrizione).ToList();
            // The timestamp is local time with no offset or time-zone marker.
            var payload=new Dictionary<string,object>{{"partitaIva",pivaLocale},{"locale",azienda.Ragione??string.Empty},{"aggiornatoIl",DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")},{"categorie",menu},{"supplementi",supp.Select(Voce).ToList()}};
            // The serializer's default length limit is lifted so that a large menu still
            // serializes.
            var serializer=new JavaScriptSerializer{MaxJsonLength=Int32.MaxValue}; string json=serializer.Serialize(payload);
            // This assignment is process-wide through ServicePointManager, so it also applies to
            // every later connection the program opens.
            ServicePointManager.SecurityProtocol=SecurityProtocolType.Tls12;
            // Both timeouts are in milliseconds, so connecting and each read or write may take up
            // to 15 seconds.
            var req=(HttpWebRequest)WebRequest.Create(UrlPubblicazione); req.Method="POST"; req.ContentType="application/json; charset=utf-8"; req.Timeout=15000; req.ReadWriteTimeout=15000; req.Headers["X-Menu-Key"]=ImpostazioniProgramma.ChiaveMenuOnline;
            byte[] bytes=Encoding.UTF8.GetBytes(json); req.ContentLength=bytes.Length;
            // GetResponse throws WebException for a non-2xx status, and the handler below then
            // reads the error body into the message when there is one.
            try{using(var st=req.GetRequestStream())st.Write(bytes,0,bytes.Length);
            // A 2xx reply still counts as failure unless its body contains the literal text
            // "ok":true. The match ignores case but not spacing.
            using(var resp=(HttpWebResponse)req.GetResponse())using(var sr=new StreamReader(resp.GetResponseStream(),Encoding.UTF8)){string risposta=sr.ReadToEnd(); if((int)resp.StatusCode<200||(int)resp.StatusCode>299||risposta.IndexOf("\"ok\":true",StringComparison.OrdinalIgnoreCase)<0)throw new InvalidOperationException("Il sito non ha confermato la pubblicazione. "+risposta);}}
            catch(WebException ex){string body=string.Empty; if(ex.Response!=null)using(var sr=new StreamReader(ex.Response.GetResponseStream(),Encoding.UTF8))body=sr.ReadToEnd(); throw new InvalidOperationException("Errore restituito dal sito: "+(string.IsNullOrWhiteSpace(body)?ex.Message:body),ex);}
        }
        /// <summary>
        /// The price is sent as the gross price, and menuCombo carries the combo flag unchanged.
        /// </summary>
        static Dictionary<string,object> Voce(Articolo a){return new Dictionary<string,object>{{"id",a.IdArticolo},{"nome",a.Descrizione??string.Empty},{"prezzo",a.PrezzoLordo},{"ingredienti",a.Ingredienti??string.Empty},{"menuCombo",a.Combo}};}
    }
}
