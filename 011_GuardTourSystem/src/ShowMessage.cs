using Languages;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// An information box with the program's caption.
    /// </summary>
    public static class ShowMessage
    {
        public static void Alert(string text)
        {
            MessageBox.Show(text, MultiLanguage.GetText("ALERT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
    }
}
