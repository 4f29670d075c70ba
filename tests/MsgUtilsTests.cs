/*
 * Tests the two message-box helpers. A timer on the test thread finds the open box, records its
 * caption and text, and clicks a named button, so the modal call returns without a user.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Obritix.Utility.Tests
{
    public class MsgUtilsTests
    {
        /// <summary>
        /// Runs show while a timer on this thread presses the open box's button with the given text,
        /// and returns the box's caption and message (Mono's MessageBoxForm keeps it in msgbox_text).
        /// </summary>
        private static string[] Press(string buttonText, Action show)
        {
            string[] seen = null;
            // This is a Forms timer, so it ticks on this thread while the modal box pumps messages
            // during show. With an interval of 50 ms it polls until a box with the button appears.
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form box in Application.OpenForms)
                {
                    Button button = box.Controls.OfType<Button>().FirstOrDefault(b => b.Text == buttonText);
                    if (button == null)
                        continue;
                    // Stopping before the click keeps a later tick from handling the closing box a
                    // second time.
                    timer.Stop();
                    FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    seen = new[] { box.Text, (string)text.GetValue(box) };
                    button.PerformClick();
                    return;
                }
            };
            timer.Start();
            show();
            timer.Dispose();
            // seen stays null if no open box ever had a button with that text.
            return seen;
        }

        [Fact]
        public void Alert_ShowsTheFormattedMessageCaptioned提示_WithOK()
        {
            string[] seen = Press("OK", () => MsgUtils.Alert("文件{0}已上传到{1}", "a.txt", "share"));
            Assert.Equal(new[] { "提示", "文件a.txt已上传到share" }, seen);
        }

        [Fact]
        public void Ask_IsCaptioned询问_AndReturnsTheButtonPressed()
        {
            DialogResult result = DialogResult.None;
            // result is assigned inside the lambda because Ask returns only after the click, and
            // the tests then compare it with the button pressed.
            string[] seen = Press("Yes", () => result = MsgUtils.Ask("删除{0}?", "a.txt"));
            Assert.Equal(new[] { "询问", "删除a.txt?" }, seen);
            Assert.Equal(DialogResult.Yes, result);
            Press("No", () => result = MsgUtils.Ask("删除?"));
            Assert.Equal(DialogResult.No, result);
        }
    }
}
