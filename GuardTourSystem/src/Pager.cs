using Languages;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// Paging bar under a list: first, previous, next and last page and "page / pages". The
    /// owner loads the page PageIndex in OnPageChanged and calls DrawControl with the row count.
    /// </summary>
    public class Pager : UserControl
    {
        /// <summary>
        /// Starts at 1, so until DrawControl has run GoTo accepts only page 1, which is already
        /// current.
        /// </summary>
        private int pageCount = 1;
        private Label labelPage;
        private Button btnFirst;
        private Button btnPrev;
        private Button btnNext;
        private Button btnLast;

        /// <summary>
        /// Raised when the user moves to another page; PageIndex already holds the new page.
        /// </summary>
        public event EventHandler OnPageChanged;

        /// <summary>
        /// The current page, counted from 1.
        /// </summary>
        public int PageIndex { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// Kept so that GoTo can redraw for the new page without asking the owner for the count.
        /// </summary>
        public int RecordCount { get; set; }

        public bool EnableExportExcel { get; set; }

        public Pager()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Shows the pages for count rows: 5 rows at 2 a page make 3 pages, and no rows one page.
        /// </summary>
        public void DrawControl(int count)
        {
            this.RecordCount = count;
            // Integer division rounded up: 41 rows at the default 20 a page give (41 + 19) / 20 =
            // 3 pages.
            this.pageCount = Math.Max(1, (count + this.PageSize - 1) / this.PageSize);
            this.labelPage.Text = this.PageIndex + " / " + this.pageCount;
            // On the only page all four buttons are off; on page 2 of 3 all four are on.
            this.btnFirst.Enabled = this.PageIndex > 1;
            this.btnPrev.Enabled = this.PageIndex > 1;
            this.btnNext.Enabled = this.PageIndex < this.pageCount;
            this.btnLast.Enabled = this.PageIndex < this.pageCount;
        }

        private void GoTo(int page)
        {
            // A page out of range, or the current one, is ignored, so no event is raised for it.
            if (page < 1 || page > this.pageCount || page == this.PageIndex)
            {
                return;
            }
            this.PageIndex = page;
            // Redrawn before the event, so the label and buttons already show the new page while
            // the owner reloads; the owner's own DrawControl call then updates them with the
            // current count.
            this.DrawControl(this.RecordCount);
            if (this.OnPageChanged != null)
            {
                this.OnPageChanged(this, EventArgs.Empty);
            }
        }

        private void Pager_Load(object sender, EventArgs e)
        {
            // Applies the language texts to the label and buttons once the control has loaded.
            MultiLanguage.ChangeLanguage(this);
        }

        private void btnFirst_Click(object sender, EventArgs e)
        {
            this.GoTo(1);
        }

        private void btnPrev_Click(object sender, EventArgs e)
        {
            this.GoTo(this.PageIndex - 1);
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            this.GoTo(this.PageIndex + 1);
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            this.GoTo(this.pageCount);
        }

        private void InitializeComponent()
        {
            this.labelPage = new Label();
            this.btnFirst = new Button();
            this.btnPrev = new Button();
            this.btnNext = new Button();
            this.btnLast = new Button();
            this.SuspendLayout();
            this.labelPage.ForeColor = Color.White;
            this.labelPage.Location = new Point(10, 10);
            this.labelPage.Name = "labelPage";
            this.labelPage.Size = new Size(120, 16);
            this.labelPage.Text = "1 / 1";
            this.btnFirst.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnFirst.Location = new Point(286, 5);
            this.btnFirst.Name = "btnFirst";
            this.btnFirst.Size = new Size(70, 25);
            this.btnFirst.Text = "首页";
            this.btnFirst.Click += new EventHandler(this.btnFirst_Click);
            this.btnPrev.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnPrev.Location = new Point(361, 5);
            this.btnPrev.Name = "btnPrev";
            this.btnPrev.Size = new Size(70, 25);
            this.btnPrev.Text = "上一页";
            this.btnPrev.Click += new EventHandler(this.btnPrev_Click);
            this.btnNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnNext.Location = new Point(436, 5);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new Size(70, 25);
            this.btnNext.Text = "下一页";
            this.btnNext.Click += new EventHandler(this.btnNext_Click);
            this.btnLast.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.btnLast.Location = new Point(511, 5);
            this.btnLast.Name = "btnLast";
            this.btnLast.Size = new Size(70, 25);
            this.btnLast.Text = "尾页";
            this.btnLast.Click += new EventHandler(this.btnLast_Click);
            this.Controls.Add(this.labelPage);
            this.Controls.Add(this.btnFirst);
            this.Controls.Add(this.btnPrev);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnLast);
            this.Name = "Pager";
            this.PageIndex = 1;
            this.PageSize = 20;
            this.Size = new Size(586, 37);
            this.Load += new EventHandler(this.Pager_Load);
            this.ResumeLayout(false);
        }
    }
}
