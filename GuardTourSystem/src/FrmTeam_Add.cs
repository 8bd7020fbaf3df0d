/*
 * Builds a dialog that creates a team from a typed name and a department picked in a tree dialog.
 * On Load it fetches the translated texts, shifts the layout for Thai or English, and gets the
 * team manager from the factory, so both save handlers depend on Load having run. The department
 * number is kept in the shared result object, while textBox3 only shows the department name, and
 * its text is what the department check tests. button1 adds the team and closes with OK; button4
 * adds the team and clears the name so another can be entered.
 */
using BaseForm;
using IBLL;
using Languages;
using Models;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GuardTourSystem
{
	public class FrmTeam_Add : SkinMain
	{
		/// <summary>
		/// Assigned from the factory in Load and null before then; CheckItem and both save handlers
		/// call it.
		/// </summary>
		private IGT_TEAMManager team;
		private Hashtable hashText;
		private IContainer components;
		private PictureBox pictureBox2;
		private TextBox textBox3;
		private Label lblError;
		private Button button4;
		private Button button2;
		private Button button1;
		private Label label2;
		private TextBox textBox1;
		private Label label6;
		/// <summary>
		/// Looks up a text by its lower-cased key in the table filled on Load.
		/// </summary>
		private string GetText(string name)
		{
			return (string)this.hashText[name.ToLower()];
		}
		/// <summary>
		/// The record that both save handlers fill and pass to Add, the same instance each time;
		/// the constructor or the picker sets its department number.
		/// </summary>
		private GT_TEAM result = new GT_TEAM();
		public FrmTeam_Add()
		{
			this.InitializeComponent();
		}
		/// <summary>
		/// Preselects a department by storing its number in result and showing its name, so
		/// CheckItem's department test passes without using the picker.
		/// </summary>
		public FrmTeam_Add(GT_DEPARTMENT department)
		{
			this.InitializeComponent();
			this.result.DepartMent_Number = department.DepartMent_Number;
			this.textBox3.Text = department.DepartMent_Name;
		}
		/// <summary>
		/// Applies fixed pixel offsets for Thai or English and leaves the designer layout for any
		/// other or null language; Thai also switches fonts to FrmMain.f. Example: in Thai, label6
		/// moves from (22,33) to (59,23); in English, to (50,33).
		/// </summary>
		private void LanguageViewMove()
		{
			string language;
			if ((language = FrmMain.Language) != null)
			{
				if (!(language == "Thai"))
				{
					if (!(language == "English"))
					{
						return;
					}
				}
				else
				{
					Font font = FrmMain.f;
					this.label6.Font = font;
					this.label2.Font = font;
					this.lblError.Font = font;
					this.button1.Font = font;
					this.button2.Font = font;
					this.button4.Font = font;
					this.MoveControl(this.label6, 37, -10, 0, 0);
					this.MoveControl(this.label2, 5, -10, 0, 0);
					this.MoveControl(this.button1, 0, 0, 10, 10);
					this.MoveControl(this.button2, 0, 0, 10, 10);
					this.MoveControl(this.button4, -20, 0, 30, 10);
					return;
				}
				this.MoveControl(this.label6, 28, 0, 0, 0);
				this.MoveControl(this.label2, -26, 0, 0, 0);
				this.MoveControl(this.button4, -20, 0, 50, 0);
				this.MoveControl(this.button1, 20, 0, 0, 0);
				this.MoveControl(this.button2, 10, 0, 0, 0);
			}
		}
		/// <summary>
		/// Adds the deltas to the current bounds, so repeated calls accumulate. Example: button4 at
		/// (37,133), 71x30, becomes (17,133), 121x30 in English.
		/// </summary>
		private void MoveControl(Control control, int x_add, int y_add, int w_add, int h_add)
		{
			control.Location = new Point(control.Location.X + x_add, control.Location.Y + y_add);
			control.Size = new Size(control.Size.Width + w_add, control.Size.Height + h_add);
		}
		private void FrmTeam_Add_Load(object sender, EventArgs e)
		{
			this.hashText = MultiLanguage.ChangeLanguage(this);
			this.LanguageViewMove();
			this.team = (IGT_TEAMManager)BLL_Factory.BLLFactory.GetCommonManager<GT_TEAM>();
		}
		private void pictureBox2_Click(object sender, EventArgs e)
		{
			// Only OK replaces the department; cancelling keeps the earlier choice.
			DepartMentTreeView departMentTreeView = new DepartMentTreeView();
			if (departMentTreeView.ShowDialog() == DialogResult.OK)
			{
				this.result.DepartMent_Number = departMentTreeView.Result.DepartMent_Number;
				this.textBox3.Text = departMentTreeView.Result.DepartMent_Name;
			}
		}
		private void button1_Click(object sender, EventArgs e)
		{
			// On failure CheckItem has already written the reason to lblError, and nothing is
			// saved.
			if (!this.CheckItem())
			{
				return;
			}
			this.result.Team_Name = this.textBox1.Text.Trim();
			this.result.DepartMent_Number = this.result.DepartMent_Number;
			this.team.Add(this.result);
			ShowMessage.Alert(MultiLanguage.GetText("ADD_SUCC"));
			base.DialogResult = DialogResult.OK;
		}
		private void button4_Click(object sender, EventArgs e)
		{
			if (!this.CheckItem())
			{
				return;
			}
			this.result.Team_Name = this.textBox1.Text.Trim();
			this.result.DepartMent_Number = this.result.DepartMent_Number;
			this.team.Add(this.result);
			// Clears the name and the error but keeps the department for the next entry.
			this.textBox1.Text = "";
			this.lblError.Text = "";
			ShowMessage.Alert(MultiLanguage.GetText("ADD_SUCC"));
			this.textBox1.Focus();
		}
		/// <summary>
		/// Stops at the first failed check: empty trimmed name, more than 20 trimmed characters (21
		/// fails, 20 passes), a name the manager already finds, then an empty department box.
		/// </summary>
		private bool CheckItem()
		{
			if (this.textBox1.Text.Trim() == "")
			{
				this.lblError.Text = MultiLanguage.GetText("TEAMNAME_NULL");
				return false;
			}
			if (this.textBox1.Text.Trim().Length > 20)
			{
				this.lblError.Text = MultiLanguage.GetText("TEAMNAME_20");
				return false;
			}
			// Passes an empty second argument, where the edit form passes the team's own id.
			GT_TEAM oneByName = this.team.GetOneByName(this.textBox1.Text.Trim(), "");
			if (oneByName != null)
			{
				this.lblError.Text = MultiLanguage.GetText("EXISTTEAMNAME");
				return false;
			}
			if (this.textBox3.Text.Trim() == "")
			{
				this.lblError.Text = MultiLanguage.GetText("DEPT_NULL");
				return false;
			}
			return true;
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// AcceptButton makes Enter run button1's save, and button2's Cancel DialogResult closes
		/// the dialog without a handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.pictureBox2 = new PictureBox();
			this.textBox3 = new TextBox();
			this.lblError = new Label();
			this.button4 = new Button();
			this.button2 = new Button();
			this.button1 = new Button();
			this.label2 = new Label();
			this.textBox1 = new TextBox();
			this.label6 = new Label();
			((ISupportInitialize)this.pictureBox2).BeginInit();
			base.SuspendLayout();
			this.pictureBox2.Cursor = Cursors.Hand;
			this.pictureBox2.Image = GuardTourSystem.Properties.Resources.edit1;
			this.pictureBox2.Location = new Point(267, 70);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(16, 16);
			this.pictureBox2.TabIndex = 54;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
			this.textBox3.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox3.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox3.Location = new Point(93, 65);
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new Size(168, 26);
			this.textBox3.TabIndex = 53;
			this.lblError.AutoSize = true;
			this.lblError.Font = new Font("微软雅黑", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point(28, 103);
			this.lblError.Name = "lblError";
			this.lblError.Size = new Size(0, 19);
			this.lblError.TabIndex = 52;
			this.button4.BackColor = Color.FromArgb(82, 182, 231);
			this.button4.FlatAppearance.BorderSize = 0;
			this.button4.FlatStyle = FlatStyle.Flat;
			this.button4.ForeColor = Color.White;
			this.button4.Location = new Point(37, 133);
			this.button4.Name = "button4";
			this.button4.Padding = new Padding(5);
			this.button4.Size = new Size(71, 30);
			this.button4.TabIndex = 51;
			this.button4.Text = "连续保存";
			this.button4.UseVisualStyleBackColor = false;
			this.button4.Click += new EventHandler(this.button4_Click);
			this.button2.BackColor = Color.White;
			this.button2.Cursor = Cursors.Hand;
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
			this.button2.FlatAppearance.MouseDownBackColor = SystemColors.ButtonFace;
			this.button2.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
			this.button2.FlatStyle = FlatStyle.Flat;
			this.button2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.button2.ForeColor = SystemColors.GrayText;
			this.button2.Location = new Point(222, 133);
			this.button2.Name = "button2";
			this.button2.Size = new Size(60, 30);
			this.button2.TabIndex = 48;
			this.button2.Text = "取 消";
			this.button2.UseVisualStyleBackColor = false;
			this.button1.BackColor = Color.FromArgb(82, 182, 231);
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.ForeColor = Color.White;
			this.button1.Location = new Point(135, 133);
			this.button1.Name = "button1";
			this.button1.Padding = new Padding(5);
			this.button1.Size = new Size(60, 30);
			this.button1.TabIndex = 47;
			this.button1.Text = "保 存";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.label2.AutoSize = true;
			this.label2.ForeColor = SystemColors.GrayText;
			this.label2.Location = new Point(46, 74);
			this.label2.Name = "label2";
			this.label2.Size = new Size(41, 12);
			this.label2.TabIndex = 50;
			this.label2.Text = "部门：";
			this.textBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox1.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox1.Location = new Point(93, 24);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(190, 26);
			this.textBox1.TabIndex = 46;
			this.label6.AutoSize = true;
			this.label6.ForeColor = SystemColors.GrayText;
			this.label6.Location = new Point(22, 33);
			this.label6.Name = "label6";
			this.label6.Size = new Size(65, 12);
			this.label6.TabIndex = 49;
			this.label6.Text = "班组名称：";
			base.AcceptButton = this.button1;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(305, 187);
			base.Controls.Add(this.pictureBox2);
			base.Controls.Add(this.textBox3);
			base.Controls.Add(this.lblError);
			base.Controls.Add(this.button4);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.textBox1);
			base.Controls.Add(this.label6);
			this.MaximumSize = new Size(305, 187);
			this.MinimumSize = new Size(305, 187);
			base.Name = "FrmTeam_Add";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "FrmTeam_Add";
			base.Load += new EventHandler(this.FrmTeam_Add_Load);
			((ISupportInitialize)this.pictureBox2).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
