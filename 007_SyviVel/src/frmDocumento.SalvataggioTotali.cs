/*
 * Edits and saves one document (a Tab_testa header with its Tab_Dettagli detail rows and its Rates
 * instalments) through the shared _context, and keeps the form's totals in step with the grids.
 * UpdateBalance recomputes each detail row and the document totals from grid cells, and is called
 * after every row edit, insert or delete; UpdateBalanceRate does the same for the instalment grid.
 * Rows the user deletes are removed from the grid at once, but their ids are only queued in
 * arrayIDTabDettagli and arrayIDRate; SaveData removes them from the context just before
 * SaveChanges and then clears both lists. Other handlers fill detail rows from article lookups,
 * load client data into the header, and show the client's past purchases.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using SyviVel.Classi;
using System.Data.Entity.Core.Objects.DataClasses;
using System.Windows.Forms.DataVisualization.Charting;
using clsDB;
using System.Data.Entity;
using System.Data.Entity.Validation;
using System.Data.Entity.Infrastructure;
using System.Security.Policy;
using CrystalDecisions.CrystalReports.Engine;
using CrystalDecisions.Shared;
using System.Diagnostics.Eventing.Reader;
using System.Net.Mime;
using CrystalDecisions.Windows.Forms;

namespace SyviVel
{
	public partial class frmDocumento : System.Windows.Forms.Form
	{
		/// <summary>
		/// Commits bound edits, drops blank rows, checks required fields, applies queued deletions
		/// and saves. Each error is shown in a message box and never rethrown, so a failed save
		/// leaves IDDocumento unchanged.
		/// </summary>
		private void SaveData(bool xmlInviato = false)
		{
			int contatore = 0;
			try
			{
				Validate();
				// Repeats the whole save until idFatturaTextBox shows a nonzero id. A validation
				// failure leaves through return, not break, so IDDocumento is not set then.
				while (true)
				{
					contatore++;
					UpdateBalance();
					// The number is derived again only while the numbering controls are enabled.
					// EnableDisable(false) after the first save freezes it.
					if (tipoDocComboBox.Enabled && !specialUpdate)
						nfatturaTextBox.Text = Utility.RicavaNumero(nDocumentoTextBox.Text, dataFatturaDateTimePicker.Value).ToString();

					// Pushes pending grid and control edits into the entities; without this the
					// cell still being edited would not reach SaveChanges or the blank-row checks
					// below.
					tab_DettagliBindingSource.EndEdit();
					tab_testaBindingSource.EndEdit();
					ratesBindingSource.EndEdit();

					var query = _context.Tab_Dettagli.Local;
					// Removes at most one detail row with neither description nor article code on
					// each pass. The break also stops enumerating a collection that has just
					// changed.
					foreach (Tab_Dettagli element in query)
					{
						if (element.Descrizione == null && element.CodArt == null)
						{
							_context.Tab_Dettagli.Remove(element);
							break;
						}
					}

					var query1 = _context.Rates.Local;
					// Likewise removes at most one instalment with no payment id per pass.
					foreach (Rate elementRate in query1)
					{
						if (elementRate.IdPagamento is null)
						{
							_context.Rates.Remove(elementRate);
							break;
						}
					}

					// An empty client only warns and the save goes on; an empty document type
					// stops it.
					if (!(ragioneComboBox.Text.Length > 0))
					{
						MessageBox.Show("Ragione sociale vuota", "Attenzione");
					}
					if (!(tipoDocComboBox.Text.Length > 0))
					{
						MessageBox.Show("Tipo documento vuoto", "Attenzione");
						return;
					}

					// Document types whose Acquisto parameter is "True" need the supplier invoice
					// number; tab 1 is opened so it can be typed.
					if (Utility.RicavaParametriDoc(tipoDocComboBox.SelectedValue.ToString(), Utility.DocumentiEnumParametri.Acquisto) == "True")
					{
						if (nFornitoreTextBox.Text == "")
						{
							MessageBox.Show("Inserire i dati acquisto - Fattura Fornitore", "Attenzione");
							tabControl2.SelectTab(1);
							return;
						}
					}

					// Through Value: Mono's picker parses Text only in its own display format.
					data_ModificaDateTimePicker.Value = System.DateTime.Now;

					// Queued detail ids are looked up by key; an id with no matching row is
					// skipped. UpdateBalance runs after each one so the totals follow.
					arrayIDTabDettagli.ForEach(idDettaglio =>
					{
						var dettaglio = _context.Tab_Dettagli.FirstOrDefault(x => x.IdDettaglioFattura == idDettaglio);
						if (dettaglio != null) _context.Tab_Dettagli.Remove(dettaglio);
						UpdateBalance();
					});



					arrayIDRate.ForEach(idRata =>
					{
						var rate = _context.Rates.FirstOrDefault(x => x.IdRata == idRata);
						if (rate != null) _context.Rates.Remove(rate);
					});

					arrayIDTabDettagli.Clear();
					arrayIDRate.Clear();

					// Saves header, details, instalments and deletions in one call; failures land
					// in the catch blocks below.
					_context.SaveChanges();
					// Tab_testa raises no change events: the bound controls, the id box the loop checks among them, read
					// the saved header again.
					tab_testaBindingSource.ResetBindings(false);

					EnableDisable(false);

					bindingNavigatorAddNewItem.Enabled = true;

					// ReturnIntero turns the id box text into a number, so a text that is still
					// zero or empty means the header has no id yet. Tabs 4, 6 and 0 are then
					// selected in turn before the loop saves again.
					if (Extension.ReturnIntero(idFatturaTextBox.Text) != 0)
					{
						break;
					}
					tabControl2.SelectTab(4);
					tabControl2.SelectTab(6);
					tabControl2.SelectTab(0);
				}

				// Reached only after a pass that saved and found a nonzero id.
				IDDocumento = int.Parse(idFatturaTextBox.Text);
			}
			catch (DbUpdateException ex)
			{
				// The SQL Server error sits two levels down inside the EF exception. Its message
				// is shown when present, otherwise the outer message.
				SqlException innerException = ex.InnerException?.InnerException as System.Data.SqlClient.SqlException;
				if (innerException != null)
				{
					MessageBox.Show(innerException.Message);
				}
				else
				{
					MessageBox.Show(ex.Message);
				}
			}
			catch (DbEntityValidationException exDbValidation)
			{
				// One message box is shown for each failing property of each invalid entity.
				foreach (var eve in exDbValidation.EntityValidationErrors)
				{
					foreach (var ve in eve.ValidationErrors)
					{
						MessageBox.Show(string.Format("Property: {0}\nErrore: {1}", ve.PropertyName, ve.ErrorMessage));
					}
				}
			}
			catch (SqlException exSql)
			{
				MessageBox.Show(exSql.Message);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
			}

		}

		private void tab_testaBindingNavigatorSaveItem_Click(object sender, EventArgs e)
		{
			Classi.RegSettings RegSetting = new Classi.RegSettings();

			// The save is skipped silently once the date read from RegSetting.SetDataLicenza is
			// more than 30 days old. DateTime.Parse throws if that text is not a date.
			if ((DateTime.Now - DateTime.Parse(RegSetting.SetDataLicenza)).TotalDays > 30)
				return;

			// Moves focus to the client box before the save starts.
			ragioneComboBox.Focus();
			SaveData();
		}
		private void tab_DettagliDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{

			// While abbinamentoArticoloInCorso is set, cell changes are ignored entirely, totals
			// included.
			if (abbinamentoArticoloInCorso)
				return;


			clsDB.Tab_testa ttesta = tab_testaBindingSource.Current as clsDB.Tab_testa;
			// For a supplier document that already has a loaded file name, changes to the article
			// code column are ignored, so codes there are not looked up again.
			if (DocumentoFornitorePerAbbinamento() && ttesta != null && !string.IsNullOrWhiteSpace(ttesta.NomeFileDC))
			{
				//Sto modificando un doc di acquisto già caricato
				if (e.ColumnIndex >= 0 && tab_DettagliDataGridView.Columns[e.ColumnIndex].Name == nameof(codArtDataGridViewTextBoxColumn))
					return;
			}

			if (e.ColumnIndex >= 0 && e.RowIndex >= 0)
			{
				var CorrentCell = tab_DettagliDataGridView[e.ColumnIndex, e.RowIndex];

				// A new article code fills the row from the article record; any other column only
				// triggers a recompute.
				if (CorrentCell.OwningColumn.Name == "codArtDataGridViewTextBoxColumn")
				{
					if (string.IsNullOrEmpty(CorrentCell.OwningRow.Cells["codArtDataGridViewTextBoxColumn"].Value as string))
						return;

					// An empty or null code returns before the lookup; a code with no match leaves
					// the row as typed.
					clsArticoli ArticoloDaInserire = new Classi.clsArticoli(CorrentCell.OwningRow.Cells["codArtDataGridViewTextBoxColumn"].Value.ToString());

					if (ArticoloDaInserire.ArticoloTrovato)
					{
						// The final price is read from Utility.PrezzoResult after this call, so
						// the call must come first. A null client becomes 0 through
						// Convert.ToInt32.
						Utility.GetPrezzoFinale(System.Convert.ToInt32(ragioneComboBox.SelectedValue), ArticoloDaInserire.idArticolo);

						// Each cell written here raises CellValueChanged again for that column,
						// which takes the else branch and runs UpdateBalance.
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["CodArticolo"].Value = ArticoloDaInserire.idArticolo;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["descrizioneDataGridViewTextBoxColumn"].Value = ArticoloDaInserire.DescrArt;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["unitarioDataGridViewTextBoxColumn"].Value = Utility.PrezzoResult.PrezzoFinale;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["acquistoDataGridViewTextBoxColumn"].Value = ArticoloDaInserire.PrezzoForn;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["unitamDataGridViewTextBoxColumn"].Value = ArticoloDaInserire.IdUnita;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["ivaDataGridViewTextBoxColumn"].Value = ArticoloDaInserire.ArtIva;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["magDataGridViewCheckBoxColumn"].Value = true;
						tab_DettagliDataGridView.Rows[e.RowIndex].Cells["soggettoRitAccDataGridViewCheckBoxColumn"].Value = ArticoloDaInserire.ConRitAcc;

					}
				}
				else
				{
					UpdateBalance();
				}
			}



		}
		/// <summary>
		/// Appends a new detail row for the article with that id, quantity 1, list price as both
		/// unit price and amount, and warehouse 1. Nothing is added when no article is found.
		/// </summary>
		private void InsertArticolodaID(Int32 IdArticoloDaInserire)
		{
			clsArticoli ArticoloDaInserire = new Classi.clsArticoli(IdArticoloDaInserire);

			if (ArticoloDaInserire.ArticoloTrovato)
			{
				// Drops any pending new row in the binding source before adding, so the new row is
				// not joined to a half-edited one.
				tab_DettagliBindingSource.CancelEdit();
				tab_DettagliBindingSource.Add(new Tab_Dettagli()
				{
					CodArt = ArticoloDaInserire.Cod,
					Descrizione = ArticoloDaInserire.DescrArt,
					CodArticolo = ArticoloDaInserire.idArticolo,
					Iva = ArticoloDaInserire.ArtIva,
					Quantita = 1,
					Unitario = ArticoloDaInserire.ListA,
					Acquisto = ArticoloDaInserire.PrezzoForn,
					Importo = ArticoloDaInserire.ListA,
					Mag = true,
					Caricato = false,
					idMag = 1,
					SoggettoRitAcc = ArticoloDaInserire.ConRitAcc,
					Unitam = ArticoloDaInserire.IdUnita

				});
				UpdateBalance();
			}

		}

		/// <summary>
		/// Rebuilds every row's net amount and the document totals from the detail grid. Empty or
		/// zero cells are rewritten to defaults as it goes: quantity 1, prices and discounts 0, VAT
		/// code "0", warehouse 1. Non-numeric text makes decimal.Parse or int.Parse throw.
		/// </summary>
		internal void UpdateBalance()
		{
			decimal ImpNettoRiga;
			decimal Importo;
			decimal Unitario;
			decimal Sconto;
			decimal Sconto1;
			decimal Sconto2;
			decimal IvaVal;
			decimal ImpNetto = 0;
			decimal ImpRiga = 0;
			decimal TotIva = 0;
			decimal ImpRata = 0;
			decimal SommaRitenuta = 0;

			// The last grid row is skipped.
			for (int i = 0; i < tab_DettagliDataGridView.Rows.Count - 1; i++)
			{
				Unitario = 0;
				Sconto = 0;
				Sconto1 = 0;
				Sconto2 = 0;
				// Importo holds the quantity here and defaults to 1. A zero or missing quantity is
				// written back as 1 and counted as 1.
				Importo = 1;
				IvaVal = 0;

				if (tab_DettagliDataGridView.Rows[i].Cells["quantitaDataGridViewTextBoxColumn"].Value != null)
				{
					if (decimal.Parse(tab_DettagliDataGridView.Rows[i].Cells["quantitaDataGridViewTextBoxColumn"].Value.ToString()) == decimal.Zero)
					{
						tab_DettagliDataGridView.Rows[i].Cells["quantitaDataGridViewTextBoxColumn"].Value = 1;
					}
					else
					{
						if (tab_DettagliDataGridView.Rows[i].Cells["quantitaDataGridViewTextBoxColumn"].Value.ToString().Length > 0)
						{
							Importo = decimal.Parse(tab_DettagliDataGridView.Rows[i].Cells["quantitaDataGridViewTextBoxColumn"].Value.ToString());
						}
					}
				}
				else
					tab_DettagliDataGridView.Rows[i].Cells["quantitaDataGridViewTextBoxColumn"].Value = 1;


				if (tab_DettagliDataGridView.Rows[i].Cells["unitarioDataGridViewTextBoxColumn"].Value != null)
				{
					if (tab_DettagliDataGridView.Rows[i].Cells["unitarioDataGridViewTextBoxColumn"].Value.ToString().Length > 0)
					{
						Unitario = decimal.Parse(tab_DettagliDataGridView.Rows[i].Cells["unitarioDataGridViewTextBoxColumn"].Value.ToString());
					}
					else
						tab_DettagliDataGridView.Rows[i].Cells["unitarioDataGridViewTextBoxColumn"].Value = 0;
				}
				if (tab_DettagliDataGridView.Rows[i].Cells["scontoDataGridViewTextBoxColumn"].Value != null)
				{
					if (tab_DettagliDataGridView.Rows[i].Cells["scontoDataGridViewTextBoxColumn"].Value.ToString().Length > 0)
					{
						Sconto = decimal.Parse(tab_DettagliDataGridView.Rows[i].Cells["scontoDataGridViewTextBoxColumn"].Value.ToString());
					}
					else
						tab_DettagliDataGridView.Rows[i].Cells["scontoDataGridViewTextBoxColumn"].Value = 0;
				}
				if (tab_DettagliDataGridView.Rows[i].Cells["sconto1DataGridViewTextBoxColumn"].Value != null)
				{
					if (tab_DettagliDataGridView.Rows[i].Cells["sconto1DataGridViewTextBoxColumn"].Value.ToString().Length > 0)
					{
						Sconto1 = decimal.Parse(tab_DettagliDataGridView.Rows[i].Cells["sconto1DataGridViewTextBoxColumn"].Value.ToString());
					}
					else
						tab_DettagliDataGridView.Rows[i].Cells["sconto1DataGridViewTextBoxColumn"].Value = 0;
				}
				if (tab_DettagliDataGridView.Rows[i].Cells["sconto2DataGridViewTextBoxColumn"].Value != null)
				{
					if (tab_DettagliDataGridView.Rows[i].Cells["sconto2DataGridViewTextBoxColumn"].Value.ToString().Length > 0)
					{
						Sconto2 = decimal.Parse(tab_DettagliDataGridView.Rows[i].Cells["sconto2DataGridViewTextBoxColumn"].Value.ToString());
					}
					else
						tab_DettagliDataGridView.Rows[i].Cells["sconto2DataGridViewTextBoxColumn"].Value = 0;
				}
				if (tab_DettagliDataGridView.Rows[i].Cells["ivaDataGridViewTextBoxColumn"].Value != null)
				{
					if (tab_DettagliDataGridView.Rows[i].Cells["ivaDataGridViewTextBoxColumn"].Value.ToString().Length > 0)
					{
						// The VAT cell holds a code; AliquotaIva turns it into a percentage, and
						// an unknown code gives 0.
						IvaVal = AliquotaIva(tab_DettagliDataGridView.Rows[i].Cells["ivaDataGridViewTextBoxColumn"].Value.ToString());
					}
					else
						tab_DettagliDataGridView.Rows[i].Cells["ivaDataGridViewTextBoxColumn"].Value = "0";
				}
				else
					tab_DettagliDataGridView.Rows[i].Cells["ivaDataGridViewTextBoxColumn"].Value = "0";

				if (tab_DettagliDataGridView.Rows[i].Cells["idMagDataGridViewTextBoxColumn"].Value != null)
				{
					if (int.Parse(tab_DettagliDataGridView.Rows[i].Cells["idMagDataGridViewTextBoxColumn"].Value.ToString()) == 0)
					{
						tab_DettagliDataGridView.Rows[i].Cells["idMagDataGridViewTextBoxColumn"].Value = 1;
					}
				}
				else
					tab_DettagliDataGridView.Rows[i].Cells["idMagDataGridViewTextBoxColumn"].Value = 1;





				// Example: unit price 100, quantity 2, discounts 10, 5, 0 give 200, then 180, then
				// 171, rounded to 171.00.
				ImpNettoRiga = Math.Round(CalcoloScontoTriplo(Unitario * Importo, Sconto, Sconto1, Sconto2), 2);

				// The document discount total only counts rows whose first discount is above zero.
				// In the example it adds 200 − 171 = 29; a row with only the second or third
				// discount set adds nothing.
				if (Sconto > decimal.Zero)
					ImpNetto += Unitario * Importo - ImpNettoRiga;

				// Written only when it changes: Mono raises CellValueChanged, which runs this method, on an equal value too.
				if (!Equals(tab_DettagliDataGridView.Rows[i].Cells["importoDataGridViewTextBoxColumn"].Value, ImpNettoRiga))
					tab_DettagliDataGridView.Rows[i].Cells["importoDataGridViewTextBoxColumn"].Value = ImpNettoRiga;
				// VAT is summed unrounded from each row's rounded net amount: 171 at 22 adds
				// 37.62.
				TotIva += ImpNettoRiga * IvaVal / 100;
				ImpRiga += ImpNettoRiga;
				// Net total plus VAT, so with no rows it stays 0.
				ImpRata = ImpRiga + TotIva;
			}

			// The withholding is recomputed only when the rate text is numeric. Non-numeric text
			// leaves impRitenutaTextBox1 as it was and subtracts nothing.
			if (ritenutaAccontoTextBox.Text.IsNumeric())
			{
				if (decimal.Parse(ritenutaAccontoTextBox.Text) > decimal.Zero)
				{
					SommaRitenuta = SumRitenuta(decimal.Parse(ritenutaAccontoTextBox.Text));
					impRitenutaTextBox1.Text = SommaRitenuta.ToString();
				}
				else
				{
					SommaRitenuta = 0;
					impRitenutaTextBox1.Text = "0";
				}
			}
			scontoDocTextBox.Text = Utility.DoFormat(ImpNetto);
			totImponibileTextBox.Text = Utility.DoFormat(ImpRiga);
			totIVATextBox.Text = Utility.DoFormat(TotIva);
			// The amount to pay is net plus VAT minus withholding.
			impRataTextBox.Text = Utility.DoFormat(ImpRata - SommaRitenuta);
		}

		/// <summary>
		/// Sums amount × rate / 100 over the rows whose withholding box is checked, with the rate
		/// read again from ritenutaAccontoTextBox. Example: 171 at 20 gives 34.2. The amount cell
		/// must hold a decimal, as UpdateBalance writes it, since unboxing another type through the
		/// decimal? cast throws.
		/// </summary>
		private decimal SumRitenuta(decimal percCalcolo)
		{
			return (tab_DettagliDataGridView.Rows.OfType<DataGridViewRow>()
														.Where(r => (bool?)r.Cells[soggettoRitAccDataGridViewCheckBoxColumn.Name].Value == true))
														.Sum(row => ((decimal?)row.Cells[importoDataGridViewTextBoxColumn.Name].Value * decimal.Parse(ritenutaAccontoTextBox.Text)) / 100 ?? 0);
		}

		private void ratesDataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
		{
			UpdateBalanceRate();
		}

		/// <summary>
		/// For each instalment row except the last, fills a zero amount, derives the remaining
		/// balance and defaults the date.
		/// </summary>
		private void UpdateBalanceRate()
		{
			decimal Pagato;
			decimal iRata;

			// iRata and Pagato are reset per row, so an empty cell counts as 0 and not as the
			// previous row's value.
			for (int i = 0; i < ratesDataGridView.Rows.Count - 1; i++)
			{
				Pagato = 0;
				iRata = 0;
				if (ratesDataGridView.Rows[i].Cells["ImportoRata"].Value != null)
				{
					if (ratesDataGridView.Rows[i].Cells["ImportoRata"].Value.ToString().Length > 0)
					{
						iRata = decimal.Parse(ratesDataGridView.Rows[i].Cells["ImportoRata"].Value.ToString());
					}
				}
				else
					ratesDataGridView.Rows[i].Cells["ImportoRata"].Value = 0;

				if (ratesDataGridView.Rows[i].Cells["Pagato"].Value != null)
				{
					if (ratesDataGridView.Rows[i].Cells["Pagato"].Value.ToString().Length > 0)
					{
						Pagato = decimal.Parse(ratesDataGridView.Rows[i].Cells["Pagato"].Value.ToString());
					}
				}
				else
					ratesDataGridView.Rows[i].Cells["Pagato"].Value = 0;



				// A zero instalment gets the document's amount to pay minus the value InitSum
				// gives for the Pagato column. Writing it raises CellValueChanged, so a following
				// pass sees the new amount, while this pass still works out Residuo with 0.
				if (iRata == decimal.Zero)
				{
					ratesDataGridView.Rows[i].Cells["ImportoRata"].Value = decimal.Parse(impRataTextBox.Text) - ratesDataGridView.InitSum("Pagato");
				}

				// Mono raises CellValueChanged for an equal value too, which would call this again without end.
				if (!Equals(ratesDataGridView.Rows[i].Cells["Residuo"].Value, iRata - Pagato))
					ratesDataGridView.Rows[i].Cells["Residuo"].Value = iRata - Pagato;

				// Rows with no date get the current date and time.
				if (ratesDataGridView.Rows[i].Cells["dataGridViewTextBoxColumn30"].Value == null)
				{
					// A date, not its text: Mono's grid does not convert a value to its column's type as .NET's does.
					ratesDataGridView.Rows[i].Cells["dataGridViewTextBoxColumn30"].Value = DateTime.Now;
				}


			}
		}
		/// <summary>
		/// Returns the first value as a percentage of the second, rounded to 2 places: 25 and 200
		/// give "12.5". A second value of zero makes the division throw.
		/// </summary>
		private String CalcoloPerc(String ImportoPartenza, String PrezzoInsert)
		{
			decimal iPrezzoIniziale = decimal.Parse(ImportoPartenza);
			decimal iPrezzoInsert = decimal.Parse(PrezzoInsert);
			return Math.Round((iPrezzoIniziale / iPrezzoInsert * 100), 2).ToString();
		}
		/// <summary>
		/// Applies the three discounts in cascade, each to what the one before left: 10, 5 and 0
		/// take 200 to 171, a total of 14.5% and not 15%.
		/// </summary>
		private decimal CalcoloScontoTriplo(decimal ImportoDaCalc, decimal Sc, decimal sc1, decimal sc2)
		{
			decimal iSconto;
			decimal iSconto1;
			decimal iSconto2;


			iSconto = ImportoDaCalc - ((ImportoDaCalc * Sc) / 100);
			iSconto1 = iSconto - ((iSconto * sc1) / 100);
			iSconto2 = iSconto1 - ((iSconto1 * sc2) / 100);

			return iSconto2;
		}
		private decimal CalcoloSconto(decimal ImportoDaCalc, decimal Sc)
		{
			return ImportoDaCalc - ((ImportoDaCalc * Sc) / 100);
		}
		/// <summary>
		/// Looks up the rate paired with a VAT code in arrayIVA; the first match wins, and no match
		/// gives 0. Length / 2 is the row count only because each row has two columns, code then
		/// rate.
		/// </summary>
		private decimal AliquotaIva(String CodiceIva)
		{
			for (int i = 0; i < arrayIVA.Length / 2; i++)
			{
				if (arrayIVA[i, 0] == CodiceIva)
				{
					return decimal.Parse(arrayIVA[i, 1]);
				}
			}
			return 0;
		}
		/// <summary>
		/// Asks for confirmation with No as the default. On Yes the row's id is queued and leaves
		/// the database only at the next SaveData.
		/// </summary>
		private void tab_DettagliDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			DialogResult dlResult = MessageBox.Show("NON ANNULLABILE. Sicuri di voler cancellare la riga selezionata?", "Cancella?",
			MessageBoxButtons.YesNo, MessageBoxIcon.Question,
			MessageBoxDefaultButton.Button2);

			if (dlResult == System.Windows.Forms.DialogResult.No)
			{
				e.Cancel = true;
			}
			else
			{
				arrayIDTabDettagli.Add(int.Parse(e.Row.Cells["idDettaglioFatturaDataGridViewTextBoxColumn"].Value.ToString()));
			}

		}
		/// <summary>
		/// Starts a blank header marked Added and binds the form to it alone. It also enables the
		/// numbering controls and sets NewDoc, so choosing a document type then fills the
		/// numbering.
		/// </summary>
		private void bindingNavigatorAddNewItem_Click(object sender, EventArgs e)
		{
			Tab_testa ttesta = _context.Tab_testa.Create();
			_context.Entry(ttesta).State = System.Data.Entity.EntityState.Added;

			tab_testaBindingSource.DataSource = ttesta;

			dataFatturaDateTimePicker.Value = DateTime.Now;
			dataFatturaDateTimePicker.Enabled = true;

			EnableDisable(true);
			NewDoc = true;
		}
		/// <summary>
		/// For a new document or a special update, sets the numbering series, the next number for
		/// the invoice date, and the number letter from the chosen type.
		/// </summary>
		private void tipoDocComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			Debug.WriteLine("EVENTO: tipoDocComboBox_SelectedIndexChanged");
			if (NewDoc || specialUpdate)
			{
				nDocumentoTextBox.Text = Utility.RicavaParametriDoc(tipoDocComboBox.SelectedValue.ToString(), Utility.DocumentiEnumParametri.Numerazione);
				nfatturaTextBox.Text = Utility.RicavaNumero(nDocumentoTextBox.Text, dataFatturaDateTimePicker.Value).ToString();
				letteraNumerazioneTextBox.Text = Utility.RicavaParametriDoc(tipoDocComboBox.SelectedValue.ToString(), Utility.DocumentiEnumParametri.LetteraNum);

			}
		}
		/// <summary>
		/// SaveData re-derives the number only while tipoDocComboBox is enabled, so disabling these
		/// freezes numbering.
		/// </summary>
		private void EnableDisable(Boolean abilita = false)
		{
			nDocumentoTextBox.Enabled = abilita;
			nfatturaTextBox.Enabled = abilita;
			tipoDocComboBox.Enabled = abilita;
		}
		/// <summary>
		/// The year is parsed from the picker's displayed text with the current culture.
		/// </summary>
		private void dataFatturaDateTimePicker_ValueChanged(object sender, EventArgs e)
		{
			Debug.WriteLine("EVENTO: dataFatturaDateTimePicker_ValueChanged");
			annoTextBox.Text = Convert.ToDateTime(dataFatturaDateTimePicker.Text).Year.ToString();
		}
		private void ragioneComboBox_SelectedIndexChanged(object sender, EventArgs e)
		{
			Debug.WriteLine("EVENTO: ragioneComboBox_SelectedIndexChanged");
			// Only changes made while the box has focus reload the client; other changes are
			// ignored.
			if (ragioneComboBox.Focused)
			{
				if (ragioneComboBox.SelectedValue.ToString().IsNumeric())
				{
					SelezionaCliente(Convert.ToInt32(ragioneComboBox.SelectedValue.ToString()));
				}
			}

		}
		/// <summary>
		/// Loads the client with that id into the summary box and the header fields.
		/// </summary>
		public void SelezionaCliente(Int32 IndiceDelCLi)
		{
			clsClienti cCliente = new Classi.clsClienti(IndiceDelCLi);



			txtDatiCli.Text = cCliente.Indirizzo + " - " + cCliente.Cap + " " + cCliente.Localita + " " + cCliente.Provincia + Utility.Acapo + "P.Iva: " + cCliente.PIva + " - CF: " + cCliente.CodFiscale + Utility.Acapo + cCliente.Destina + Utility.Acapo + cCliente.Mail + " " + cCliente.Tel;
			mEmail = cCliente.Mail;
			// Unsaved document (id 0): the address is overwritten, and agent and payment type are
			// set only where still empty. Saved document: only empty address fields are filled.
			if (Extension.ReturnIntero(idFatturaTextBox.Text) == 0)
			{
				txtIndirizzo.Text = cCliente.Indirizzo;
				txtLocalita.Text = cCliente.Localita;
				txtPR.Text = cCliente.Provincia;
				txtCap.Text = cCliente.Cap;
				cboUtente.SelectedValue = Utility.idUtenteConnesso;

				// For a public administration client with no chargeability set, the split payment
				// option is chosen on tab 5 and pushed to its binding with WriteValue, then tab 0
				// is shown again.
				if (cCliente.PA)
				{
					PubblicaAmministrazione = true;
					if (cboEsigibilita.Text == "")
					{
						tabControl2.SelectTab(5);
						cboEsigibilita.Text = "S : scissione dei pagamenti";
						cboEsigibilita.DataBindings[0].WriteValue();
						tabControl2.SelectTab(0);
					}

				}

				if (cCliente.IdAgente > 0)
				{
					if (agenteComboBox.Text == "") agenteComboBox.SelectedValue = cCliente.IdAgente;
				}
				if (cCliente.TabTipoPag > 0)
				{
					if (idTab_TipoPagamentoComboBox.Text == "") idTab_TipoPagamentoComboBox.SelectedValue = cCliente.TabTipoPag;

				}

			}
			else
			{
				if (txtIndirizzo.Text == "") txtIndirizzo.Text = cCliente.Indirizzo;
				if (txtLocalita.Text == "") txtLocalita.Text = cCliente.Localita;
				if (txtPR.Text == "") txtPR.Text = cCliente.Provincia;
				if (txtCap.Text == "") txtCap.Text = cCliente.Cap;
			}

			// Both checks only show a message; nothing here stops the document from being edited
			// or saved.
			if (cCliente.Problemi)
			{
				MessageBox.Show("Il cliente risulta segnalato per problemi.", "ATTENZIONE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
			}
			if (cCliente.Blocco)
			{
				MessageBox.Show("Il cliente risulta bloccato, pertanto non è possibile completare l'operazione.", "ATTENZIONE", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Stop);
			}

		}
		/// <summary>
		/// Turns a discount percentage into an amount of the amount to pay, rounded to 2 places: 5
		/// on 1000 gives 50. The next UpdateBalance overwrites scontoDocTextBox with the row
		/// discounts.
		/// </summary>
		private void scontoDocTextBox1_Leave(object sender, EventArgs e)
		{
			if (impRataTextBox.Text.IsNumeric() && scontoDocTextBox1.Text.IsNumeric())
			{
				scontoDocTextBox.Text = Math.Round(decimal.Parse(impRataTextBox.Text) * decimal.Parse(scontoDocTextBox1.Text) / 100, 2).ToString();
			}
		}

		/// <summary>
		/// The reverse of scontoDocTextBox1_Leave: the amount becomes a percentage of the amount to
		/// pay through CalcoloPerc.
		/// </summary>
		private void scontoDocTextBox_Leave(object sender, EventArgs e)
		{
			if (scontoDocTextBox.Text.IsNumeric() && impRataTextBox.Text.IsNumeric())
			{
				scontoDocTextBox1.Text = CalcoloPerc(scontoDocTextBox.Text, impRataTextBox.Text);
			}
		}
		/// <summary>
		/// Leaving the agent box moves focus to the detail grid.
		/// </summary>
		private void agenteComboBox_Leave(object sender, EventArgs e)
		{
			tab_DettagliDataGridView.Focus();
		}

		/// <summary>
		/// Totals are recomputed once the grid has removed the row.
		/// </summary>
		private void tab_DettagliDataGridView_UserDeletedRow(object sender, DataGridViewRowEventArgs e)
		{
			UpdateBalance();
		}
		/// <summary>
		/// Switches on Pagamenti.SelectedIndex. Index 1 loads the client's earlier detail rows,
		/// newest first; the other indexes do nothing beyond a console line.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, EventArgs e)
		{
			switch (Pagamenti.SelectedIndex)
			{
				case 1:
					if (ragioneComboBox.Text.Length > 0)
					{
						string sWhere = "";
						object codArticolo = null;
						sWhere = " IdTab_Cliente= @IdCliente";
						// The history is narrowed to the current row's article only when a row
						// other than the last is selected and that row has an article id.
						if (tab_DettagliDataGridView.SelectedRows.Count > 0)
						{
							if (tab_DettagliDataGridView.SelectedRows[0].Index != tab_DettagliDataGridView.Rows.Count - 1)
							{
								if (tab_DettagliDataGridView.CurrentRow.Cells["CodArticolo"].Value != null)
								{
									codArticolo = tab_DettagliDataGridView.CurrentRow.Cells["CodArticolo"].Value;
									sWhere = sWhere + " AND CodArticolo= @CodArticolo";
								}
							}
						}
						// Client and article reach the query only as parameters; the WHERE text is
						// built from fixed pieces.
						string sSQL = "SELECT Tab_testa.Nfattura," +
										 "Tab_testa.DataFattura, " +
										 "Documenti.TipiFatture, " +
										 "Tab_Dettagli.CodArt, " +
										 "Tab_Dettagli.Descrizione, " +
										 "Tab_Dettagli.Quantita," +
										 "Tab_Dettagli.Unitario, " +
										 "Tab_Dettagli.Acquisto, " +
										 "Tab_Dettagli.Importo, " +
										 "Tab_Dettagli.Sconto," +
										 "Tab_Dettagli.CodArticolo " +
										 "FROM Documenti INNER JOIN " +
										 "(Tab_testa INNER JOIN " +
										 "Tab_Dettagli ON Tab_testa.IdFattura = Tab_Dettagli.IdTab_Fattura) ON Documenti.Identificativo = Tab_testa.TipoDoc " +
										 "WHERE  " + sWhere + " Order By Tab_Dettagli.IdDettaglioFattura DESC ";
						// Runs on the shared Utility.ConnSQL connection, which has to be open
						// already.
						SqlCommand sqlCom = new SqlCommand(sSQL, Utility.ConnSQL);
						sqlCom.Parameters.AddWithValue("@IdCliente", ragioneComboBox.SelectedValue ?? DBNull.Value);
						if (codArticolo != null)
							sqlCom.Parameters.AddWithValue("@CodArticolo", codArticolo);
						SqlDataReader sqlDRQuery = sqlCom.ExecuteReader();
						DataTable sqlDataTable = new DataTable();
						sqlDataTable.Load(sqlDRQuery);
						dgvInformation.AlternatingRowsDefaultCellStyle.BackColor = Color.Gainsboro;
						// With column generation off, only the grid's own columns show, each bound
						// through its DataPropertyName.
						dgvInformation.AutoGenerateColumns = false;
						dgvInformation.DataSource = sqlDataTable;
					}


					break;
				case 2:

					break;
				default:
					Console.WriteLine("Default case");
					break;
			}
		}

		/// <summary>
		/// Same confirmation as for detail rows; the instalment id is queued for SaveData.
		/// </summary>
		private void ratesDataGridView_UserDeletingRow(object sender, DataGridViewRowCancelEventArgs e)
		{
			DialogResult dlResult = MessageBox.Show("NON ANNULLABILE. Sicuri di voler cancellare la riga selezionata?",
				"Cancella?", MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
			if (dlResult == System.Windows.Forms.DialogResult.No)
			{
				e.Cancel = true;
			}
			else
			{
				arrayIDRate.Add(int.Parse(e.Row.Cells["Idrata"].Value.ToString()));
			}

		}
		private void BindingChiudi_Click(object sender, EventArgs e)
		{
			Close();

		}
		/// <summary>
		/// F3 opens the article search. Keys pressed in child controls reach this handler only when
		/// the form's KeyPreview is on.
		/// </summary>
		private void frmDocumento_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F3)
			{
				SearchArticoli();
			}
		}
		private void toolStripButton1_Click(object sender, EventArgs e)
		{
			SearchArticoli();
		}
		private void button2_Click(object sender, EventArgs e)
		{
			SearchArticoli();
		}
		/// <summary>
		/// Opens the article list as a dialog. The list gets the detail binding source by reference
		/// and the client id, so it can add detail rows.
		/// </summary>
		private void SearchArticoli()
		{
			ragioneComboBox.Focus();
			frmListaArticoli frmGest = new frmListaArticoli();
			try
			{
				frmGest.InsertDettaglio(ref tab_DettagliBindingSource, this, Convert.ToInt32(ragioneComboBox.SelectedValue));
				frmGest.ShowDialog(this);
			}
			catch (NullReferenceException)
			{
				// After a NullReferenceException the pending edit is cancelled and the same dialog
				// is tried once more; a second failure is not caught here.
				tab_DettagliBindingSource.CancelEdit();
				frmGest.InsertDettaglio(ref tab_DettagliBindingSource, this, Convert.ToInt32(ragioneComboBox.SelectedValue));
				frmGest.ShowDialog(this);
			}

		}

		/// <summary>
		/// Double-clicking a history row adds the article whose id is in the grid's first cell;
		/// header clicks and empty cells are ignored.
		/// </summary>
		private void dgvInformation_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex > -1 && e.ColumnIndex > -1)
			{
				if (!string.IsNullOrEmpty(Convert.ToString(dgvInformation.Rows[e.RowIndex].Cells[0].Value)))
					InsertArticolodaID(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()));
			}
		}
		/// <summary>
		/// A click on column 5 of a history row opens that article, by the id in the first cell, in
		/// its own form.
		/// </summary>
		private void dgvInformation_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0)
				return;
			if (e.ColumnIndex == 5)
			{
				if (!string.IsNullOrEmpty(Convert.ToString(dgvInformation.Rows[e.RowIndex].Cells[0].Value)))
				{
					frmArticolo frmArt = new frmArticolo();
					frmArt.LoadArt(int.Parse(dgvInformation.Rows[e.RowIndex].Cells[0].Value.ToString()));
					frmArt.ShowDialog(this);
				}
			}
		}
	}
}
