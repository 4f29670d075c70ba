/*
 * Tests the list-view and grid update helpers from a thread that does not own the controls.
 * FromWorker shows the control on a form with its own message loop, waits until it is shown,
 * asserts InvokeRequired, runs the work and closes the form. The tests then check the state the
 * helpers leave on the control.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Obritix.Utility.UiUpdate;
using Xunit;

namespace Obritix.Utility.Tests
{
    public class UiUpdateTests
    {
        /// <summary>
        /// Shows the control on a form whose message loop runs on a thread of its own, then runs work
        /// on this thread, where the control's InvokeRequired is true.
        /// </summary>
        private static void FromWorker(Control control, Action work)
        {
            Form form = null;
            // shown is set from the form's Shown event, so the work starts only once the form is
            // up. The wait fails the test after 30 seconds.
            ManualResetEvent shown = new ManualResetEvent(false);
            System.Threading.Thread ui = new System.Threading.Thread(() =>
            {
                form = new Form();
                form.Controls.Add(control);
                form.Shown += (s, e) => shown.Set();
                // Application.Run keeps this thread in the form's message loop until the form
                // closes.
                Application.Run(form);
            });
            ui.Start();
            Assert.True(shown.WaitOne(30000));
            try
            {
                Assert.True(control.InvokeRequired);
                work();
            }
            finally
            {
                // Close has to run on the UI thread, so it goes through Invoke. Join then waits
                // for Application.Run to return.
                form.Invoke((MethodInvoker)form.Close);
                ui.Join();
            }
        }

        [Fact]
        public void ListViewUpdateHelper_ChangesTheListFromAWorkerThread()
        {
            ListView list = new ListView { View = View.Details };
            list.Columns.Add("No.");
            list.Columns.Add("A");
            list.Columns.Add("B");
            FromWorker(list, () =>
            {
                // With a third argument of true, the first column holds a running number, so the
                // second row reads 2, c, d. With false, the strings start in the first column, as
                // the third row shows.
                ListViewUpdateHelper.AddItem(list, new[] { "a", "b" }, true, true);
                ListViewUpdateHelper.AddItem(list, new[] { "c", "d" }, true, false);
                Assert.Equal(new[] { "2", "c", "d" }, new[] { list.Items[1].Text, list.Items[1].SubItems[1].Text, list.Items[1].SubItems[2].Text });
                ListViewUpdateHelper.AddItem(list, new[] { "e", "f" }, false, false);
                Assert.Equal(new[] { "e", "f" }, new[] { list.Items[2].Text, list.Items[2].SubItems[1].Text });

                ListViewUpdateHelper.UpdateItem(list, 0, 2, "z", true);
                Assert.Equal("z", list.Items[0].SubItems[2].Text);
                ListViewUpdateHelper.InsertItem(list, new[] { "top", "t" });
                // After the insert at the top, the former first row, numbered 1, moves to index 1.
                Assert.Equal(new[] { "top", "t", "1" }, new[] { list.Items[0].Text, list.Items[0].SubItems[1].Text, list.Items[1].Text });
                ListViewUpdateHelper.SetItemColor(list, 1, Color.Red);
                Assert.Equal(Color.Red, list.Items[1].ForeColor);
                ListViewUpdateHelper.ClearItems(list);
                Assert.Empty(list.Items);
            });
        }

        [Fact]
        public void DataGridViewUpdateHelper_SetsTheCellFromAWorkerThread_AndABadIndexThrows()
        {
            DataGridView grid = new DataGridView();
            grid.Columns.Add("a", "A");
            grid.Columns.Add("b", "B");
            grid.Rows.Add("x", "y");
            grid.Rows.Add("u", "v");
            FromWorker(grid, () =>
            {
                DataGridViewUpdateHelper.UpdateItem(grid, 1, 1, "w", false);
                Assert.Equal("w", grid.Rows[1].Cells[1].Value);
                // With false the current cell stays on row 0. With true it moves to the cell just
                // updated.
                Assert.Equal(0, grid.CurrentCell.RowIndex);
                DataGridViewUpdateHelper.UpdateItem(grid, 1, 0, "t", true);
                Assert.Same(grid.Rows[1].Cells[0], grid.CurrentCell);
                // Mono's Invoke wraps the UI thread's exception in a TargetInvocationException.
                Exception error = Assert.ThrowsAny<Exception>(() => DataGridViewUpdateHelper.UpdateItem(grid, 9, 0, "n", false));
                Assert.IsType<ArgumentOutOfRangeException>(error.GetBaseException());
            });
        }
    }
}
