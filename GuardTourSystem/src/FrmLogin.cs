/*
 * On load, MultiLanguage.ChangeLanguage relabels the controls and returns the text table that
 * GetText reads, so GetText depends on Load having run. OK, which Enter also triggers, asks the
 * GT_LOGIN manager from BLLFactory to check the entered name and password. A null answer shows the
 * LOGINERROR text and reselects the password for retyping; any other answer closes the dialog with
 * OK.
 */
using BaseForm;
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// The login FrmMain shows before its menu. A wrong name or password says so and the dialog
    /// stays; the account found is in Result after OK.
    /// </summary>
    public class FrmLogin : SkinMain
    {
        /// <summary>
        /// Filled by FrmLogin_Load; GetText lower-cases the name it is given, so only lower-case
        /// keys can be found.
        /// </summary>
        private Hashtable hashText;
        private Label label1;
        private TextBox textBox1;
        private Label label2;
        private TextBox textBox2;
        private Label lblError;
        private Button button1;
        private Button button2;

        public View_GT_LOGIN Result { get; private set; }

        public FrmLogin()
        {
            this.InitializeComponent();
        }

        private string GetText(string name)
        {
            // A missing key makes the Hashtable return null, and casting null to string gives null
            // text rather than an error.
            return (string)this.hashText[name.ToLower()];
        }

        private void FrmLogin_Load(object sender, EventArgs e)
        {
            this.hashText = MultiLanguage.ChangeLanguage(this);
            this.textBox1.Focus();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            IGT_LOGINManager login = (IGT_LOGINManager)BLLFactory.GetCommonManager<GT_LOGIN>();
            // The name is trimmed, but the password goes through exactly as typed, so leading or
            // trailing spaces count.
            this.Result = login.Login(this.textBox1.Text.Trim(), this.textBox2.Text);
            // Result is overwritten on every attempt, so a failed try leaves it null until a later
            // login succeeds.
            if (this.Result == null)
            {
                this.lblError.Text = this.GetText("LOGINERROR");
                this.textBox2.SelectAll();
                this.textBox2.Focus();
                return;
            }
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.label2 = new Label();
            this.textBox2 = new TextBox();
            this.lblError = new Label();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();
            this.label1.ForeColor = SystemColors.GrayText;
            this.label1.Location = new Point(10, 33);
            this.label1.Name = "label1";
            this.label1.Size = new Size(90, 20);
            this.label1.Text = "用户名：";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            this.textBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.textBox1.Location = new Point(105, 30);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(170, 26);
            this.textBox1.TabIndex = 0;
            this.label2.ForeColor = SystemColors.GrayText;
            this.label2.Location = new Point(10, 73);
            this.label2.Name = "label2";
            this.label2.Size = new Size(90, 20);
            this.label2.Text = "密码：";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            this.textBox2.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.textBox2.Location = new Point(105, 70);
            this.textBox2.Name = "textBox2";
            this.textBox2.PasswordChar = '*';
            this.textBox2.Size = new Size(170, 26);
            this.textBox2.TabIndex = 1;
            this.lblError.AutoSize = true;
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(105, 104);
            this.lblError.Name = "lblError";
            this.lblError.Size = new Size(0, 12);
            this.button1.BackColor = Color.FromArgb(82, 182, 231);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(105, 128);
            this.button1.Name = "button1";
            this.button1.Size = new Size(75, 30);
            this.button1.TabIndex = 2;
            this.button1.Text = "登 录";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.BackColor = Color.White;
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.ForeColor = SystemColors.GrayText;
            this.button2.Location = new Point(200, 128);
            this.button2.Name = "button2";
            this.button2.Size = new Size(75, 30);
            this.button2.TabIndex = 3;
            this.button2.Text = "取 消";
            this.button2.UseVisualStyleBackColor = false;
            this.AcceptButton = this.button1;
            this.CancelButton = this.button2;
            this.ClientSize = new Size(310, 180);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.MaximumSize = new Size(310, 180);
            this.MinimumSize = new Size(310, 180);
            this.Name = "FrmLogin";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmLogin";
            this.Load += new EventHandler(this.FrmLogin_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
