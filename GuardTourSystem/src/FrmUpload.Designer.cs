namespace GuardTourSystem
{
    partial class FrmUpload
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle6 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle7 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle8 = new System.Windows.Forms.DataGridViewCellStyle();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Row_Order = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Device_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Sign_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Patrol_Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.User_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Event_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.State_id = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Input_Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Club_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.panel4 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.button1 = new System.Windows.Forms.Button();
            this.backgroundWorker1 = new System.ComponentModel.BackgroundWorker();
            this.dataGridView2 = new System.Windows.Forms.DataGridView();
            this.Data_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Info_ID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Row_Order = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Patrol_Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_User_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Team_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Place_Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Place_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Device_Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Device_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_DepartMent_Name = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Event_Count = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Data_Create_Time = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Power_Number = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).BeginInit();
            this.SuspendLayout();
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(242, 248, 255);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.LightSkyBlue;
            this.dataGridView1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView1.BackgroundColor = System.Drawing.Color.FromArgb(242, 248, 255);
            this.dataGridView1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView1.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            dataGridViewCellStyle2.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.id,
            this.Row_Order,
            this.Device_id,
            this.Sign_id,
            this.Patrol_Time,
            this.User_id,
            this.Event_id,
            this.State_id,
            this.Input_Number,
            this.Club_ID});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(0, 0);
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView1.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dataGridView1.RowHeadersVisible = false;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(223, 240, 255);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.Color.LightSkyBlue;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGridView1.RowTemplate.Height = 23;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView1.Size = new System.Drawing.Size(914, 457);
            this.dataGridView1.TabIndex = 19;
            this.dataGridView1.Visible = false;
            this.dataGridView1.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView1_CellFormatting);
            // 
            // id
            // 
            this.id.DataPropertyName = "id";
            this.id.HeaderText = "id";
            this.id.Name = "id";
            this.id.Visible = false;
            // 
            // Row_Order
            // 
            this.Row_Order.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Row_Order.DataPropertyName = "Row_Order";
            this.Row_Order.HeaderText = "行号";
            this.Row_Order.Name = "Row_Order";
            this.Row_Order.ReadOnly = true;
            this.Row_Order.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Row_Order.Width = 60;
            // 
            // Device_id
            // 
            this.Device_id.DataPropertyName = "Device_id";
            this.Device_id.HeaderText = "设备号码";
            this.Device_id.Name = "Device_id";
            this.Device_id.ReadOnly = true;
            this.Device_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Sign_id
            // 
            this.Sign_id.DataPropertyName = "Sign_id";
            this.Sign_id.HeaderText = "钮号";
            this.Sign_id.Name = "Sign_id";
            this.Sign_id.ReadOnly = true;
            this.Sign_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Patrol_Time
            // 
            this.Patrol_Time.DataPropertyName = "Patrol_Time";
            this.Patrol_Time.HeaderText = "巡检时间";
            this.Patrol_Time.Name = "Patrol_Time";
            this.Patrol_Time.ReadOnly = true;
            this.Patrol_Time.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // User_id
            // 
            this.User_id.DataPropertyName = "User_id";
            this.User_id.HeaderText = "(中文机)用户编号";
            this.User_id.Name = "User_id";
            this.User_id.ReadOnly = true;
            this.User_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Event_id
            // 
            this.Event_id.DataPropertyName = "Event_id";
            this.Event_id.HeaderText = "(中文机)事件编号";
            this.Event_id.Name = "Event_id";
            this.Event_id.ReadOnly = true;
            this.Event_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // State_id
            // 
            this.State_id.DataPropertyName = "State_id";
            this.State_id.HeaderText = "(中文机)状态编号";
            this.State_id.Name = "State_id";
            this.State_id.ReadOnly = true;
            this.State_id.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Input_Number
            // 
            this.Input_Number.DataPropertyName = "Input_Number";
            this.Input_Number.HeaderText = "(中文机)状态数值";
            this.Input_Number.Name = "Input_Number";
            this.Input_Number.ReadOnly = true;
            this.Input_Number.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Club_ID
            // 
            this.Club_ID.DataPropertyName = "Club_ID";
            this.Club_ID.HeaderText = "剩余电量";
            this.Club_ID.Name = "Club_ID";
            this.Club_ID.ReadOnly = true;
            this.Club_ID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.label2);
            this.panel4.Controls.Add(this.checkBox2);
            this.panel4.Controls.Add(this.radioButton3);
            this.panel4.Controls.Add(this.label1);
            this.panel4.Controls.Add(this.checkBox1);
            this.panel4.Controls.Add(this.radioButton2);
            this.panel4.Controls.Add(this.radioButton1);
            this.panel4.Controls.Add(this.button1);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel4.Location = new System.Drawing.Point(0, 457);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(914, 58);
            this.panel4.TabIndex = 17;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = System.Drawing.Color.Blue;
            this.label2.Location = new System.Drawing.Point(518, 22);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(0, 12);
            this.label2.TabIndex = 21;
            // 
            // checkBox2
            // 
            this.checkBox2.AutoSize = true;
            this.checkBox2.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.checkBox2.Location = new System.Drawing.Point(368, 20);
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.Size = new System.Drawing.Size(144, 16);
            this.checkBox2.TabIndex = 20;
            this.checkBox2.Text = "屏蔽开灯、摔机等记录";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox2_CheckedChanged);
            // 
            // radioButton3
            // 
            this.radioButton3.AutoSize = true;
            this.radioButton3.Checked = true;
            this.radioButton3.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.radioButton3.Location = new System.Drawing.Point(137, 20);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(71, 16);
            this.radioButton3.TabIndex = 19;
            this.radioButton3.TabStop = true;
            this.radioButton3.Text = "巡检数据";
            this.radioButton3.UseVisualStyleBackColor = true;
            this.radioButton3.CheckedChanged += new System.EventHandler(this.radioButton3_CheckedChanged);
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.label1.Location = new System.Drawing.Point(563, 22);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(250, 15);
            this.label1.TabIndex = 18;
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // checkBox1
            // 
            this.checkBox1.AutoSize = true;
            this.checkBox1.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.checkBox1.Location = new System.Drawing.Point(21, 21);
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.Size = new System.Drawing.Size(96, 16);
            this.checkBox1.TabIndex = 17;
            this.checkBox1.Text = "显示所有内容";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox1_CheckedChanged);
            // 
            // radioButton2
            // 
            this.radioButton2.AutoSize = true;
            this.radioButton2.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.radioButton2.Location = new System.Drawing.Point(291, 20);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(71, 16);
            this.radioButton2.TabIndex = 16;
            this.radioButton2.Text = "错误数据";
            this.radioButton2.UseVisualStyleBackColor = true;
            this.radioButton2.CheckedChanged += new System.EventHandler(this.radioButton2_CheckedChanged);
            // 
            // radioButton1
            // 
            this.radioButton1.AutoSize = true;
            this.radioButton1.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            this.radioButton1.Location = new System.Drawing.Point(214, 20);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(71, 16);
            this.radioButton1.TabIndex = 14;
            this.radioButton1.Text = "原始数据";
            this.radioButton1.UseVisualStyleBackColor = true;
            this.radioButton1.CheckedChanged += new System.EventHandler(this.radioButton1_CheckedChanged);
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.BackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            this.button1.FlatAppearance.BorderSize = 0;
            this.button1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.button1.ForeColor = System.Drawing.Color.White;
            this.button1.Location = new System.Drawing.Point(836, 14);
            this.button1.Name = "button1";
            this.button1.Padding = new System.Windows.Forms.Padding(5);
            this.button1.Size = new System.Drawing.Size(60, 30);
            this.button1.TabIndex = 9;
            this.button1.Text = "上 传";
            this.button1.UseVisualStyleBackColor = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // backgroundWorker1
            // 
            this.backgroundWorker1.WorkerSupportsCancellation = true;
            this.backgroundWorker1.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorker1_DoWork);
            this.backgroundWorker1.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.backgroundWorker1_RunWorkerCompleted);
            // 
            // dataGridView2
            // 
            this.dataGridView2.AllowUserToAddRows = false;
            this.dataGridView2.AllowUserToResizeRows = false;
            dataGridViewCellStyle5.BackColor = System.Drawing.Color.FromArgb(242, 248, 255);
            dataGridViewCellStyle5.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle5.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.LightSkyBlue;
            this.dataGridView2.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridView2.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dataGridView2.BackgroundColor = System.Drawing.Color.FromArgb(242, 248, 255);
            this.dataGridView2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dataGridView2.ColumnHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            dataGridViewCellStyle6.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle6.BackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            dataGridViewCellStyle6.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle6.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle6.SelectionBackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            dataGridViewCellStyle6.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle6.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridView2.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView2.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Data_ID,
            this.Data_Info_ID,
            this.Data_Row_Order,
            this.Data_Patrol_Time,
            this.Data_User_Name,
            this.Data_Team_Name,
            this.Data_Place_Number,
            this.Data_Place_Name,
            this.Data_Device_Number,
            this.Data_Device_Name,
            this.Data_DepartMent_Name,
            this.Data_Event_Count,
            this.Data_Create_Time,
            this.Power_Number});
            this.dataGridView2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView2.Location = new System.Drawing.Point(0, 0);
            this.dataGridView2.Name = "dataGridView2";
            this.dataGridView2.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.Single;
            dataGridViewCellStyle7.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle7.BackColor = System.Drawing.Color.FromArgb(82, 182, 231);
            dataGridViewCellStyle7.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle7.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle7.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle7.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle7.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGridView2.RowHeadersDefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridView2.RowHeadersVisible = false;
            dataGridViewCellStyle8.BackColor = System.Drawing.Color.FromArgb(223, 240, 255);
            dataGridViewCellStyle8.Font = new System.Drawing.Font("微软雅黑", 10.5F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle8.ForeColor = System.Drawing.Color.FromArgb(35, 35, 35);
            dataGridViewCellStyle8.SelectionBackColor = System.Drawing.Color.LightSkyBlue;
            this.dataGridView2.RowsDefaultCellStyle = dataGridViewCellStyle8;
            this.dataGridView2.RowTemplate.Height = 23;
            this.dataGridView2.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGridView2.Size = new System.Drawing.Size(914, 457);
            this.dataGridView2.TabIndex = 23;
            this.dataGridView2.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView2_CellDoubleClick);
            this.dataGridView2.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this.dataGridView2_CellFormatting);
            // 
            // Data_ID
            // 
            this.Data_ID.DataPropertyName = "id";
            this.Data_ID.HeaderText = "id";
            this.Data_ID.Name = "Data_ID";
            this.Data_ID.Visible = false;
            // 
            // Data_Info_ID
            // 
            this.Data_Info_ID.DataPropertyName = "Info_ID";
            this.Data_Info_ID.HeaderText = "info_id";
            this.Data_Info_ID.Name = "Data_Info_ID";
            this.Data_Info_ID.ReadOnly = true;
            this.Data_Info_ID.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Data_Info_ID.Visible = false;
            // 
            // Data_Row_Order
            // 
            this.Data_Row_Order.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.Data_Row_Order.DataPropertyName = "Row_Order";
            this.Data_Row_Order.HeaderText = "行号";
            this.Data_Row_Order.Name = "Data_Row_Order";
            this.Data_Row_Order.ReadOnly = true;
            this.Data_Row_Order.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Data_Row_Order.Width = 60;
            // 
            // Data_Patrol_Time
            // 
            this.Data_Patrol_Time.DataPropertyName = "Patrol_Time";
            this.Data_Patrol_Time.HeaderText = "巡检时间";
            this.Data_Patrol_Time.Name = "Data_Patrol_Time";
            this.Data_Patrol_Time.ReadOnly = true;
            this.Data_Patrol_Time.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_User_Name
            // 
            this.Data_User_Name.DataPropertyName = "User_Name";
            this.Data_User_Name.HeaderText = "人员";
            this.Data_User_Name.Name = "Data_User_Name";
            this.Data_User_Name.ReadOnly = true;
            this.Data_User_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_Team_Name
            // 
            this.Data_Team_Name.DataPropertyName = "Team_Name";
            this.Data_Team_Name.HeaderText = "班组";
            this.Data_Team_Name.Name = "Data_Team_Name";
            this.Data_Team_Name.ReadOnly = true;
            this.Data_Team_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_Place_Number
            // 
            this.Data_Place_Number.DataPropertyName = "Place_Number";
            this.Data_Place_Number.HeaderText = "地点钮号";
            this.Data_Place_Number.Name = "Data_Place_Number";
            this.Data_Place_Number.ReadOnly = true;
            this.Data_Place_Number.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_Place_Name
            // 
            this.Data_Place_Name.DataPropertyName = "Place_Name";
            this.Data_Place_Name.HeaderText = "地点";
            this.Data_Place_Name.Name = "Data_Place_Name";
            this.Data_Place_Name.ReadOnly = true;
            this.Data_Place_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_Device_Number
            // 
            this.Data_Device_Number.DataPropertyName = "Device_Number";
            this.Data_Device_Number.HeaderText = "设备号码";
            this.Data_Device_Number.Name = "Data_Device_Number";
            this.Data_Device_Number.ReadOnly = true;
            this.Data_Device_Number.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_Device_Name
            // 
            this.Data_Device_Name.DataPropertyName = "Device_Name";
            this.Data_Device_Name.HeaderText = "设备";
            this.Data_Device_Name.Name = "Data_Device_Name";
            this.Data_Device_Name.ReadOnly = true;
            this.Data_Device_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Data_DepartMent_Name
            // 
            this.Data_DepartMent_Name.DataPropertyName = "DepartMent_Name";
            this.Data_DepartMent_Name.HeaderText = "部门";
            this.Data_DepartMent_Name.Name = "Data_DepartMent_Name";
            this.Data_DepartMent_Name.ReadOnly = true;
            this.Data_DepartMent_Name.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Data_DepartMent_Name.Visible = false;
            // 
            // Data_Event_Count
            // 
            this.Data_Event_Count.DataPropertyName = "Event_Count";
            this.Data_Event_Count.HeaderText = "事件个数";
            this.Data_Event_Count.Name = "Data_Event_Count";
            this.Data_Event_Count.ReadOnly = true;
            this.Data_Event_Count.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.Data_Event_Count.Visible = false;
            // 
            // Data_Create_Time
            // 
            this.Data_Create_Time.DataPropertyName = "Create_Time";
            this.Data_Create_Time.HeaderText = "上传时间";
            this.Data_Create_Time.Name = "Data_Create_Time";
            this.Data_Create_Time.ReadOnly = true;
            this.Data_Create_Time.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // Power_Number
            // 
            this.Power_Number.DataPropertyName = "Power_Number";
            this.Power_Number.HeaderText = "剩余电量";
            this.Power_Number.Name = "Power_Number";
            this.Power_Number.ReadOnly = true;
            this.Power_Number.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            // 
            // FrmUpload
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(242, 248, 255);
            this.ClientSize = new System.Drawing.Size(914, 515);
            this.Controls.Add(this.dataGridView2);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.panel4);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FrmUpload";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FrmUpload";
            this.Load += new System.EventHandler(this.FrmUpload_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FrmUpload_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView2)).EndInit();
            this.ResumeLayout(false);
        }

        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.Button button1;
        private System.ComponentModel.BackgroundWorker backgroundWorker1;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.DataGridView dataGridView2;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.DataGridViewTextBoxColumn id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Row_Order;
        private System.Windows.Forms.DataGridViewTextBoxColumn Device_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Sign_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Patrol_Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn User_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Event_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn State_id;
        private System.Windows.Forms.DataGridViewTextBoxColumn Input_Number;
        private System.Windows.Forms.DataGridViewTextBoxColumn Club_ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Info_ID;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Row_Order;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Patrol_Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_User_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Team_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Place_Number;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Place_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Device_Number;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Device_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_DepartMent_Name;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Event_Count;
        private System.Windows.Forms.DataGridViewTextBoxColumn Data_Create_Time;
        private System.Windows.Forms.DataGridViewTextBoxColumn Power_Number;
    }
}
