using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Reflection;
using System.Collections;

namespace SyviVel
{
    public static class Extension
    {
        public static String[,] arrayIVA;

        /// <summary>
        /// isnumeric
        /// </summary>
        public static bool IsNumeric(this string s)
        {
            float output;
            return float.TryParse(s, out output);
        }

        /// <summary>
        /// ReturnDecimal
        /// </summary>
        public static decimal ReturnDecimal(this string s)
        {
            decimal output;
            if (decimal.TryParse(s, out output))
                {
                return Math.Round(output, 4);
                }
            else
                return 0;
        }

        /// <summary>
        /// ReturnIntero
        /// </summary>
        public static int ReturnIntero(this string s)
        {
            int output;
            if (int.TryParse(s, out output))
                return output;
            else
                return 0;
        }

        /// <summary>
        /// ReturnBool
        /// </summary>
        public static bool ReturnBool(this string s)
        {
            bool output;
            if (bool.TryParse(s, out output))
                return output;
            else
                return false;
        }

        /// <summary>
        /// combo vuota cboicli
        /// </summary>
        public static ComboBox CboClientiReader(this ComboBox output, int p_1 = 0)
        {
            if (output.ValueMember == "idCliente")
                return output;

            string Pp1 = "";

            if (p_1 == 1)
                Pp1 = "Where Cliente<> 0";
            else if (p_1 == 2)
                Pp1 = "Where Fornitore<> 0";


            output.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            output.AutoCompleteSource = AutoCompleteSource.ListItems;

            SqlDataAdapter ddap = new SqlDataAdapter("SELECT idcliente, Ragione + ' ' + IsNull(nome,'') + '    |    ' + IsNull(Localita,'') + '    |    ' + IsNull(Piva,'') as Ragione FROM Tab_Clienti "+ Pp1+ " order by ragione", Utility.ConnSQL);
            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            DataRow dtCat = dt.NewRow();
            dtCat["Ragione"] = "<-   digita il cliente   ->";
            dt.Rows.InsertAt(dtCat, 0);
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;


            output.DataSource = bs;
            output.ValueMember = "idCliente";
            output.DisplayMember = "Ragione";
            return output;
        }

        /// <summary>
        /// combo vuota
        /// </summary>
        public static ComboBox CboMarcaReader(this ComboBox output)
        {
            output.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            output.AutoCompleteSource = AutoCompleteSource.ListItems;

            SqlDataAdapter ddap = new SqlDataAdapter("SELECT * FROM Tab_Marche order by NomeMarca", Utility.ConnSQL);
            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            DataRow dtCat = dt.NewRow();
            dtCat["NomeMarca"] = "<- digita fabbricante ->";
            dt.Rows.InsertAt(dtCat, 0);
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;
            output.DataSource = bs;
            output.ValueMember = "idMarca";
            output.DisplayMember = "NomeMarca";
            return output;
        }

        /// <summary>
        /// combo vuota
        /// </summary>
        public static ComboBox CboAgenteReader(this ComboBox output)
        {
            output.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            output.AutoCompleteSource = AutoCompleteSource.ListItems;

            SqlDataAdapter ddap = new SqlDataAdapter("SELECT * FROM Tab_Agenti order by RagioneA", Utility.ConnSQL);
            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            DataRow dtCat = dt.NewRow();
            dtCat["RagioneA"] = "<- digita Agente/tecnico ->";
            dt.Rows.InsertAt(dtCat, 0);
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;
            output.DataSource = bs;
            output.ValueMember = "idAgente";
            output.DisplayMember = "RagioneA";
            return output;
        }

        /// <summary>
        /// Combo vuota
        /// </summary>
        public static ComboBox CbTipoRicorsivoClieReader(this ComboBox output)
        {
            output.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            output.AutoCompleteSource = AutoCompleteSource.ListItems;

            SqlDataAdapter ddap = new SqlDataAdapter("SELECT * FROM Tab_FRicorsive order by NomeFascia", Utility.ConnSQL);
            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            DataRow dtCat = dt.NewRow();
            dtCat["NomeFascia"] = "<- digita Tipologia ->";
            dt.Rows.InsertAt(dtCat, 0);
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;
            output.DataSource = bs;
            output.ValueMember = "IdFascia";
            output.DisplayMember = "NomeFascia";
            return output;
        }

        /// <summary>
        /// Combo vuota
        /// </summary>
        public static ComboBox CboMansioneReader(this ComboBox output)
        {
            output.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            output.AutoCompleteSource = AutoCompleteSource.ListItems;

            SqlDataAdapter ddap = new SqlDataAdapter("SELECT * FROM Tab_Mansione order by DescrMansione", Utility.ConnSQL);
            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            DataRow dtCat = dt.NewRow();
            dtCat["DescrMansione"] = "<- digita la tipologia ->";
            dt.Rows.InsertAt(dtCat, 0);
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;
            output.DataSource = bs;
            output.ValueMember = "idMansione";
            output.DisplayMember = "DescrMansione";
            return output;
        }

        /// <summary>
        /// combo vuota
        /// </summary>
        public static ComboBox CboArticoliReader(this ComboBox output, String p_1, Int32 ID = 0)
        {
            output.DataSource = null;

            string Pp1 = "";

            if (ID > 0)
                Pp1 = "AND IdArticolo=" + ID ;

            if (p_1 != "")
            {
                Pp1 = "AND Tab_Articoli.descrArt Like @descrArt + '%'";
            }

            SqlDataAdapter ddap = new SqlDataAdapter($"SELECT TOP 200 dbo.Tab_Articoli.*, dbo.Tab_Articoli.DescrArt + ' ' + ISNULL(dbo.Tab_Articoli.Cod, '') + '    |    ' + ISNULL(dbo.Tab_CategoriaArt.NomeCatArt, '') " +
$" + '    |    ' + ISNULL(LTRIM(CONVERT(char, dbo.Tab_Articoli.ListA + dbo.Tab_Articoli.ListA * dbo.Tab_Iva.Aliquota / 100)), '') AS Articolo" +
$" FROM   dbo.Tab_Articoli INNER JOIN" +
$" dbo.Tab_Iva ON dbo.Tab_Articoli.ArtIva = dbo.Tab_Iva.CodiceIva LEFT OUTER JOIN " +
$" dbo.Tab_CategoriaArt ON dbo.Tab_Articoli.IdCategoria = dbo.Tab_CategoriaArt.IdCategoriaArt" +
$" WHERE Tab_Articoli.IdArticolo>0{ Pp1} order by DescrArt", Utility.ConnSQL);
            ddap.SelectCommand.Parameters.AddWithValue("@descrArt", p_1 ?? "");

            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            DataRow dtCat = dt.NewRow();
            dtCat["DescrArt"] = "<-   digita articolo   ->";
            dt.Rows.InsertAt(dtCat, 0);
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;


            output.DataSource = bs;
            output.ValueMember = "idArticolo";
            output.DisplayMember = "Articolo";
            return output;
        }

        /// <summary>
        /// ListDoc
        /// </summary>
        public static System.Data.DataTable ListaDocumenti(Int32 P_IdCli=0, Int32 P_Anno = 0,String StringaSQL="",String tipoDoc="", Boolean DocAperti = true,Boolean ConRate= true, Boolean Raggruppa=false)
        {
            string Pp1 = "";
            if (P_IdCli > 0)
            {
                Pp1 = " AND IdTab_Cliente= " + P_IdCli;
            }

            if (P_Anno > 0)
            {
                Pp1 = Pp1 + " AND Anno= " + P_Anno;
            }

            if(StringaSQL.Length > 0)
            {
                Pp1 = Pp1 + StringaSQL;
            }
            string StrSelect;
            if (Raggruppa )
            {
                StrSelect = "SELECT SUM(Doc_Scadenze_Riepilogo_Cli.ImpRata) AS impRata, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo_Cli.IdTab_Cliente " +
                "FROM Doc_Scadenze_Riepilogo_Cli INNER JOIN  Tab_Clienti ON Doc_Scadenze_Riepilogo_Cli.IdTab_Cliente = Tab_Clienti.IdCliente " +
                "WHERE(Doc_Scadenze_Riepilogo_Cli.NonImportabile = 0 OR Doc_Scadenze_Riepilogo_Cli.NonImportabile IS NULL) AND (Doc_Scadenze_Riepilogo_Cli.NoScadenziario = 0) And (Doc_Scadenze_Riepilogo_Cli.Evasa = 0 OR Doc_Scadenze_Riepilogo_Cli.Evasa IS NULL) " + Pp1 +
                "  GROUP BY Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo_Cli.IdTab_Cliente ";
            }
            else
            if (ConRate )
            {
                StrSelect = "SELECT TotImponibile,TotIVA,TipoDoc, CASE WHEN dbo.Doc_Scadenze_Riepilogo.ImportoRata = 0 THEN dbo.Doc_Scadenze_Riepilogo.ImpRata ELSE dbo.Doc_Scadenze_Riepilogo.ImportoRata END AS ImpRata, Nfattura, DataFattura,DataScadenza, ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, CASE WHEN dbo.Doc_Scadenze_Riepilogo.ImportoRata = 0 THEN dbo.Doc_Scadenze_Riepilogo.ImpRata ELSE dbo.Doc_Scadenze_Riepilogo.ImportoRata END - ImportoPagato AS residuo, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,dbo.Doc_Scadenze_Riepilogo.Note,StatoSdi FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente WHERE(Idfattura > 0) " + Pp1 + "  Order By DataFattura ";
            }
            else
              if (tipoDoc.Length > 0)
            {
                StrSelect = "SELECT  'Includi ' + dbo.Documenti.TipiFatture + '   N°  ' + CONVERT(NvarChar(20), dbo.Tab_testa.Nfattura) AS Type,Tab_Testa.IdFattura, Tab_Testa.Nfattura, Tab_Testa.DataFattura,Tab_Testa.PrtCF,Tab_clienti.Ragione, Documenti.TipiFatture,Tab_testa.IdTab_Cliente,Tab_testa.note,StatoSdi,TipoDoc FROM (Tab_clienti INNER JOIN Tab_Testa ON Tab_clienti.IdCliente = Tab_Testa.IdTab_Cliente) INNER JOIN Documenti ON Tab_Testa.TipoDoc = Documenti.Identificativo where Documenti.Identificativo <> @tipoDoc AND Documenti.Importabile <> 0 " + Pp1 + " AND (dbo.Tab_testa.NonImportabile IS NULL OR dbo.Tab_testa.NonImportabile = 0) Order By DataFattura";
            }
            else
                {
                 if(DocAperti)
                {
                    StrSelect = "SELECT TotImponibile,TotIVA, ImpRata, Nfattura, DataFattura, SUM(ImportoPagato) AS ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, ImpRata - SUM(ImportoPagato) AS residuo, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,  Note,StatoSdi,TipoDoc " +
                        "FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN  Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente " +
                        "WHERE(Idfattura > 0) " + Pp1 + " GROUP BY  TotImponibile,TotIVA, ImpRata, Nfattura, DataFattura, TipiFatture, dbo.Doc_Scadenze_Riepilogo.Nome, IdFattura,Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,  Note,StatoSdi,TipoDoc Order By DataFattura ";
                }
                else
                {
                    StrSelect = "SELECT TotImponibile,TotIVA, ImpRata, Nfattura, DataFattura, SUM(ImportoPagato) AS ImportoPagato, TipiFatture, Doc_Scadenze_Riepilogo.Nome, IdFattura, ImpRata - SUM(ImportoPagato) AS residuo, Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente,Note,StatoSdi,TipoDoc " +
                        "FROM Doc_Scadenze_Riepilogo LEFT OUTER JOIN  Tab_Clienti ON Doc_Scadenze_Riepilogo.IdTab_Cliente = Tab_Clienti.IdCliente " +
                        "WHERE(Idfattura > 0) " + Pp1 + " " +
                        "GROUP BY  TotImponibile,TotIVA,ImpRata, Nfattura, DataFattura, TipiFatture, dbo.Doc_Scadenze_Riepilogo.Nome, IdFattura,Tab_Clienti.Ragione,Doc_Scadenze_Riepilogo.IdTab_Cliente, Note,StatoSdi,TipoDoc " +
                        "HAVING (ImpRata - SUM(ImportoPagato) <> 0)  " +
                        "Order By DataFattura ";
                }
            }

            SqlCommand cmd = new SqlCommand(StrSelect, Utility.ConnSQL);
            cmd.Parameters.AddWithValue("@tipoDoc", tipoDoc ?? "");
            SqlDataReader dr = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            dt.Load(dr);

            return dt;
        }

        /// <summary>
        /// Returns a single value of type string(primo elemento colonna 0 lettura).
        /// </summary>
        public static String ValoreUnico(String STRSQL)
        {
            SqlCommand cmd = new SqlCommand(STRSQL, Utility.ConnSQL);
            Object result = cmd.ExecuteScalar();
            if (result != null)
            {
                return result.ToString();
            }
            return "0";
        }

        /// <summary>
        /// Returns a single value of SUM type decimal Sum for column.
        /// </summary>
        public static decimal InitSum(this DataGridView grid, string colName)
        {
            // NULL cells and the new-row placeholder count as 0; other numeric types are converted.
            return grid.Rows
                       .OfType<DataGridViewRow>()
                       .Sum(row => row.Cells[colName].Value == null || row.Cells[colName].Value is DBNull ? 0m : Convert.ToDecimal(row.Cells[colName].Value));
        }

        /// <summary>
        /// Returns a single value of SUM type decimal Sum for column.
        /// </summary>
        public static decimal InitSum(this DataGridView grid, int colName)
        {
            // NULL cells and the new-row placeholder count as 0; other numeric types are converted.
            return grid.Rows
                       .OfType<DataGridViewRow>()
                       .Sum(row => row.Cells[colName].Value == null || row.Cells[colName].Value is DBNull ? 0m : Convert.ToDecimal(row.Cells[colName].Value));
        }

        /// <summary>
        /// Writes the bound controls the user changed to the current row, as .NET's EndEdit does and Mono's does not
        /// (a value its column cannot take is left out, as there: so is an empty box of a column that is not text,
        /// which Mono's parse would turn into a value, a date into DateTime.MinValue). Call before EndEdit. The
        /// source keeps the writes to itself meanwhile: Mono's would give the row back to every control at the first
        /// one, resetting the boxes not written yet.
        /// </summary>
        public static void ScriviControlli(this BindingSource sorgente)
        {
            sorgente.RaiseListChangedEvents = false;
            foreach (Binding campo in sorgente.CurrencyManager.Bindings)
                if (campo.DataSourceUpdateMode != DataSourceUpdateMode.Never && !Invariato(sorgente, campo) && !(campo.PropertyName.Equals("Text", StringComparison.OrdinalIgnoreCase)
                    && campo.Control.Text == "" && sorgente.GetItemProperties(null).Find(campo.BindingMemberInfo.BindingField, true).PropertyType != typeof(string)))
                    try { campo.WriteValue(); } catch (Exception) { }
            sorgente.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Lets the boxes bound to this source by "text" write their field as the user types (OnPropertyChanged), as on
        /// .NET: Mono's binding looks the property's Changed event up by the exact name, so such a box writes nothing, and
        /// it gets the row back when another control writes its field. A no-op on .NET. Call after adding the bindings.
        /// </summary>
        public static void ScriviDigitando(this BindingSource sorgente)
        {
            if (Type.GetType("Mono.Runtime") == null) return;
            foreach (Binding campo in sorgente.CurrencyManager.Bindings)
                if (campo.PropertyName != "Text" && campo.PropertyName.Equals("Text", StringComparison.OrdinalIgnoreCase))
                {
                    campo.Control.TextChanged -= Digitato;
                    campo.Control.TextChanged += Digitato;
                }
        }

        /// <summary>
        /// Writes a changed box's text to its field. The source keeps the write to itself: Mono's would give the parsed
        /// value back to the box while the user types. A text the column cannot take is not written, as on .NET.
        /// </summary>
        private static void Digitato(object casella, EventArgs e)
        {
            foreach (Binding campo in ((Control)casella).DataBindings)
            {
                if (!(campo.DataSource is BindingSource sorgente) || campo.DataSourceUpdateMode != DataSourceUpdateMode.OnPropertyChanged
                    || !campo.PropertyName.Equals("Text", StringComparison.OrdinalIgnoreCase) || sorgente.Current == null || Invariato(sorgente, campo)) continue;
                sorgente.RaiseListChangedEvents = false;
                try { campo.WriteValue(); } catch (Exception) { } finally { sorgente.RaiseListChangedEvents = true; }
            }
        }

        /// <summary>
        /// A box bound by its text that shows its field as the binding shows it: the user has not changed it (as .NET tells
        /// by the binding's own flag), and writing it back would change the field (a date would lose its seconds).
        /// </summary>
        private static bool Invariato(BindingSource sorgente, Binding campo)
        {
            if (!campo.PropertyName.Equals("Text", StringComparison.OrdinalIgnoreCase) || sorgente.Current == null) return false;
            object valore = sorgente.GetItemProperties(null).Find(campo.BindingMemberInfo.BindingField, true).GetValue(sorgente.Current);
            return (valore == null ? "" : TypeDescriptor.GetConverter(valore).ConvertToString(valore)) == campo.Control.Text;
        }

        /// <summary>
        /// Adds a new row and moves to it, as .NET's AddNew does; Mono's stays on the row shown (a no-op on .NET).
        /// </summary>
        public static void NuovaRiga(this BindingSource sorgente)
        {
            sorgente.AddNew();
            sorgente.MoveLast();
        }

        /// <summary>
        /// A box's CheckState bound to a yes/no field: ticked for true, unticked for false, neither for none, and back,
        /// as .NET's formatting turns them; Mono's binding turns neither way (the box opens unticked, its state is
        /// not written).
        /// </summary>
        public static void SiNo(this Binding campo)
        {
            campo.Format += (s, e) => e.Value = e.Value is bool si ? (si ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
            campo.Parse += (s, e) => e.Value = (CheckState)e.Value == CheckState.Indeterminate ? (bool?)null : (CheckState)e.Value == CheckState.Checked;
        }

        /// <summary>
        /// Lets the user add rows to a bound grid and pick in its list cells under Mono as on .NET (on .NET it does
        /// nothing). Mono's grid moves to a row its list has not added yet (the first item of an empty list), takes
        /// entering its new row for an added item that it then cancels or doubles, and shows a DataView's committed new
        /// row twice: here the grid follows the list only to rows it shows, ignores the repeated row, and an item is added
        /// when the user starts typing in the new row. Its list columns get CellaLista. Call once per grid, after
        /// InitializeComponent.
        /// </summary>
        public static void AdattaGriglia(this DataGridView griglia)
        {
            if (Type.GetType("Mono.Runtime") == null) return;
            void Lista(DataGridViewColumn colonna)
            {
                if (!(colonna is DataGridViewComboBoxColumn elenco) || elenco.CellTemplate is CellaLista) return;
                var cella = new CellaLista();
                foreach (PropertyInfo impostazione in typeof(DataGridViewComboBoxCell).GetProperties())
                    if (impostazione.DeclaringType == typeof(DataGridViewComboBoxCell) && impostazione.CanWrite) impostazione.SetValue(cella, impostazione.GetValue(elenco.CellTemplate));
                elenco.CellTemplate = cella;
            }
            foreach (DataGridViewColumn colonna in griglia.Columns) Lista(colonna);
            griglia.ColumnAdded += (s, e) => Lista(e.Column);
            const BindingFlags privato = BindingFlags.Instance | BindingFlags.NonPublic;
            FieldInfo inRigaNuova = typeof(DataGridView).GetField("new_row_editing", privato);
            var posizione = (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), griglia, typeof(DataGridView).GetMethod("OnListPositionChanged", privato));
            var lista = (ListChangedEventHandler)Delegate.CreateDelegate(typeof(ListChangedEventHandler), griglia, typeof(DataGridView).GetMethod("OnListChanged", privato));
            CurrencyManager dati = null;
            bool aggiungendo = false;
            FieldInfo segnaposto = typeof(DataGridView).GetField("editing_row", privato);
            Func<bool> suRigaNuova = () => griglia.CurrentCell != null && griglia.CurrentCell.OwningRow == segnaposto.GetValue(griglia);
            Func<int> righe = () => griglia.Rows.Count - (segnaposto.GetValue(griglia) == null ? 0 : 1);
            EventHandler seguiPosizione = (s, e) => { if (griglia.DataSource != null && (aggiungendo || !suRigaNuova()) && dati.Position < righe()) posizione(s, e); };
            ListChangedEventHandler seguiLista = (s, e) =>
            {
                if (griglia.DataSource == null || e.ListChangedType == ListChangedType.ItemAdded && righe() >= dati.Count) return;
                lista(s, e);
                if (e.ListChangedType == ListChangedType.ItemAdded && e.NewIndex == dati.Position) posizione(s, e);
            };
            griglia.DataBindingComplete += (s, e) =>
            {
                if (dati != null) { dati.PositionChanged -= seguiPosizione; dati.ListChanged -= seguiLista; }
                dati = (CurrencyManager)griglia.BindingContext[griglia.DataSource, griglia.DataMember];
                dati.PositionChanged -= posizione;
                dati.ListChanged -= lista;
                dati.PositionChanged += seguiPosizione;
                dati.ListChanged += seguiLista;
            };
            // Entering the new row adds nothing yet; the row left behind keeps what was typed in it.
            griglia.CurrentCellChanged += (s, e) =>
            {
                if (!suRigaNuova() || dati == null || (bool)inRigaNuova.GetValue(griglia)) return;
                dati.EndCurrentEdit();
                inRigaNuova.SetValue(griglia, true);
            };
            // At the end of an edit Mono takes the editing box away with the focus in it, which goes on to the form's next
            // control (in frmArticolo, a box that turns the tab page): the grid takes it first, as on .NET.
            griglia.CellValidating += (s, e) => { if (griglia.EditingControl != null && griglia.EditingControl.ContainsFocus) griglia.Focus(); };
            // Typing in the new row: the item is added above it, UserAddedRow is raised (Mono raises it only on its own adding)
            // and the typing goes to the item's row. Mono's BindingSource does not hand EndNew on to its list (an EF list puts
            // the item in its collection only then): it is handed on here.
            griglia.CellBeginEdit += (s, e) =>
            {
                if (!suRigaNuova() || dati == null) return;
                e.Cancel = true;
                inRigaNuova.SetValue(griglia, false);
                aggiungendo = true;
                try { dati.AddNew(); } finally { aggiungendo = false; }
                ((griglia.DataSource as BindingSource)?.List as ICancelAddNew)?.EndNew(dati.Position);
                var eventi = (EventHandlerList)typeof(Component).GetProperty("Events", privato).GetValue(griglia);
                ((DataGridViewRowEventHandler)eventi[typeof(DataGridView).GetField("UserAddedRowEvent", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)])?.Invoke(griglia, new DataGridViewRowEventArgs(griglia.Rows[griglia.NewRowIndex]));
                griglia.BeginEdit(true);
            };
        }

        /// <summary>
        /// A list cell that shows the text of its value's item, starts its edit on that item and takes back the value of
        /// the item picked, as .NET's does; Mono's shows the bare value, starts on the first item and reads the text
        /// picked as the value itself.
        /// </summary>
        private class CellaLista : DataGridViewComboBoxCell
        {
            object Voce(object cercato, string campo, string dato)
            {
                if (DataSource == null || DisplayMember == ValueMember) return null;
                foreach (object voce in (IList)ListBindingHelper.GetList(DataSource))
                    if (Convert.ToString(TypeDescriptor.GetProperties(voce).Find(campo, true).GetValue(voce)) == Convert.ToString(cercato)) return TypeDescriptor.GetProperties(voce).Find(dato, true).GetValue(voce);
                return null;
            }

            protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
                => base.GetFormattedValue(Voce(value, ValueMember, DisplayMember) ?? value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);

            public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
                => Voce(formattedValue, DisplayMember, ValueMember) ?? base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);

            public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
            {
                base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
                DataGridView.EditingControl.Text = Convert.ToString(initialFormattedValue);
            }
        }

        /// <summary>
        /// Returns a single value of SUM type string Sum for column.
        /// </summary>
        public static string InitSumstr(DataGridView grid, string colName)
        {
            return grid.Rows
             .Cast<DataGridViewRow>()
             .AsEnumerable()
             .Sum(x => string.IsNullOrEmpty(Convert.ToString(x.Cells[colName].Value)) ? 0m : Decimal.Parse(x.Cells[colName].Value.ToString())).ToString();
        }

        
        /// <summary>
        /// Crea stringa di filtro x CampoString((v = true) ,"XXXX"
        /// </summary>
        public static String StringFilter(string[,] strCampo)
        {
            String Ffilter = "";
            Int32 i1 = 0;
            for (int i = 0; i <= strCampo.GetUpperBound(0); i++)
            {
                if (!string.IsNullOrEmpty(strCampo[i, 0]))
                {
                    if (i1 > 0)
                    {
                        if (strCampo[i, 1] == "true")
                        {
                            Ffilter += string.Format(" AND [{0}] = '{1}'",
                            strCampo[i, 0], QuoteFilterValue(strCampo[i, 1]));
                        }
                        else
                        {
                            Ffilter += string.Format(" AND [{0}] LIKE '{1}%'",
                            strCampo[i, 0], QuoteFilterValue(strCampo[i, 1]));
                        }

                    }
                    else
                    {
                        if (strCampo[i, 1] == "true")
                        {
                            Ffilter += string.Format("[{0}] = '{1}'",
                         strCampo[i, 0], QuoteFilterValue(strCampo[i, 1]));
                        }
                        else
                        {
                            Ffilter += string.Format("[{0}] LIKE '{1}%'",
                         strCampo[i, 0], QuoteFilterValue(strCampo[i, 1]));
                        }
                    }
                    i1++;
                }
            }
            return Ffilter;
        }

        private static string QuoteFilterValue(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }


        /// <summary>
        /// releaseObject
        /// </summary>
        private static void releaseObject(object obj)
        {
            try
            {
                System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);
                obj = null;
            }
            catch (Exception ex)
            {
                obj = null;
                MessageBox.Show("Exception Occured while releasing object " + ex.ToString());
            }
            finally
            {
                GC.Collect();
            }
        }



        /// <summary>
        /// formatto csv
        /// </summary>
        public static void ToCsV(DataGridView dGV, string filename)
        {
            string stOutput = "";
            // Export titles:
            string sHeaders = "";

            for (int j = 0; j < dGV.Columns.Count; j++)
                sHeaders = sHeaders.ToString() + Convert.ToString(dGV.Columns[j].HeaderText) + "\t";
            stOutput += sHeaders + "\r\n";
            // Export data.
            for (int i = 0; i < dGV.RowCount - 1; i++)
            {
                string stLine = "";
                for (int j = 0; j < dGV.Rows[i].Cells.Count; j++)
                    stLine = stLine.ToString() + Convert.ToString(dGV.Rows[i].Cells[j].Value) + "\t";
                stOutput += stLine + "\r\n";
            }
            Encoding codifica = Encoding.GetEncoding(1254);
            byte[] output = codifica.GetBytes(stOutput);
            FileStream fs = new FileStream(filename, FileMode.Create);
            BinaryWriter bw = new BinaryWriter(fs);
            bw.Write(output, 0, output.Length); //write the encoded file
            bw.Flush();
            bw.Close();
            fs.Close();
        }


        /// <summary>
        /// Combo vuota
        /// </summary>
        public static ComboBox ComboReader(this ComboBox output)
        {
            SqlCommand cmd = new SqlCommand("SELECT * FROM Tab_CategoriaArt", Utility.ConnSQL);
            cmd.CommandType = CommandType.Text;
            SqlDataReader dr;
            dr = cmd.ExecuteReader();
            DataTable dt = new DataTable();
            using (dr)
            {
                dt.Load(dr);
            }
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;
            output.DataSource = bs;
            output.ValueMember = "IdCategoriaArt";
            output.DisplayMember = "NomeCatArt";

            return output;
        }

        /// <summary>
        /// Combo iva idtipo
        /// </summary>
        public static ComboBox CaricaComboBox(this ComboBox output, SyviVel.TabellePerCombo OutEnum, Boolean RigaVuotaSi = true, String nCampi= "*", string sWHERE = "",string OrderBy="")
        {
            output.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
            output.AutoCompleteSource = AutoCompleteSource.ListItems;

            SqlDataAdapter ddap = new SqlDataAdapter("SELECT "+ nCampi + "  FROM "+ OutEnum.ToString()+" " + sWHERE + " " + OrderBy, Utility.ConnSQL);
            new SqlCommandBuilder(ddap);
            DataTable dt = new DataTable();
            ddap.Fill(dt);
            if (RigaVuotaSi)
            {
                DataRow dtCat = dt.NewRow();
                dtCat[0] = DBNull.Value;
                dt.Rows.InsertAt(dtCat, 0);
            }
            BindingSource bs = new BindingSource();
            bs.DataSource = dt;
            output.DataSource = bs;

            if (output.Name.ToString() == "cboIVA")
            {
                arrayIVA = null;
                Int32 d = dt.Rows.Count;
                arrayIVA = new String[d, 2];
                for (Int32 i = 0; i < d; i++)
                {
                    arrayIVA[i, 0] = dt.Rows[i]["CodiceIva"].ToString();
                    arrayIVA[i, 1] = dt.Rows[i]["Aliquota"].ToString();
                }
            }
            return output;
        }

        public static Decimal AliquotaIva(String CodiceIva)
        {

            for (int i = 0; i < (arrayIVA.Length / 2); i++)
            {
                if (arrayIVA[i, 0] == CodiceIva && !string.IsNullOrEmpty(arrayIVA[i, 1]))
                {
                    return Decimal.Parse(arrayIVA[i, 1]);
                }
            }
            return 0;
        }

        public static Decimal ScorporaIva(Decimal imp, Decimal AIva)
        {
            return Math.Round((imp /(1+(AIva /100))),4);
        }
        /// <summary>
        /// UPDATESQL
        /// </summary>
        public static void UPDATESQL(String SQLSTR)
        {
            try
            {
                SqlCommand cmd = new SqlCommand(SQLSTR, Utility.ConnSQL);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        public static void UPDATESQL(String SQLSTR, SqlConnection connOpen)
        {
            try
            {
                SqlCommand cmd = new SqlCommand(SQLSTR, connOpen);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                cmd.ExecuteNonQuery();
                cmd.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

        }

        public static string centeredString(string s, int width)
        {
            if (s.Length >= width)
            {
                return s;
            }

            int leftPadding = (width - s.Length) / 2;
            int rightPadding = width - s.Length - leftPadding;

            return new string(' ', leftPadding) + s + new string(' ', rightPadding);
        }

        public static string Left(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            maxLength = Math.Abs(maxLength);

            return (value.Length <= maxLength
                   ? value.Trim()
                   : value.Substring(0, maxLength)
                   ).Trim();
        }

        public static string RetriveLeft(this string value, int maxLength)
        {

            string sp = "";
            if (string.IsNullOrEmpty(value)) return value;
            maxLength = Math.Abs(maxLength);
            value = Left(value.Trim(), maxLength).ToUpper();
            Int32 vl = value.Trim().Length;
            if (maxLength > vl)
            {
                for (int i = 0; i < maxLength - vl; i++)
                {
                    sp += " ";
                }
            }

            return value + sp;


        }

        public static void ShowInputDialog(ref string input, string title = "Inserisci nome cartella")
        {
            System.Drawing.Size size = new System.Drawing.Size(350, 130);
            Form inputBox = new Form();

            inputBox.FormBorderStyle = FormBorderStyle.FixedDialog;
            inputBox.ClientSize = size;
            inputBox.StartPosition = FormStartPosition.CenterScreen;

            inputBox.Text = title;
            inputBox.MaximizeBox = false;
            inputBox.MinimizeBox = false;

            System.Windows.Forms.TextBox textBox = new TextBox();
            textBox.Name = "txtInput";
            textBox.Size = new System.Drawing.Size(size.Width - 10, 25);
            textBox.Location = new System.Drawing.Point(5, 10);
            textBox.Text = input;
            inputBox.Controls.Add(textBox);

            Button okButton = new Button();
            okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            okButton.Text = "OK";
            okButton.Size = new Size(100, 60);
            okButton.Location = new System.Drawing.Point(110, 50);
            inputBox.Controls.Add(okButton);

            Button cancelButton = new Button();
            cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            cancelButton.Text = "Annulla";
            cancelButton.Size = new System.Drawing.Size(100, 60);
            cancelButton.Location = new System.Drawing.Point(220, 50);
            inputBox.Controls.Add(cancelButton);

            inputBox.AcceptButton = okButton;
            inputBox.CancelButton = cancelButton;

            DialogResult result = inputBox.ShowDialog();
            if (result == System.Windows.Forms.DialogResult.OK)
            {
                input = textBox.Text.Trim();
            }
        }

    }
}
