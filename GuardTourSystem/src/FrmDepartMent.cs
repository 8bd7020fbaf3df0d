/*
 * A borderless form that manages departments and login accounts: a department tree on the left and
 * a paged grid of the logins for the selected department on the right. On load it gets two
 * managers from BLLFactory, builds the tree and loads the first page of logins for the root node.
 * Every later change reloads the grid through LoadData: a node click, a page change, or an add,
 * edit or delete dialog that returns OK. Department changes rebuild the tree first. A node's Tag
 * holds the department number used in queries, and its Name holds the id used to find the matching
 * record in list_dept.
 */
namespace GuardTourSystem
{
    using BLL_Factory;
    using IBLL;
    using Languages;
    using Models;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;

    public class FrmDepartMent : Form
    {
        private Panel panel1;
        private Panel panel2;
        private Panel panel3;
        private Panel panel4;
        private Button button2;
        private Button button1;
        private CheckBox checkBox2;
        private Button button3;
        private Button button4;
        private Pager pager1;
        private TreeView treeView1;
        private DataGridView dataGridView1;
        private IGT_DEPARTMENTManager department;
        private IGT_LOGINManager login;
        /// <summary>
        /// Departments from the last BindTree call, kept so that a node's Name (the id) can be
        /// turned back into its GT_DEPARTMENT record for the add and edit dialogs.
        /// </summary>
        private List<GT_DEPARTMENT> list_dept;
        /// <summary>
        /// The current grid page, also set as the grid's DataSource, so grid row i is list_login[i]
        /// in the delete and edit handlers.
        /// </summary>
        private List<View_GT_LOGIN> list_login;
        /// <summary>
        /// Set only by the second constructor; FrmDepartMent_Load calls into it while the guide is
        /// at step 2.
        /// </summary>
        private FrmMain parent;
        private DataGridViewTextBoxColumn id;
        private DataGridViewCheckBoxColumn Column1;
        private DataGridViewTextBoxColumn Login_Name;
        private DataGridViewTextBoxColumn Login_Password;
        private DataGridViewTextBoxColumn DepartMent_Name;
        private DataGridViewTextBoxColumn Role_Name;
        /// <summary>
        /// Filled in FrmDepartMent_Load by MultiLanguage.ChangeLanguage; it stays null until then.
        /// </summary>
        private Hashtable hashText;
        private IContainer components = null;
        /// <summary>
        /// Lower-cases the name before the lookup, so keys must be stored in lower case; a key that
        /// is missing or holds a non-string value gives null.
        /// </summary>
        private string GetText(string name)
        {
            return this.hashText[name.ToLower()] as string;
        }
        /// <summary>
        /// Leaves parent null.
        /// </summary>
        public FrmDepartMent()
        {
            this.InitializeComponent();
        }

        public FrmDepartMent(FrmMain parent)
        {
            this.InitializeComponent();
            this.parent = parent;
        }
        /// <summary>
        /// Adjusts the layout for the current language, moving each control relative to where it
        /// already is, so it must run only once; Load calls it a single time.
        /// </summary>
        private void LanguageViewMove()
        {
            switch (FrmMain.Language)
            {
                // For Thai, four buttons and the checkbox take FrmMain.f. Each button moves up 5
                // px, drops its padding and grows to 40 px high, and the checkbox moves up 10 px.
                // button3 also moves 45 px right.
                case "Thai":
                    {
                        var f = FrmMain.f;
                        this.button2.Font = f;
                        this.button2.Location = new Point(this.button2.Location.X, this.button2.Location.Y - 5);
                        this.button2.Padding = new Padding(0, 0, 0, 0);
                        this.button2.Height = 40;
                        this.button1.Font = f;
                        this.button1.Location = new Point(this.button1.Location.X, this.button1.Location.Y - 5);
                        this.button1.Padding = new Padding(0, 0, 0, 0);
                        this.button1.Height = 40;

                        this.checkBox2.Font = f;
                        this.checkBox2.Location = new Point(this.checkBox2.Location.X, this.checkBox2.Location.Y - 10);
                        this.button3.Font = f;
                        this.button3.Location = new Point(this.button3.Location.X+45, this.button3.Location.Y - 5);
                        this.button3.Padding = new Padding(0, 0, 0, 0);
                        this.button3.Height = 40;

                        this.button4.Font = f;
                        this.button4.Location = new Point(this.button4.Location.X, this.button4.Location.Y - 5);
                        this.button4.Padding = new Padding(0, 0, 0, 0);
                        this.button4.Height = 40;



                        break;
                    }
                // For English, only button3 moves, 35 px to the right; any other language keeps
                // the designer layout.
                case "English":
                    {
                        this.button3.Location = new Point(this.button3.Location.X + 35, this.button3.Location.Y);
                        break;
                    }
            }
        }


        /// <summary>
        /// The order matters: the managers must exist before BindTree, and BindTree must select a
        /// node before LoadData reads SelectedNode.Tag.
        /// </summary>
        private void FrmDepartMent_Load(object sender, EventArgs e)
        {
            LanguageViewMove();
            this.hashText = Languages.MultiLanguage.ChangeLanguage(this);
            this.dataGridView1.AutoGenerateColumns = false;
            this.department = (IGT_DEPARTMENTManager)BLLFactory.GetCommonManager<GT_DEPARTMENT>();
            this.login = (IGT_LOGINManager)BLLFactory.GetCommonManager<GT_LOGIN>();
            this.BindTree();
            this.LoadData();
            this.treeView1.Focus();

            // Moves the first-run guide from step 2 to step 3, saves the step under
            // ParaSettings/GuideStep, and asks the main form to show its next hint.
            if (FrmMain.step == 2)
            {
                FrmMain.step = 3;
                XmlHelper.Xml_write("ParaSettings", "GuideStep", FrmMain.step.ToString());
                this.parent.Navigation();
                this.parent.NavigationShow();
            }
        }

        /// <summary>
        /// Fetches one page of logins for the selected department and updates the pager. The admin
        /// account queries by department alone; any other account also passes its login name and
        /// role id. The out count sets RecordCount, and DrawControl redraws the page links from it.
        /// </summary>
        private void LoadData()
        {
            int totalCount = 0;
            if ((FrmMain.Login != null) && (FrmMain.Login.Login_Name == "admin"))
            {
                this.list_login = this.login.GetViewListByDeptAndPage(this.treeView1.SelectedNode.Tag.ToString(), this.pager1.PageIndex, this.pager1.PageSize, out totalCount);
            }
            else
            {
                this.list_login = this.login.GetViewListByDeptAndPage(FrmMain.Login.Login_Name, FrmMain.Login.Role_ID, this.treeView1.SelectedNode.Tag.ToString(), this.pager1.PageIndex, this.pager1.PageSize, out totalCount);
            }
            this.dataGridView1.DataSource = this.list_login;
            this.pager1.RecordCount = totalCount;
            this.pager1.DrawControl(this.pager1.RecordCount);
        }

        /// <summary>
        /// Rebuilds the tree from the departments under FrmMain.DepartMent_Number. The first record
        /// becomes the root. Each later record's parent number is its own number without its last
        /// two characters; for example, "0102" hangs under "01". A parent must appear earlier in
        /// the list, or its child is silently left out of the tree.
        /// </summary>
        private void BindTree()
        {
            this.treeView1.Nodes.Clear();
            this.list_dept = this.department.GetListByDept(FrmMain.DepartMent_Number);
            int i = 0;
            while (i < this.list_dept.Count)
            {
                TreeNode node = new TreeNode();
                node.Text = this.list_dept[i].DepartMent_Name;
                node.Tag = this.list_dept[i].DepartMent_Number;
                node.Name = Convert.ToString(this.list_dept[i].id);
                if (i == 0)
                {
                    this.treeView1.Nodes.Add(node);
                }
                else
                {
                    string parent_number = this.list_dept[i].DepartMent_Number.Substring(0, this.list_dept[i].DepartMent_Number.Length - 2);
                    TreeNode parentNode = GetNode(this.treeView1.Nodes[0], parent_number);
                    if (parentNode != null)
                    {
                        parentNode.Nodes.Add(node);
                    }
                }
                i++;
            }
            // Selecting the root at the end gives LoadData a node to query after every rebuild.
            this.treeView1.Indent = 40;
            this.treeView1.ExpandAll();
            if (this.treeView1.Nodes.Count > 0)
            {
                this.treeView1.SelectedNode = this.treeView1.Nodes[0];
            }
        }

        /// <summary>
        /// Depth-first search for the node whose trimmed Tag equals the number. It returns the
        /// first match, or null when no node in the subtree matches.
        /// </summary>
        protected TreeNode GetNode(TreeNode parent_Node, string parent_Number)
        {
            if (parent_Node.Tag.ToString().Trim() == parent_Number)
            {
                return parent_Node;
            }
            TreeNode found = null;
            foreach (TreeNode child in parent_Node.Nodes)
            {
                found = this.GetNode(child, parent_Number);
                if (found != null)
                {
                    break;
                }
            }
            return found;
        }

        /// <summary>
        /// The pager has already changed PageIndex, so reloading is enough.
        /// </summary>
        private void pager1_OnPageChanged(object sender, EventArgs e)
        {
            this.LoadData();
        }

        /// <summary>
        /// Opens the add-department dialog with the record of the selected node.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            GT_DEPARTMENT dept = this.list_dept.Where<GT_DEPARTMENT>(t => t.id == Convert.ToInt32(this.treeView1.SelectedNode.Name)).FirstOrDefault<GT_DEPARTMENT>();
            FrmDepartMent_Add add = new FrmDepartMent_Add(dept);
            if (add.ShowDialog() == DialogResult.OK)
            {
                // BindTree selects the root again, so the list is reloaded to match it.
                this.BindTree();
                this.pager1.PageIndex = 1;
                this.LoadData();
            }
            // Under Mono a dialog left to the finalizer can bring the program down.
            add.Dispose();
        }

        /// <summary>
        /// Deletes the selected department together with the departments under it, by number. The
        /// root has no Parent and cannot be deleted.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            if (this.treeView1.SelectedNode.Parent == null)
            {
                ShowMessage.Alert(Languages.MultiLanguage.GetText("CANNOTDELTOPDEPT"));
            }
            else if (Messager.Confirm(Languages.MultiLanguage.GetText("CONFIRMDELETE")) == DialogResult.OK)
            {
                // Afterwards the tree is rebuilt and the grid reloads from page 1 of the root.
                this.department.DeleteDeptAndChild(Convert.ToString(this.treeView1.SelectedNode.Tag));
                ShowMessage.Alert(Languages.MultiLanguage.GetText("DELETE_SUCC"));
                this.BindTree();
                this.pager1.PageIndex = 1;
                this.LoadData();
            }
        }

        /// <summary>
        /// Adds a login under the selected department. Only the grid reloads, because the tree does
        /// not change.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            GT_DEPARTMENT dept = this.list_dept.Where<GT_DEPARTMENT>(t => t.id == Convert.ToInt32(this.treeView1.SelectedNode.Name)).FirstOrDefault<GT_DEPARTMENT>();
            FrmLogin_Add add = new FrmLogin_Add(dept);
            if (add.ShowDialog() == DialogResult.OK)
            {
                this.LoadData();
            }
            add.Dispose();
        }

        /// <summary>
        /// Deletes every checked login on the current page after a single confirmation. For
        /// example, with rows 0 (admin) and 2 checked: the admin alert appears, row 2 is deleted,
        /// then the success alert shows and page 1 reloads.
        /// </summary>
        private void button3_Click(object sender, EventArgs e)
        {
            bool anyDeleted = false;
            if (Messager.Confirm(Languages.MultiLanguage.GetText("CONFIRMDELETE")) == DialogResult.OK)
            {
                for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
                {
                    if (Convert.ToBoolean(this.dataGridView1.Rows[i].Cells["Column1"].Value))
                    {
                        // Rows are matched to list_login by position, which holds while the grid
                        // is bound straight to the list and no column can be sorted. A checked
                        // admin row is skipped with a notice, and the other checked rows are
                        // still deleted.
                        if (this.list_login[i].Login_Name == "admin")
                        {
                            ShowMessage.Alert(Languages.MultiLanguage.GetText("CANNOTDELADMIN"));
                            continue;
                        }
                        this.login.DeleteByID(this.list_login[i].id);
                        anyDeleted = true;
                    }
                }
                // If nothing was deleted, including when only admin was checked, DELETE_NULL is
                // shown and the page is not reloaded.
                if (anyDeleted)
                {
                    ShowMessage.Alert(Languages.MultiLanguage.GetText("DELETE_SUCC"));
                    this.pager1.PageIndex = 1;
                    this.LoadData();
                }
                else
                {
                    ShowMessage.Alert(Languages.MultiLanguage.GetText("DELETE_NULL"));
                }
            }
        }

        /// <summary>
        /// Reacts only when the click falls inside the node's label bounds, so clicks on the expand
        /// glyph or empty row space do not reload. A new department always starts at page 1.
        /// </summary>
        private void treeView1_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (e.Node.Bounds.Contains(e.Location))
            {
                this.treeView1.SelectedNode = e.Node;
                this.pager1.PageIndex = 1;
                this.LoadData();
            }
        }

        /// <summary>
        /// Opens the edit dialog for the double-clicked node, passing the department manager; on OK
        /// the tree is rebuilt, because the name or position may have changed.
        /// </summary>
        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            GT_DEPARTMENT dept = this.list_dept.Where<GT_DEPARTMENT>(t => t.id == Convert.ToInt32(e.Node.Name)).FirstOrDefault<GT_DEPARTMENT>();
            FrmDepartMent_Edit edit = new FrmDepartMent_Edit(dept, this.department);
            if (edit.ShowDialog() == DialogResult.OK)
            {
                this.BindTree();
                this.pager1.PageIndex = 1;
                this.LoadData();
            }
            edit.Dispose();
        }

        /// <summary>
        /// A RowIndex of -1 is the header row. The admin account gets its own edit dialog.
        /// </summary>
        private void dataGridView1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            if (this.list_login[e.RowIndex].Login_Name == "admin")
            {
                FrmLogin_Admin_Edit login_Admin_Edit = new FrmLogin_Admin_Edit(this.list_login[e.RowIndex], this.login);
                if (login_Admin_Edit.ShowDialog() == DialogResult.OK)
                {
                    this.LoadData();
                }
                login_Admin_Edit.Dispose();
            }
            else
            {
                FrmLogin_Edit login_Edit = new FrmLogin_Edit(this.list_login[e.RowIndex], this.login);
                if (login_Edit.ShowDialog() == DialogResult.OK)
                {
                    this.LoadData();
                }
                login_Edit.Dispose();
            }
        }

        /// <summary>
        /// A click on any cell of a data row flips that row's check mark, so rows can be picked
        /// without hitting the checkbox column.
        /// </summary>
        private void dataGridView1_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
            {
                this.dataGridView1.Rows[e.RowIndex].Cells["Column1"].Value = !Convert.ToBoolean(this.dataGridView1.Rows[e.RowIndex].Cells["Column1"].Value);
            }
        }

        /// <summary>
        /// Column index 3 is Login_Password in the AddRange order (id, Column1, Login_Name,
        /// Login_Password, ...). Its text is shown as the same number of stars, so "abc123" appears
        /// as "******". Only the display changes; list_login keeps the real value.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if ((e.ColumnIndex == 3) && (e.Value != null))
            {
                if (e.Value.ToString().Length > 0)
                {
                    e.Value = new string('*', e.Value.ToString().Length);
                }
            }
        }

        /// <summary>
        /// Sets or clears every row on the current page to match the select-all box.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            for (int i = 0; i < this.dataGridView1.Rows.Count; i++)
            {
                this.dataGridView1.Rows[i].Cells["Column1"].Value = this.checkBox2.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. panel1 is docked left with the tree above panel3 (button2, button1).
        /// panel2 fills the rest with the grid, the pager (20 rows a page) and panel4 (select-all,
        /// button3, button4). Column1 is an unbound checkbox column. Load turns off
        /// AutoGenerateColumns, so the grid shows only these six columns.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.panel1 = new Panel();
            this.treeView1 = new TreeView();
            this.panel3 = new Panel();
            this.button2 = new Button();
            this.button1 = new Button();
            this.panel2 = new Panel();
            this.dataGridView1 = new DataGridView();
            this.id = new DataGridViewTextBoxColumn();
            this.Column1 = new DataGridViewCheckBoxColumn();
            this.Login_Name = new DataGridViewTextBoxColumn();
            this.Login_Password = new DataGridViewTextBoxColumn();
            this.DepartMent_Name = new DataGridViewTextBoxColumn();
            this.Role_Name = new DataGridViewTextBoxColumn();
            this.pager1 = new Pager();
            this.panel4 = new Panel();
            this.checkBox2 = new CheckBox();
            this.button3 = new Button();
            this.button4 = new Button();
            this.panel1.SuspendLayout();
            this.panel3.SuspendLayout();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.dataGridView1).BeginInit();
            this.panel4.SuspendLayout();
            base.SuspendLayout();
            this.panel1.Controls.Add(this.treeView1);
            this.panel1.Controls.Add(this.panel3);
            this.panel1.Dock = DockStyle.Left;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(0x158, 0x227);
            this.panel1.TabIndex = 0;
            this.treeView1.BackColor = Color.FromArgb(0xf2, 0xf8, 0xff);
            this.treeView1.Dock = DockStyle.Fill;
            this.treeView1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            this.treeView1.ForeColor = Color.FromArgb(0x23, 0x23, 0x23);
            this.treeView1.HideSelection = false;
            this.treeView1.Indent = 0x13;
            this.treeView1.ItemHeight = 20;
            this.treeView1.Location = new Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(0x158, 0x1ef);
            this.treeView1.TabIndex = 1;
            this.treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            this.treeView1.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseClick);
            this.panel3.Controls.Add(this.button2);
            this.panel3.Controls.Add(this.button1);
            this.panel3.Dock = DockStyle.Bottom;
            this.panel3.Location = new Point(0, 0x1ef);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(0x158, 0x3a);
            this.panel3.TabIndex = 0;
            this.button2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Top);
            this.button2.BackColor = Color.FromArgb(0xfe, 0x7a, 0x65);
            this.button2.FlatAppearance.BorderSize = 0;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.ForeColor = Color.White;
            this.button2.Location = new Point(0x12, 14);
            this.button2.Name = "button2";
            this.button2.Padding = new Padding(5);
            this.button2.Size = new Size(60, 30);
            this.button2.TabIndex = 9;
            this.button2.Text = "删 除";
            this.button2.UseVisualStyleBackColor = false;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.button1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Top);
            this.button1.BackColor = Color.FromArgb(0x52, 0xb6, 0xe7);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(0x10c, 14);
            this.button1.Name = "button1";
            this.button1.Padding = new Padding(5);
            this.button1.Size = new Size(60, 30);
            this.button1.TabIndex = 8;
            this.button1.Text = "添 加";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.panel2.Controls.Add(this.dataGridView1);
            this.panel2.Controls.Add(this.pager1);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Dock = DockStyle.Fill;
            this.panel2.Location = new Point(0x158, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(0x24a, 0x227);
            this.panel2.TabIndex = 1;
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = Color.FromArgb(0xf2, 0xf8, 0xff);
            dataGridViewCellStyle1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            dataGridViewCellStyle1.ForeColor = Color.FromArgb(0x23, 0x23, 0x23);
            dataGridViewCellStyle1.SelectionBackColor = Color.LightSkyBlue;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = Color.FromArgb(0xf2, 0xf8, 0xff);
            this.dataGridView1.BorderStyle = BorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(0x52, 0xb6, 0xe7);
            dataGridViewCellStyle2.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            dataGridViewCellStyle2.ForeColor = Color.White;
            dataGridViewCellStyle2.SelectionBackColor = Color.FromArgb(0x52, 0xb6, 0xe7);
            dataGridViewCellStyle2.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            // Mono draws no text in a header or row too low for its 10.5pt font.
            this.dataGridView1.ColumnHeadersHeight = 30;
            this.dataGridView1.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
            this.dataGridView1.Columns.AddRange(new DataGridViewColumn[] { this.id, this.Column1, this.Login_Name, this.Login_Password, this.DepartMent_Name, this.Role_Name });
            this.dataGridView1.Dock = DockStyle.Fill;
            this.dataGridView1.Location = new Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(0x52, 0xb6, 0xe7);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            dataGridViewCellStyle3.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(0xdf, 240, 0xff);
            dataGridViewCellStyle4.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 0x86);
            dataGridViewCellStyle4.ForeColor = Color.FromArgb(0x23, 0x23, 0x23);
            dataGridViewCellStyle4.SelectionBackColor = Color.LightSkyBlue;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowTemplate.Height = 28;
            this.dataGridView1.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new Size(0x24a, 0x1ca);
            this.dataGridView1.TabIndex = 2;
            this.dataGridView1.CellDoubleClick += new DataGridViewCellEventHandler(this.dataGridView1_CellDoubleClick);
            this.dataGridView1.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            this.dataGridView1.CellClick += new DataGridViewCellEventHandler(this.dataGridView1_CellClick);
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.Visible = false;
            this.Column1.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            this.Column1.HeaderText = "选择";
            this.Column1.Name = "Column1";
            this.Column1.Resizable = DataGridViewTriState.True;
            this.Column1.Width = 60;
            this.Login_Name.DataPropertyName = "Login_Name";
            this.Login_Name.HeaderText = "用户名";
            this.Login_Name.Name = "Login_Name";
            this.Login_Name.ReadOnly = true;
            this.Login_Name.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Login_Password.DataPropertyName = "Login_Password";
            this.Login_Password.HeaderText = "密码";
            this.Login_Password.Name = "Login_Password";
            this.Login_Password.ReadOnly = true;
            this.Login_Password.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.DepartMent_Name.DataPropertyName = "DepartMent_Name";
            this.DepartMent_Name.HeaderText = "部门";
            this.DepartMent_Name.Name = "DepartMent_Name";
            this.DepartMent_Name.ReadOnly = true;
            this.DepartMent_Name.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Role_Name.DataPropertyName = "Role_Name";
            this.Role_Name.HeaderText = "权限身份";
            this.Role_Name.Name = "Role_Name";
            this.Role_Name.ReadOnly = true;
            this.Role_Name.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.pager1.BackColor = Color.FromArgb(0x52, 0xb6, 0xe7);
            this.pager1.BorderStyle = BorderStyle.FixedSingle;
            this.pager1.Dock = DockStyle.Bottom;
            this.pager1.EnableExportExcel = false;
            this.pager1.ForeColor = SystemColors.GrayText;
            this.pager1.Location = new Point(0, 0x1ca);
            this.pager1.Name = "pager1";
            this.pager1.PageIndex = 1;
            this.pager1.PageSize = 20;
            this.pager1.RecordCount = 0;
            this.pager1.Size = new Size(0x24a, 0x25);
            this.pager1.TabIndex = 1;
            this.pager1.OnPageChanged += new EventHandler(this.pager1_OnPageChanged);
            this.panel4.Controls.Add(this.checkBox2);
            this.panel4.Controls.Add(this.button3);
            this.panel4.Controls.Add(this.button4);
            this.panel4.Dock = DockStyle.Bottom;
            this.panel4.Location = new Point(0, 0x1ef);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(0x24a, 0x3a);
            this.panel4.TabIndex = 0;
            this.checkBox2.AutoSize = true;
            this.checkBox2.ForeColor = Color.FromArgb(0x23, 0x23, 0x23);
            this.checkBox2.Location = new Point(20, 0x16);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new Size(0x30, 0x10);
            this.checkBox2.TabIndex = 11;
            this.checkBox2.Text = "全选";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new EventHandler(this.checkBox2_CheckedChanged);
            this.button3.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Top);
            this.button3.BackColor = Color.FromArgb(0xfe, 0x7a, 0x65);
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.ForeColor = Color.White;
            this.button3.Location = new Point(0x4a, 14);
            this.button3.Name = "button3";
            this.button3.Padding = new Padding(5);
            this.button3.Size = new Size(60, 30);
            this.button3.TabIndex = 10;
            this.button3.Text = "删 除";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);
            this.button4.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right | AnchorStyles.Top);
            this.button4.BackColor = Color.FromArgb(0x52, 0xb6, 0xe7);
            this.button4.FlatAppearance.BorderSize = 0;
            this.button4.FlatStyle = FlatStyle.Flat;
            this.button4.ForeColor = Color.White;
            this.button4.Location = new Point(0x1fc, 14);
            this.button4.Name = "button4";
            this.button4.Padding = new Padding(5);
            this.button4.Size = new Size(60, 30);
            this.button4.TabIndex = 9;
            this.button4.Text = "添 加";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new EventHandler(this.button4_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(0xf2, 0xf8, 0xff);
            base.ClientSize = new Size(0x3a2, 0x227);
            base.Controls.Add(this.panel2);
            base.Controls.Add(this.panel1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.Name = "FrmDepartMent";
            this.Text = "FrmDepartMent";
            base.Load += new EventHandler(this.FrmDepartMent_Load);
            this.panel1.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)this.dataGridView1).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
