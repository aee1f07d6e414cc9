/*
 * Dialog that builds one FilterInfo for a single DataTable column and exposes it through Filter
 * after Applica. The constructor picks the input widget from the column: a combo of distinct
 * values when the table also has a column named after it plus "__Key", date pickers for DateTime
 * columns, and text boxes otherwise. It then lists the operators that suit the column type, and
 * changing the operator only toggles widget visibility. On Applica the operator text is mapped to
 * a FilterOperator, the values are converted, and the dialog closes with DialogResult.OK;
 * conversion errors appear in a message box and the dialog stays open.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using SyviVel.Analytics.Models;

namespace SyviVel.Analytics.Forms
{
    public partial class FilterForm : Form
    {
        /// <summary>
        /// Column being filtered; its DataType decides the operator list, the input widgets and how
        /// typed text is converted.
        /// </summary>
        private DataColumn _column;
        /// <summary>
        /// Table that owns the column; it is read only to look for the key column and to fill the
        /// value combo.
        /// </summary>
        private DataTable _source;
        /// <summary>
        /// Set by HasKeyColumn only when the companion key column exists and null otherwise; every
        /// later branch tests it to decide whether the form is in key mode.
        /// </summary>
        private string _keyColumnName;
        /// <summary>
        /// Stays null until Applica succeeds, so a caller should read it only after ShowDialog
        /// returns DialogResult.OK; Annulla closes with Cancel and leaves it null.
        /// </summary>
        public FilterInfo Filter { get; private set; }

        public FilterForm(DataColumn column, DataTable source)
        {
            InitializeComponent();

            _column = column;
            _source = source;

            lblColonna.Text = "Colonna: " + column.ColumnName;

            // Must run before the handler call below, because SetupInputMode is what sets
            // _keyColumnName, which both the handler and btnApplica_Click test.
            SetupInputMode();
            // Selects the first operator before the handler is attached, so that selection change
            // reaches no handler.
            LoadOperators();

            cboOperatore.SelectedIndexChanged += cboOperatore_SelectedIndexChanged;
            btnApplica.Click += btnApplica_Click;

            // Runs the handler once by hand to apply the widget visibility for the operator
            // preselected by LoadOperators.
            cboOperatore_SelectedIndexChanged(cboOperatore, EventArgs.Empty);
        }

        private void SetupInputMode()
        {
            txtValore1.Visible = false;
            txtValore2.Visible = false;
            cboValore.Visible = false;
            dtpValore1.Visible = false;
            dtpValore2.Visible = false;

            // HasKeyColumn also stores the key column name when it returns true. Key mode is
            // checked first, so a DateTime column that has a key column still gets the combo.
            if (HasKeyColumn())
            {
                cboValore.Visible = true;
                cboValore.DropDownStyle = ComboBoxStyle.DropDown;
                cboValore.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                cboValore.AutoCompleteSource = AutoCompleteSource.ListItems;

                LoadComboValues();
            }
            else if (_column.DataType == typeof(DateTime))
            {
                dtpValore1.Visible = true;
                dtpValore1.Format = DateTimePickerFormat.Custom;
                dtpValore1.CustomFormat = "dd/MM/yyyy";

                // Only the first picker is shown here; the second gets the same format now and
                // becomes visible when "Tra" is chosen.
                dtpValore2.Format = DateTimePickerFormat.Custom;
                dtpValore2.CustomFormat = "dd/MM/yyyy";
            }
            else
            {
                txtValore1.Visible = true;
            }
        }
        private void LoadComboValues()
        {
            // Produces one combo entry per distinct non-null key value, showing the filtered
            // column's text from the first row of that group and sorted by that text. For example,
            // rows (7, "Rossi"), (7, "Rossi") and (3, "Bianchi") give two entries: Bianchi with
            // value 3, then Rossi with value 7.
            var values = _source.AsEnumerable()
                .Where(r => !r.IsNull(_keyColumnName))
                .GroupBy(r => r[_keyColumnName])
                .Select(g => new
                {
                    Key = g.Key,
                    Text = Convert.ToString(g.First()[_column.ColumnName])
                })
                .OrderBy(x => x.Text)
                .ToList();

            // With these members bound, SelectedValue returns the Key of the chosen entry, and
            // btnApplica_Click passes it on as the filter value.
            cboValore.DataSource = values;
            cboValore.DisplayMember = "Text";
            cboValore.ValueMember = "Key";
        }

        private bool HasKeyColumn()
        {
            // For example, a column "Cliente" is paired with a column "Cliente__Key" when the
            // table has one.
            string keyColumnName = _column.ColumnName + "__Key";

            if (_source.Columns.Contains(keyColumnName))
            {
                _keyColumnName = keyColumnName;
                return true;
            }

            return false;
        }
        private void LoadOperators()
        {
            cboOperatore.Items.Clear();

            // Numeric means one of the seven types in IsNumericColumn; any other non-DateTime
            // type, such as uint or bool, gets the text operators.
            if (IsNumericColumn(_column))
            {
                cboOperatore.Items.Add("Uguale a");
                cboOperatore.Items.Add("Diverso da");
                cboOperatore.Items.Add("Maggiore di");
                cboOperatore.Items.Add("Maggiore o uguale");
                cboOperatore.Items.Add("Minore di");
                cboOperatore.Items.Add("Minore o uguale");
                cboOperatore.Items.Add("Tra");
            }
            else if (_column.DataType == typeof(DateTime))
            {
                cboOperatore.Items.Add("Uguale a");
                cboOperatore.Items.Add("Diverso da");
                cboOperatore.Items.Add("Dopo");
                cboOperatore.Items.Add("Prima di");
                cboOperatore.Items.Add("Tra");
            }
            else
            {
                cboOperatore.Items.Add("Uguale a");
                cboOperatore.Items.Add("Diverso da");
                cboOperatore.Items.Add("Contiene");
                cboOperatore.Items.Add("Inizia con");
                cboOperatore.Items.Add("Finisce con");
                cboOperatore.Items.Add("Vuoto");
                cboOperatore.Items.Add("Non vuoto");
            }

            // Each branch above adds items, so the first operator, "Uguale a" in every list, ends
            // up preselected.
            if (cboOperatore.Items.Count > 0)
            {
                cboOperatore.SelectedIndex = 0;
            }
        }

        private void cboOperatore_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A null selection becomes an empty string, which matches neither "Tra" nor the
            // empty-check operators.
            string operatore = Convert.ToString(cboOperatore.SelectedItem);

            bool due = operatore == "Tra";

            // In key mode only the combo is shown, whatever operator is picked.
            if (!string.IsNullOrEmpty(_keyColumnName))
            {
                cboValore.Visible = true;
                txtValore1.Visible = false;
                txtValore2.Visible = false;
                dtpValore1.Visible = false;
                dtpValore2.Visible = false;
            }
            else if (_column.DataType == typeof(DateTime))
            {
                cboValore.Visible = false;
                txtValore1.Visible = false;
                txtValore2.Visible = false;
                dtpValore1.Visible = true;
                dtpValore2.Visible = due;
            }
            else
            {
                cboValore.Visible = false;
                dtpValore1.Visible = false;
                dtpValore2.Visible = false;

                // Vuoto and Non vuoto take no value, so both text boxes hide for them; the second
                // box appears only for "Tra".
                bool mostraTesto1 = operatore != "Vuoto" && operatore != "Non vuoto";

                txtValore1.Visible = mostraTesto1;
                txtValore2.Visible = mostraTesto1 && due;
            }
        }
        private void btnApplica_Click(object sender, EventArgs e)
        {
            try
            {
                // Key mode ignores the operator combo: the filter always targets the key column
                // with Equal and the selected key.
                if (!string.IsNullOrEmpty(_keyColumnName))
                {
                    // SelectedValue is null when no list entry is selected, and the user is asked
                    // to pick one.
                    if (cboValore.SelectedValue == null)
                    {
                        MessageBox.Show(
                            "Selezionare un valore.",
                            "Filtro",
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);

                        return;
                    }

                    Filter = new FilterInfo();
                    Filter.ColumnName = _keyColumnName;
                    Filter.Operator = FilterOperator.Equal;
                    Filter.Value1 = cboValore.SelectedValue;
                    Filter.Value2 = null;

                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }

                FilterOperator operatore = GetOperator();

                object v1 = null;
                object v2 = null;

                // The empty checks carry no operands, so v1 and v2 stay null for them.
                if (operatore != FilterOperator.IsEmpty &&
                    operatore != FilterOperator.IsNotEmpty)
                {
                    if (_column.DataType == typeof(DateTime))
                    {
                        // .Date drops the time part, so the operand is midnight of the picked day.
                        v1 = dtpValore1.Value.Date;

                        if (operatore == FilterOperator.Between)
                        {
                            v2 = dtpValore2.Value.Date;
                        }
                    }
                    else
                    {
                        // ConvertValue may throw; the catch below shows its message, Filter is not
                        // replaced and the dialog stays open.
                        v1 = ConvertValue(txtValore1.Text);

                        if (operatore == FilterOperator.Between)
                        {
                            v2 = ConvertValue(txtValore2.Text);
                        }
                    }
                }

                Filter = new FilterInfo();
                Filter.ColumnName = _column.ColumnName;
                Filter.Operator = operatore;
                Filter.Value1 = v1;
                Filter.Value2 = v2;

                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                // Any exception in the block above, including conversion failures from
                // ConvertValue, is shown here instead of closing the form.
                MessageBox.Show(
                    ex.Message,
                    "Filtro",
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        private FilterOperator GetOperator()
        {
            string op = Convert.ToString(cboOperatore.SelectedItem);

            // Matches the exact texts added by LoadOperators, so renaming an item there needs the
            // same change here. The date texts "Dopo" and "Prima di" share the GreaterThan and
            // LessThan cases, and unknown or empty text falls back to Equal.
            switch (op)
            {
                case "Uguale a":
                    return FilterOperator.Equal;

                case "Diverso da":
                    return FilterOperator.NotEqual;

                case "Contiene":
                    return FilterOperator.Contains;

                case "Inizia con":
                    return FilterOperator.StartsWith;

                case "Finisce con":
                    return FilterOperator.EndsWith;

                case "Maggiore di":
                case "Dopo":
                    return FilterOperator.GreaterThan;

                case "Maggiore o uguale":
                    return FilterOperator.GreaterThanOrEqual;

                case "Minore di":
                case "Prima di":
                    return FilterOperator.LessThan;

                case "Minore o uguale":
                    return FilterOperator.LessThanOrEqual;

                case "Tra":
                    return FilterOperator.Between;

                case "Vuoto":
                    return FilterOperator.IsEmpty;

                case "Non vuoto":
                    return FilterOperator.IsNotEmpty;

                default:
                    return FilterOperator.Equal;
            }
        }

        private object ConvertValue(string text)
        {
            // Converts by column type using the current culture. Every numeric type becomes
            // decimal, so "12" typed for an int column yields 12m.
            if (_column.DataType == typeof(DateTime))
            {
                DateTime dt;

                if (!DateTime.TryParse(text, out dt))
                {
                    throw new Exception("Inserire una data valida.");
                }

                return dt;
            }

            if (IsNumericColumn(_column))
            {
                decimal num;

                if (!decimal.TryParse(text, out num))
                {
                    throw new Exception("Inserire un numero valido.");
                }

                return num;
            }

            // Any other type keeps the raw text, including an empty string.
            return text;
        }

        private bool IsNumericColumn(DataColumn column)
        {
            // Exactly seven types count as numeric; sbyte and the unsigned integer types are not
            // among them.
            Type t = column.DataType;

            return t == typeof(byte) ||
                   t == typeof(short) ||
                   t == typeof(int) ||
                   t == typeof(long) ||
                   t == typeof(float) ||
                   t == typeof(double) ||
                   t == typeof(decimal);
        }
    }
}
