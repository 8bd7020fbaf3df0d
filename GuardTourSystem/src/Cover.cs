using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// A half-transparent layer laid over a control while a background job runs; it takes the
    /// clicks meant for the control below.
    /// </summary>
    public class Cover : Control
    {
        private bool showLoadingImage;

        /// <param name="alpha">Opacity of the layer, 0 to 255.</param>
        /// <param name="showLoadingImage">Draws a ring in the middle; the loading art is missing.</param>
        public Cover(int alpha, bool showLoadingImage)
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            this.BackColor = Color.FromArgb(alpha, Color.White);
            this.Cursor = Cursors.WaitCursor;
            this.showLoadingImage = showLoadingImage;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (this.showLoadingImage)
            {
                using (Pen pen = new Pen(Color.FromArgb(82, 182, 231), 4))
                {
                    e.Graphics.DrawArc(pen, this.Width / 2 - 16, this.Height / 2 - 16, 32, 32, 0, 270);
                }
            }
        }
    }
}
