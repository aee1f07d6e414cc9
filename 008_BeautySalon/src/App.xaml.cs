/*
 * Starts the salon agenda. It loads settings from the command-line arguments, builds the
 * repository and awaits the startup user check, then shows the agenda window and starts the online
 * calendar. Any exception during these steps shows its message and shuts the application down with
 * exit code 1.
 */
using System;
using System.Data.SqlClient;
using BeautySalon.Data;
using BeautySalon.Services;
using BeautySalon.Views;
using System.Windows;

namespace BeautySalon {
  public partial class App:Application{
    CalendarioOnline calendario;
    protected override void OnExit(ExitEventArgs e){
      // calendario stays null if startup failed before it was created, so the check avoids
      // disposing nothing.
      if(calendario!=null)calendario.Dispose();
      base.OnExit(e);
    }
    protected override async void OnStartup(StartupEventArgs e){
      base.OnStartup(e);

      try{
        Settings impostazioni=Settings.Load(e.Args);
        BeautyRepository repository=new BeautyRepository(impostazioni);
        await repository.VerificaUtenteAvvioAsync();

//        Apriamo la finestra solo dopo che l’utilizzatore è stato risolto: nessuna richiesta DB inizia con identità vuota.
        MainWindow=new AgendaWindow(repository);
        MainWindow.Show();
        SqlConnectionStringBuilder database=new SqlConnectionStringBuilder(impostazioni.ConnectionString);
        // The calendar key joins the connection's data source and initial catalog with a pipe;
        // server "srv" and database "salon" give "srv|salon".
        calendario=new CalendarioOnline(repository,database.DataSource+"|"+database.InitialCatalog);
        calendario.Avvia();
      }catch(Exception exception){
        MessageBox.Show(exception.Message,"Configurazione agenda");
        Shutdown(1);
      }
    }
  }
}
