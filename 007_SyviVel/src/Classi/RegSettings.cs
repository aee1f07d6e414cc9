using System;
using System.Configuration;
using System.Data.SqlClient;
using System.IO;
using System.Runtime.CompilerServices;
using Microsoft.Win32;

// One copy serves SyviVel and LormeVan: LormeVan builds this file with LORMEVAN defined.
#if LORMEVAN
namespace LormeVan.Classi
#else
namespace SyviVel.Classi
#endif
{
    /// <summary>
    /// The user's settings, kept in the registry under HKCU\Software\SyviVel and so shared by
    /// SyviVel and LormeVan. The licence date is kept where GestioneRistorante reads it: appSetting
    /// SQLData of SyviVel.exe.config beside the program, encrypted by Sicurezza.
    /// </summary>
    public class RegSettings
    {
        private const string Chiave = @"Software\SyviVel";

        private static object Leggi(string nome, object predefinito)
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(Chiave))
                return key?.GetValue(nome) ?? predefinito;
        }

        private static void Scrivi(object valore, [CallerMemberName] string nome = null)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Chiave))
                key.SetValue(nome, valore is bool ? valore.ToString() : valore);
        }

        private static bool Flag([CallerMemberName] string nome = null) => Convert.ToBoolean(Leggi(nome, false));
        private static int Intero(int predefinito, [CallerMemberName] string nome = null) => Convert.ToInt32(Leggi(nome, predefinito));
        private static string Testo([CallerMemberName] string nome = null) => Convert.ToString(Leggi(nome, ""));

        public bool MagazzinoDocOriginale { get => Flag(); set => Scrivi(value); }
        public bool AvvioScadeLav { get => Flag(); set => Scrivi(value); }
        public bool AvvioScadeFatt { get => Flag(); set => Scrivi(value); }
        public bool AvvioAppunta { get => Flag(); set => Scrivi(value); }
        public bool AvvioBanco { get => Flag(); set => Scrivi(value); }
        public bool CHECKNUMDOCELIMINA { get => Flag(); set => Scrivi(value); }
        public bool AvvioWizard { get => Flag(); set => Scrivi(value); }
        public bool ConnettiAuto { get => Flag(); set => Scrivi(value); }
        public bool EnableDC { get => Flag(); set => Scrivi(value); }
        public bool StampaDCPDF { get => Flag(); set => Scrivi(value); }
        public bool ConfermaPRT { get => Flag(); set => Scrivi(value); }
        public bool DownloadFattXML { get => Flag(); set => Scrivi(value); }
        public bool AbilitaIMAP { get => Flag(); set => Scrivi(value); }
        public bool StampaDocuin80x80 { get => Flag(); set => Scrivi(value); }
        public bool DownloadPecgiaLette { get => Flag(); set => Scrivi(value); }
        public bool ForzaChromeLocaleFactoryDC { get => Flag(); set => Scrivi(value); }
        public bool AutoLormeVan { get => Flag(); set => Scrivi(value); }
        public bool CaricaDC_DaWEB { get => Flag(); set => Scrivi(value); }
        public bool ViewLaboratorioMAIN { get => Flag(); set => Scrivi(value); }
        public bool ViewRistoMAIN { get => Flag(); set => Scrivi(value); }
        public bool ImportiIvat_ListaArticoli { get => Flag(); set => Scrivi(value); }
        public bool ImportiIvat_ListaFornitore { get => Flag(); set => Scrivi(value); }
        public bool ScadenziarioRate { get => Flag(); set => Scrivi(value); }

        public int GiorniScadenza { get => Intero(0); set => Scrivi(value); }
        public int GiorniScadenzaUltimaTrasm { get => Intero(0); set => Scrivi(value); }
        public int CaratteriDescrScontrino { get => Intero(0); set => Scrivi(value); }
        // Sizes of the counter buttons' images and grid column widths: never 0 (an image or a
        // column cannot be 0 wide).
        public int LarghezzaBancoTasto { get => Intero(100); set => Scrivi(value); }
        public int AltezzaBancoTasto { get => Intero(100); set => Scrivi(value); }
        public int ColBancaPnota { get => Intero(100); set => Scrivi(value); }
        public int ColDescrPnota { get => Intero(100); set => Scrivi(value); }
        public int ColRagioneLista { get => Intero(100); set => Scrivi(value); }
        public int ColTipoDocLista { get => Intero(100); set => Scrivi(value); }
        public int ColRagioneScade { get => Intero(100); set => Scrivi(value); }
        public int ColTipoScade { get => Intero(100); set => Scrivi(value); }
        public int ColPagScade { get => Intero(100); set => Scrivi(value); }
        public int ColDataScade { get => Intero(100); set => Scrivi(value); }
        public int Colonna1_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna2_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna3_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna4_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna5_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna6_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna7_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna8_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna9_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna10_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna11_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna12_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna13_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna14_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna15_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna16_Scadelav { get => Intero(100); set => Scrivi(value); }
        public int Colonna17_Scadelav { get => Intero(100); set => Scrivi(value); }

        public string PercorsoFileScontrino { get => Testo(); set => Scrivi(value ?? ""); }
        public string PRTPREDEFINITADC { get => Testo(); set => Scrivi(value ?? ""); }
        public string PRTPRBARCODE { get => Testo(); set => Scrivi(value ?? ""); }
        public string UltimaPathXML { get => Testo(); set => Scrivi(value ?? ""); }

        private static string FileConfigurazione => Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SyviVel.exe.config");

        /// <summary>
        /// The licence date as text, "" when none is stored or it cannot be decrypted on this PC.
        /// Setting "" clears it.
        /// </summary>
        public string SetDataLicenza
        {
            get
            {
                if (!File.Exists(FileConfigurazione)) return "";
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = FileConfigurazione }, ConfigurationUserLevel.None);
                string valore = config.AppSettings.Settings["SQLData"]?.Value;
                return string.IsNullOrEmpty(valore) ? "" : Sicurezza.Decrypt(valore) ?? "";
            }
            set
            {
                Configuration config = ConfigurationManager.OpenMappedExeConfiguration(new ExeConfigurationFileMap { ExeConfigFilename = FileConfigurazione }, ConfigurationUserLevel.None);
                config.AppSettings.Settings.Remove("SQLData");
                config.AppSettings.Settings.Add("SQLData", string.IsNullOrEmpty(value) ? "" : Sicurezza.Encrypt(value));
                config.Save(ConfigurationSaveMode.Modified);
            }
        }

        /// <summary>
        /// A column of the company row (Azienda ID 1) as text, "" when NULL or missing. Reads through
        /// the open shared connection.
        /// </summary>
        public static string RicavaCampoAzienda(string campo)
        {
            using (SqlCommand cmd = new SqlCommand("SELECT [" + campo + "] FROM Azienda WHERE ID = 1", Utility.ConnSQL))
                return Convert.ToString(cmd.ExecuteScalar());
        }

        public static bool RicavaCampoAziendaSSL(string campo)
        {
            string valore = RicavaCampoAzienda(campo);
            return valore != "" && Convert.ToBoolean(valore);
        }

        /// <summary>
        /// "PIVA CF" of the company row, split by the callers on the space; blanks when missing.
        /// </summary>
        public static string RicavaCFPIVA(SqlConnection conn)
        {
            using (SqlCommand cmd = new SqlCommand("SELECT PIva, CodFiscale FROM Azienda WHERE ID = 1", conn))
            using (SqlDataReader rdr = cmd.ExecuteReader())
            {
                if (!rdr.Read()) return " ";
                return Convert.ToString(rdr["PIva"]).Trim() + " " + Convert.ToString(rdr["CodFiscale"]).Trim();
            }
        }
    }
}
