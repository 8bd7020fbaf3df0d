/*
 * A modal Windows Forms dialog that builds one GT_PLAN record from the user's choices and saves it
 * through the plan manager. The department comes from the constructor or from the department
 * picker. Each time the department changes, the line, checkpoint and device lists are reloaded for
 * it. On load the form fetches its text table and managers, fills the combo boxes, hides rows that
 * the configuration turns off, and then shifts controls for the current language. Saving runs
 * CheckItem first, copies the validated inputs into the shared result object, passes it to
 * plan.Add and closes the dialog with OK.
 */
using BaseForm;
using BLL_Factory;
using IBLL;
using Languages;
using Models;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace GuardTourSystem
{
    public class FrmPlan_Month_Add : SkinMain
    {
        /// <summary>
        /// Looks the lowercased name up in the table that Load fills, so calling it before Load
        /// finds hashText still null; a key that is missing comes back as null.
        /// </summary>
        private string GetText(string name)
        {
            return (string)hashText[name.ToLower()];
        }

        /// <summary>
        /// The four managers are created in Load from BLLFactory and must exist before BindComboBox
        /// runs.
        /// </summary>
        private IGT_PLANManager plan;

        private IGT_LINEManager line;

        private IGT_CHECKPOINTManager user;

        private IGT_DEVICEManager device;

        /// <summary>
        /// These lists hold what the most recent BindComboBox call fetched, and each rebind
        /// replaces them.
        /// </summary>
        private List<Models.GT_LINE> list_line;

        private List<Models.GT_CHECKPOINT> list_user;

        private List<Models.GT_DEVICE> list_device;

        private Hashtable hashText;

        /// <summary>
        /// One plan object is kept for the dialog's whole life: the department number goes in first
        /// (constructor or picker), and button1_Click fills every other field just before the save.
        /// </summary>
        private GT_PLAN result = new GT_PLAN();

        private IContainer components;

        private Label lblError;

        private Button button2;

        private Button button1;

        private ComboBox combodevice;

        private Label label4;

        private ComboBox combouser;

        private Label label2;

        private Label label9;

        private TextBox textBox4;

        private Label label8;

        private Label label15;

        private Panel panel1;

        private RadioButton radioButton2;

        private RadioButton radioButton1;

        private PictureBox pictureBox2;

        private TextBox textBox3;

        private Label label14;

        private ComboBox comboline;

        private Label label3;

        private Label label6;

        private Label label10;

        private TextBox textBox5;

        private Label label11;

        private Panel panel2;

        private RadioButton radioButton4;

        private RadioButton radioButton3;

        public FrmPlan_Month_Add()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Stores the department number before Load runs, so the first BindComboBox queries that
        /// department; the parameterless constructor leaves the GT_PLAN default in place.
        /// </summary>
        public FrmPlan_Month_Add(GT_DEPARTMENT department)
        {
            InitializeComponent();
            result.DepartMent_Number = department.DepartMent_Number;
            textBox3.Text = department.DepartMent_Name;
        }

        /// <summary>
        /// Only "Thai" and "English" change anything; a null or any other value leaves the layout
        /// alone. It runs after ShowView, so the offsets add to positions ShowView may already have
        /// moved; for example, with English and error time off, label6 ends up 14 to the right and
        /// 30 higher than its designed spot.
        /// </summary>
        private void LanguageViewMove()
        {
            string language;
            if ((language = FrmMain.Language) != null)
            {
                // The inverted tests mean that any value other than Thai or English returns here,
                // while "English" skips the else block and reaches the offsets below it.
                if (!(language == "Thai"))
                {
                    if (!(language == "English"))
                    {
                        return;
                    }
                }
                else
                {
                    // Thai swaps the font on every visible caption and button, and then moves most
                    // of them up by 10 or 5 pixels.
                    Font thaiFont = FrmMain.f;
                    label3.Font = thaiFont;
                    label14.Font = thaiFont;
                    label15.Font = thaiFont;
                    label8.Font = thaiFont;
                    label9.Font = thaiFont;
                    label6.Font = thaiFont;
                    label11.Font = thaiFont;
                    label10.Font = thaiFont;
                    label2.Font = thaiFont;
                    label4.Font = thaiFont;
                    lblError.Font = thaiFont;
                    radioButton1.Font = thaiFont;
                    radioButton2.Font = thaiFont;
                    radioButton3.Font = thaiFont;
                    radioButton4.Font = thaiFont;
                    button1.Font = thaiFont;
                    button2.Font = thaiFont;
                    MoveControl(label3, -7, -10, 0, 0);
                    MoveControl(label14, 0, -10, 0, 0);
                    MoveControl(label15, -17, -10, 0, 0);
                    MoveControl(panel1, 0, 0, 40, 0);
                    MoveControl(radioButton1, 0, -10, 0, 0);
                    MoveControl(radioButton2, 20, -10, 0, 0);
                    MoveControl(label8, -10, -10, 0, 0);
                    MoveControl(label9, 0, -10, 0, 0);
                    MoveControl(label6, -5, -10, 0, 0);
                    MoveControl(panel2, 0, 0, 40, 0);
                    MoveControl(radioButton3, 0, -10, 0, 0);
                    MoveControl(radioButton4, 20, -10, 0, 0);
                    MoveControl(label11, 8, -10, 0, 0);
                    MoveControl(label10, 6, -10, 0, 0);
                    MoveControl(label2, -13, -10, 0, 0);
                    MoveControl(label4, -30, -10, 0, 0);
                    MoveControl(lblError, 0, -5, 0, 0);
                    MoveControl(button1, 10, -5, 10, 10);
                    MoveControl(button2, 10, -5, 0, 10);
                    return;
                }
                // Reached only when the language is "English": offsets only, with fonts unchanged.
                MoveControl(label3, 7, 0, 0, 0);
                MoveControl(label14, -22, 0, 0, 0);
                MoveControl(label15, -11, 0, 0, 0);
                MoveControl(label8, 0, 0, 0, 0);
                MoveControl(label9, 0, 0, 0, 0);
                MoveControl(label6, 14, 0, 0, 0);
                MoveControl(panel1, 0, 0, 40, 0);
                MoveControl(radioButton2, 20, 0, 0, 0);
                MoveControl(label11, -11, 0, 0, 0);
                MoveControl(textBox5, 0, 0, 0, 0);
                MoveControl(label10, 6, 0, 0, 0);
                MoveControl(label2, 6, 0, 0, 0);
                MoveControl(label4, -6, 0, 0, 0);
                MoveControl(button1, 10, 0, 0, 0);
                MoveControl(button2, 0, 0, 0, 0);
            }
        }

        /// <summary>
        /// Adds the deltas to position and size; for example, button1 at (93,317) size 60x31 with
        /// (10,-5,10,10) becomes (103,312) size 70x41.
        /// </summary>
        private void MoveControl(Control control, int x_add, int y_add, int w_add, int h_add)
        {
            control.Location = new Point(control.Location.X + x_add, control.Location.Y + y_add);
            control.Size = new Size(control.Size.Width + w_add, control.Size.Height + h_add);
        }

        /// <summary>
        /// The order matters: the text table comes first, the managers must exist before
        /// BindComboBox queries them, and ShowView has to resize before LanguageViewMove applies
        /// its offsets.
        /// </summary>
        private void FrmPlan_Month_Add_Load(object sender, EventArgs e)
        {
            hashText = MultiLanguage.ChangeLanguage(this);
            plan = (IGT_PLANManager)BLLFactory.GetCommonManager<Models.GT_PLAN>();
            line = (IGT_LINEManager)BLLFactory.GetCommonManager<Models.GT_LINE>();
            user = (IGT_CHECKPOINTManager)BLLFactory.GetCommonManager<Models.GT_CHECKPOINT>();
            device = (IGT_DEVICEManager)BLLFactory.GetCommonManager<Models.GT_DEVICE>();
            BindComboBox();
            ShowView();
            LanguageViewMove();
        }

        /// <summary>
        /// Each turned-off row shrinks the form, by 30 and by 72, or 102 in all when both are off.
        /// Minimum and maximum are set to the same size so the height stays fixed.
        /// </summary>
        private void ShowView()
        {
            // Only the rows below the error-time row are moved up by hand; the user/device rows,
            // lblError and the buttons are anchored to the bottom and follow the shrinking form on
            // their own.
            if (!FrmMain.config.ErrorTime_Enable)
            {
                label8.Visible = false;
                label9.Visible = false;
                textBox4.Visible = false;
                label6.Location = new Point(label6.Location.X, label6.Location.Y - 30);
                panel2.Location = new Point(panel2.Location.X, panel2.Location.Y - 30);
                label10.Location = new Point(label10.Location.X, label10.Location.Y - 30);
                label11.Location = new Point(label11.Location.X, label11.Location.Y - 30);
                textBox5.Location = new Point(textBox5.Location.X, textBox5.Location.Y - 30);
                MinimumSize = new Size(base.Size.Width, base.Size.Height - 30);
                MaximumSize = new Size(base.Size.Width, base.Size.Height - 30);
                base.Size = new Size(base.Size.Width, base.Size.Height - 30);
            }
            // The controls left below these rows are bottom-anchored, so shrinking by 72 pulls
            // them up into the freed space.
            if (!FrmMain.config.PlanUserDevice_Enable)
            {
                label2.Visible = false;
                label4.Visible = false;
                combouser.Visible = false;
                combodevice.Visible = false;
                MinimumSize = new Size(base.Size.Width, base.Size.Height - 72);
                MaximumSize = new Size(base.Size.Width, base.Size.Height - 72);
                base.Size = new Size(base.Size.Width, base.Size.Height - 72);
            }
        }

        /// <summary>
        /// Index 0 of each box is always the placeholder text, followed by ComboBoxItem entries
        /// holding a name and an id. Ending with SelectedIndex 0 ensures SelectedItem is never null
        /// when CheckItem and button1_Click call ToString on it.
        /// </summary>
        private void BindComboBox()
        {
            comboline.Items.Clear();
            combouser.Items.Clear();
            combodevice.Items.Clear();
            comboline.Items.Add(MultiLanguage.GetText("NOTHING_"));
            combouser.Items.Add(MultiLanguage.GetText("NOTHING_"));
            combodevice.Items.Add(MultiLanguage.GetText("NOTHING_"));
            list_line = line.GetListByDept(result.DepartMent_Number);
            // The checkpoint query passes "1" as its type argument together with the department
            // number.
            list_user = user.GetListByTypeAndDept(result.DepartMent_Number, "1");
            list_device = device.GetListByDept(result.DepartMent_Number);
            for (int i = 0; i < list_line.Count; i++)
            {
                ComboBoxItem lineItem = new ComboBoxItem();
                lineItem.Text = list_line[i].Line_Name;
                lineItem.Value = list_line[i].id;
                comboline.Items.Add(lineItem);
            }
            for (int j = 0; j < list_user.Count; j++)
            {
                ComboBoxItem userItem = new ComboBoxItem();
                userItem.Text = list_user[j].CheckPoint_Name;
                userItem.Value = list_user[j].id;
                combouser.Items.Add(userItem);
            }
            for (int k = 0; k < list_device.Count; k++)
            {
                ComboBoxItem deviceItem = new ComboBoxItem();
                deviceItem.Text = list_device[k].Device_Name;
                deviceItem.Value = list_device[k].id;
                combodevice.Items.Add(deviceItem);
            }
            comboline.SelectedIndex = 0;
            combouser.SelectedIndex = 0;
            combodevice.SelectedIndex = 0;
        }

        /// <summary>
        /// Only an OK from the picker changes the department. The rebind then resets all three
        /// selections to the placeholder, and a cancel leaves everything as it was.
        /// </summary>
        private void pictureBox2_Click(object sender, EventArgs e)
        {
            DepartMentTreeView recv = new DepartMentTreeView();
            if (recv.ShowDialog() == DialogResult.OK)
            {
                result.DepartMent_Number = recv.Result.DepartMent_Number;
                textBox3.Text = recv.Result.DepartMent_Name;
                BindComboBox();
            }
        }

        /// <summary>
        /// Nothing is written unless CheckItem passes. Plan_Type stores the localized text, not a
        /// code, and Plan_Mode is 4 when radioButton3 is checked, otherwise 5. Fields this form
        /// does not edit are set to null or 0, plus the fixed Alert_Time and Excute_Date values.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            if (!CheckItem())
            {
                return;
            }
            // CheckItem has already rejected the placeholder string, so the selected item here is
            // a ComboBoxItem.
            result.Line_ID = Convert.ToString(((ComboBoxItem)comboline.SelectedItem).Value);
            result.Plan_StartTime = null;
            result.Plan_EndTime = null;
            result.Plan_Type = (radioButton1.Checked ? MultiLanguage.GetText("UNORDER") : MultiLanguage.GetText("ORDER"));
            if (radioButton3.Checked)
            {
                result.Plan_Mode = 4;
            }
            else
            {
                result.Plan_Mode = 5;
            }
            result.Error_Time = Convert.ToInt32(textBox4.Text.Trim());
            result.Class_ID = null;
            result.Excute_Week = null;
            result.Start_Date = null;
            result.Excute_Cycle = 0;
            result.Rest_Cycle = 0;
            // The user and device are optional: leaving the placeholder selected stores null
            // instead of an id.
            if (combouser.SelectedItem.ToString() != MultiLanguage.GetText("NOTHING_"))
            {
                result.User_ID = Convert.ToString(((ComboBoxItem)combouser.SelectedItem).Value);
            }
            else
            {
                result.User_ID = null;
            }
            if (combodevice.SelectedItem.ToString() != MultiLanguage.GetText("NOTHING_"))
            {
                result.Device_ID = Convert.ToString(((ComboBoxItem)combodevice.SelectedItem).Value);
            }
            else
            {
                result.Device_ID = null;
            }
            result.Create_Time = DateTime.Now;
            result.Place_ID = null;
            result.Event_List = null;
            result.First_Add = 0;
            result.Alert_Time = 5;
            // textBox5 has already passed the digits-only and int range checks, so this conversion
            // gets a non-negative int.
            result.Excute_Times = Convert.ToInt32(textBox5.Text.Trim());
            result.Excute_Date = new DateTime(2001, 1, 1);
            plan.Add(result);
            ShowMessage.Alert(MultiLanguage.GetText("ADD_SUCC"));
            // Setting DialogResult closes the modal dialog and hands OK back to the caller.
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// The checks run in a fixed order, and the first one that fails writes its message to
        /// lblError and stops; nothing is cleared on success, so an earlier message stays until the
        /// dialog closes.
        /// </summary>
        private bool CheckItem()
        {
            if (comboline.SelectedItem.ToString() == MultiLanguage.GetText("NOTHING_"))
            {
                lblError.Text = MultiLanguage.GetText("SELECTLINE");
                return false;
            }
            // One or more ASCII digits, with leading zeros allowed ("007" gives 7). An empty box
            // fails, and TryParse also rejects digit strings too large for int, such as
            // "99999999999".
            string pattern = "^[0-9]+$";
            int parsed;
            Match m = Regex.Match(textBox4.Text.Trim(), pattern);
            if (!m.Success || !int.TryParse(textBox4.Text.Trim(), out parsed))
            {
                lblError.Text = MultiLanguage.GetText("ERRORTIME_NUMBER");
                return false;
            }
            if (textBox4.Text.Trim() == "")
            {
                textBox4.Text = "0";
            }
            if (textBox3.Text.Trim() == "")
            {
                lblError.Text = MultiLanguage.GetText("DEPT_NULL");
                return false;
            }
            m = Regex.Match(textBox5.Text.Trim(), pattern);
            if (!m.Success || !int.TryParse(textBox5.Text.Trim(), out parsed))
            {
                lblError.Text = MultiLanguage.GetText("PATROLTIMES_NUMMBER");
                return false;
            }
            // An empty box already failed above; this catches the exact text "0", which gets its
            // own message.
            if (!(textBox5.Text.Trim() != "") || !(textBox5.Text.Trim() != "0"))
            {
                lblError.Text = MultiLanguage.GetText("PATROLTIMES_0");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Releases the designer's component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places every control and wires the Load and Click handlers. It sets the
        /// defaults (error time "5", count "1", the first radio button of each pair checked), makes
        /// button1 the Enter key action and button2 a Cancel close without saving, and fixes the
        /// form at 315x360.
        /// </summary>
        private void InitializeComponent()
        {
            lblError = new Label();
            button2 = new Button();
            button1 = new Button();
            combodevice = new ComboBox();
            label4 = new Label();
            combouser = new ComboBox();
            label2 = new Label();
            label9 = new Label();
            textBox4 = new TextBox();
            label8 = new Label();
            label15 = new Label();
            panel1 = new Panel();
            radioButton2 = new RadioButton();
            radioButton1 = new RadioButton();
            pictureBox2 = new PictureBox();
            textBox3 = new TextBox();
            label14 = new Label();
            comboline = new ComboBox();
            label3 = new Label();
            label6 = new Label();
            label10 = new Label();
            textBox5 = new TextBox();
            label11 = new Label();
            panel2 = new Panel();
            radioButton4 = new RadioButton();
            radioButton3 = new RadioButton();
            panel1.SuspendLayout();
            ((ISupportInitialize)pictureBox2).BeginInit();
            panel2.SuspendLayout();
            SuspendLayout();
            lblError.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            lblError.AutoSize = true;
            lblError.Font = new Font("微软雅黑", 10.5f, FontStyle.Bold, GraphicsUnit.Point, 134);
            lblError.ForeColor = Color.Red;
            lblError.Location = new Point(25, 290);
            lblError.Name = "lblError";
            lblError.Size = new Size(0, 19);
            lblError.TabIndex = 136;
            button2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            button2.BackColor = Color.White;
            button2.Cursor = Cursors.Hand;
            button2.DialogResult = DialogResult.Cancel;
            button2.FlatAppearance.BorderColor = Color.FromArgb(82, 182, 231);
            button2.FlatAppearance.MouseDownBackColor = SystemColors.ButtonFace;
            button2.FlatAppearance.MouseOverBackColor = SystemColors.ControlLight;
            button2.FlatStyle = FlatStyle.Flat;
            button2.Font = new Font("宋体", 9f, FontStyle.Regular, GraphicsUnit.Point, 134);
            button2.ForeColor = SystemColors.GrayText;
            button2.Location = new Point(176, 317);
            button2.Name = "button2";
            button2.Size = new Size(60, 30);
            button2.TabIndex = 134;
            button2.Text = "取 消";
            button2.UseVisualStyleBackColor = false;
            button1.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            button1.BackColor = Color.FromArgb(82, 182, 231);
            button1.FlatAppearance.BorderSize = 0;
            button1.FlatStyle = FlatStyle.Flat;
            button1.ForeColor = Color.White;
            button1.Location = new Point(93, 317);
            button1.Name = "button1";
            button1.Padding = new Padding(5);
            button1.Size = new Size(60, 31);
            button1.TabIndex = 133;
            button1.Text = "保 存";
            button1.UseVisualStyleBackColor = false;
            button1.Click += new EventHandler(button1_Click);
            combodevice.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            combodevice.DropDownStyle = ComboBoxStyle.DropDownList;
            combodevice.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            combodevice.ForeColor = Color.FromArgb(35, 35, 35);
            combodevice.FormattingEnabled = true;
            combodevice.Location = new Point(98, 253);
            combodevice.Name = "combodevice";
            combodevice.Size = new Size(190, 28);
            combodevice.TabIndex = 132;
            label4.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            label4.AutoSize = true;
            label4.ForeColor = SystemColors.GrayText;
            label4.Location = new Point(27, 262);
            label4.Name = "label4";
            label4.Size = new Size(65, 12);
            label4.TabIndex = 131;
            label4.Text = "绑定设备：";
            combouser.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            combouser.DropDownStyle = ComboBoxStyle.DropDownList;
            combouser.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            combouser.ForeColor = Color.FromArgb(35, 35, 35);
            combouser.FormattingEnabled = true;
            combouser.Location = new Point(98, 219);
            combouser.Name = "combouser";
            combouser.Size = new Size(190, 28);
            combouser.TabIndex = 130;
            label2.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left);
            label2.AutoSize = true;
            label2.ForeColor = SystemColors.GrayText;
            label2.Location = new Point(27, 228);
            label2.Name = "label2";
            label2.Size = new Size(65, 12);
            label2.TabIndex = 129;
            label2.Text = "绑定人员：";
            label9.AutoSize = true;
            label9.ForeColor = SystemColors.GrayText;
            label9.Location = new Point(152, 130);
            label9.Name = "label9";
            label9.Size = new Size(29, 12);
            label9.TabIndex = 128;
            label9.Text = "分钟";
            textBox4.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            textBox4.ForeColor = Color.FromArgb(35, 35, 35);
            textBox4.Location = new Point(98, 121);
            textBox4.Name = "textBox4";
            textBox4.Size = new Size(48, 26);
            textBox4.TabIndex = 126;
            textBox4.Text = "5";
            label8.AutoSize = true;
            label8.ForeColor = SystemColors.GrayText;
            label8.Location = new Point(27, 130);
            label8.Name = "label8";
            label8.Size = new Size(65, 12);
            label8.TabIndex = 127;
            label8.Text = "误差时间：";
            label15.AutoSize = true;
            label15.ForeColor = SystemColors.GrayText;
            label15.Location = new Point(50, 96);
            label15.Name = "label15";
            label15.Size = new Size(41, 12);
            label15.TabIndex = 125;
            label15.Text = "类别：";
            panel1.Controls.Add(radioButton2);
            panel1.Controls.Add(radioButton1);
            panel1.Location = new Point(98, 87);
            panel1.Name = "panel1";
            panel1.Size = new Size(165, 28);
            panel1.TabIndex = 124;
            radioButton2.AutoSize = true;
            radioButton2.ForeColor = SystemColors.GrayText;
            radioButton2.Location = new Point(72, 7);
            radioButton2.Name = "radioButton2";
            radioButton2.Size = new Size(47, 16);
            radioButton2.TabIndex = 1;
            radioButton2.TabStop = true;
            radioButton2.Text = "有序";
            radioButton2.UseVisualStyleBackColor = true;
            radioButton1.AutoSize = true;
            radioButton1.Checked = true;
            radioButton1.ForeColor = SystemColors.GrayText;
            radioButton1.Location = new Point(3, 7);
            radioButton1.Name = "radioButton1";
            radioButton1.Size = new Size(47, 16);
            radioButton1.TabIndex = 0;
            radioButton1.TabStop = true;
            radioButton1.Text = "无序";
            radioButton1.UseVisualStyleBackColor = true;
            pictureBox2.Cursor = Cursors.Hand;
            pictureBox2.Image = global::GuardTourSystem.Properties.Resources.edit1;
            pictureBox2.Location = new Point(272, 59);
            pictureBox2.Name = "pictureBox2";
            pictureBox2.Size = new Size(16, 16);
            pictureBox2.TabIndex = 119;
            pictureBox2.TabStop = false;
            pictureBox2.Click += new EventHandler(pictureBox2_Click);
            textBox3.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            textBox3.ForeColor = Color.FromArgb(35, 35, 35);
            textBox3.Location = new Point(98, 55);
            textBox3.Name = "textBox3";
            textBox3.ReadOnly = true;
            textBox3.Size = new Size(168, 26);
            textBox3.TabIndex = 118;
            label14.AutoSize = true;
            label14.ForeColor = SystemColors.GrayText;
            label14.Location = new Point(51, 64);
            label14.Name = "label14";
            label14.Size = new Size(41, 12);
            label14.TabIndex = 117;
            label14.Text = "部门：";
            comboline.DropDownStyle = ComboBoxStyle.DropDownList;
            comboline.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            comboline.ForeColor = Color.FromArgb(35, 35, 35);
            comboline.FormattingEnabled = true;
            comboline.Location = new Point(98, 21);
            comboline.Name = "comboline";
            comboline.Size = new Size(190, 28);
            comboline.TabIndex = 116;
            label3.AutoSize = true;
            label3.ForeColor = SystemColors.GrayText;
            label3.Location = new Point(50, 30);
            label3.Name = "label3";
            label3.Size = new Size(41, 12);
            label3.TabIndex = 115;
            label3.Text = "线路：";
            label6.AutoSize = true;
            label6.ForeColor = SystemColors.GrayText;
            label6.Location = new Point(50, 162);
            label6.Name = "label6";
            label6.Size = new Size(41, 12);
            label6.TabIndex = 137;
            label6.Text = "模式：";
            label10.AutoSize = true;
            label10.ForeColor = SystemColors.GrayText;
            label10.Location = new Point(134, 196);
            label10.Name = "label10";
            label10.Size = new Size(17, 12);
            label10.TabIndex = 141;
            label10.Text = "次";
            textBox5.Font = new Font("微软雅黑", 10.5f, FontStyle.Regular, GraphicsUnit.Point, 134);
            textBox5.ForeColor = Color.FromArgb(35, 35, 35);
            textBox5.Location = new Point(98, 187);
            textBox5.Name = "textBox5";
            textBox5.Size = new Size(30, 26);
            textBox5.TabIndex = 139;
            textBox5.Text = "1";
            label11.AutoSize = true;
            label11.ForeColor = SystemColors.GrayText;
            label11.Location = new Point(27, 196);
            label11.Name = "label11";
            label11.Size = new Size(65, 12);
            label11.TabIndex = 140;
            label11.Text = "巡检次数：";
            panel2.Controls.Add(radioButton4);
            panel2.Controls.Add(radioButton3);
            panel2.Location = new Point(98, 153);
            panel2.Name = "panel2";
            panel2.Size = new Size(165, 28);
            panel2.TabIndex = 145;
            radioButton4.AutoSize = true;
            radioButton4.ForeColor = SystemColors.GrayText;
            radioButton4.Location = new Point(72, 7);
            radioButton4.Name = "radioButton4";
            radioButton4.Size = new Size(47, 16);
            radioButton4.TabIndex = 1;
            radioButton4.TabStop = true;
            radioButton4.Text = "每月";
            radioButton4.UseVisualStyleBackColor = true;
            radioButton3.AutoSize = true;
            radioButton3.Checked = true;
            radioButton3.ForeColor = SystemColors.GrayText;
            radioButton3.Location = new Point(3, 7);
            radioButton3.Name = "radioButton3";
            radioButton3.Size = new Size(47, 16);
            radioButton3.TabIndex = 0;
            radioButton3.TabStop = true;
            radioButton3.Text = "每周";
            radioButton3.UseVisualStyleBackColor = true;
            base.AcceptButton = button1;
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(315, 360);
            base.Controls.Add(panel2);
            base.Controls.Add(label10);
            base.Controls.Add(textBox5);
            base.Controls.Add(label11);
            base.Controls.Add(label6);
            base.Controls.Add(lblError);
            base.Controls.Add(button2);
            base.Controls.Add(button1);
            base.Controls.Add(combodevice);
            base.Controls.Add(label4);
            base.Controls.Add(combouser);
            base.Controls.Add(label2);
            base.Controls.Add(label9);
            base.Controls.Add(textBox4);
            base.Controls.Add(label8);
            base.Controls.Add(label15);
            base.Controls.Add(panel1);
            base.Controls.Add(pictureBox2);
            base.Controls.Add(textBox3);
            base.Controls.Add(label14);
            base.Controls.Add(comboline);
            base.Controls.Add(label3);
            MaximumSize = new Size(315, 360);
            MinimumSize = new Size(315, 360);
            base.Name = "FrmPlan_Month_Add";
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            Text = "FrmPlan_Month_Add";
            base.Load += new EventHandler(FrmPlan_Month_Add_Load);
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)pictureBox2).EndInit();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
