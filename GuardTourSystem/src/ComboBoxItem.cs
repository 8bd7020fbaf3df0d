namespace GuardTourSystem
{
    /// <summary>
    /// A combo box entry that shows Text and carries Value.
    /// </summary>
    public class ComboBoxItem
    {
        public string Text { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return this.Text;
        }
    }
}
