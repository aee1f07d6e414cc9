/*
 * Runs as a small window that downloads an update archive, unpacks it over the main application's
 * folder, optionally applies an update.sql script and restarts the application. The constructor
 * reads the URL, the executable path and a connection string from the command line. Loading the
 * form starts a background thread; it waits briefly and downloads the zip to the temp folder, and
 * the download-completed handler does the rest. Every status and progress change goes through
 * AggiornaUI, which marshals to the UI thread. Failures are shown in message boxes and leave the
 * window open.
 */
using Ionic.Zip;
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;

namespace Updater
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Only the constructor sets these, from the command-line arguments. The zip path is fixed,
        /// so a new run overwrites the previous download.
        /// </summary>
        private string _downloadUrl;
        private string _targetExePath;
        private string _tempZipPath;
        private string _connectionString;

        private Label lblStatus;
        private ProgressBar progressBar1;

        public MainForm(string[] args)
        {
            InitializeComponent();

            // Arguments are positional: URL, executable path, connection string. Extra arguments
            // are ignored, and fewer than three end the process with exit code 1 before the form
            // is shown.
            if (args.Length >= 3)
            {
                _downloadUrl = args[0];
                _targetExePath = args[1];
                _connectionString = args[2];
                _tempZipPath = Path.Combine(Path.GetTempPath(), "update_temp.zip");
            }
            else
            {
                MessageBox.Show("Parametri mancanti.\nUso: Updater.exe <url> <percorso_app_principale.exe>");
                Environment.Exit(1);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The update runs on its own thread so that the sleeps and the download setup do not
            // block the window. UI changes from that thread must go through AggiornaUI.
            new Thread(() => AvviaAggiornamento()).Start();
        }

        private void AvviaAggiornamento()
        {
            try
            {
                ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
                AggiornaUI("Attesa chiusura app principale...", 0);
                // The pause matches the status text: the main application is expected to be
                // closing, so its files can be overwritten by the extraction.
                Thread.Sleep(1500);

                using (WebClient client = new WebClient())
                {
                    client.DownloadProgressChanged += (s, e) =>
                    {
                        AggiornaUI($"Download aggiornamento {e.ProgressPercentage}%", e.ProgressPercentage);
                    };

                    // Runs when the download ends. On an error only a message is shown, and the
                    // application is not restarted.
                    client.DownloadFileCompleted += (s, e) =>
                    {
                        if (e.Error != null)
                        {
                            MessageBox.Show("Errore nel download: " + e.Error.Message);
                            return;
                        }

                        try
                        {
                            AggiornaUI("Estrazione aggiornamento...", 100);
                            EstraiZip(_tempZipPath, Path.GetDirectoryName(_targetExePath));

                            // An empty third argument skips the database step. Otherwise
                            // update.sql is looked for in the folder the archive was just
                            // extracted into, so the script can come from the archive itself.
                            if (!string.IsNullOrEmpty(_connectionString))
                            {
                                string sqlFile = Path.Combine(Path.GetDirectoryName(_targetExePath), "update.sql");
                                if (File.Exists(sqlFile))
                                    ScriptRunner.ExecuteSqlScript(_connectionString, sqlFile);
                            }

                            AggiornaUI("Aggiornamento completato! Riavvio app...", 100);
                            Thread.Sleep(800);
                            // The new executable is started before this process exits with code 0.
                            Process.Start(_targetExePath);
                            Environment.Exit(0);
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Errore durante estrazione: " + ex.Message);
                        }
                    };

                    client.DownloadFileAsync(new Uri(_downloadUrl), _tempZipPath);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore generale: " + ex.Message);
            }
        }

        /// <summary>
        /// Extracts every entry into the destination folder with the archive password set,
        /// replacing existing files without prompting. Entries keep their relative paths inside the
        /// archive.
        /// </summary>
        private void EstraiZip(string zipPath, string destinazione)
        {
            using (var zip = ZipFile.Read(zipPath))
            {
                zip.Password = "ZIP_PASSWORD_PLACEHOLDER"; // <-- la password che hai usato per zippare
                foreach (ZipEntry e in zip)
                {
                    e.Extract(destinazione, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// The same extraction, but without setting a password.
        /// </summary>
        private void EstraiZip_OLD(string zipPath, string destinazione)
        {
            using (var zip = ZipFile.Read(zipPath))
            {
                foreach (ZipEntry e in zip)
                {
                    e.Extract(destinazione, ExtractExistingFileAction.OverwriteSilently);
                }
            }
        }

        /// <summary>
        /// Callable from any thread: off the UI thread it re-invokes itself synchronously through
        /// Invoke. The value is clamped because the bar keeps its default 0–100 range and throws
        /// outside it; for example, 120 becomes 100.
        /// </summary>
        private void AggiornaUI(string testo, int progresso)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new Action(() => AggiornaUI(testo, progresso)));
                return;
            }

            lblStatus.Text = testo;
            progressBar1.Value = Math.Max(0, Math.Min(100, progresso));
        }

        private void btnChiudi_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// Splits the file on lines that hold only GO and runs each non-empty batch on one
        /// connection, with no transaction and a 120-second timeout per batch. A missing file is
        /// reported as no change to the database. Any failure stops the remaining batches and is
        /// shown in a dialog instead of being thrown.
        /// </summary>
        private void EseguiScriptSqlDaFile(string connectionString, string percorsoSql)
        {
            if (!File.Exists(percorsoSql))
            {
                // nessuno script → nessun cambiamento DB
                AggiornaUI("Nessun file SQL trovato, nessuna modifica al DB.", 100);
                return;
            }

            try
            {
                AggiornaUI("Connessione al database...", 100);

                using (SqlConnection conn = new SqlConnection(connectionString))
                {
                    conn.Open();

                    string sqlScript = File.ReadAllText(percorsoSql);
                    string[] batches = Regex.Split(sqlScript, @"^\s*GO\s*$",
                        RegexOptions.Multiline | RegexOptions.IgnoreCase);

                    foreach (var batchRaw in batches)
                    {
                        string batch = batchRaw.Trim();
                        if (string.IsNullOrWhiteSpace(batch))
                            continue;

                        using (SqlCommand cmd = new SqlCommand(batch, conn))
                        {
                            cmd.CommandTimeout = 120;
                            cmd.ExecuteNonQuery();
                        }
                    }

                    AggiornaUI("Script SQL eseguito correttamente.", 100);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Errore durante l'esecuzione dello script SQL:\n" + ex.Message,
                    "Errore DB", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

    }
}
