using System.Linq;
using System.Windows.Forms;

// SyviVel's grids as a user types in them (tests of 007).
public static class Griglia
{
    // Types into a grid as a user does: in row riga (-1: the new row) each cell of the column bound to the given field
    // clicked, its edit begun, the text typed (in a list cell: the item with that text picked) and the edit ended; then a
    // click in the new row, if the grid has one, which ends the line.
    public static void Digita(DataGridView griglia, int riga, params string[] celle)
    {
        for (int i = 0; i < celle.Length; i += 2)
        {
            griglia.CurrentCell = griglia[griglia.Columns.Cast<DataGridViewColumn>().First(c => c.DataPropertyName == celle[i]).Index, riga < 0 ? griglia.NewRowIndex : riga];
            griglia.BeginEdit(true);
            if (griglia.EditingControl is ComboBox lista) lista.SelectedIndex = lista.FindStringExact(celle[i + 1]);
            else griglia.EditingControl.Text = celle[i + 1];
            griglia.EndEdit();
            riga = griglia.CurrentCell.RowIndex;
        }
        if (griglia.NewRowIndex >= 0) griglia.CurrentCell = griglia[griglia.CurrentCell.ColumnIndex, griglia.NewRowIndex];
    }
}
