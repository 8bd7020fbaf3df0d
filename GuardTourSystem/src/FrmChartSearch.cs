/*
 * Edits a ChartSearchModel supplied by the caller inside a dialog. On load it applies localized
 * text and layout, covers the form with a loading overlay, and loads the current department's
 * checkpoints and lines on a background worker. When the worker finishes, the two combo boxes are
 * filled and the controls are set from the model's saved values, and then the cover is removed.
 * Picking another department reruns the worker, and the query button writes the chosen values back
 * into the same public search instance before setting DialogResult to OK.
 */
using BaseForm;
using BLL_Factory;
using IBLL;
using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    public class FrmChartSearch : SkinMain
    {
        /// <summary>
        /// Filled in Load from MultiLanguage.ChangeLanguage. GetText lowercases its argument, so
        /// keys must be stored in lower case. Before Load this is null.
        /// </summary>
        private Hashtable hashText;

        /// <summary>
        /// Only the two-argument constructor sets this field and department. Both are read after
        /// the worker runs, so they must be set before Load.
        /// </summary>
        public ChartSearchModel search;

        public GT_DEPARTMENT department;

        private IGT_CHECKPOINTManager checkpoint;

        private IGT_LINEManager line;

        /// <summary>
        /// Holds checkpoints of type "1" for the department. DoWork assigns it, and it is replaced
        /// by an empty list if the worker fails.
        /// </summary>
        private List<GT_CHECKPOINT> list_user;

        private List<GT_LINE> list_line;

        private string GetText(string name)
        {
            return (string)this.hashText[name.ToLower()];
        }

        private IContainer components = null;

        private RadioButton radioButton3;

        private RadioButton radioButton2;

        private Label label1;

        private RadioButton radioButton1;

        private PictureBox pictureBox2;

        private TextBox textBox3;

        private Label label8;

        private ComboBox comboBox4;

        private Label label5;

        private Button button2;

        private Button button1;

        private DateTimePicker dateTimePicker2;

        private Label label4;

        private DateTimePicker dateTimePicker1;

        private Label label3;

        private ComboBox comboBox1;

        private Label label6;

        private BackgroundWorker backgroundWorker1;

        /// <summary>
        /// Created lazily by ShowCover. HideCover hides it and drops the reference without removing
        /// it from the form's controls, so each later ShowCover adds a fresh instance.
        /// </summary>
        private Cover cover;

        /// <summary>
        /// Alpha, image flag and size apply only when a new cover is created; an existing cover is
        /// just re-enabled. Its size is the control's size at that moment and does not follow later
        /// resizing.
        /// </summary>
        public void ShowCover(Control control, int alpha, bool showLoadingImage)
        {
            if (this.cover == null)
            {
                this.cover = new Cover(alpha, showLoadingImage);
                control.Controls.Add(this.cover);
                this.cover.Size = control.Size;
                this.cover.Location = new Point(0, 0);
                this.cover.BringToFront();
            }
            this.cover.Enabled = true;
            this.cover.Visible = true;
        }

        public void HideCover()
        {
            if (this.cover != null)
            {
                this.cover.Enabled = false;
                this.cover.Visible = false;
                this.cover = null;
            }
        }

        public FrmChartSearch()
        {
            this.InitializeComponent();
        }

        public FrmChartSearch(GT_DEPARTMENT department, ChartSearchModel search)
        {
            this.InitializeComponent();
            this.search = search;
            this.department = department;
            this.textBox3.Text = department.DepartMent_Name;
        }

        /// <summary>
        /// Null or any language other than Thai or English leaves the layout unchanged. Both
        /// handled languages widen the fixed form by 20 pixels and shift controls to fit longer
        /// text; only Thai also swaps in the shared font FrmMain.f.
        /// </summary>
        private void LanguageViewMove()
        {
            if (FrmMain.Language != null)
            {
                // A language that is neither Thai nor English returns here, while English falls
                // through past the Thai block to the shifts below.
                if (!(FrmMain.Language == "Thai"))
                {
                    if (!(FrmMain.Language == "English"))
                    {
                        return;
                    }
                }
                else
                {
                    this.MaximumSize = new Size(this.MaximumSize.Width + 20, this.MaximumSize.Height);
                    this.MinimumSize = new Size(this.MinimumSize.Width + 20, this.MinimumSize.Height);
                    base.Size = new Size(base.Size.Width + 20, base.Size.Height);
                    Font font = FrmMain.f;
                    this.label3.Font = font;
                    this.label4.Font = font;
                    this.label8.Font = font;
                    this.label5.Font = font;
                    this.label6.Font = font;
                    this.label1.Font = font;
                    this.radioButton1.Font = font;
                    this.radioButton2.Font = font;
                    this.radioButton3.Font = font;
                    this.button1.Font = font;
                    this.button2.Font = font;
                    this.MoveControl(this.label3, 15, -10, 0, 0);
                    this.MoveControl(this.label4, 20, -10, 0, 0);
                    this.MoveControl(this.label8, 0, -10, 0, 0);
                    this.MoveControl(this.label5, -10, -10, 0, 0);
                    this.MoveControl(this.label6, -12, -10, 0, 0);
                    this.MoveControl(this.label1, -22, 0, 0, 0);
                    this.MoveControl(this.radioButton1, 0, 0, 0, 0);
                    this.MoveControl(this.radioButton2, 10, 0, 0, 0);
                    this.MoveControl(this.radioButton3, 27, 0, 0, 0);
                    this.MoveControl(this.button1, 0, 0, 10, 10);
                    this.MoveControl(this.button2, 0, 0, 0, 10);
                    return;
                }
                // English adjustments. For example, label4 moves from (30,68) to (42,68), and
                // label8 moves from (54,108) to (30,108).
                this.MaximumSize = new Size(this.MaximumSize.Width + 20, this.MaximumSize.Height);
                this.MinimumSize = new Size(this.MinimumSize.Width + 20, this.MinimumSize.Height);
                base.Size = new Size(base.Size.Width + 20, base.Size.Height);
                this.MoveControl(this.label3, 0, 0, 0, 0);
                this.MoveControl(this.label4, 12, 0, 0, 0);
                this.MoveControl(this.label8, -24, 0, 0, 0);
                this.MoveControl(this.label5, 6, 0, 0, 0);
                this.MoveControl(this.label6, 12, 0, 0, 0);
                this.MoveControl(this.label1, -18, 0, 0, 0);
                this.MoveControl(this.radioButton2, 35, 0, 0, 0);
                this.MoveControl(this.radioButton3, 40, 0, 0, 0);
            }
        }

        /// <summary>
        /// Offsets are added to the current position and size, so repeated calls accumulate. For
        /// example, in Thai button1 grows from 60x30 to 70x40 at the same location.
        /// </summary>
        private void MoveControl(Control control, int x_add, int y_add, int w_add, int h_add)
        {
            control.Location = new Point(control.Location.X + x_add, control.Location.Y + y_add);
            control.Size = new Size(control.Size.Width + w_add, control.Size.Height + h_add);
        }

        private void FrmChartSearch_Load(object sender, EventArgs e)
        {
            // Text and layout are applied before ShowCover so that the cover is sized to the
            // already widened form.
            this.hashText = Languages.MultiLanguage.ChangeLanguage(this);
            this.LanguageViewMove();
            this.ShowCover(this, 125, true);
            // Defaults span today from 00:00:00 to 23:59:59. The completion handler overrides them
            // with the model's saved times.
            this.dateTimePicker1.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 00:00:00");
            this.dateTimePicker2.Value = Convert.ToDateTime(DateTime.Now.ToString("yyyy-MM-dd") + " 23:59:59");
            // The managers must exist before RunWorkerAsync, because DoWork calls them off the UI
            // thread.
            this.checkpoint = (IGT_CHECKPOINTManager)BLL_Factory.BLLFactory.GetCommonManager<GT_CHECKPOINT>();
            this.line = (IGT_LINEManager)BLL_Factory.BLLFactory.GetCommonManager<GT_LINE>();
            this.backgroundWorker1.RunWorkerAsync();
        }

        /// <summary>
        /// Index 0 of each list is the localized "ALL_" text, and later entries carry the name as
        /// Text and the id as Value. With empty lists, only the "all" entry remains and is
        /// selected.
        /// </summary>
        private void BindComboBox()
        {
            this.comboBox1.Items.Clear();
            this.comboBox4.Items.Clear();
            this.comboBox1.Items.Add(Languages.MultiLanguage.GetText("ALL_"));
            this.comboBox4.Items.Add(Languages.MultiLanguage.GetText("ALL_"));
            for (int i = 0; i < this.list_line.Count; i++)
            {
                ComboBoxItem comboBoxItem = new ComboBoxItem();
                comboBoxItem.Text = this.list_line[i].Line_Name;
                comboBoxItem.Value = this.list_line[i].id;
                this.comboBox4.Items.Add(comboBoxItem);
            }
            for (int i = 0; i < this.list_user.Count; i++)
            {
                ComboBoxItem comboBoxItem = new ComboBoxItem();
                comboBoxItem.Text = this.list_user[i].CheckPoint_Name;
                comboBoxItem.Value = this.list_user[i].id;
                this.comboBox1.Items.Add(comboBoxItem);
            }
            this.comboBox1.SelectedIndex = 0;
            this.comboBox4.SelectedIndex = 0;
        }

        /// <summary>
        /// Runs on a worker thread and touches no controls. The results are left in fields for the
        /// completion handler, which runs on the UI thread.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            this.list_user = this.checkpoint.GetListByTypeAndDept(this.department.DepartMent_Number, "1");
            this.list_line = this.line.GetListByDept(this.department.DepartMent_Number);
        }

        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After a failure both lists are made empty, so binding still runs and the user sees
            // only the "all" entries plus the error message.
            if (e.Error != null)
            {
                this.list_user = new List<GT_CHECKPOINT>();
                this.list_line = new List<GT_LINE>();
                Messager.Show(e.Error.Message);
            }
            this.BindComboBox();
            // A saved time at or before the picker's MinDate, such as default(DateTime), is
            // treated as unset and today's default is kept.
            if (this.search.StartTime > this.dateTimePicker1.MinDate)
            {
                this.dateTimePicker1.Value = this.search.StartTime;
            }
            if (this.search.EndTime > this.dateTimePicker2.MinDate)
            {
                this.dateTimePicker2.Value = this.search.EndTime;
            }
            // An empty name means "all". Otherwise the entry is chosen by its displayed text,
            // which must equal the stored name.
            if (this.search.Line_Name != "")
            {
                this.comboBox4.Text = this.search.Line_Name;
            }
            if (this.search.User_Name != "")
            {
                this.comboBox1.Text = this.search.User_Name;
            }
            // Uses the same mapping that button1_Click writes: "0" for radioButton1, "1" for
            // radioButton2, and any other value for radioButton3.
            if (this.search.Search_Type == "0")
            {
                this.radioButton1.Checked = true;
            }
            else if (this.search.Search_Type == "1")
            {
                this.radioButton2.Checked = true;
            }
            else
            {
                this.radioButton3.Checked = true;
            }
            this.HideCover();
        }

        /// <summary>
        /// Rebinding after a department change reapplies the model's saved times and names, not the
        /// values currently on screen, because the model is only written in button1_Click.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            DepartMentTreeView departMentTreeView = new DepartMentTreeView(this.department.DepartMent_Number);
            if (departMentTreeView.ShowDialog() == DialogResult.OK)
            {
                this.department = departMentTreeView.Result;
                this.textBox3.Text = departMentTreeView.Result.DepartMent_Name;
                this.ShowCover(this, 125, true);
                this.backgroundWorker1.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Names rather than ids are stored. A combo box showing the "ALL_" text stores an empty
        /// string, otherwise SelectedItem is cast to ComboBoxItem. The model object is changed in
        /// place, so the caller sees the values even before checking DialogResult.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.search.StartTime = this.dateTimePicker1.Value;
            this.search.EndTime = this.dateTimePicker2.Value;
            if (this.comboBox1.Text != Languages.MultiLanguage.GetText("ALL_"))
            {
                this.search.User_Name = ((ComboBoxItem)this.comboBox1.SelectedItem).Text;
            }
            else
            {
                this.search.User_Name = "";
            }
            if (this.comboBox4.Text != Languages.MultiLanguage.GetText("ALL_"))
            {
                this.search.Line_Name = ((ComboBoxItem)this.comboBox4.SelectedItem).Text;
            }
            else
            {
                this.search.Line_Name = "";
            }
            if (this.radioButton1.Checked)
            {
                this.search.Search_Type = "0";
            }
            else if (this.radioButton2.Checked)
            {
                this.search.Search_Type = "1";
            }
            else
            {
                this.search.Search_Type = "2";
            }
            base.DialogResult = DialogResult.OK;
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
        /// The form is fixed at 321x323 by equal minimum and maximum sizes, which LanguageViewMove
        /// widens together. Enter triggers button1 as the AcceptButton, and button2 closes with
        /// Cancel without touching the model. radioButton2 starts checked until the completion
        /// handler sets the saved type.
        /// </summary>
        private void InitializeComponent()
        {
            this.radioButton3 = new RadioButton();
            this.radioButton2 = new RadioButton();
            this.label1 = new Label();
            this.radioButton1 = new RadioButton();
            this.pictureBox2 = new PictureBox();
            this.textBox3 = new TextBox();
            this.label8 = new Label();
            this.comboBox4 = new ComboBox();
            this.label5 = new Label();
            this.button2 = new Button();
            this.button1 = new Button();
            this.dateTimePicker2 = new DateTimePicker();
            this.label4 = new Label();
            this.dateTimePicker1 = new DateTimePicker();
            this.label3 = new Label();
            this.comboBox1 = new ComboBox();
            this.label6 = new Label();
            this.backgroundWorker1 = new BackgroundWorker();
            ((ISupportInitialize)this.pictureBox2).BeginInit();
            base.SuspendLayout();
            this.radioButton3.AutoSize = true;
            this.radioButton3.ForeColor = SystemColors.GrayText;
            this.radioButton3.Location = new Point(231, 238);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new Size(59, 16);
            this.radioButton3.TabIndex = 114;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "按人员";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton2.AutoSize = true;
            this.radioButton2.Checked = true;
            this.radioButton2.ForeColor = SystemColors.GrayText;
            this.radioButton2.Location = new Point(166, 238);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new Size(59, 16);
            this.radioButton2.TabIndex = 113;
            this.radioButton2.TabStop = true;
            this.radioButton2.Text = "按线路";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.label1.AutoSize = true;
            this.label1.ForeColor = SystemColors.GrayText;
            this.label1.Location = new Point(30, 240);
            this.label1.Name = "label1";
            this.label1.Size = new Size(65, 12);
            this.label1.TabIndex = 112;
            this.label1.Text = "分析方式：";
            this.radioButton1.AutoSize = true;
            this.radioButton1.ForeColor = SystemColors.GrayText;
            this.radioButton1.Location = new Point(101, 238);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new Size(59, 16);
            this.radioButton1.TabIndex = 111;
            this.radioButton1.Text = "按部门";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.pictureBox2.Cursor = Cursors.Hand;
            this.pictureBox2.Image = GuardTourSystem.Properties.Resources.edit1;
            this.pictureBox2.Location = new Point(275, 103);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new Size(16, 16);
            this.pictureBox2.TabIndex = 110;
            this.pictureBox2.TabStop = false;
            this.pictureBox2.Click += new EventHandler(this.pictureBox2_Click);
            this.textBox3.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.textBox3.ForeColor = Color.FromArgb(35, 35, 35);
            this.textBox3.Location = new Point(101, 99);
            this.textBox3.Name = "textBox3";
            this.textBox3.ReadOnly = true;
            this.textBox3.Size = new Size(168, 26);
            this.textBox3.TabIndex = 109;
            this.label8.AutoSize = true;
            this.label8.ForeColor = SystemColors.GrayText;
            this.label8.Location = new Point(54, 108);
            this.label8.Name = "label8";
            this.label8.Size = new Size(41, 12);
            this.label8.TabIndex = 108;
            this.label8.Text = "部门：";
            this.comboBox4.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox4.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.comboBox4.ForeColor = Color.FromArgb(35, 35, 35);
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Location = new Point(101, 142);
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.Size = new Size(189, 28);
            this.comboBox4.TabIndex = 107;
            this.label5.AutoSize = true;
            this.label5.ForeColor = SystemColors.GrayText;
            this.label5.Location = new Point(54, 151);
            this.label5.Name = "label5";
            this.label5.Size = new Size(41, 12);
            this.label5.TabIndex = 106;
            this.label5.Text = "线路：";
            this.button2.BackColor = Color.White;
            this.button2.Cursor = Cursors.Hand;
            this.button2.DialogResult = DialogResult.Cancel;
            this.button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
            this.button2.FlatAppearance.MouseDownBackColor = SystemColors.ButtonFace;
            this.button2.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
            this.button2.FlatStyle = FlatStyle.Flat;
            this.button2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.button2.ForeColor = SystemColors.GrayText;
            this.button2.Location = new Point(184, 272);
            this.button2.Name = "button2";
            this.button2.Size = new Size(60, 30);
            this.button2.TabIndex = 105;
            this.button2.Text = "取 消";
            this.button2.UseVisualStyleBackColor = false;
            this.button1.BackColor = Color.FromArgb(82, 182, 231);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = FlatStyle.Flat;
            this.button1.ForeColor = Color.White;
            this.button1.Location = new Point(101, 272);
            this.button1.Name = "button1";
            this.button1.Padding = new Padding(5);
            this.button1.Size = new Size(60, 30);
            this.button1.TabIndex = 104;
            this.button1.Text = "查 询";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.dateTimePicker2.CalendarFont = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.dateTimePicker2.CalendarMonthBackground = Color.FromArgb(241, 247, 241);
            this.dateTimePicker2.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePicker2.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.dateTimePicker2.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker2.Location = new Point(101, 60);
            this.dateTimePicker2.Name = "dateTimePicker2";
            this.dateTimePicker2.Size = new Size(189, 23);
            this.dateTimePicker2.TabIndex = 103;
            this.label4.AutoSize = true;
            this.label4.ForeColor = SystemColors.GrayText;
            this.label4.Location = new Point(30, 68);
            this.label4.Name = "label4";
            this.label4.Size = new Size(65, 12);
            this.label4.TabIndex = 102;
            this.label4.Text = "结束时间：";
            this.dateTimePicker1.CalendarFont = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.dateTimePicker1.CalendarMonthBackground = Color.FromArgb(241, 247, 241);
            this.dateTimePicker1.CustomFormat = "yyyy-MM-dd HH:mm:ss";
            this.dateTimePicker1.Font = new Font("宋体", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.dateTimePicker1.Format = DateTimePickerFormat.Custom;
            this.dateTimePicker1.Location = new Point(101, 21);
            this.dateTimePicker1.Name = "dateTimePicker1";
            this.dateTimePicker1.Size = new Size(189, 23);
            this.dateTimePicker1.TabIndex = 101;
            this.label3.AutoSize = true;
            this.label3.ForeColor = SystemColors.GrayText;
            this.label3.Location = new Point(30, 29);
            this.label3.Name = "label3";
            this.label3.Size = new Size(65, 12);
            this.label3.TabIndex = 100;
            this.label3.Text = "开始时间：";
            this.comboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox1.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            this.comboBox1.ForeColor = Color.FromArgb(35, 35, 35);
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Location = new Point(101, 187);
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.Size = new Size(189, 28);
            this.comboBox1.TabIndex = 99;
            this.label6.AutoSize = true;
            this.label6.ForeColor = SystemColors.GrayText;
            this.label6.Location = new Point(54, 196);
            this.label6.Name = "label6";
            this.label6.Size = new Size(41, 12);
            this.label6.TabIndex = 98;
            this.label6.Text = "人员：";
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            base.AcceptButton = this.button1;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(321, 323);
            base.Controls.Add(this.radioButton3);
            base.Controls.Add(this.radioButton2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.radioButton1);
            base.Controls.Add(this.pictureBox2);
            base.Controls.Add(this.textBox3);
            base.Controls.Add(this.label8);
            base.Controls.Add(this.comboBox4);
            base.Controls.Add(this.label5);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.dateTimePicker2);
            base.Controls.Add(this.label4);
            base.Controls.Add(this.dateTimePicker1);
            base.Controls.Add(this.label3);
            base.Controls.Add(this.comboBox1);
            base.Controls.Add(this.label6);
            this.MaximumSize = new Size(321, 323);
            this.MinimumSize = new Size(321, 323);
            base.Name = "FrmChartSearch";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "FrmChartSearch";
            this.Load += new EventHandler(this.FrmChartSearch_Load);
            ((ISupportInitialize)this.pictureBox2).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}
