/*
 * Shows the departments returned for the logged-in account's department number as a tree and hands
 * back the one the user confirms. The load handler attaches each department under the node whose
 * number is its own minus the last two characters, and keeps the nodes in a dictionary keyed by
 * full number. The root is selected first, then the department given to the constructor if it was
 * found. OK and a double click both store the selected node's department in Result and close with
 * DialogResult.OK.
 */
using BaseForm;
using BLL_Factory;
using Languages;
using Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// Department picker: the tree of the departments the logged-in account may see, built the
    /// way FrmDepartMent builds its tree. The chosen department is in Result after OK.
    /// </summary>
    public class DepartMentTreeView : SkinMain
    {
        /// <summary>
        /// Null with the parameterless constructor, in which case the root stays selected.
        /// </summary>
        private string departMent_Number;
        private TreeView treeView1;
        private Button button1;
        private Button button2;

        public GT_DEPARTMENT Result { get; private set; }

        public DepartMentTreeView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Opens with the given department selected.
        /// </summary>
        public DepartMentTreeView(string departMent_Number)
        {
            this.InitializeComponent();
            this.departMent_Number = departMent_Number;
        }

        /// <summary>
        /// The flag is taken as the callers pass it; the picker works the same either way.
        /// </summary>
        public DepartMentTreeView(string departMent_Number, bool flag) : this(departMent_Number)
        {
        }

        private void DepartMentTreeView_Load(object sender, EventArgs e)
        {
            MultiLanguage.ChangeLanguage(this);
            // A department hangs under the one whose number is its own without the last two
            // characters; the first department is the root.
            Dictionary<string, TreeNode> nodes = new Dictionary<string, TreeNode>();
            foreach (GT_DEPARTMENT dept in BLLFactory.GetCommonManager<GT_DEPARTMENT>().GetListByDept(FrmMain.DepartMent_Number))
            {
                TreeNode node = new TreeNode(dept.DepartMent_Name);
                node.Tag = dept;
                TreeNode parent;
                // Only the first department of the list becomes a root; a later one whose parent
                // number is not yet in the dictionary is left out of the tree.
                if (this.treeView1.Nodes.Count == 0)
                {
                    this.treeView1.Nodes.Add(node);
                }
                else if (nodes.TryGetValue(dept.DepartMent_Number.Substring(0, dept.DepartMent_Number.Length - 2), out parent))
                {
                    parent.Nodes.Add(node);
                }
                // Stored by full number so that departments later in the list can find it as their
                // parent.
                nodes[dept.DepartMent_Number] = node;
            }
            this.treeView1.ExpandAll();
            if (this.treeView1.Nodes.Count > 0)
            {
                this.treeView1.SelectedNode = this.treeView1.Nodes[0];
            }
            // Applied after the root selection, so a number that is not in the dictionary leaves
            // the root selected.
            if (this.departMent_Number != null && nodes.ContainsKey(this.departMent_Number))
            {
                this.treeView1.SelectedNode = nodes[this.departMent_Number];
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // With nothing selected the click does nothing and the dialog stays open.
            if (this.treeView1.SelectedNode != null)
            {
                this.Result = (GT_DEPARTMENT)this.treeView1.SelectedNode.Tag;
                this.DialogResult = DialogResult.OK;
            }
        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Selects the clicked node first so that the OK path stores this node rather than the
            // previous selection.
            this.treeView1.SelectedNode = e.Node;
            this.button1_Click(sender, e);
        }

        private void InitializeComponent()
        {
            this.treeView1 = new TreeView();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();
            this.treeView1.BackColor = Color.FromArgb(242, 248, 255);
            this.treeView1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.treeView1.HideSelection = false;
            this.treeView1.Location = new Point(20, 24);
            this.treeView1.Name = "treeView1";
            this.treeView1.Size = new Size(260, 300);
            this.treeView1.TabIndex = 0;
            this.treeView1.NodeMouseDoubleClick += new TreeNodeMouseClickEventHandler(this.treeView1_NodeMouseDoubleClick);
            this.button1.BackColor = Color.FromArgb(82, 182, 231);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(80, 338);
            this.button1.Name = "button1";
            this.button1.Size = new Size(60, 30);
            this.button1.TabIndex = 1;
            this.button1.Text = "确 定";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.BackColor = Color.White;
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.ForeColor = SystemColors.GrayText;
            this.button2.Location = new Point(160, 338);
            this.button2.Name = "button2";
            this.button2.Size = new Size(60, 30);
            this.button2.TabIndex = 2;
            this.button2.Text = "取 消";
            this.button2.UseVisualStyleBackColor = false;
            this.AcceptButton = this.button1;
            this.CancelButton = this.button2;
            this.ClientSize = new Size(300, 390);
            this.Controls.Add(this.treeView1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.MaximumSize = new Size(300, 390);
            this.MinimumSize = new Size(300, 390);
            this.Name = "DepartMentTreeView";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "DepartMentTreeView";
            this.Load += new EventHandler(this.DepartMentTreeView_Load);
            this.ResumeLayout(false);
        }
    }
}
