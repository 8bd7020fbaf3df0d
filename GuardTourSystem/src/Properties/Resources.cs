using System.Drawing;

namespace GuardTourSystem.Properties
{
    /// <summary>
    /// The forms' images. The art is missing, so each is a blank 16x16 placeholder.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap edit1
        {
            get
            {
                return new Bitmap(16, 16);
            }
        }

        internal static Bitmap inlock
        {
            get
            {
                return new Bitmap(16, 16);
            }
        }

        internal static Bitmap unlock
        {
            get
            {
                return new Bitmap(16, 16);
            }
        }
    }
}
