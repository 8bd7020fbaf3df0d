/*
 * Renames the department passed in, through the manager the caller supplies. The new name is
 * trimmed, checked for being empty, longer than 20 characters or already used, then written back
 * with Update. Only DepartMent_Name changes, and it is set on the caller's own object, so the
 * caller sees the new name.
 */
using BaseForm;
using IBLL;
using Languages;
using Models;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
namespace GuardTourSystem
{
	/// <summary>
	/// Dialog that renames a department; its number and place in the tree stay.
	/// </summary>
	public class FrmDepartMent_Edit : SkinMain
	{
		private IGT_DEPARTMENTManager department;
		private GT_DEPARTMENT result;
		private IContainer components;
		private Label lblError;
		private Button button2;
		private Button button1;
		private TextBox textBox1;
		private Label label1;
		public FrmDepartMent_Edit(GT_DEPARTMENT result, IGT_DEPARTMENTManager department)
		{
			this.InitializeComponent();
			this.result = result;
			this.department = department;
			this.textBox1.Text = result.DepartMent_Name;
		}
		private void LanguageViewMove()
		{
			// Fonts are switched to FrmMain.f only when the language is Thai; otherwise the
			// designer fonts stay.
			if (FrmMain.Language == "Thai")
			{
				this.label1.Font = FrmMain.f;
				this.lblError.Font = FrmMain.f;
				this.button1.Font = FrmMain.f;
				this.button2.Font = FrmMain.f;
			}
		}
		private void FrmDepartMent_Edit_Load(object sender, EventArgs e)
		{
			this.LanguageViewMove();
			MultiLanguage.ChangeLanguage(this);
		}
		private void button1_Click(object sender, EventArgs e)
		{
			if (!this.CheckItem())
			{
				return;
			}
			// The name is set on the caller's object before Update runs, so if Update throws, that
			// object already holds the new name.
			this.result.DepartMent_Name = this.textBox1.Text.Trim();
			this.department.Update(this.result);
			ShowMessage.Alert(MultiLanguage.GetText("EDIT_SUCC"));
			base.DialogResult = DialogResult.OK;
		}
		private bool CheckItem()
		{
			// The trimmed text is what gets checked and saved, so a name of spaces counts as empty
			// and "  A  " is saved as "A".
			if (this.textBox1.Text.Trim() == "")
			{
				this.lblError.Text = MultiLanguage.GetText("DEPTNAME_NULL");
				return false;
			}
			// The 20-character limit counts the trimmed length.
			if (this.textBox1.Text.Trim().Length > 20)
			{
				this.lblError.Text = MultiLanguage.GetText("DEPTNAME_20");
				return false;
			}
			// The department's own id is passed so that keeping its name is not a duplicate.
			if (this.department.GetOneByName(this.textBox1.Text.Trim(), this.result.id) != null)
			{
				this.lblError.Text = MultiLanguage.GetText("EXISTDEPTNAME");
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
		private void InitializeComponent()
		{
			this.lblError = new Label();
			this.button2 = new Button();
			this.button1 = new Button();
			this.textBox1 = new TextBox();
			this.label1 = new Label();
			base.SuspendLayout();
			this.label1.ForeColor = SystemColors.GrayText;
			this.label1.Location = new Point(5, 24);
			this.label1.Name = "label1";
			this.label1.Size = new Size(110, 26);
			this.label1.TabIndex = 49;
			this.label1.Text = "部门名称：";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.textBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox1.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox1.Location = new Point(120, 24);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(190, 26);
			this.textBox1.TabIndex = 46;
			this.lblError.AutoSize = true;
			this.lblError.Font = new Font("微软雅黑", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point(28, 62);
			this.lblError.Name = "lblError";
			this.lblError.Size = new Size(0, 19);
			this.lblError.TabIndex = 52;
			this.button1.BackColor = Color.FromArgb(82, 182, 231);
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.ForeColor = Color.White;
			this.button1.Location = new Point(120, 92);
			this.button1.Name = "button1";
			this.button1.Size = new Size(70, 30);
			this.button1.TabIndex = 47;
			this.button1.Text = "保 存";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.button2.BackColor = Color.White;
			this.button2.Cursor = Cursors.Hand;
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
			this.button2.FlatStyle = FlatStyle.Flat;
			this.button2.ForeColor = SystemColors.GrayText;
			this.button2.Location = new Point(220, 92);
			this.button2.Name = "button2";
			this.button2.Size = new Size(70, 30);
			this.button2.TabIndex = 48;
			this.button2.Text = "取 消";
			this.button2.UseVisualStyleBackColor = false;
			base.AcceptButton = this.button1;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(330, 146);
			base.Controls.Add(this.lblError);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.textBox1);
			base.Controls.Add(this.label1);
			this.MaximumSize = new Size(330, 146);
			this.MinimumSize = new Size(330, 146);
			base.Name = "FrmDepartMent_Edit";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "FrmDepartMent_Edit";
			base.Load += new EventHandler(this.FrmDepartMent_Edit_Load);
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
