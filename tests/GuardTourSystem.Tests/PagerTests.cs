/*
 * Sets a pager to two rows per page over five rows, which gives three pages, and records each page
 * change it reports.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Xunit;

namespace GuardTourSystem.Tests
{
    public class PagerTests
    {
        [Fact]
        public void FiveRowsAtTwoMakeThreePagesAndNextStopsAtTheLast()
        {
            using (Form form = new Form())
            {
                Pager pager = new Pager();
                pager.PageSize = 2;
                form.Controls.Add(pager);
                form.Show();
                List<int> pages = new List<int>();
                pager.OnPageChanged += (s, e) => pages.Add(pager.PageIndex);
                pager.DrawControl(5);
                ((Button)pager.Controls["btnNext"]).PerformClick();
                ((Button)pager.Controls["btnLast"]).PerformClick();
                ((Button)pager.Controls["btnNext"]).PerformClick();
                // Next on the last page reported no change, so only pages 2 and 3 were recorded.
                Assert.Equal(new[] { 2, 3 }, pages);
            }
        }
    }
}
