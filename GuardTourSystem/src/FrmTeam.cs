/*
 * Shows the teams of the given department in a read-only grid, one page at a time. Load applies
 * the language texts, fetches the team manager and calls LoadData. LoadData asks the manager for
 * the page at the pager's PageIndex and PageSize, then hands the total row count back to
 * DrawControl. A page change, Add and a confirmed Edit all refresh the grid through LoadData.
 */
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// The teams of a department and its child departments, a page at a time, with Add and Edit.
    /// </summary>
    public class FrmTeam : Form
    {
        private GT_DEPARTMENT department;
        private IGT_TEAMManager team;
        private DataGridView dataGridView1;
        private DataGridViewTextBoxColumn Team_Name;
        private DataGridViewTextBoxColumn DepartMent_Name;
        private Pager pager1;
        private Panel panel1;
        private Button button1;
        private Button button2;

        public FrmTeam(GT_DEPARTMENT department)
        {
            this.InitializeComponent();
            this.department = department;
        }

        private void FrmTeam_Load(object sender, EventArgs e)
        {
            MultiLanguage.ChangeLanguage(this);
            // Turned off so the grid shows only the two designer columns, bound by
            // DataPropertyName to Team_Name and DepartMent_Name.
            this.dataGridView1.AutoGenerateColumns = false;
            this.team = (IGT_TEAMManager)BLLFactory.GetCommonManager<GT_TEAM>();
            this.LoadData();
        }

        private void LoadData()
        {
            int recordCount;
            // recordCount is the total over all pages, not the rows on this page: 45 teams at a
            // PageSize of 20 give the pager 3 pages.
            this.dataGridView1.DataSource = this.team.GetViewListByDeptAndPage(this.department.DepartMent_Number, this.pager1.PageIndex, this.pager1.PageSize, out recordCount);
            this.pager1.DrawControl(recordCount);
        }

        private void pager1_OnPageChanged(object sender, EventArgs e)
        {
            this.LoadData();
        }

        /// <summary>
        /// Reloads even after Cancel, since the dialog's continuous save adds teams without OK.
        /// The dialogs are disposed: under Mono a dialog left to the finalizer can end the program.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            using (FrmTeam_Add add = new FrmTeam_Add(this.department))
            {
                add.ShowDialog();
            }
            this.LoadData();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // There is no current row when the page is empty, and Edit then does nothing.
            if (this.dataGridView1.CurrentRow == null)
            {
                return;
            }
            // The bound row is cast to View_GT_TEAM, and this screen's manager is passed along to
            // the edit dialog.
            using (FrmTeam_Edit edit = new FrmTeam_Edit((View_GT_TEAM)this.dataGridView1.CurrentRow.DataBoundItem, this.team))
            {
                if (edit.ShowDialog() == DialogResult.OK)
                {
                    this.LoadData();
                }
            }
        }

        private void InitializeComponent()
        {
            this.dataGridView1 = new DataGridView();
            this.Team_Name = new DataGridViewTextBoxColumn();
            this.DepartMent_Name = new DataGridViewTextBoxColumn();
            this.pager1 = new Pager();
            this.panel1 = new Panel();
            this.button1 = new Button();
            this.button2 = new Button();
            ((System.ComponentModel.ISupportInitialize)this.dataGridView1).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.FromArgb(242, 248, 255);
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.Team_Name, this.DepartMent_Name });
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.TabIndex = 0;
            this.Team_Name.DataPropertyName = "Team_Name";
            this.Team_Name.HeaderText = "班组名称";
            this.Team_Name.Name = "Team_Name";
            this.DepartMent_Name.DataPropertyName = "DepartMent_Name";
            this.DepartMent_Name.HeaderText = "部门";
            this.DepartMent_Name.Name = "DepartMent_Name";
            this.pager1.BackColor = Color.FromArgb(82, 182, 231);
            this.pager1.Dock = DockStyle.Bottom;
            this.pager1.Name = "pager1";
            this.pager1.TabIndex = 1;
            this.pager1.OnPageChanged += new EventHandler(this.pager1_OnPageChanged);
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.button2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(930, 50);
            this.panel1.TabIndex = 2;
            this.button1.BackColor = Color.FromArgb(82, 182, 231);
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(20, 10);
            this.button1.Name = "button1";
            this.button1.Size = new Size(80, 30);
            this.button1.TabIndex = 0;
            this.button1.Text = "添 加";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.BackColor = Color.FromArgb(82, 182, 231);
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(110, 10);
            this.button2.Name = "button2";
            this.button2.Size = new Size(80, 30);
            this.button2.TabIndex = 1;
            this.button2.Text = "修 改";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.BackColor = Color.FromArgb(242, 248, 255);
            this.ClientSize = new Size(930, 551);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.pager1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "FrmTeam";
            this.Text = "FrmTeam";
            this.Load += new EventHandler(this.FrmTeam_Load);
            ((System.ComponentModel.ISupportInitialize)this.dataGridView1).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
