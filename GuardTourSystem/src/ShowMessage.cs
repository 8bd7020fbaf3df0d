namespace GuardTourSystem
{
    /// <summary>
    /// An information box with the program's caption, shown by Messager.
    /// </summary>
    public static class ShowMessage
    {
        public static void Alert(string text)
        {
            Messager.Show(text);
        }
    }
}
