/*
 * Formats a message with string.Format and shows it in a modal box: Alert offers OK only, while
 * Ask offers Yes and No and returns the clicked result.
 */
namespace Obritix.Utility
{
    using System.Windows.Forms;

    public class MsgUtils
    {
        public static void Alert(string msg, params string[] para)
        {
            MessageBox.Show(string.Format(msg, para), "提示", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static DialogResult Ask(string msg, params string[] para)
        {
            return MessageBox.Show(string.Format(msg, para), "询问", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }
    }
}
