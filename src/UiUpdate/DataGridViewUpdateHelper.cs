/*
 * Writes text into a DataGridView cell from any thread: off the grid's UI thread, UpdateItem
 * re-invokes itself there through a matching delegate.
 */
using System.Windows.Forms;

namespace Obritix.Utility.UiUpdate
{
    public class DataGridViewUpdateHelper
    {
        public delegate void UpdateItemDelegate(
            DataGridView gridView, int rowIndex, int colIndex, string content, bool ensureVisible);

        public static void UpdateItem(DataGridView gridView, int rowIndex, int colIndex, string content, bool ensureVisible)
        {
            if (gridView.InvokeRequired)
            {
                UpdateItemDelegate updateItem = UpdateItem;
                // Invoke blocks until the UI thread has run the update.
                gridView.Invoke(updateItem, gridView, rowIndex, colIndex, content, ensureVisible);
            }
            else
            {
                gridView.Rows[rowIndex].Cells[colIndex].Value = content;
                // Making column 0 of the row current scrolls the grid to that row.
                if (ensureVisible)
                    gridView.CurrentCell = gridView.Rows[rowIndex].Cells[0];
            }
        }
    }
}
