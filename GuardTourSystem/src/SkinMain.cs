/*
 * Gives the dialogs a white client area with a one-pixel blue border and a close label kept in the
 * top right corner. Dragging works on offsets: the press point is stored, and each move with the
 * left button held shifts Location by the cursor's distance from it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BaseForm
{
    /// <summary>
    /// Base of the dialogs: borderless, moved by dragging its background, closed by the cross in
    /// its top right corner.
    /// </summary>
    public class SkinMain : Form
    {
        private Label labelClose;
        private Point dragStart;

        public SkinMain()
        {
            this.InitializeComponent();
        }

        protected override void OnLoad(EventArgs e)
        {
            // The derived designer has set the size by now.
            this.labelClose.Location = new Point(this.ClientSize.Width - this.labelClose.Width - 1, 1);
            this.labelClose.BringToFront();
            base.OnLoad(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            this.dragStart = e.Location;
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Only presses on the form itself reach this handler, so dragging a child control
                // does not move the window.
                this.Location = new Point(this.Location.X + e.X - this.dragStart.X, this.Location.Y + e.Y - this.dragStart.Y);
            }
            base.OnMouseMove(e);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(Color.FromArgb(82, 182, 231)))
            {
                // Width and height are reduced by 1 because DrawRectangle covers one pixel more
                // than the size it is given.
                e.Graphics.DrawRectangle(pen, 0, 0, this.ClientSize.Width - 1, this.ClientSize.Height - 1);
            }
        }

        private void labelClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.labelClose = new Label();
            this.SuspendLayout();
            this.labelClose.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.labelClose.Cursor = Cursors.Hand;
            this.labelClose.ForeColor = SystemColors.GrayText;
            this.labelClose.Name = "labelClose";
            this.labelClose.Size = new Size(20, 20);
            this.labelClose.Text = "×";
            this.labelClose.TextAlign = ContentAlignment.MiddleCenter;
            this.labelClose.Click += new EventHandler(this.labelClose_Click);
            this.BackColor = Color.White;
            this.Controls.Add(this.labelClose);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "SkinMain";
            this.ResumeLayout(false);
        }
    }
}
