/*
 * Static helpers that edit a WinForms ListView from any thread. Each method checks InvokeRequired
 * and, when called off the control's thread, passes itself through a matching delegate to Invoke.
 * The real change then runs on the UI thread, where InvokeRequired is false. Invoke is
 * synchronous, so the caller waits until the edit is done. Rows are addressed by their current
 * index, so the order of inserts and updates matters.
 */
using System;
using System.Windows.Forms;

namespace Obritix.Utility.UiUpdate
{
    public class ListViewUpdateHelper
    {
        /// <summary>
        /// The delegate types let each method group be handed to Control.Invoke, with arguments
        /// packed into an object[] in parameter order.
        /// </summary>
        public delegate void AddItemDelegate(ListView listView, string[] columns, bool firstColIsSeq, bool ensureVisible);
        public static void AddItem(ListView listView, string[] columns, bool firstColIsSeq, bool ensureVisible)
        {
            if (listView.InvokeRequired)
            {
                AddItemDelegate callback = AddItem;
                listView.Invoke(callback, new object[] { listView, columns, firstColIsSeq, ensureVisible });
            }
            else
            {
                ListViewItem item = new ListViewItem();

                // With firstColIsSeq, the row number is generated and every column, from index 0,
                // becomes a subitem. For example, with 3 existing rows and columns {"a","b"}, the
                // row is "4","a","b". Otherwise columns[0] is the item text, and an empty array
                // throws.
                int autoSeqOffset = 0;
                if (firstColIsSeq)
                {
                    item.Text = Convert.ToString(listView.Items.Count + 1);
                    autoSeqOffset = 0;
                }
                else
                {
                    autoSeqOffset = 1;
                    item.Text = columns[0];
                }

                for (int i = autoSeqOffset; i < columns.Length; i++)
                {
                    item.SubItems.Add(columns[i]);
                }

                listView.Items.Add(item);

                // The new row is selected whether or not ensureVisible asks for scrolling.
                item.Selected = true;

                if (ensureVisible)
                    item.EnsureVisible();
            }
        }

        public delegate void UpdateItemDelegate(ListView listView, int rowIndex, int colIndex, string content, bool ensureVisible);
        public static void UpdateItem(ListView listView, int rowIndex, int colIndex, string content, bool ensureVisible)
        {
            if (listView.InvokeRequired)
            {
                UpdateItemDelegate callback = UpdateItem;
                listView.Invoke(callback, new object[] { listView, rowIndex, colIndex, content, ensureVisible });
            }
            else
            {
                // colIndex 0 addresses the item text itself, because SubItems[0] is the item.
                // Indexes outside the current rows or subitems throw.
                listView.Items[rowIndex].SubItems[colIndex].Text = content;

                if (ensureVisible)
                {
                    listView.Items[rowIndex].Selected = true;
                    listView.Items[rowIndex].EnsureVisible();
                }
            }
        }

        public delegate void ClearItemsDelegate(ListView listView);
        public static void ClearItems(ListView listView)
        {
            if (listView.InvokeRequired)
            {
                ClearItemsDelegate callback = ClearItems;
                listView.Invoke(callback, new object[] { listView });
            }
            else
            {
                listView.Items.Clear();
            }
        }

        /// <summary>
        /// 将序列插入ListView的第1行
        /// 参数中不能传入SerialNumber，插入会使其发生变化
        /// 不会自动朝下滚屏
        /// </summary>
        public delegate void InsertItemDelegate(ListView listView, string[] columns);
        public static void InsertItem(ListView listView, string[] columns)
        {
            if (listView.InvokeRequired)
            {
                InsertItemDelegate callback = InsertItem;
                listView.Invoke(callback, new object[] { listView, columns });
            }
            else
            {
                ListViewItem item = new ListViewItem();

                // columns needs at least one element here. Inserting at 0 shifts every existing
                // row down by one, so row indexes saved earlier for UpdateItem or SetItemColor
                // then point one row above the intended item.
                item.Text = columns[0];

                for (int i = 1; i < columns.Length; i++)
                {
                    item.SubItems.Add(columns[i]);
                }

                listView.Items.Insert(0, item);

                item.Selected = true;
                // Unlike AddItem, scrolling is unconditional, and making row 0 visible brings the
                // list back to its top.
                item.EnsureVisible();
            }
        }

        public delegate void SetItemColorDelegate(ListView listView, int rowIndex, System.Drawing.Color color);
        public static void SetItemColor(ListView listView, int rowIndex, System.Drawing.Color color)
        {
            if (listView.InvokeRequired)
            {
                SetItemColorDelegate callback = SetItemColor;
                listView.Invoke(callback, new object[] { listView, rowIndex, color });
            }
            else
            {
                // Only the foreground colour changes. rowIndex must be within Items or the indexer
                // throws.
                listView.Items[rowIndex].ForeColor = color;
            }
        }
    }
}
