/*
 * Builds one statistics row per patrol line of a department, each row holding three counts that
 * the plan evaluation manager returns for on-time, missed and wrong-order states within the
 * search's time span and user. The constructor presets the search to today and all lines. The load
 * handler fetches the managers and fills the grid. The search button lets FrmChartSearch change
 * the department and the shared search object before the grid is rebuilt.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// Patrol statistics: on-time, missed and wrong-order tasks per line for the search that
    /// FrmChartSearch fills, starting with today for every line.
    /// </summary>
    public class FrmChart : Form
    {
        private GT_DEPARTMENT department;
        /// <summary>
        /// This one object is shared with FrmChartSearch and read by every LoadData call.
        /// </summary>
        private ChartSearchModel search = new ChartSearchModel();
        private IGT_PLAN_EVALUATIONManager evaluation;
        private ICommonManager<GT_LINE> line;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Line_Name;
        private DataGridViewTextBoxColumn OnTime_Count;
        private DataGridViewTextBoxColumn Miss_Count;
        private DataGridViewTextBoxColumn Error_Count;
        private DataGridViewTextBoxColumn Percent;
        private Panel panel1;
        private Button button1;

        public FrmChart(GT_DEPARTMENT department)
        {
            this.InitializeComponent();
            this.department = department;
            this.search.StartTime = DateTime.Today;
            // Today plus one day minus one second, so the span runs from 00:00:00 to 23:59:59 of
            // the same date.
            this.search.EndTime = DateTime.Today.AddDays(1).AddSeconds(-1);
            // FrmChartSearch reads the names back and takes "" for all, so they must not be null.
            this.search.Line_Name = "";
            this.search.User_Name = "";
            this.search.Search_Type = "1";
        }

        private void FrmChart_Load(object sender, EventArgs e)
        {
            MultiLanguage.ChangeLanguage(this);
            this.dataGridView1.AutoGenerateColumns = false;
            // LoadData relies on both managers, so they are fetched here before the first load.
            this.evaluation = (IGT_PLAN_EVALUATIONManager)BLLFactory.GetCommonManager<GT_PLAN_EVALUATION>();
            this.line = BLLFactory.GetCommonManager<GT_LINE>();
            this.LoadData();
        }

        /// <summary>
        /// One row per line of the department, or only the chosen line, counted by the states the
        /// plan evaluation writes.
        /// </summary>
        private void LoadData()
        {
            List<ChartModel> list = new List<ChartModel>();
            // The department field is read on each call, so after a search this is the department
            // the dialog returned.
            foreach (GT_LINE item in this.line.GetListByDept(this.department.DepartMent_Number))
            {
                if (this.search.Line_Name != "" && this.search.Line_Name != item.Line_Name)
                {
                    continue;
                }
                // A fresh search for each line carries that line's name, so each count is limited
                // to one line while the times and user come from the shared search.
                ChartSearchModel one = new ChartSearchModel();
                one.StartTime = this.search.StartTime;
                one.EndTime = this.search.EndTime;
                one.Line_Name = item.Line_Name;
                one.User_Name = this.search.User_Name;
                ChartModel chart = new ChartModel();
                chart.Line_Name = item.Line_Name;
                // The state is passed as its text in the current language, so only evaluations
                // stored with that same text are counted; each line costs three queries.
                chart.OnTime_Count = this.evaluation.GetCountByState(this.department.DepartMent_Number, one, MultiLanguage.GetText("ONTIME"));
                chart.Miss_Count = this.evaluation.GetCountByState(this.department.DepartMent_Number, one, MultiLanguage.GetText("MISS"));
                chart.Error_Count = this.evaluation.GetCountByState(this.department.DepartMent_Number, one, MultiLanguage.GetText("WRONGORDER"));
                list.Add(chart);
            }
            // Rebinding replaces the whole grid, and a search that matches no line leaves it
            // empty.
            this.dataGridView1.DataSource = list;
        }

        private void button1_Click(object sender, EventArgs e)
        {
            using (FrmChartSearch chartSearch = new FrmChartSearch(this.department, this.search))
            {
                if (chartSearch.ShowDialog() == DialogResult.OK)
                {
                    // LoadData then reads this.search, the same object handed to the dialog, so
                    // whatever the dialog wrote into it applies along with the new department.
                    this.department = chartSearch.department;
                    this.LoadData();
                }
            }
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.Line_Name = new DataGridViewTextBoxColumn();
            this.OnTime_Count = new DataGridViewTextBoxColumn();
            this.Miss_Count = new DataGridViewTextBoxColumn();
            this.Error_Count = new DataGridViewTextBoxColumn();
            this.Percent = new DataGridViewTextBoxColumn();
            this.panel1 = new Panel();
            this.button1 = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dataGridView1).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.FromArgb(242, 248, 255);
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Line_Name, this.OnTime_Count, this.Miss_Count, this.Error_Count, this.Percent });
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.TabIndex = 0;
            this.Line_Name.DataPropertyName = "Line_Name";
            this.Line_Name.HeaderText = "线路名称";
            this.Line_Name.Name = "Line_Name";
            this.OnTime_Count.DataPropertyName = "OnTime_Count";
            this.OnTime_Count.HeaderText = "按时";
            this.OnTime_Count.Name = "OnTime_Count";
            this.Miss_Count.DataPropertyName = "Miss_Count";
            this.Miss_Count.HeaderText = "漏巡";
            this.Miss_Count.Name = "Miss_Count";
            this.Error_Count.DataPropertyName = "Error_Count";
            this.Error_Count.HeaderText = "错巡";
            this.Error_Count.Name = "Error_Count";
            this.Percent.DataPropertyName = "Percent";
            this.Percent.HeaderText = "巡更率";
            this.Percent.Name = "Percent";
            this.panel1.Controls.Add(this.button1);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(930, 50);
            this.panel1.TabIndex = 1;
            this.button1.BackColor = Color.FromArgb(82, 182, 231);
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(20, 10);
            this.button1.Name = "button1";
            this.button1.Size = new Size(80, 30);
            this.button1.TabIndex = 0;
            this.button1.Text = "查 询";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.BackColor = Color.FromArgb(242, 248, 255);
            this.ClientSize = new Size(930, 551);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmChart";
            this.Text = "FrmChart";
            this.Load += new EventHandler(this.FrmChart_Load);
            ((System.ComponentModel.ISupportInitialize)this.dataGridView1).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
