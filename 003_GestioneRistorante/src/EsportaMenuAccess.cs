/*
 * Creates a new Jet database file and fills it with the categories and menu articles read through
 * RistoranteRepository. The empty file is made by late binding to the ADOX catalog COM class,
 * whose objects are released before an OleDb connection reopens the same path. That connection
 * then creates the Categoria and Menu tables and inserts rows one command at a time. The order
 * matters: the file is created before connecting, the tables before the inserts, and the
 * categories before the menu rows that reference them.
 */
using System;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using GestioneRistorante.Data;

namespace GestioneRistorante
{
    // Crea un file MDB con le tabelle Categoria e Menu
    // (idPietanza, idCategoria, Nome, Ingredienti, Prezzo, Disable, Foto).
    public static class EsportaMenuAccess
    {
        public static void Crea(string percorso)
        {
            // A blank path is rejected before anything on disk is touched.
            if(string.IsNullOrWhiteSpace(percorso)) throw new ArgumentException("Seleziona il file da creare.");
            // Any existing file is removed so the export starts from an empty database rather than
            // old tables.
            if(File.Exists(percorso)) File.Delete(percorso);
            // GetTypeFromProgID returns null when the COM class is not registered, and this is
            // reported as a missing engine.
            Type tipo=Type.GetTypeFromProgID("ADOX.Catalog");
            if(tipo==null) throw new InvalidOperationException("Manca il componente Microsoft Access/Jet necessario per creare file .mdb. Installa il motore Access Database Engine a 32 bit.");
            object catalogo=Activator.CreateInstance(tipo);
            object connessioneAdo=null;
            try{
                // Create makes the file and returns an ADO connection. The connection string
                // chooses the provider and the file format.
                connessioneAdo=tipo.InvokeMember("Create",BindingFlags.InvokeMethod,null,catalogo,
                    new object[]{"Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+percorso+";Jet OLEDB:Engine Type=5;"});
            }finally{
                // The returned connection is closed and released here, and the catalog after it,
                // even when Create throws, so no COM object stays holding the file.
                if(connessioneAdo!=null){
                    connessioneAdo.GetType().InvokeMember("Close",BindingFlags.InvokeMethod,null,connessioneAdo,null);
                    if(Marshal.IsComObject(connessioneAdo)) Marshal.FinalReleaseComObject(connessioneAdo);
                }
                if(catalogo!=null && Marshal.IsComObject(catalogo)) Marshal.FinalReleaseComObject(catalogo);
            }
            var repo=new RistoranteRepository();
            using(var conn=new OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source="+percorso+";")){
                conn.Open();
                // idCategoria is a plain INTEGER so the source ids are copied as they are and the
                // Menu rows can point to them. Menu's idPietanza is a COUNTER that the database
                // numbers itself.
                Esegui("CREATE TABLE Categoria ([idCategoria] INTEGER CONSTRAINT PK_Categoria PRIMARY KEY, [NomeCat] TEXT(255))",conn);
                Esegui("CREATE TABLE [Menu] ([idPietanza] COUNTER CONSTRAINT PK_Menu PRIMARY KEY, [idCategoria] INTEGER, [Nome] TEXT(255), [Ingredienti] MEMO, [Prezzo] CURRENCY, [Disable] YESNO, [Foto] TEXT(255))",conn);
                foreach(var categoria in repo.LeggiCategorie()) InserisciCategoria(conn,categoria);
                // Only articles that are not Aggiunta and that have a category are exported as
                // menu rows.
                foreach(var articolo in repo.LeggiArticoliGestione().Where(a=>!a.Aggiunta && a.IdCategoria.HasValue)) InserisciMenu(conn,articolo);
            }
        }

        static void Esegui(string sql,OleDbConnection connessione)
        {
            using(var cmd=new OleDbCommand(sql,connessione)) cmd.ExecuteNonQuery();
        }

        static void InserisciCategoria(OleDbConnection connessione,GestioneRistorante.Models.CategoriaArticolo categoria)
        {
            using(var cmd=new OleDbCommand("INSERT INTO Categoria ([idCategoria],[NomeCat]) VALUES (?,?)",connessione)){
                // OleDb binds parameters by position to the ? marks, not by name, so the order of
                // the Add calls must match the column list.
                cmd.Parameters.AddWithValue("@Id",categoria.IdCategoria);
                cmd.Parameters.AddWithValue("@Nome",categoria.Descrizione??string.Empty);
                cmd.ExecuteNonQuery();
            }
        }

        static void InserisciMenu(OleDbConnection connessione,GestioneRistorante.Models.Articolo articolo)
        {
            using(var cmd=new OleDbCommand("INSERT INTO [Menu] ([idCategoria],[Nome],[Ingredienti],[Prezzo],[Disable],[Foto]) VALUES (?,?,?,?,?,?)",connessione)){
                // Value cannot throw here because Crea passes only articles whose IdCategoria has
                // a value.
                cmd.Parameters.AddWithValue("@Categoria",articolo.IdCategoria.Value);
                cmd.Parameters.AddWithValue("@Nome",articolo.Descrizione??string.Empty);
                cmd.Parameters.AddWithValue("@Ingredienti",articolo.Ingredienti??string.Empty);
                // The gross price goes into the CURRENCY column.
                cmd.Parameters.AddWithValue("@Prezzo",articolo.PrezzoLordo);
                // Every exported dish is written as enabled and with an empty photo path.
                cmd.Parameters.AddWithValue("@Disable",false);
                cmd.Parameters.AddWithValue("@Foto",string.Empty);
                cmd.ExecuteNonQuery();
            }
        }
    }
}
