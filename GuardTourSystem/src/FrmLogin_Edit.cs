/*
 * The constructor only keeps the view row and the caller's GT_LOGIN manager; Load does all the
 * filling. Load applies Thai fonts, relabels the controls, binds the roles, fetches the stored
 * record by id and fills the boxes from the view row. The department picker writes straight into
 * that record. Name, password and role are copied in only on save, after CheckItem passes, and
 * then the record is updated and the dialog closes with OK.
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
	/// Dialog that changes an account's name, password, role and department, saving the record
	/// loaded by id.
	/// </summary>
	public class FrmLogin_Edit : SkinMain
	{
		private IGT_LOGINManager login;
		/// <summary>
		/// The stored copy fetched by id in Load; both the picker and save change this object, and
		/// only save passes it to the manager.
		/// </summary>
		private GT_LOGIN result;
		private View_GT_LOGIN source;
		private IContainer components;
		private PictureBox pictureBox2;
		private TextBox textBox3;
		private ComboBox comboBox1;
		private Label lblError;
		private Button button2;
		private Button button1;
		private Label label4;
		private Label label3;
		private Label label2;
		private TextBox textBox2;
		private TextBox textBox1;
		private Label label1;
		public FrmLogin_Edit(View_GT_LOGIN source, IGT_LOGINManager login)
		{
			this.InitializeComponent();
			this.source = source;
			this.login = login;
		}
		private void LanguageViewMove()
		{
			if (FrmMain.Language == "Thai")
			{
				this.label1.Font = FrmMain.f;
				this.label2.Font = FrmMain.f;
				this.label3.Font = FrmMain.f;
				this.label4.Font = FrmMain.f;
				this.lblError.Font = FrmMain.f;
				this.button1.Font = FrmMain.f;
				this.button2.Font = FrmMain.f;
			}
		}
		private void FrmLogin_Edit_Load(object sender, EventArgs e)
		{
			this.LanguageViewMove();
			MultiLanguage.ChangeLanguage(this);
			// GT_ROLE's GetAll leaves out the administrator role.
			this.comboBox1.DisplayMember = "Role_Name";
			this.comboBox1.ValueMember = "id";
			// The roles are bound before SelectedValue is set below, so the account's Role_ID can
			// be matched against the bound ids.
			this.comboBox1.DataSource = BLL_Factory.BLLFactory.GetCommonManager<GT_ROLE>().GetAll();
			// The department number stays as stored in this record unless the picker changes it,
			// while the boxes below show the view row's values.
			this.result = this.login.GetByID(this.source.id);
			this.textBox1.Text = this.source.Login_Name;
			this.textBox2.Text = this.source.Login_Password;
			this.comboBox1.SelectedValue = this.source.Role_ID;
			this.textBox3.Text = this.source.DepartMent_Name;
		}
		private void pictureBox2_Click(object sender, EventArgs e)
		{
			DepartMentTreeView departMentTreeView = new DepartMentTreeView();
			if (departMentTreeView.ShowDialog() == DialogResult.OK)
			{
				// Only the number goes into the record; the name in textBox3 is there for display.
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
			this.result.Login_Name = this.textBox1.Text.Trim();
			this.result.Login_Password = this.textBox2.Text;
			// Convert.ToString turns a null SelectedValue into an empty string, so with no role
			// selected Role_ID is saved as "".
			this.result.Role_ID = Convert.ToString(this.comboBox1.SelectedValue);
			this.login.Update(this.result);
			ShowMessage.Alert(MultiLanguage.GetText("EDIT_SUCC"));
			base.DialogResult = DialogResult.OK;
		}
		private bool CheckItem()
		{
			// The name rules test the trimmed text, which is also what gets saved at 743.
			if (this.textBox1.Text.Trim() == "")
			{
				this.lblError.Text = MultiLanguage.GetText("LOGINNAME_NULL");
				return false;
			}
			// For example, a trimmed name of 21 characters fails, while 20 passes.
			if (this.textBox1.Text.Trim().Length > 20)
			{
				this.lblError.Text = MultiLanguage.GetText("LOGINNAME_20");
				return false;
			}
			// The account's own id is passed so that keeping its name is not a duplicate.
			if (this.login.GetOneByName(this.textBox1.Text.Trim(), this.result.id) != null)
			{
				this.lblError.Text = MultiLanguage.GetText("EXISTLOGINNAME");
				return false;
			}
			// The password is not trimmed, so one made only of spaces passes this check and is
			// saved as typed.
			if (this.textBox2.Text == "")
			{
				this.lblError.Text = MultiLanguage.GetText("PASSWORD_NULL");
				return false;
			}
			// The same 20-character limit as the name, counted on the untrimmed text.
			if (this.textBox2.Text.Length > 20)
			{
				this.lblError.Text = MultiLanguage.GetText("PASSWORD_20");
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
			this.pictureBox2 = new PictureBox();
			this.textBox3 = new TextBox();
			this.comboBox1 = new ComboBox();
			this.lblError = new Label();
			this.button2 = new Button();
			this.button1 = new Button();
			this.label4 = new Label();
			this.label3 = new Label();
			this.label2 = new Label();
			this.textBox2 = new TextBox();
			this.textBox1 = new TextBox();
			this.label1 = new Label();
			((ISupportInitialize)this.pictureBox2).BeginInit();
			base.SuspendLayout();
			this.label1.ForeColor = SystemColors.GrayText;
			this.label1.Location = new Point(5, 24);
			this.label1.Name = "label1";
			this.label1.Size = new Size(110, 26);
			this.label1.TabIndex = 10;
			this.label1.Text = "用户名：";
			this.label1.TextAlign = ContentAlignment.MiddleRight;
			this.textBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox1.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox1.Location = new Point(120, 24);
			this.textBox1.Name = "textBox1";
			this.textBox1.Size = new Size(190, 26);
			this.textBox1.TabIndex = 1;
			this.label2.ForeColor = SystemColors.GrayText;
			this.label2.Location = new Point(5, 64);
			this.label2.Name = "label2";
			this.label2.Size = new Size(110, 26);
			this.label2.TabIndex = 11;
			this.label2.Text = "密码：";
			this.label2.TextAlign = ContentAlignment.MiddleRight;
			this.textBox2.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox2.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox2.Location = new Point(120, 64);
			this.textBox2.Name = "textBox2";
			this.textBox2.PasswordChar = '*';
			this.textBox2.Size = new Size(190, 26);
			this.textBox2.TabIndex = 2;
			this.label3.ForeColor = SystemColors.GrayText;
			this.label3.Location = new Point(5, 104);
			this.label3.Name = "label3";
			this.label3.Size = new Size(110, 26);
			this.label3.TabIndex = 12;
			this.label3.Text = "权限身份：";
			this.label3.TextAlign = ContentAlignment.MiddleRight;
			this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
			this.comboBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.comboBox1.Location = new Point(120, 104);
			this.comboBox1.Name = "comboBox1";
			this.comboBox1.Size = new Size(190, 28);
			this.comboBox1.TabIndex = 3;
			this.label4.ForeColor = SystemColors.GrayText;
			this.label4.Location = new Point(5, 144);
			this.label4.Name = "label4";
			this.label4.Size = new Size(110, 26);
			this.label4.TabIndex = 13;
			this.label4.Text = "部门：";
			this.label4.TextAlign = ContentAlignment.MiddleRight;
			this.textBox3.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
			this.textBox3.ForeColor = Color.FromArgb(35, 35, 35);
			this.textBox3.Location = new Point(120, 144);
			this.textBox3.Name = "textBox3";
			this.textBox3.ReadOnly = true;
			this.textBox3.Size = new Size(168, 26);
			this.textBox3.TabIndex = 14;
			this.textBox3.TabStop = false;
			this.pictureBox2.Cursor = Cursors.Hand;
			this.pictureBox2.Image = GuardTourSystem.Properties.Resources.edit1;
			this.pictureBox2.Location = new Point(294, 149);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(16, 16);
			this.pictureBox2.TabIndex = 15;
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
			this.lblError.AutoSize = true;
			this.lblError.Font = new Font("微软雅黑", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
			this.lblError.ForeColor = Color.Red;
			this.lblError.Location = new Point(28, 182);
			this.lblError.Name = "lblError";
			this.lblError.Size = new Size(0, 19);
			this.lblError.TabIndex = 16;
			this.button1.BackColor = Color.FromArgb(82, 182, 231);
			this.button1.FlatAppearance.BorderSize = 0;
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.ForeColor = Color.White;
			this.button1.Location = new Point(120, 212);
			this.button1.Name = "button1";
			this.button1.Size = new Size(70, 30);
			this.button1.TabIndex = 4;
			this.button1.Text = "保 存";
			this.button1.UseVisualStyleBackColor = false;
			this.button1.Click += new EventHandler(this.button1_Click);
			this.button2.BackColor = Color.White;
			this.button2.Cursor = Cursors.Hand;
			this.button2.DialogResult = DialogResult.Cancel;
			this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
			this.button2.FlatStyle = FlatStyle.Flat;
			this.button2.ForeColor = SystemColors.GrayText;
			this.button2.Location = new Point(220, 212);
			this.button2.Name = "button2";
			this.button2.Size = new Size(70, 30);
			this.button2.TabIndex = 5;
			this.button2.Text = "取 消";
			this.button2.UseVisualStyleBackColor = false;
			base.AcceptButton = this.button1;
			base.AutoScaleDimensions = new SizeF(6f, 12f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.ClientSize = new Size(330, 266);
			base.Controls.Add(this.pictureBox2);
			base.Controls.Add(this.textBox3);
			base.Controls.Add(this.comboBox1);
			base.Controls.Add(this.lblError);
			base.Controls.Add(this.button2);
			base.Controls.Add(this.button1);
			base.Controls.Add(this.label4);
			base.Controls.Add(this.label3);
			base.Controls.Add(this.label2);
			base.Controls.Add(this.textBox2);
			base.Controls.Add(this.textBox1);
			base.Controls.Add(this.label1);
			this.MaximumSize = new Size(330, 266);
			this.MinimumSize = new Size(330, 266);
			base.Name = "FrmLogin_Edit";
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = "FrmLogin_Edit";
			base.Load += new EventHandler(this.FrmLogin_Edit_Load);
			((ISupportInitialize)this.pictureBox2).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
