/*
 * Creates Selenium ChromeDriver instances that run the Chrome binary and chromedriver from a local
 * BrowserRuntime folder. The two presets build headless ChromeOptions and pass them to CreaDriver.
 * CreaDriver finds the runtime folder with OttieniCartellaRuntime and checks it with
 * VerificaRuntime. It then sets BinaryLocation on the options and starts chromedriver from the
 * runtime's driver folder. The runtime must have the expected files, chrome.exe's file version
 * must equal VersioneDistribuita, and chromedriver must report that same version; otherwise an
 * InvalidOperationException is thrown and no browser starts.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;

namespace LormeVan.DC
{
    public static class ChromeLocaleFactory
    {
        /// <summary>
        /// The version that chrome.exe's FileVersion and chromedriver's --version output must both
        /// match exactly, so a different bundled runtime only passes VerificaRuntime if this value
        /// matches it.
        /// </summary>
        private const string VersioneDistribuita = "154.0.8037.57";

        /// <summary>
        /// Basic preset: new headless mode with a fixed 1920x1080 window, so pages lay out at a
        /// desktop size. Every other setting comes from CreaDriver.
        /// </summary>
        public static IWebDriver CreaDriverChromeLocale()
        {
            var options = new ChromeOptions();

            options.AddArgument("--headless=new");
            options.AddArgument("--window-size=1920,1080");
            return CreaDriver(options);
        }

        /// <summary>
        /// Fuller headless preset: turns off GPU, sandbox, shared-memory use, extensions,
        /// notifications and popup blocking, and blocks images through a profile preference.
        /// CreaDriver adds --no-first-run a second time.
        /// </summary>
        public static IWebDriver CreaDriverChromeLocale_()
        {
            var options = new ChromeOptions();

            options.AddArgument("--headless=new");
            options.AddArgument("--window-size=1920,1080");
            options.AddArgument("--disable-gpu");
            options.AddArgument("--no-sandbox");
            options.AddArgument("--disable-dev-shm-usage");
            options.AddArgument("--disable-extensions");
            options.AddArgument("--disable-notifications");
            options.AddArgument("--disable-infobars");
            options.AddArgument("--disable-blink-features=AutomationControlled");
            options.AddArgument("--no-first-run");
            options.AddArgument("--disable-default-apps");
            options.AddArgument("--disable-popup-blocking");

            // Eager returns control from navigation once the DOM is ready, without waiting for
            // images and other subresources to finish loading.
            options.PageLoadStrategy = PageLoadStrategy.Eager;

            var prefs = new Dictionary<string, object>
            {
                { "profile.managed_default_content_settings.images", 2 } // 2 = block
            };

            options.AddUserProfilePreference("prefs", prefs);
            return CreaDriver(options);
        }

        /// <summary>
        /// Changes the options it is given (BinaryLocation and four extra arguments), so reusing
        /// one options object across calls adds those arguments again each time. A null argument
        /// throws ArgumentNullException before any file check.
        /// </summary>
        public static ChromeDriver CreaDriver(ChromeOptions options)
        {
            if (options == null)
                throw new ArgumentNullException(nameof(options));

            // Lookup and validation run on every call, so each driver start first runs
            // chromedriver --version as a separate process.
            string runtime = OttieniCartellaRuntime();
            VerificaRuntime(runtime);

            string chromePath = Path.Combine(runtime, "chrome", "chrome.exe");
            string driverPath = Path.Combine(runtime, "driver");

            // BinaryLocation makes the bundled chrome.exe the browser that is launched. The added
            // switches stop the default-browser check, component updates and background network
            // requests.
            options.BinaryLocation = chromePath;
            options.AddArgument("--no-first-run");
            options.AddArgument("--no-default-browser-check");
            options.AddArgument("--disable-component-update");
            options.AddArgument("--disable-background-networking");

            // The explicit folder and file name make the service start the bundled
            // chromedriver.exe. HideCommandPromptWindow keeps its console window hidden.
            var service = ChromeDriverService.CreateDefaultService(driverPath, "chromedriver.exe");
            service.HideCommandPromptWindow = true;

            // If the browser session fails to start, the service is disposed so its chromedriver
            // process is not left running, and the original exception is rethrown unchanged.
            try
            {
                return new ChromeDriver(service, options);
            }
            catch
            {
                service.Dispose();
                throw;
            }
        }

        internal static string OttieniCartellaRuntime()
        {
            // A configured BrowserRuntimePath takes priority over the default locations, even when
            // the folder it names is empty; VerificaRuntime then reports the first missing file.
            string configurato = ConfigurationManager.AppSettings["BrowserRuntimePath"];
            if (!string.IsNullOrWhiteSpace(configurato))
            {
                // Environment variables are expanded and a relative path is resolved against the
                // application base directory. For example, base C:\App\ and setting
                // ..\Shared\BrowserRuntime give C:\Shared\BrowserRuntime.
                configurato = Environment.ExpandEnvironmentVariables(configurato.Trim());
                return Path.GetFullPath(Path.IsPathRooted(configurato)
                    ? configurato
                    : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, configurato));
            }

            // The default locations, tried in order, are the folder next to the executable and
            // then a per-user folder under LocalApplicationData. The per-user folder matches the
            // error text asking to start the main program as the same Windows user.
            var candidate = new[]
            {
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "BrowserRuntime"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "SyviVel", "BrowserRuntime")
            };

            // The first candidate that holds both chrome.exe and chromedriver.exe is used. The
            // other support files are checked later by VerificaRuntime.
            foreach (string runtime in candidate)
            {
                if (File.Exists(Path.Combine(runtime, "chrome", "chrome.exe")) &&
                    File.Exists(Path.Combine(runtime, "driver", "chromedriver.exe")))
                    return runtime;
            }

            throw new InvalidOperationException(
                "BrowserRuntime non disponibile. Avviare il gestionale per scaricarlo con lo stesso utente Windows, oppure impostare BrowserRuntimePath in LormeVan.exe.config con il percorso della cartella BrowserRuntime del gestionale. LormeVan non scarica il browser.");
        }

        /// <summary>
        /// Runs three checks before launch, in order: five required files, the browser file
        /// version, then a chromedriver version check. The first failure throws.
        /// </summary>
        internal static void VerificaRuntime(string runtime)
        {
            string chrome = Path.Combine(runtime, "chrome", "chrome.exe");
            string driverDir = Path.Combine(runtime, "driver");
            string driver = Path.Combine(driverDir, "chromedriver.exe");

            // Checking the three Chrome support files as well makes a partly copied folder fail
            // early, with the missing path in the message.
            foreach (string file in new[]
            {
                chrome,
                driver,
                Path.Combine(runtime, "chrome", "chrome.dll"),
                Path.Combine(runtime, "chrome", "icudtl.dat"),
                Path.Combine(runtime, "chrome", "resources.pak")
            })
            {
                if (!File.Exists(file))
                    throw new InvalidOperationException(
                        "Il browser incluso nel gestionale è incompleto. Copiare l'intera cartella BrowserRuntime accanto a LormeVan.exe. File mancante: " + file +
                        ". Non viene eseguito alcun download automatico.");
            }

            // The file version is compared as a plain string. A chrome.exe without version
            // information gives a null FileVersion and fails this check.
            string browserVersion = FileVersionInfo.GetVersionInfo(chrome).FileVersion;
            if (browserVersion != VersioneDistribuita)
                throw new InvalidOperationException(
                    "Versione del browser incluso non prevista: " + browserVersion +
                    ". Ripristinare la cartella BrowserRuntime della versione distribuita del gestionale.");

            // Runs chromedriver with --version, with no shell and no window, and captures standard
            // output for the version check.
            var pinfo = new ProcessStartInfo(driver, "--version")
            {
                UseShellExecute = false,
                CreateNoWindow = true,
                RedirectStandardOutput = true
            };

            using (Process process = Process.Start(pinfo))
            {
                // A driver that does not exit within 5000 ms is killed and reported as
                // unresponsive.
                if (!process.WaitForExit(5000))
                {
                    process.Kill();
                    throw new InvalidOperationException("Il driver del browser incluso non risponde.");
                }

                string output = process.StandardOutput.ReadToEnd();
                // Requires exit code 0 and output that begins with "ChromeDriver", then the
                // expected version, then a space. The trailing space keeps a longer version that
                // only begins with the same digits from matching.
                if (process.ExitCode != 0 || !output.StartsWith("ChromeDriver " + VersioneDistribuita + " ", StringComparison.Ordinal))
                    throw new InvalidOperationException(
                        "Browser e driver inclusi non sono abbinati. Ripristinare l'intera cartella BrowserRuntime, senza sostituire singoli file.");
            }
        }
    }
}
