using Languages;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// Message and confirmation boxes with the program's caption.
    /// </summary>
    public static class Messager
    {
        public static void Show(string text)
        {
            MessageBox.Show(text, MultiLanguage.GetText("ALERT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        public static void Show(string text, IWin32Window owner)
        {
            MessageBox.Show(owner, text, MultiLanguage.GetText("ALERT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }

        /// <summary>
        /// Returns DialogResult.OK when the user agrees, Cancel otherwise.
        /// </summary>
        public static DialogResult Confirm(string text)
        {
            return MessageBox.Show(text, MultiLanguage.GetText("ALERT"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }
    }
}
