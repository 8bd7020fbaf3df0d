/*
 * Two radio buttons offer Thai, which is checked from the start, and English. OK, which Enter also
 * triggers, writes the matching name through MultiLanguage.SetDefaultLanguage and sets
 * DialogResult.OK. Cancel or Escape closes with DialogResult.Cancel and saves nothing.
 */
using Languages;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// The language choice on the first run. No language is loaded yet, so its texts are fixed.
    /// OK saves the choice as the default language.
    /// </summary>
    public class FrmLanguage : Form
    {
        private Label label1;
        private RadioButton radioButton1;
        private RadioButton radioButton2;
        private Button button1;
        private Button button2;

        public FrmLanguage()
        {
            this.InitializeComponent();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Only these two names are ever written; unless radioButton1 is checked, English is
            // saved.
            MultiLanguage.SetDefaultLanguage(this.radioButton1.Checked ? "Thai" : "English");
            // The choice is stored before DialogResult closes the modal dialog, so a caller that
            // sees OK finds it already saved.
            this.DialogResult = DialogResult.OK;
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.radioButton1 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.button1 = new Button();
            this.button2 = new Button();
            this.SuspendLayout();
            this.label1.AutoSize = true;
            this.label1.Location = new Point(24, 20);
            this.label1.Name = "label1";
            this.label1.Text = "เลือกภาษา / Choose the language";
            this.radioButton1.AutoSize = true;
            this.radioButton1.Checked = true;
            this.radioButton1.Location = new Point(40, 52);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.TabIndex = 0;
            this.radioButton1.Text = "ภาษาไทย";
            this.radioButton2.AutoSize = true;
            this.radioButton2.Location = new Point(40, 82);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.TabIndex = 1;
            this.radioButton2.Text = "English";
            this.button1.Location = new Point(60, 124);
            this.button1.Name = "button1";
            this.button1.Size = new Size(80, 30);
            this.button1.TabIndex = 2;
            this.button1.Text = "OK";
            this.button1.Click += new EventHandler(this.button1_Click);
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.Location = new Point(160, 124);
            this.button2.Name = "button2";
            this.button2.Size = new Size(80, 30);
            this.button2.TabIndex = 3;
            this.button2.Text = "Cancel";
            this.AcceptButton = this.button1;
            this.CancelButton = this.button2;
            this.ClientSize = new Size(300, 176);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.radioButton1);
            this.Controls.Add(this.radioButton2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.button2);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmLanguage";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Language";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
