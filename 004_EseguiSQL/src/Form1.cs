/*
 * A Windows Forms window that sets up a local SQL Server named instance and attaches a database to
 * it. The constructor reads the command-line arguments, and each "I" runs the elevated install
 * script before the window appears. The button whose text is "CREA DB" calls InstallDBOLD to
 * attach the data and log files to the SQLSOFT instance. The button whose text is "INSTALLA DB"
 * runs the install script again. The other installer helpers signal failure by throwing when the
 * child process exits with a non-zero code.
 */
namespace EseguiSQL {
    using System;
    using System.Windows.Forms;
    using System.Reflection;
    using System.IO;
    using System.Data.SqlClient;
    using System.Diagnostics;

    public partial class Form1 : Form {
        /// <summary>
        /// Costruttore
        /// </summary>
        /// <param name="args">abilita fase installazione se passato "I"</param>
        public Form1(string[] args) {
            InitializeComponent();
            // Each "I" starts a full install, so passing "I I" runs the script twice, one run
            // after the other.
            for (int c = 0; c < args.Length; c++) {
                switch (args[c].ToString()) {
                    case "I":
                        InstallNamedInstance();
                        break;
                }
            }
        }

        /// <summary>
        /// Installa la named instance
        /// </summary>
        private void InstallNamedInstance() {
            string percorsoScript;
            // The branch follows the bitness of Windows, not of this process, so a 32-bit build on
            // 64-bit Windows still gets the first script.
            if (Environment.Is64BitOperatingSystem) {
                percorsoScript = @"C:\Callanix.it\SyviVel.NET\EXE.CMD";
            } else {
                percorsoScript = @"C:\Callanix.it\SyviVel.NET\EXEx86.CMD";
            }

            Process MyProcess = new Process();
            MyProcess.StartInfo.FileName = percorsoScript;
            // The "runas" verb only takes effect through the shell, so UseShellExecute must stay
            // true for Windows to ask for elevation.
            MyProcess.StartInfo.UseShellExecute = true;
            MyProcess.StartInfo.CreateNoWindow = false;
            MyProcess.StartInfo.RedirectStandardOutput = false;
            MyProcess.StartInfo.Verb = "runas";

            try {
                MyProcess.Start();
                // The UI thread blocks here until the script ends, and the window cannot respond
                // while it waits.
                MyProcess.WaitForExit();
            } catch (Exception exp) {
                // A start failure, including a declined elevation prompt, is only shown to the
                // user and is not rethrown, so the constructor goes on.
                MessageBox.Show(exp.Message);
            }
        }

        private void InstallNamedInstancew() {
            Process MyProcess = new Process();

            string nomeInstaller;
            if (Environment.Is64BitOperatingSystem) {
                nomeInstaller = "SqlLocalDBx64.msi ";
            }
            else {
                nomeInstaller = "SqlLocaLDBx86.msi ";
            }

            MyProcess.StartInfo.FileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\" + nomeInstaller;
            MyProcess.StartInfo.Arguments = " MsiExec.exe /i " + nomeInstaller + " IACCEPTSQLLOCALDBLICENSETERMS =YES /qn";
            // Relative paths used by the installer resolve against the executable's folder.
            MyProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            MyProcess.StartInfo.UseShellExecute = false;

            bool started = MyProcess.Start();




            MyProcess.WaitForExit();

            // A non-zero exit code becomes an exception with no catch in this method, so the
            // caller has to handle it.
            if (MyProcess.ExitCode != 0) {
                throw new Exception("SQL Server Express installation failed. Check log file for more details");
            }
        }

        private void InstallNamedInstanceOOLD() {
            string instanceName = "SQLSOFT";
            Process MyProcess = new Process();
            MyProcess.StartInfo.FileName = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "/SQLEXPR_x64_ITA.exe ";
            MyProcess.StartInfo.Arguments += " /QS";

            MyProcess.StartInfo.Arguments = " /Action=Install";
            MyProcess.StartInfo.Arguments += string.Format(" /INSTANCEID={0}", instanceName);
            MyProcess.StartInfo.Arguments += string.Format(" /InstanceName={0}", instanceName);
            MyProcess.StartInfo.Arguments += " /ROLE=AllFeatures_WithDefaults";
            MyProcess.StartInfo.Arguments += " /INDICATEPROGRESS=True";
            MyProcess.StartInfo.Arguments += " /IAcceptSQLServerLicenseTerms=True";
            MyProcess.StartInfo.WorkingDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            MyProcess.StartInfo.UseShellExecute = false;

            // The child process inherits this process's console and privileges because no shell is
            // used.
            bool started = MyProcess.Start();
            MyProcess.WaitForExit();

            if (MyProcess.ExitCode != 0) {
                throw new Exception("SQL Server Express installation failed. Check log file for more details");
            }

            // The attach step runs only after setup exits with code zero, because the throw above
            // skips it.
            InstallDBOLD();
        }
        private void InstallDBOLD() {
            try {
                SqlConnection conn = new SqlConnection();
                // The instance is reached by machine name plus SQLSOFT, using Windows
                // authentication, and the connection opens on master.
                conn.ConnectionString = "Data Source=" + Environment.MachineName + @"\SQLSOFT;Initial Catalog=master;Integrated Security=True;";
                conn.Open();

                string strsql = @"USE master;EXEC sp_attach_db @dbname = N'SyviVel_Wash' ,  @filename1 = @mdfPath,@filename2 = @ldfPath";
                SqlCommand myCommand3 = new SqlCommand(strsql, conn);
                // The file paths come from the current directory, not the executable's folder, so
                // the result depends on where the program was launched.
                myCommand3.Parameters.AddWithValue("@mdfPath", Environment.CurrentDirectory + @"\SyviVel_Wash.mdf");
                myCommand3.Parameters.AddWithValue("@ldfPath", Environment.CurrentDirectory + @"\SyviVel_Wash.ldf");
                myCommand3.ExecuteNonQuery();

                conn.Close();
                // On success the window closes and the application exits.
                this.Close();
                Application.Exit();
            } catch (Exception exp) {
                // An error whose message contains "already exists" is reported as the database
                // being available, and any other error shows its message and leaves the window
                // open.
                if (exp.Message.IndexOf("already exists") >= 0)
                    MessageBox.Show("The database is available");
                else MessageBox.Show(exp.Message);
            }
        }

        private void button1_Click(object sender, EventArgs e) {
            InstallDBOLD();
        }



        private void UPDATESQL(string SQLSTR) {
            try {
                // Here the instance is reached through localhost, and MARS is enabled.
                String StringServer = @"Server=localhost\SQLSOFT;Initial Catalog=master;MultipleActiveResultSets=True;Integrated Security=True";
                SqlConnection conn = new SqlConnection(StringServer);
                conn.Open();
                SqlCommand myCommand3 = new SqlCommand(SQLSTR, conn);
                SqlDataAdapter myAdapter3 = new SqlDataAdapter(myCommand3);
                // The statement runs as a non-query, so any rows it returns are discarded, and on
                // success the application exits.
                myCommand3.ExecuteNonQuery();
                myCommand3.Dispose();
                Application.Exit();
            } catch (Exception exp) {
                MessageBox.Show(exp.Message);
            }
        }

        private void button2_Click(object sender, EventArgs e) {
            InstallNamedInstance();
        }

    }
}
