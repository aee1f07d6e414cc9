using System;
using System.IO;
using System.Linq;
using System.Net;
#if LORMEVAN
using LormeVan.Classi;
#else
using SyviVel.Classi;
#endif
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;

// One copy serves LormeVan and SyviVel: LormeVan builds this file with LORMEVAN defined.
#if LORMEVAN
namespace LormeVan.DC
#else
namespace SyviVel.DC
#endif
{
    /// <summary>
    /// Logs in to the tax agency's portal in a headless browser (Entratel/Fisconline credentials:
    /// fiscal code, password, PIN), chooses whom to act for, opens the commercial documents
    /// service and hands back the browser's session cookies.
    /// </summary>
    public class SendSelenium
    {
        public bool DebugMode { get; set; }
        public event Action<string> StatoAggiornato;

        private void Stato(string testo)
        {
#if LORMEVAN
            if (DebugMode) Utility.Log("LOGIN ADE: " + testo);
#else
            if (DebugMode) System.Diagnostics.Trace.WriteLine("LOGIN ADE: " + testo);
#endif
            StatoAggiornato?.Invoke(testo);
        }

        /// <summary>
        /// Returns the session cookies, or null when the portal refuses the credentials. With
        /// societa set the session acts for the company whose VAT number is piva, otherwise for
        /// the person who logs in.
        /// </summary>
        public CookieContainer LoginSeleniumSoloCookie(string cf, string password, string pin, string piva, bool societa)
        {
            Stato("Avvio del browser per l'accesso ADE.");
            IWebDriver driver = new RegSettings().ForzaChromeLocaleFactoryDC ? LormeVan.DC.ChromeLocaleFactory.CreaDriverChromeLocale_() : CreaDriver();
            try
            {
                var attesa = new WebDriverWait(driver, TimeSpan.FromSeconds(30));
                driver.Navigate().GoToUrl(SessioneHelper.Portale + "/PortaleWeb/home");
                attesa.Until(d => d.FindElements(By.Name("username")).Count > 0);
                Stato("Inserimento credenziali.");
                driver.FindElement(By.Name("username")).SendKeys(cf);
                driver.FindElement(By.Name("password")).SendKeys(password);
                driver.FindElement(By.Name("pin")).SendKeys(pin);
                driver.FindElement(By.CssSelector("form [type=submit]")).Click();

                // The portal answers either with the choice of whom to act for or with an error.
                attesa.Until(d => d.FindElements(By.Name("tipoutenza")).Count > 0 || d.FindElements(By.Id("errore")).Count > 0);
                if (driver.FindElements(By.Id("errore")).Count > 0)
                {
                    Stato("Accesso ADE rifiutato: " + driver.FindElement(By.Id("errore")).Text);
                    return null;
                }
                Stato(societa ? "Scelta utenza: incaricato per la società " + piva : "Scelta utenza: me stesso");
                driver.FindElement(By.CssSelector("[name=tipoutenza][value=" + (societa ? "incaricato" : "meStesso") + "]")).Click();
                if (societa)
                    driver.FindElement(By.Name("piva")).SendKeys(piva);
                driver.FindElement(By.CssSelector("form [type=submit]")).Click();
                attesa.Until(d => d.FindElements(By.Name("tipoutenza")).Count == 0);
                if (driver.FindElements(By.Id("errore")).Count > 0)
                {
                    Stato("Scelta utenza rifiutata: " + driver.FindElement(By.Id("errore")).Text);
                    return null;
                }

                // The session cookies of the service are set when its page is opened.
                driver.Navigate().GoToUrl(SessioneHelper.IvaServizi + "/ser/documenticommercialionline/");
                var cookieJar = new CookieContainer();
                foreach (var c in driver.Manage().Cookies.AllCookies)
                {
                    var cookie = new System.Net.Cookie(c.Name, c.Value, c.Path, c.Domain) { Secure = c.Secure, HttpOnly = c.IsHttpOnly };
                    if (c.Expiry.HasValue) cookie.Expires = c.Expiry.Value;
                    cookieJar.Add(cookie);
                }
                Stato("Accesso ADE eseguito: " + cookieJar.Count + " cookie di sessione.");
                return cookieJar.Count > 0 ? cookieJar : null;
            }
            finally
            {
                driver.Quit();
            }
        }

        /// <summary>
        /// The installed Chrome without a window. Its driver is taken from the program's folder or
        /// the PATH; failing that, Selenium looks for one.
        /// </summary>
        private static IWebDriver CreaDriver()
        {
            var options = new ChromeOptions();
            options.AddArgument("--headless=new");
            options.AddArgument("--window-size=1920,1080");
            options.AddArgument("--no-sandbox");
            options.AddArgument("--disable-dev-shm-usage");
            string nome = Environment.OSVersion.Platform == PlatformID.Win32NT ? "chromedriver.exe" : "chromedriver";
            string cartella = new[] { AppDomain.CurrentDomain.BaseDirectory }.Concat((Environment.GetEnvironmentVariable("PATH") ?? "").Split(Path.PathSeparator))
                .FirstOrDefault(d => d != "" && File.Exists(Path.Combine(d, nome)));
            var service = cartella == null ? ChromeDriverService.CreateDefaultService() : ChromeDriverService.CreateDefaultService(cartella, nome);
            service.HideCommandPromptWindow = true;
            return new ChromeDriver(service, options);
        }
    }
}
