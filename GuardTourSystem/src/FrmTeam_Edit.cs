/*
 * Builds a dialog that edits an existing team, using a view row and a team manager supplied by the
 * two-argument constructor. Load relies on both: it fetches the stored record by the row's id and
 * fills the name and department boxes from the row. The picker writes the new department number
 * straight into that record. Save validates, writes the trimmed name, calls Update and closes with
 * OK.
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
	public class FrmTeam_Edit : SkinMain
	{
		private IGT_TEAMManager team;
		/// <summary>
		/// The stored entity, changed in place and passed to Update; the boxes are filled from
		/// source, not from this object.
		/// </summary>
		private GT_TEAM result;
		private View_GT_TEAM source;
		private Hashtable hashText;
		private IContainer components;
		private PictureBox pictureBox2;
		private TextBox textBox3;
		private Label lblError;
		private Button button2;
		private Button button1;
		private Label label2;
		private TextBox textBox1;
		private Label label6;
		private string GetText(string name)
		{
			return (string)this.hashText[name.ToLower()];
		}
		public FrmTeam_Edit()
		{
			this.InitializeComponent();
		}
		public FrmTeam_Edit(View_GT_TEAM source, IGT_TEAMManager team)
		{
			this.InitializeComponent();
			this.source = source;
			this.team = team;
		}
		/// <summary>
		/// Uses the same offsets as the add form, but English moves only the two labels.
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
					this.MoveControl(this.label6, 37, -10, 0, 0);
					this.MoveControl(this.label2, 5, -10, 0, 0);
					this.MoveControl(this.button1, 0, 0, 10, 10);
					this.MoveControl(this.button2, 0, 0, 10, 10);
					return;
				}
				this.MoveControl(this.label6, 28, 0, 0, 0);
				this.MoveControl(this.label2, -26, 0, 0, 0);
			}
		}
		private void MoveControl(Control control, int x_add, int y_add, int w_add, int h_add)
		{
			control.Location = new Point(control.Location.X + x_add, control.Location.Y + y_add);
			control.Size = new Size(control.Size.Width + w_add, control.Size.Height + h_add);
		}
		private void FrmTeam_Edit_Load(object sender, EventArgs e)
		{
			this.hashText = MultiLanguage.ChangeLanguage(this);
			this.LanguageViewMove();
			// The picker and save both write to result, so this lookup has to return a record.
			this.result = this.team.GetByID(this.source.id);
			this.textBox1.Text = this.source.Team_Name;
			this.textBox3.Text = this.source.DepartMent_Name;
			this.textBox1.Focus();
		}
		private void pictureBox2_Click(object sender, EventArgs e)
		{
			DepartMentTreeView departMentTreeView = new DepartMentTreeView();
			if (departMentTreeView.ShowDialog() == DialogResult.OK)
			{
				// Changes only the in-memory record; nothing is stored unless the user saves.
				this.result.DepartMent_Number = departMentTreeView.Result.DepartMent_Number;
				this.textBox3.Text = departMentTreeView.Result.DepartMent_Name;
			}
		}
		private void button1_Click(object sender, EventArgs e)
		{
			if (!this.CheckItem())
			{
				return;
			}
			this.result.Team_Name = this.textBox1.Text.Trim();
			this.team.Update(this.result);
			ShowMessage.Alert(MultiLanguage.GetText("EDIT_SUCC"));
			base.DialogResult = DialogResult.OK;
		}
		/// <summary>
		/// Runs the same ordered checks as the add form, stopping at the first failure and showing
		/// it in lblError.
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
			// Passes the record's own id as the second argument, where the add form passes an
			// empty string.
			GT_TEAM oneByName = this.team.GetOneByName(this.textBox1.Text.Trim(), this.result.id);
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
		/// With MinimumSize equal to MaximumSize, the window stays at 313x187.
		/// </summary>
		private void InitializeComponent()
		{
			this.textBox3 = new TextBox();
			this.lblError = new Label();
			this.button2 = new Button();
			this.button1 = new Button();
			this.label2 = new Label();
			this.textBox1 = new TextBox();
			this.label6 = new Label();
			this.pictureBox2 = new PictureBox();
			((ISupportInitialize)this.pictureBox2).BeginInit();
			base.SuspendLayout();
			this.textBox3.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox3.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox3.Location = new Point(93, 65);
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new Size(168, 26);
			this.textBox3.TabIndex = 62;
			this.lblError.AutoSize = true;
			this.lblError.Font = new Font("微软雅黑", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point(28, 103);
			this.lblError.Name = "lblError";
			this.lblError.Size = new Size(0, 19);
			this.lblError.TabIndex = 61;
			this.button2.BackColor = Color.White;
			this.button2.Cursor = Cursors.Hand;
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
			this.button2.FlatAppearance.MouseDownBackColor = SystemColors.ButtonFace;
			this.button2.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
			this.button2.FlatStyle = FlatStyle.Flat;
			this.button2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.button2.ForeColor = SystemColors.GrayText;
			this.button2.Location = new Point(180, 133);
			this.button2.Name = "button2";
			this.button2.Size = new Size(60, 30);
			this.button2.TabIndex = 57;
			this.button2.Text = "取 消";
			this.button2.UseVisualStyleBackColor = false;
			this.button1.BackColor = Color.FromArgb(82, 182, 231);
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.ForeColor = Color.White;
			this.button1.Location = new Point(93, 133);
			this.button1.Name = "button1";
			this.button1.Padding = new Padding(5);
			this.button1.Size = new Size(60, 30);
			this.button1.TabIndex = 56;
			this.button1.Text = "保 存";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.label2.AutoSize = true;
			this.label2.ForeColor = SystemColors.GrayText;
			this.label2.Location = new Point(46, 74);
			this.label2.Name = "label2";
			this.label2.Size = new Size(41, 12);
			this.label2.TabIndex = 59;
			this.label2.Text = "部门：";
			this.textBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox1.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox1.Location = new Point(93, 24);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(190, 26);
			this.textBox1.TabIndex = 55;
			this.label6.AutoSize = true;
			this.label6.ForeColor = SystemColors.GrayText;
			this.label6.Location = new Point(22, 33);
			this.label6.Name = "label6";
			this.label6.Size = new Size(65, 12);
			this.label6.TabIndex = 58;
			this.label6.Text = "班组名称：";
			this.pictureBox2.Cursor = Cursors.Hand;
			this.pictureBox2.Image = GuardTourSystem.Properties.Resources.edit1;
			this.pictureBox2.Location = new Point(267, 70);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(16, 16);
			this.pictureBox2.TabIndex = 63;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
			base.AcceptButton = this.button1;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(313, 187);
			base.Controls.Add(this.pictureBox2);
			base.Controls.Add(this.textBox3);
			base.Controls.Add(this.lblError);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.textBox1);
			base.Controls.Add(this.label6);
			this.MaximumSize = new Size(313, 187);
			this.MinimumSize = new Size(313, 187);
			base.Name = "FrmTeam_Edit";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "FrmTeam_Edit";
			base.Load += new EventHandler(this.FrmTeam_Edit_Load);
			((ISupportInitialize)this.pictureBox2).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
