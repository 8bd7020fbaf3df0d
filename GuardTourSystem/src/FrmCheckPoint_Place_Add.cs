/*
 * A dialog that adds a checkpoint of type "0" to a department, taking the department from the
 * constructor or from a tree picker. Load sets up language text, a communication service and a
 * checkpoint manager, then proposes the next free number for that department. Save runs every
 * check in CheckItem before anything reaches checkPoint.Add. An optional card-reader loop runs on
 * backgroundWorker1 and fills the card box with cards not yet assigned. A close requested while
 * that loop runs is held back through closePending and closeResult, and RunWorkerCompleted
 * finishes it.
 */
using BLL_Factory;
using CommunicationFactory;
using IBLL;
using ICommunication;
using Languages;
using Models;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
namespace GuardTourSystem
{
    public class FrmCheckPoint_Place_Add : BaseForm.SkinMain
    {
        /// <summary>
        /// Tracks whether textBox2 is read-only; it starts true to match the designer's ReadOnly
        /// setting.
        /// </summary>
        private Boolean Card_Lock = true;
        private IGT_CHECKPOINTManager checkPoint;
        private ICommService comm;
        /// <summary>
        /// Record built across the form's life: the constructor or picker sets the department, and
        /// button1_Click fills the other fields just before Add.
        /// </summary>
        private GT_CHECKPOINT result = new GT_CHECKPOINT();
        /// <summary>
        /// Written by the worker from comm.GetError and read in RunWorkerCompleted; button3_Click
        /// resets it before each start.
        /// </summary>
        private string ErrorMsg = "";
        /// <summary>
        /// Set by FormClosing when it cancels a close because the worker is busy, so
        /// RunWorkerCompleted knows to finish that close.
        /// </summary>
        private bool closePending = false;
        private DialogResult closeResult = DialogResult.None;

        /// <summary>
        /// Loop condition for the reader worker. button3 clears it to stop the loop, the worker
        /// clears it on a device error, and button3 sets it before each start.
        /// </summary>
        private Boolean F_Reader = true;
        private Hashtable hashText;
        /// <summary>
        /// Last card read; the worker thread writes it and hands it to the UI thread through
        /// Invoke.
        /// </summary>
        private string card="";

        private IContainer components;
        private TextBox textBoxNumber;
        private Label label3;
        private PictureBox pictureBox2;
        private TextBox textBox3;
        private Label lblError;
        private PictureBox pictureBox1;
        private Button button3;
        private Button button2;
        private Button button1;
        private Label label2;
        private TextBox textBox2;
        private Label label1;
        private TextBox textBox1;
        private Label label6;
        private BackgroundWorker backgroundWorker1;

        /// <summary>
        /// With this constructor textBox3 stays empty, so CheckItem returns DEPT_NULL until a
        /// department is picked.
        /// </summary>
        public FrmCheckPoint_Place_Add()
        {
            InitializeComponent();
        }

        public FrmCheckPoint_Place_Add(GT_DEPARTMENT department)
        {
            InitializeComponent();
            result.DepartMent_Number = department.DepartMent_Number;
            textBox3.Text = department.DepartMent_Name;
        }
        /// <summary>
        /// Keys are lowercased before lookup; a key missing from the Hashtable yields null.
        /// </summary>
        private string GetText(string name)
        {
            return (string)hashText[name.ToLower()];
        }

        /// <summary>
        /// Shifts controls relative to their designer positions for Thai and English; other
        /// languages keep the designer layout. Each call adds the offsets again.
        /// </summary>
        private void LanguageViewMove()
        {
            switch (FrmMain.Language)
            {
                case "Thai":
                    Font font = FrmMain.f;
                    label3.Font = font;
                    label6.Font = font;
                    label1.Font = font;
                    label2.Font = font;
                    lblError.Font = font;
                    button1.Font = font;
                    button2.Font = font;
                    button3.Font = font;
                    MoveControl(label3, -35, -10, 0, 0);
                    MoveControl(label6, 8, -10, 0, 0);
                    MoveControl(label1, -20, -10, 0, 0);
                    MoveControl(label2, 5, 0, 0, 0);
                    MoveControl(button1, 0, 0, 10, 10);
                    MoveControl(button2, 0, 0, 10, 10);
                    MoveControl(button3, 0, 0, 0, 10);
                    MoveControl(textBox2, 30, 0, -30, 0);
                    MoveControl(textBox3, 0, 10, 0, 0);
                    MoveControl(pictureBox2, 0, 10, 0, 0);
                    break;

                case "English":
                    MoveControl(label3, -17, 0, 0, 0);
                    MoveControl(label6, -6, 0, 0, 0);
                    MoveControl(label1, -30, 0, 0, 0);
                    MoveControl(label2, -11, 0, 0, 0);
                    MoveControl(textBoxNumber, 15, 0, -15, 0);
                    MoveControl(textBox1, 15, 0, -15, 0);
                    MoveControl(textBox2, 15, 0, -15, 0);
                    MoveControl(button3, 15, 0, 0, 0);
                    MoveControl(textBox3, 15, 0, -15, 0);
                    break;
            }
        }

        /// <summary>
        /// Adds deltas to position and size. For example, the English entry moves textBox2 from
        /// (104,90) at 168x26 to (119,90) at 153x26.
        /// </summary>
        private void MoveControl(Control control, int x_add, int y_add, int w_add, int h_add)
        {
            control.Location = new Point(control.Location.X + x_add, control.Location.Y + y_add);
            control.Size = new Size(control.Size.Width + w_add, control.Size.Height + h_add);
        }

        private void FrmCheckPoint_Place_Add_Load(object sender, EventArgs e)
        {
            hashText = MultiLanguage.ChangeLanguage(this);
            comm = CommFactory.GetCommonService(FrmMain.product.Protocol, FrmMain.COM, FrmMain.TimeOut);
            checkPoint = (IGT_CHECKPOINTManager)BLLFactory.GetCommonManager<GT_CHECKPOINT>();

            // The number is only a suggestion, e.g. a stored maximum of 7 shows 8. CheckItem still
            // checks that the number is unique.
            int nextNumber = checkPoint.GetMaxNumberByTypeAndDept(result.DepartMent_Number, "0");
            nextNumber++;
            textBoxNumber.Text = nextNumber.ToString();
            ShowView();
            LanguageViewMove();
        }

        private void ShowView()
        {
            // The reader button is hidden when the product has no card reader or is online. The
            // height shrinks by 36 pixels and is pinned through equal minimum and maximum sizes.
            if (!FrmMain.product.CardReader || FrmMain.product.Online)
            {
                button3.Visible = false;
                MinimumSize = new Size(327, Size.Height - 36);
                MaximumSize = new Size(327, Size.Height - 36);
                Size = new Size(327, Size.Height - 36);
            }
        }

        private void pictureBox1_Click(object sender, EventArgs e)
        {
            // Unlocking the card box needs a confirmation; relocking needs none.
            if (Card_Lock)
            {
                if (Messager.Confirm(MultiLanguage.GetText("DONOTMODIFYCARD")) == DialogResult.OK)
                {
                    textBox2.ReadOnly = false;
                    pictureBox1.Image = Properties.Resources.unlock;
                    Card_Lock = false;
                }
            }
            else
            {
                textBox2.ReadOnly = true;
                pictureBox1.Image = Properties.Resources.inlock;
                Card_Lock = true;
            }
        }

        private void pictureBox2_Click(object sender, EventArgs e)
        {
            DepartMentTreeView form = new DepartMentTreeView(result.DepartMent_Number, true);
            if (form.ShowDialog() == DialogResult.OK)
            {
                result.DepartMent_Number = form.Result.DepartMent_Number;
                textBox3.Text = form.Result.DepartMent_Name;
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            // Convert.ToInt32 cannot fail here because CheckItem has already proved the text is an
            // int. Setting DialogResult ends a modal ShowDialog.
            if (!CheckItem())
            {
                return;
            }

            result.CheckPoint_Number = Convert.ToInt32(textBoxNumber.Text.Trim());
            result.CheckPoint_Card = textBox2.Text.Trim();
            result.CheckPoint_Name = textBox1.Text.Trim();
            // Type "0" matches the type used for the number lookups in Load and CheckItem.
            result.CheckPoint_Type = "0";
            result.Visible = true;
            checkPoint.Add(result);
            ShowMessage.Alert(MultiLanguage.GetText("ADD_SUCC"));
            DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks fields in screen order: number, name, card, then department. After that it checks
        /// the database for a duplicate number in the department, a duplicate name and a duplicate
        /// card. The first failure writes its message to lblError and returns false.
        /// </summary>
        private bool CheckItem()
        {
            if (textBoxNumber.Text.Trim() == "")
            {
                lblError.Text = MultiLanguage.GetText("PLACENUMBER_NULL");
                return false;
            }
            else
            {
                // Digits only, within an int, so signs, spaces, decimal points and overflow are
                // rejected before Convert.ToInt32 in button1_Click.
                string pattern = @"^[0-9]+$";
                int parsed;
                Match match = Regex.Match(textBoxNumber.Text.Trim(), pattern);
                // "007" passes both tests and saves as 7. "99999999999" matches the pattern, but
                // TryParse rejects it.
                if (!match.Success || !int.TryParse(textBoxNumber.Text.Trim(), out parsed))
                {
                    lblError.Text = MultiLanguage.GetText("PLACENUMBER_NUMBER");
                    return false;
                }
            }

            if (textBox1.Text.Trim() == "")
            {
                lblError.Text = MultiLanguage.GetText("PLACENAME_NULL");
                return false;
            }
            else if (textBox1.Text.Trim().Length > 20)
            {
                lblError.Text = MultiLanguage.GetText("PLACENAME_20");
                return false;
            }

            if (textBox2.Text.Trim() == "")
            {
                lblError.Text = MultiLanguage.GetText("PLACECARD_NULL");
                return false;
            }
            else if (textBox2.Text.Trim().Length > 20)
            {
                lblError.Text = MultiLanguage.GetText("PLACECARD_20");
                return false;
            }
            else
            {
                // Only uppercase hex is accepted: "1A2B" passes, "1a2b" is rejected.
                string pattern=@"^[A-F0-9]+$";
                Match match=Regex.Match(textBox2.Text.Trim(), pattern);
                if (!match.Success)
                {
                    lblError.Text = MultiLanguage.GetText("PLACECARD_AF09");
                    return false;
                }
            }

            if (textBox3.Text.Trim() == "")
            {
                lblError.Text = MultiLanguage.GetText("DEPT_NULL");
                return false;
            }

            View_GT_CHECKPOINT place = checkPoint.GetOneByNumberAndDept(textBoxNumber.Text.Trim(), result.DepartMent_Number, "0", "");
            if (place != null)
            {
                lblError.Text = MultiLanguage.GetText("DEPTEXISTNUMBER")+place.CheckPoint_Name;
                return false;
            }

            // No department is passed, so the name must be unique across all departments.
            GT_CHECKPOINT sameName = checkPoint.GetOneByName(textBox1.Text.Trim(), "");
            if (sameName != null)
            {
                lblError.Text = MultiLanguage.GetText("EXISTPLACENAME");
                return false;
            }

            place = checkPoint.GetOneByCard(textBox2.Text.Trim(), "");
            if (place != null)
            {
                lblError.Text = MultiLanguage.GetText("EXISTPLACECARD")+place.CheckPoint_Name;
                return false;
            }

            return true;
        }

        private void button3_Click(object sender, EventArgs e)
        {
            // The button's state is read from its localized text. Stopping only clears F_Reader;
            // the worker ends at its next loop check, and RunWorkerCompleted resets the button.
            if (button3.Text == MultiLanguage.GetText("CLOSEREADER"))
            {
                button3.Text = MultiLanguage.GetText("OPENREADER");
                button3.BackColor = Color.FromArgb(82, 182, 231);
                F_Reader = false;
            }
            else
            {
                // Stops a new run from starting before the previous loop has ended.
                if(backgroundWorker1.IsBusy)
                {
                    ShowMessage.Alert(MultiLanguage.GetText("BUSYNOW"));
                    return;
                }

                ErrorMsg = "";
                card = "";
                F_Reader = true;
                button3.Text = MultiLanguage.GetText("CLOSEREADER");
                button3.BackColor = Color.FromArgb(254, 122, 101);
                backgroundWorker1.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Each pass opens the reader, reads a card and looks it up. A card already assigned is
        /// reported in a message; any other card goes into textBox2 on the UI thread.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            bool openReader = false;
            while (!backgroundWorker1.CancellationPending && F_Reader)
            {
                openReader= comm.OpenCardReader();
                if (openReader)
                {
                    card = comm.GetCard();
                    View_GT_CHECKPOINT point = checkPoint.GetOneByCard(card, "");
                    if (point != null)
                    {
                        // The box is shown on the UI thread; the worker waits until it is closed.
                        this.Invoke(new Action(() => Messager.Show(MultiLanguage.GetText("EXISTCARD1") + "\r\n" + MultiLanguage.GetText("EXISTCARD2") + point.CheckPoint_Name + "\r\n" + MultiLanguage.GetText("EXISTCARD3") + point.DepartMent_Name)));
                    }
                    else
                    {
                        textBox2.Invoke(new Action(() =>
                        {
                            textBox2.Text = card;
                        }));
                    }                   
                }

                // This check runs even when opening failed. Any error text ends the loop and is
                // kept for RunWorkerCompleted.
                if (comm.GetError() != "")
                {
                    ErrorMsg = comm.GetError();
                    F_Reader = false;
                }
            }
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after the loop ends, whether the user stopped it, an error
            // stopped it or a close cancelled it.
            comm.CloseCardReader();
            if (ErrorMsg != "")
            {
                    Messager.Show(MultiLanguage.GetText("READER_FAIL") + ErrorMsg);
            }
            button3.Text = MultiLanguage.GetText("OPENREADER");
            button3.BackColor = Color.FromArgb(82, 182, 231);
            // A close that was held back while the loop ran is completed now.
            if (closePending)
            {
                closePending = false;
                if (Modal)
                {
                    // A close that arrived while DialogResult was None, such as the title-bar
                    // button, becomes Cancel. Setting it raises FormClosing again, and this time
                    // the worker is idle.
                    DialogResult = closeResult == DialogResult.None ? DialogResult.Cancel : closeResult;
                }
                else
                {
                    // Close re-enters FormClosing, which now releases comm.
                    Close();
                }
            }
        }

        private void FrmCheckPoint_Place_Add_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
                // The close waits for the loop to end, so comm stays alive while it is in use.
                closeResult = DialogResult;
                closePending = true;
                e.Cancel = true;
                return;
            }

            // comm is null if the form closes before Load has run.
            if (comm != null)
            {
                comm.CloseCardReader();
                comm.Dispose();
            }
        }

        /// <summary>
        /// Releases only the designer components; comm is closed and disposed in FormClosing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout for a fixed 327x284 form. button1 is the AcceptButton, so Enter saves.
        /// button2 closes with Cancel. The worker allows cancellation for FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.textBoxNumber = new TextBox();
            this.label3 = new Label();
            this.textBox3 = new TextBox();
            this.lblError = new Label();
            this.button3 = new Button();
            this.button2 = new Button();
            this.button1 = new Button();
            this.label2 = new Label();
            this.textBox2 = new TextBox();
            this.label1 = new Label();
            this.textBox1 = new TextBox();
            this.label6 = new Label();
            this.pictureBox2 = new PictureBox();
            this.pictureBox1 = new PictureBox();
            this.backgroundWorker1 = new BackgroundWorker();
            ((ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // textBoxNumber
            // 
            this.textBoxNumber.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBoxNumber.ForeColor = Color.FromArgb(35, 35, 35);
            this.textBoxNumber.Location = new Point(104, 26);
            this.textBoxNumber.Name = "textBoxNumber";
            this.textBoxNumber.Size = new Size(190, 26);
            this.textBoxNumber.TabIndex = 52;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = SystemColors.GrayText;
            this.label3.Location = new Point(33, 35);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 51;
            this.label3.Text = "地点编号：";
            // 
            // textBox3
            // 
            this.textBox3.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.textBox3.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBox3.ForeColor = Color.FromArgb(35, 35, 35);
            this.textBox3.Location = new Point(104, 158);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new Size(168, 26);
            this.textBox3.TabIndex = 49;
            // 
            // lblError
            // 
            this.lblError.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.lblError.AutoSize = true;
            this.lblError.Font = new Font("微软雅黑", 10.5F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(134)));
            this.lblError.ForeColor = Color.Red;
            this.lblError.Location = new Point(39, 196);
            this.lblError.Name = "lblError";
            this.lblError.Size = new Size(0, 19);
            this.lblError.TabIndex = 48;
            // 
            // button3
            // 
            this.button3.BackColor = Color.FromArgb(82, 182, 231);
            this.button3.FlatAppearance.BorderSize = 0;
            this.button3.FlatStyle = FlatStyle.Flat;
            this.button3.ForeColor = Color.White;
            this.button3.Location = new Point(104, 122);
            this.button3.Name = "button3";
            this.button3.Padding = new Padding(5);
            this.button3.Size = new Size(135, 30);
            this.button3.TabIndex = 46;
            this.button3.Text = "(中文机)开启读卡器";
            this.button3.UseVisualStyleBackColor = false;
            this.button3.Click += new EventHandler(this.button3_Click);
            // 
            // button2
            // 
            this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button2.BackColor = Color.White;
            this.button2.Cursor = Cursors.Hand;
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
            this.button2.FlatAppearance.MouseDownBackColor = SystemColors.ButtonFace;
            this.button2.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Font = new Font("宋体", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.button2.ForeColor = SystemColors.GrayText;
            this.button2.Location = new Point(191, 228);
            this.button2.Name = "button2";
            this.button2.Size = new Size(60, 30);
            this.button2.TabIndex = 42;
            this.button2.Text = "取 消";
            this.button2.UseVisualStyleBackColor = false;
            // 
            // button1
            // 
            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.button1.BackColor = Color.FromArgb(82, 182, 231);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(104, 228);
            this.button1.Name = "button1";
            this.button1.Padding = new Padding(5);
            this.button1.Size = new Size(60, 30);
            this.button1.TabIndex = 41;
            this.button1.Text = "保 存";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.label2.AutoSize = true;
            this.label2.ForeColor = SystemColors.GrayText;
            this.label2.Location = new Point(57, 167);
            this.label2.Name = "label2";
            this.label2.Size = new Size(41, 12);
            this.label2.TabIndex = 45;
            this.label2.Text = "部门：";
            // 
            // textBox2
            // 
            this.textBox2.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBox2.ForeColor = Color.FromArgb(35, 35, 35);
            this.textBox2.Location = new Point(104, 90);
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new Size(168, 26);
            this.textBox2.TabIndex = 40;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.ForeColor = SystemColors.GrayText;
            this.label1.Location = new Point(33, 99);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 44;
            this.label1.Text = "地点钮号：";
            // 
            // textBox1
            // 
            this.textBox1.Font = new Font("微软雅黑", 10.5F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.textBox1.ForeColor = Color.FromArgb(35, 35, 35);
            this.textBox1.Location = new Point(104, 58);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new Size(190, 26);
            this.textBox1.TabIndex = 39;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.ForeColor = SystemColors.GrayText;
            this.label6.Location = new Point(33, 67);
            this.label6.Name = "label6";
            this.label6.Size = new Size(65, 12);
            this.label6.TabIndex = 43;
            this.label6.Text = "地点名称：";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.pictureBox2.Cursor = Cursors.Hand;
            this.pictureBox2.Image = Properties.Resources.edit1;
            this.pictureBox2.Location = new Point(278, 163);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(16, 16);
            this.pictureBox2.TabIndex = 50;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = Cursors.Hand;
            this.pictureBox1.Image = Properties.Resources.inlock;
            this.pictureBox1.Location = new Point(278, 95);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(16, 16);
            this.pictureBox1.TabIndex = 47;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Click += new EventHandler(this.pictureBox1_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // FrmCheckPoint_Place_Add
            // 
            this.AcceptButton = this.button1;
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(327, 284);
            this.Controls.Add(this.textBoxNumber);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.textBox3);
            this.Controls.Add(this.lblError);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.textBox2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label6);
            this.MaximumSize = new Size(327, 284);
            this.MinimumSize = new Size(327, 284);
            this.Name = "FrmCheckPoint_Place_Add";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FrmCheckPoint_Place_Add";
            this.Load += new EventHandler(this.FrmCheckPoint_Place_Add_Load);
            this.FormClosing += new FormClosingEventHandler(this.FrmCheckPoint_Place_Add_FormClosing);
            ((ISupportInitialize)(this.pictureBox2)).EndInit();
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
