/*
 * Reads patrol records from a guard-tour device through an ICommService, stores every raw record,
 * converts the records into patrol data and event rows, and shows the results in one of two grids.
 * button1_Click resets the per-upload state, covers the form and starts backgroundWorker1. DoWork
 * uploads from the device, saves each record, sorts records into list or list_error by whether
 * their time parses, then runs one conversion method chosen by FrmMain.product.ExcuteRecordType;
 * that method reads list and fills list_data. RunWorkerCompleted runs on the UI thread: it sets
 * the device clock, reports the outcome from resultNum and ErrorMsg, and rebinds the grid. Closing
 * while the worker runs is postponed through closePending until the worker finishes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BLL_Factory;
using Languages;
using Models;
using IBLL;
using ICommunication;
using CommunicationFactory;
using System.Collections;
using System.Threading;
using System.Globalization;

namespace GuardTourSystem
{
    public partial class FrmUpload : Form
    {
        /// <summary>
        /// Text appended to the UPLOAD_FAIL message; when it is still empty at completion, the
        /// NEEDCHECK text is shown instead.
        /// </summary>
        private string ErrorMsg = "";
        /// <summary>
        /// Outcome code written by the worker and read by RunWorkerCompleted: 1 means saved and
        /// converted, 2 means the device returned no records, 3 means saving or converting threw.
        /// It is reset to -1 on each click, so an upload failure or a cancelled run reaches the
        /// failure branch.
        /// </summary>
        private int resultNum = -1;

        /// <summary>
        /// Created in FrmUpload_Load from the product protocol, COM port and timeout; used by both
        /// worker and completion handler and disposed in FrmUpload_FormClosing.
        /// </summary>
        private ICommService comm;
        /// <summary>
        /// patrol_info gives the server time and stores one raw row per device record; device and
        /// checkpoint are used after the upload to name the department the records went to.
        /// </summary>
        private IPatrol_InfoManager patrol_info;
        private IGT_DEVICEManager device;
        private IGT_CHECKPOINTManager checkpoint;
        private IGT_POWERManager power;
        /// <summary>
        /// Records returned by comm.GetResult after a successful upload; each one gets its ID from
        /// the raw row saved for it.
        /// </summary>
        private List<RecordModel> recordlist;

        /// <summary>
        /// Records whose Patrol_Time parses under the invariant culture; the only input of the
        /// conversion methods and the list behind radioButton1.
        /// </summary>
        private List<RecordModel> list;
        /// <summary>
        /// Records whose Patrol_Time does not parse; saved as raw rows but never converted, shown
        /// by radioButton2 and counted in the upload message.
        /// </summary>
        private List<RecordModel> list_error;
        /// <summary>
        /// One display row for each patrol data row the conversion method writes; bound to
        /// dataGridView2 when radioButton3 is selected.
        /// </summary>
        private List<View_GT_PATROL_DATA> list_data;
        /// <summary>
        /// Mirrors checkBox2. When true, the views hide records whose Sign_ID (or Place_Number for
        /// converted rows) is one of the four fixed eight-letter values.
        /// </summary>
        private bool noVisible = false;
        /// <summary>
        /// Progress counter for the upload phase; set to 0 on each click and raised by one per
        /// Set_Rich_Text_Upload call.
        /// </summary>
        private int count_Now = 0;
        /// <summary>
        /// Set when the user closes the form during a run; RunWorkerCompleted then closes the form
        /// instead of reporting results.
        /// </summary>
        private bool closePending = false;

        /// <summary>
        /// Filled by MultiLanguage.ChangeLanguage in Load and keyed by lower-case names, which
        /// GetText relies on.
        /// </summary>
        private Hashtable hashText;
        /// <summary>
        /// Overlay shown during a run; HideCover sets it back to null, so every ShowCover after a
        /// HideCover builds a new one.
        /// </summary>
        private Cover cover = null;

        /// <summary>
        /// Delegate types used to marshal label updates from the worker thread onto the UI thread.
        /// </summary>
        private delegate void Set_Text(string s);
        private delegate void Set_Text_Upload(int count_All);

        //更新文本
        public void Set_Rich_Text(string Msg)
        {
            // Called from the worker thread. Invoke waits until the UI thread has run this method
            // again, so the worker does not continue until the label shows Msg; Refresh repaints
            // at once instead of waiting for the next paint.
            if (label2.InvokeRequired)
            {
                Set_Text d = new Set_Text(Set_Rich_Text);
                label2.Invoke(d, new object[] { Msg });
            }
            else
            {
                label2.Text = Msg;
                label2.Refresh();
            }
        }

        /// <summary>
        /// Given to comm.setShowProgress, so the comm service calls it once per item it reads. The
        /// call is marshalled like Set_Rich_Text, so count_Now is only changed on the UI thread.
        /// </summary>
        public void Set_Rich_Text_Upload(int count_All)
        {
            if (label2.InvokeRequired)
            {
                Set_Text_Upload d = new Set_Text_Upload(Set_Rich_Text_Upload);
                label2.Invoke(d, new object[] { count_All });
            }
            else
            {
                // Counts calls, not values: the third call with count_All 50 shows 3 and 50 in the
                // UPLOADNOW format.
                count_Now++;
                label2.Text = string.Format(MultiLanguage.GetText("UPLOADNOW"), count_Now.ToString(), count_All.ToString());
                label2.Refresh();
            }
        }

        /// <summary>
        /// Looks the name up in lower case; the Hashtable indexer returns null for a missing key,
        /// so an unknown name gives null.
        /// </summary>
        private string GetText(string name)
        {
            return (string)hashText[name.ToLower()];
        }

        /// <summary>
        /// Builds the cover only when none exists, sized to the control at creation time and placed
        /// at its top-left corner over the other children; alpha and showLoadingImage go to the
        /// Cover constructor. A later call while the cover exists only shows and enables it again.
        /// </summary>
        public void ShowCover(Control control, int alpha, bool showLoadingImage)
        {
            if (cover == null)
            {
                cover = new Cover(alpha, showLoadingImage);
                control.Controls.Add(cover);
                cover.Size = control.Size;
                cover.Location = new System.Drawing.Point(0, 0);
                cover.BringToFront();
            }
            cover.Enabled = true;
            cover.Visible = true;
        }

        /// <summary>
        /// Hides and disables the cover and clears the field, so the next ShowCover creates a fresh
        /// cover.
        /// </summary>
        public void HideCover()
        {
            if (cover != null)
            {
                cover.Enabled = false;
                cover.Visible = false;
                cover = null;
            }
        }

        public FrmUpload()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Moves the designer layout for two languages. Thai applies FrmMain.f to the controls and
        /// moves them up and right by fixed offsets; English puts the radio buttons in a row at y
        /// 10 and the check boxes in a row at y 34. Other languages keep the designer positions.
        /// The Thai and label2 moves are relative to current positions, so this must run only once,
        /// as Load does.
        /// </summary>
        private void LanguageViewMove()
        {
            Font actfont;
            switch (FrmMain.Language)
            {
                case "Thai":
                    {
                        actfont = FrmMain.f;
                        checkBox1.Font = actfont;
                        checkBox1.Location = new Point(checkBox1.Location.X, checkBox1.Location.Y - 10);
                        radioButton3.Font = actfont;
                        radioButton3.Location = new Point(radioButton3.Location.X + 20, radioButton3.Location.Y - 10);
                        radioButton1.Font = actfont;
                        radioButton1.Location = new Point(radioButton1.Location.X + 50, radioButton1.Location.Y - 10);
                        radioButton2.Font = actfont;
                        radioButton2.Location = new Point(radioButton2.Location.X + 65, radioButton2.Location.Y - 10);
                        checkBox2.Font = actfont;
                        checkBox2.Location = new Point(checkBox2.Location.X + 105, checkBox2.Location.Y - 15);
                        label1.Font = actfont;
                        label1.Height = 30;
                        label1.Location = new Point(label1.Location.X - 10, label1.Location.Y - 10);
                        // Lines label2 up with checkBox2's already moved X position.
                        label2.Location = new Point(checkBox2.Location.X, label2.Location.Y + 10);
                        button1.Font = actfont;
                        button1.Width = 80;
                        button1.Height = 40;
                        button1.Location = new Point(button1.Location.X - 20, button1.Location.Y - 5);
                    }
                    break;
                case "English":
                    {
                        label2.Location = new Point(label2.Location.X - 120, label2.Location.Y);

                        checkBox1.Location = new Point(21, 34);
                        checkBox2.Location = new Point(175, 34);
                        radioButton3.Location = new Point(21, 10);
                        radioButton1.Location = new Point(121, 10);
                        radioButton2.Location = new Point(231, 10);
                    }
                    break;
                default: break;
            }
        }

        /// <summary>
        /// Texts are translated first and layout moved afterwards, then label1 gets the department
        /// line. The managers come from BLLFactory through as-casts and comm is built from FrmMain
        /// settings. When the product has EventState, setting checkBox1.Checked also raises
        /// checkBox1_CheckedChanged, which calls SetDataGridView(true) a second time.
        /// </summary>
        private void FrmUpload_Load(object sender, EventArgs e)
        {
            hashText = MultiLanguage.ChangeLanguage(this);
            LanguageViewMove();
            label1.Text = string.Format(MultiLanguage.GetText("DEPT_NOW"), FrmMain.DepartMent_Name);

            dataGridView1.AutoGenerateColumns = false;
            dataGridView2.AutoGenerateColumns = false;
            patrol_info = BLLFactory.GetCommonManager<Patrol_Info>() as IPatrol_InfoManager;
            device = BLLFactory.GetCommonManager<GT_DEVICE>() as IGT_DEVICEManager;
            checkpoint = BLLFactory.GetCommonManager<GT_CHECKPOINT>() as IGT_CHECKPOINTManager;
            power = BLLFactory.GetCommonManager<GT_POWER>() as IGT_POWERManager;

            comm = CommFactory.GetCommonService(FrmMain.product.Protocol, FrmMain.COM, FrmMain.TimeOut);

            if (FrmMain.product.EventState)
            {
                SetDataGridView(true);
                checkBox1.Checked = true;
            }
            else
            {
                SetDataGridView(false);
            }
        }

        /// <summary>
        /// Rebinds the grid that matches the selected radio button and hides the other one;
        /// radioButton3 is the designer default, so converted data is the usual view.
        /// </summary>
        private void LoadData()
        {
            if (radioButton1.Checked)
            {
                dataGridView2.Visible = false;
                dataGridView1.Visible = true;
                // With the filter on and the list still null, the grid keeps whatever it was bound
                // to; the filtered ToList is a new list, so the grid shows a snapshot of the
                // source list.
                if (noVisible)
                {
                    if (list != null)
                    {
                        // Drops records whose Sign_ID equals any of the four fixed values; every
                        // other Sign_ID stays.
                        dataGridView1.DataSource = list.Where(t => t.Sign_ID != "FFFFFFFF" && t.Sign_ID != "DDDDDDDD" && t.Sign_ID != "EEEEEEEE" && t.Sign_ID != "AAAAAAAA").ToList();
                    }
                }
                else
                {
                    dataGridView1.DataSource = list;
                }
            }
            else if (radioButton2.Checked)
            {
                dataGridView2.Visible = false;
                dataGridView1.Visible = true;
                if (noVisible)
                {
                    if (list_error != null)
                    {
                        dataGridView1.DataSource = list_error.Where(t => t.Sign_ID != "FFFFFFFF" && t.Sign_ID != "DDDDDDDD" && t.Sign_ID != "EEEEEEEE" && t.Sign_ID != "AAAAAAAA").ToList();
                    }
                }
                else
                {
                    dataGridView1.DataSource = list_error;
                }
            }
            else
            {
                dataGridView2.Visible = true;
                dataGridView1.Visible = false;
                if (noVisible)
                {
                    if (list_data != null)
                    {
                        // Converted rows are filtered by Place_Number, which the conversion
                        // methods copy from Sign_ID, except Data_ONLINE, which copies Device_ID.
                        dataGridView2.DataSource = list_data.Where(t => t.Place_Number != "FFFFFFFF" && t.Place_Number != "DDDDDDDD" && t.Place_Number != "EEEEEEEE" && t.Place_Number != "AAAAAAAA").ToList();
                    }
                }
                else
                {
                    dataGridView2.DataSource = list_data;
                }
            }
        }

        /// <summary>
        /// The display flag shows or hides the detail columns of both grids. The team column
        /// follows config.TeamAbout_Enable and the power columns follow product.ShowPower, whatever
        /// the flag. The Online block runs last, so with display true and Online true
        /// Data_Device_Number still ends up hidden.
        /// </summary>
        private void SetDataGridView(bool display)
        {
            dataGridView1.Columns["User_id"].Visible = display;
            dataGridView1.Columns["Event_id"].Visible = display;
            dataGridView1.Columns["State_id"].Visible = display;
            dataGridView1.Columns["Input_Number"].Visible = display;

            dataGridView2.Columns["Data_Team_Name"].Visible = FrmMain.config.TeamAbout_Enable;
            dataGridView2.Columns["Data_Place_Number"].Visible = display;
            dataGridView2.Columns["Data_Device_Number"].Visible = display;
            dataGridView2.Columns["Data_Create_Time"].Visible = display;

            if (FrmMain.product.ShowPower)
            {
                dataGridView1.Columns["Club_ID"].Visible = true;
                dataGridView2.Columns["Power_Number"].Visible = true;
            }
            else
            {
                dataGridView1.Columns["Club_ID"].Visible = false;
                dataGridView2.Columns["Power_Number"].Visible = false;
            }

            if (FrmMain.product.Online)
            {
                dataGridView2.Columns["Data_Device_Name"].Visible = false;
                dataGridView2.Columns["Data_Device_Number"].Visible = false;
            }
            else
            {
                dataGridView2.Columns["Data_Device_Name"].Visible = true;
                dataGridView2.Columns["Data_Device_Number"].Visible = true;
            }
        }

        /// <summary>
        /// Clears all per-upload state before the worker starts, so neither the grids nor
        /// RunWorkerCompleted see results of an earlier run. FrmMain.restorePause stays true until
        /// RunWorkerCompleted sets it back to false.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            ErrorMsg = "";
            resultNum = -1;
            count_Now = 0;
            list = new List<RecordModel>();
            list_error = new List<RecordModel>();
            list_data = new List<View_GT_PATROL_DATA>();

            ShowCover(this, 125, true);
            FrmMain.restorePause = true;

            try
            {
                // RunWorkerAsync throws InvalidOperationException when the worker is already
                // running; the catch shows that message.
                backgroundWorker1.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                Messager.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs on the worker thread. The server time from the database is passed to Upload_Record,
        /// and the progress callback is set before the upload starts. Cancellation is checked after
        /// the upload and before each save; returning at either point leaves resultNum at -1.
        /// </summary>
        private void backgroundWorker1_DoWork(object sender, DoWorkEventArgs e)
        {
            DateTime serverTime = patrol_info.GetServerTime();
            Console.WriteLine("serverTime : " + serverTime);

            LOG.LogHelper.WriteLog("采集开始：" + DateTime.Now.ToString("HH:mm:ss"));
            comm.setShowProgress(Set_Rich_Text_Upload);
            bool resultBool = comm.Upload_Record(serverTime);
            LOG.LogHelper.WriteLog("采集结束：" + DateTime.Now.ToString("HH:mm:ss"));

            if (backgroundWorker1.CancellationPending)
            {
                return;
            }

            if (resultBool)
            {
                recordlist = comm.GetResult();
                // An empty result is a successful upload with nothing to save, reported as 2.
                if (recordlist.Count == 0)
                {
                    resultNum = 2;
                    return;
                }
                DateTime parsedTime = new DateTime();
                LOG.LogHelper.WriteLog("保存开始：" + DateTime.Now.ToString("HH:mm:ss"));
                try
                {
                    // Any exception while saving stops the loop and sets resultNum 3 with
                    // SAVEERRORDATABASE; rows saved before it stay in the database and in the
                    // lists.
                    for (int i = 0; i < recordlist.Count; i++)
                    {
                        // Shows the 1-based position and total in the SAVENOW format.
                        Set_Rich_Text(string.Format(MultiLanguage.GetText("SAVENOW"), i + 1, recordlist.Count));

                        if (backgroundWorker1.CancellationPending)
                        {
                            return;
                        }

                        // Patrol_Time must hold at least 19 characters in the fixed layout, since
                        // six two- or four-character slices are taken at positions 0, 5, 8, 11, 14
                        // and 17 and the separators are dropped: a value shaped yyyy-MM-dd
                        // HH:mm:ss becomes yyyyMMddHHmmss. Raw rows get Dflag 1; the converted
                        // rows get 0.
                        object info_id = patrol_info.Add(new Models.Patrol_Info()
                        {
                            Device_ID = recordlist[i].Device_ID,
                            Club_ID = recordlist[i].Club_ID,
                            Sign_ID = recordlist[i].Sign_ID,
                            Patrol_Time = recordlist[i].Patrol_Time.Substring(0, 4)
                                                + recordlist[i].Patrol_Time.Substring(5, 2)
                                                + recordlist[i].Patrol_Time.Substring(8, 2)
                                                + recordlist[i].Patrol_Time.Substring(11, 2)
                                                + recordlist[i].Patrol_Time.Substring(14, 2)
                                                + recordlist[i].Patrol_Time.Substring(17, 2),
                            Create_Time = recordlist[i].Create_Time.ToString("yyyyMMddHHmmss"),
                            Dflag = 1,
                            User_ID = recordlist[i].User_ID,
                            Event_ID = recordlist[i].Event_ID,
                            State_ID = recordlist[i].State_ID,
                            Input_Number = recordlist[i].Input_Number.ToString()
                        });

                        // The raw row's key is kept on the record so the conversion methods can
                        // set Info_ID and EventList can link a data row back to it.
                        recordlist[i].ID = Convert.ToInt32(info_id);
                        // The time check comes after the save, so records with an unparsable time
                        // are stored as raw rows too but go to list_error and are never converted.
                        if (DateTime.TryParse(recordlist[i].Patrol_Time, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedTime))
                        {
                            list.Add(recordlist[i]);
                        }
                        else
                        {
                            list_error.Add(recordlist[i]);
                        }
                    }
                }
                catch { resultNum = 3; ErrorMsg = MultiLanguage.GetText("SAVEERRORDATABASE"); return; }
                LOG.LogHelper.WriteLog("保存结束：" + DateTime.Now.ToString("HH:mm:ss"));

                LOG.LogHelper.WriteLog("处理历史记录开始：" + DateTime.Now.ToString("HH:mm:ss"));
                try
                {
                    // ExcuteRecordType 0 to 3 pick a product-specific conversion and any other
                    // value uses Data_L3000EF. An exception sets resultNum 3 with
                    // HANDLEERRORDATABASE; data and event rows written before it remain.
                    switch (FrmMain.product.ExcuteRecordType)
                    {
                        case 0: Data_L3000EF7(); break;
                        case 1: Data_L9000EF(); break;
                        case 2: Data_DoubleColor_Finger(); break;
                        case 3: Data_ONLINE(); break;
                        default: Data_L3000EF(); break;
                    }
                }
                catch { resultNum = 3; ErrorMsg = MultiLanguage.GetText("HANDLEERRORDATABASE"); return; }
                LOG.LogHelper.WriteLog("处理历史记录结束：" + DateTime.Now.ToString("HH:mm:ss"));

                // Reached only when both saving and conversion finished without an exception.
                resultNum = 1;
                return;
            }
            else
            {
                // The comm service's error text becomes ErrorMsg; resultNum is still -1, so
                // completion takes the failure branch.
                ErrorMsg = comm.GetError();
            }
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. On a pending close it skips all reporting;
        /// the worker is no longer busy at this point, so Close passes FrmUpload_FormClosing and
        /// disposes comm.
        /// </summary>
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            FrmMain.restorePause = false;
            if (closePending)
            {
                HideCover();
                Close();
                return;
            }
            // The server time is read again for the clock correction.
            DateTime serverTime = patrol_info.GetServerTime();
            bool resultBool = false;

            // Unless the form is closing, the device clock is corrected whatever resultNum is. The
            // 200 ms pauses separate the device commands and block the UI thread while they last.
            System.Threading.Thread.Sleep(200);
            resultBool = comm.CorrectionTime(serverTime);
            System.Threading.Thread.Sleep(200);
            // Only a successful correction is reported; a failed one shows nothing.
            if (resultBool)
            {
                ShowMessage.Alert(MultiLanguage.GetText("CORRECTIONTIME_SUCC"));
            }

            switch (resultNum)
            {
                // After a full success the device records are deleted only when FrmMain.autoDelete
                // is the string "1", and only a successful delete is reported.
                case 1:
                    System.Threading.Thread.Sleep(200);
                    if (FrmMain.autoDelete == "1")
                    {
                        resultBool = comm.DeleteDeviceData();
                        if (resultBool)
                        {
                            ShowMessage.Alert(MultiLanguage.GetText("DELETERECORD_SUCC"));
                        }
                    }

                    // The department message is shown only when no record had a bad time.
                    // first_Device_ID stays empty when list is empty, because the catch swallows
                    // the index error.
                    if (list_error.Count == 0)
                    {
                        string first_Device_ID = "";
                        try { first_Device_ID = list[0].Device_ID; }
                        catch { }

                        // Online products are looked up as a checkpoint card, others as a device
                        // number. No match gives UPLOAD_SUCC_SAVETOPDEPT, the current department
                        // gives UPLOAD_SUCC, and any other department is named in
                        // UPLOAD_SUCC_SAVEASDEPT.
                        if (FrmMain.product.Online)
                        {
                            View_GT_CHECKPOINT model_check = checkpoint.GetOneByCard(first_Device_ID, null);
                            if (model_check == null)
                            {
                                Messager.Show(MultiLanguage.GetText("UPLOAD_SUCC_SAVETOPDEPT"), this);
                            }
                            else if (model_check.DepartMent_Name == FrmMain.DepartMent_Name)
                            {
                                Messager.Show(MultiLanguage.GetText("UPLOAD_SUCC"), this);
                            }
                            else
                            {
                                Messager.Show(string.Format(MultiLanguage.GetText("UPLOAD_SUCC_SAVEASDEPT"), model_check.DepartMent_Name), this);
                            }
                        }
                        else
                        {
                            View_GT_DEVICE model = device.GetOneByNumber(first_Device_ID, null);
                            if (model == null)
                            {
                                Messager.Show(MultiLanguage.GetText("UPLOAD_SUCC_SAVETOPDEPT"), this);
                            }
                            else if (model.DepartMent_Name == FrmMain.DepartMent_Name)
                            {
                                Messager.Show(MultiLanguage.GetText("UPLOAD_SUCC"), this);
                            }
                            else
                            {
                                Messager.Show(string.Format(MultiLanguage.GetText("UPLOAD_SUCC_SAVEASDEPT"), model.DepartMent_Name), this);
                            }
                        }
                    }
                    else
                    {
                        // Reports how many records had a bad time. LoadData below binds the grids
                        // again according to the selected radio button.
                        Messager.Show(string.Format(MultiLanguage.GetText("UPLOAD_SUCC_HAVETIMEERROR"), list_error.Count), this);
                        dataGridView1.DataSource = list_error;
                    }
                    break;
                case 2:
                    Messager.Show(MultiLanguage.GetText("UPLOAD_SUCC_NORECORD"), this);
                    break;
                default:
                    // Covers resultNum -1 and 3, so both upload failures and database failures
                    // show UPLOAD_FAIL followed by ErrorMsg.
                    if (ErrorMsg == "")
                        ErrorMsg = MultiLanguage.GetText("NEEDCHECK");
                    Messager.Show(MultiLanguage.GetText("UPLOAD_FAIL") + ErrorMsg, this);
                    break;
            }
            // Runs after every outcome: final status text, rebinding of the current view, then
            // removal of the cover.
            label2.Text = MultiLanguage.GetText("UPLOAD_OVER");
            LoadData();
            HideCover();
        }

        /// <summary>
        /// While the worker runs, the close is cancelled and cancellation requested; DoWork checks
        /// it only after the upload call and before each save, so the form closes after the current
        /// step ends. Once no run is active, comm is disposed.
        /// </summary>
        private void FrmUpload_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (backgroundWorker1.IsBusy)
            {
                backgroundWorker1.CancelAsync();
                // The form closes once the worker has finished.
                closePending = true;
                e.Cancel = true;
                return;
            }

            if (comm != null)
            {
                comm.Dispose();
            }
        }

        /// <summary>
        /// The three radio handlers do not read Checked, so each also runs when its button is
        /// cleared; the grid shown follows the handler that runs last. Unlike LoadData, a null list
        /// with the filter on binds null here.
        /// </summary>
        private void radioButton3_CheckedChanged(object sender, EventArgs e)
        {
            dataGridView2.Visible = true;
            dataGridView1.Visible = false;
            if (noVisible && list_data != null)
            {
                dataGridView2.DataSource = list_data.Where(t => t.Place_Number != "FFFFFFFF" && t.Place_Number != "DDDDDDDD" && t.Place_Number != "EEEEEEEE" && t.Place_Number != "AAAAAAAA").ToList();
            }
            else
            {
                dataGridView2.DataSource = list_data;
            }
        }

        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            dataGridView2.Visible = false;
            dataGridView1.Visible = true;
            if (noVisible && list != null)
            {
                dataGridView1.DataSource = list.Where(t => t.Sign_ID != "FFFFFFFF" && t.Sign_ID != "DDDDDDDD" && t.Sign_ID != "EEEEEEEE" && t.Sign_ID != "AAAAAAAA").ToList();
            }
            else
            {
                dataGridView1.DataSource = list;
            }
        }

        private void radioButton2_CheckedChanged(object sender, EventArgs e)
        {
            dataGridView2.Visible = false;
            dataGridView1.Visible = true;
            if (noVisible && list_error != null)
            {
                dataGridView1.DataSource = list_error.Where(t => t.Sign_ID != "FFFFFFFF" && t.Sign_ID != "DDDDDDDD" && t.Sign_ID != "EEEEEEEE" && t.Sign_ID != "AAAAAAAA").ToList();
            }
            else
            {
                dataGridView1.DataSource = list_error;
            }
        }

        /// <summary>
        /// Shows the grid row position plus one in place of the bound Row_Order value, so the third
        /// visible row shows 3 and filtered views still count from 1 without gaps.
        /// </summary>
        private void dataGridView1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dataGridView1.Columns[e.ColumnIndex].Name == "Row_Order")
            {
                e.Value = Convert.ToString(e.RowIndex + 1);
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Shows or hides the detail columns; the power, team and device columns follow their own
        /// settings in SetDataGridView.
        /// </summary>
        private void checkBox1_CheckedChanged(object sender, EventArgs e)
        {
            SetDataGridView(checkBox1.Checked);
        }

        private void dataGridView2_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (dataGridView2.Columns[e.ColumnIndex].Name == "Data_Row_Order")
            {
                e.Value = Convert.ToString(e.RowIndex + 1);
                e.FormattingApplied = true;
            }
        }

        /// <summary>
        /// Stores the filter flag and rebinds the current view so the change shows at once.
        /// </summary>
        private void checkBox2_CheckedChanged(object sender, EventArgs e)
        {
            noVisible = checkBox2.Checked;
            LoadData();
        }

        private void dataGridView2_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks give -1 for the row or column and are ignored.
            if (e.ColumnIndex == -1 || e.RowIndex == -1)
            {
                return;
            }
            else
            {
                // A row not bound to a View_GT_PATROL_DATA opens nothing; otherwise EventList is
                // shown modally with the data row id and its raw row Info_ID.
                View_GT_PATROL_DATA row = dataGridView2.Rows[e.RowIndex].DataBoundItem as View_GT_PATROL_DATA;
                if (row == null)
                    return;
                EventList el = new EventList(row.id, row.Info_ID);
                el.ShowDialog();
            }
        }

        /// <summary>
        /// Default conversion. The first record fixes the device for the whole list. Each record's
        /// Sign_ID is named by a fixed text or a checkpoint: type 1 sets the current person and
        /// team and writes no row, type 2 attaches an event to the last data row and writes no row,
        /// any other type names the place. The time is normalised, a person is looked up from
        /// User_ID, then one data row, an optional event and one display row are written.
        /// </summary>
        private void Data_L3000EF()
        {
            IGT_DEVICEManager M_Device = BLLFactory.GetCommonManager<GT_DEVICE>() as IGT_DEVICEManager;
            IGT_CHECKPOINTManager M_CheckPoint = BLLFactory.GetCommonManager<GT_CHECKPOINT>() as IGT_CHECKPOINTManager;
            IGT_PATROL_DATAManager M_Data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;
            IGT_PATROL_EVENTManager M_Event = BLLFactory.GetCommonManager<GT_PATROL_EVENT>() as IGT_PATROL_EVENTManager;
            IGT_TEAMManager M_Team = BLLFactory.GetCommonManager<GT_TEAM>() as IGT_TEAMManager;

            // Fallback models. model_CheckPoint_User and model_Team live across iterations, so a
            // person set by one record is used for all following records until another record
            // replaces it.
            GT_DEVICE model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
            GT_CHECKPOINT model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
            GT_TEAM model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") };
            GT_CHECKPOINT model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING") };

            int lastData_ID = -1;

            string date_str = "";
            string year_str = "";
            string month_str = "";
            int month_Int = 0;

            List<GT_CHECKPOINT> all_checkpoint = new List<GT_CHECKPOINT>();
            // With more than 3000 records all checkpoints are loaded once and searched in memory;
            // otherwise each lookup is one manager call. The same threshold picks the branch at
            // every lookup below.
            if (list.Count > 3000)
            {
                all_checkpoint = M_CheckPoint.GetAll();
            }

            for (int i = 0; i < list.Count; i++)
            {
                Set_Rich_Text(string.Format(MultiLanguage.GetText("HANDLENOW"), i + 1, list.Count));
                var item = list[i];
                // The device is looked up only from the first record; every later record takes its
                // department and name, whatever its own Device_ID. An unknown device falls back to
                // department 01 and the UNREGISTEREDDEVICE name.
                if (i == 0)
                {
                    model_Device = M_Device.GetOneByNumber(item.Device_ID);
                    if (model_Device == null)
                        model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
                }

                GT_PATROL_DATA data_temp = new GT_PATROL_DATA();
                data_temp.Dflag = 0;
                data_temp.DepartMent_Number = model_Device.DepartMent_Number;
                data_temp.Device_Name = model_Device.Device_Name;
                data_temp.Device_Number = item.Device_ID;
                data_temp.Place_Number = item.Sign_ID;
                // The four fixed Sign_IDs get text keys as place names and skip the checkpoint
                // lookup.
                switch (item.Sign_ID)
                {
                    case "FFFFFFFF":
                        data_temp.Place_Name = MultiLanguage.GetText("NOTHING");
                        break;
                    case "AAAAAAAA":
                        data_temp.Place_Name = MultiLanguage.GetText("RECORDAAAAAAAA");
                        break;
                    case "DDDDDDDD":
                        data_temp.Place_Name = MultiLanguage.GetText("RECORDDDDDDDDD");
                        break;
                    case "EEEEEEEE":
                        data_temp.Place_Name = MultiLanguage.GetText("RECORDEEEEEEEE");
                        break;
                    default:
                        GT_CHECKPOINT checkpoint_temp;
                        if (list.Count > 3000)
                        {
                            checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Card == item.Sign_ID).FirstOrDefault();
                        }
                        else
                        {
                            checkpoint_temp = M_CheckPoint.GetOneByCard(item.Sign_ID);
                        }
                        if (checkpoint_temp == null)
                        {
                            data_temp.Place_Name = MultiLanguage.GetText("NOTHING");
                        }
                        else
                        {
                            switch (checkpoint_temp.CheckPoint_Type)
                            {
                                case "1": model_CheckPoint_User = checkpoint_temp;
                                    if (model_CheckPoint_User.Team_ID != null)
                                    { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                                    else
                                    { model_Team = null; }
                                    if (model_Team == null)
                                    { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                                    // continue inside a switch continues the enclosing for loop,
                                    // so this record writes no data row.
                                    continue;
                                case "2":
                                    // An event card read before any data row has been written is
                                    // dropped.
                                    if (lastData_ID == -1)
                                        continue;
                                    GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                                    data_event.Data_ID = lastData_ID.ToString();
                                    data_event.Event_Name = checkpoint_temp.CheckPoint_Name;
                                    M_Event.Add(data_event);
                                    continue;
                                default: data_temp.Place_Name = checkpoint_temp.CheckPoint_Name; break;
                            }
                        }
                        break;
                }

                date_str = item.Patrol_Time;

                // Only 19-character times are converted; any other length ends the iteration with
                // no data row, though the raw row was already saved.
                if (date_str.Length == 19)
                {
                    year_str = date_str.Substring(0, 4);
                    month_str = date_str.Substring(5, 2);
                    // Year 2000 or 0000 is replaced by the current year.
                    if (year_str == "2000" || year_str == "0000")
                    {
                        year_str = DateTime.Now.Year.ToString();
                    }
                    // A month that is not decimal is read as hex, so 0A becomes 10 and 1F becomes
                    // 31; a month that is not hex either throws, which ends the whole conversion
                    // through the caller's catch.
                    if (!int.TryParse(month_str, out month_Int))
                    {
                        int hexMonth = Convert.ToInt32(month_str, 16);
                        month_str = hexMonth.ToString();
                    }
                    // A month later than the current month in the current year moves the year back
                    // by one: with the current month 3, month 11 is placed in the previous year.
                    if (year_str == DateTime.Now.Year.ToString())
                    {
                        if (Convert.ToInt32(month_str) > DateTime.Now.Month)
                        {
                            year_str = Convert.ToString(Convert.ToInt32(year_str) - 1);
                        }
                    }
                    // Rebuilds the string from the new year and month plus everything from index 7
                    // on. ParseExact then rejects invalid values such as month 31 or a one-digit
                    // month, and that record is skipped.
                    date_str = year_str + "-" + month_str + date_str.Substring(7);
                    try
                    {
                        DateTime patrolTime = DateTime.ParseExact(date_str, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        date_str = patrolTime.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    catch
                    {
                        continue;
                    }
                    data_temp.Patrol_Time = Convert.ToDateTime(date_str);
                    data_temp.Create_Time = DateTime.Now;
                    data_temp.Info_ID = item.ID.ToString();

                    // Empty, FFFFFFFF and 00000000 User_IDs keep the person carried over from
                    // earlier records; any other value is looked up as a card, and an unknown card
                    // becomes the NOTHING placeholder.
                    if (item.User_ID != null && item.User_ID != "" && item.User_ID != "FFFFFFFF" && item.User_ID != "00000000")
                    {
                        GT_CHECKPOINT checkpoint_temp;
                        if (list.Count > 3000)
                        {
                            checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Card == item.User_ID).FirstOrDefault();
                        }
                        else
                        {
                            checkpoint_temp = M_CheckPoint.GetOneByCard(item.User_ID);
                        }
                        if (checkpoint_temp == null)
                        {
                            checkpoint_temp = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
                        }
                        model_CheckPoint_User = checkpoint_temp;
                        if (model_CheckPoint_User.Team_ID != null)
                        { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                        else
                        { model_Team = null; }
                        if (model_Team == null)
                        { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                    }
                    data_temp.User_Number = model_CheckPoint_User.CheckPoint_Card;
                    data_temp.User_Name = model_CheckPoint_User.CheckPoint_Name;
                    data_temp.Team_Name = model_Team.Team_Name;
                    // The person's department is used only when the device gave none.
                    data_temp.DepartMent_Number = (data_temp.DepartMent_Number == null) ? model_CheckPoint_User.DepartMent_Number : data_temp.DepartMent_Number;

                    if (FrmMain.product.ShowPower)
                    {
                        // Club_ID is read as hex and shown as a percentage: 64 becomes 100%.
                        data_temp.Power_Number = Convert.ToInt32(item.Club_ID, 16) + "%";
                    }

                    // M_Data.Add returns the new key, kept as data_temp.id for the event link and
                    // the display row.
                    data_temp.id = Convert.ToInt32(M_Data.Add(data_temp));

                    // Only records with an ordinary checkpoint and an Event_ID other than -1 or -2
                    // become the target for later events; rows for the fixed Sign_IDs are written
                    // but never receive events.
                    if (item.Sign_ID != "DDDDDDDD" && item.Sign_ID != "EEEEEEEE" && item.Sign_ID != "AAAAAAAA" && item.Sign_ID != "FFFFFFFF" && item.Event_ID != "-2" && item.Event_ID != "-1")
                    {
                        lastData_ID = data_temp.id;
                    }

                    // With EventDevice, Event_ID is read as a decimal number and matched to a type
                    // 2 checkpoint in the row's department. The event goes to lastData_ID, which
                    // is this row when it qualified above, an earlier row otherwise, or -1 if none
                    // was written yet.
                    if (FrmMain.product.EventDevice && item.Event_ID != null && item.Event_ID != "")
                    {
                        if (list.Count > 3000)
                        {
                            model_CheckPoint_Event = all_checkpoint.Where(t => t.CheckPoint_Type == "2" && t.DepartMent_Number == data_temp.DepartMent_Number && t.CheckPoint_Number == Convert.ToInt32(item.Event_ID)).FirstOrDefault();
                        }
                        else
                        {
                            model_CheckPoint_Event = M_CheckPoint.GetOneByTypeAndDeptAndNumber("2", data_temp.DepartMent_Number, Convert.ToString(item.Event_ID));
                        }
                        if (model_CheckPoint_Event == null)
                        {
                            model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING") };
                        }

                        GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                        data_event.Data_ID = lastData_ID.ToString();
                        data_event.Event_Name = model_CheckPoint_Event.CheckPoint_Name;
                        M_Event.Add(data_event);
                    }

                    // The display row mirrors the stored row; DepartMent_Name receives the
                    // department number, and Event_Count is always 0 here.
                    list_data.Add(new View_GT_PATROL_DATA()
                    {
                        id = data_temp.id,

                        Patrol_Time = data_temp.Patrol_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        User_Number = data_temp.User_Number,
                        User_Name = data_temp.User_Name,
                        Team_Name = data_temp.Team_Name,
                        Device_Number = data_temp.Device_Number,
                        Device_Name = data_temp.Device_Name,
                        Place_Number = data_temp.Place_Number,
                        Place_Name = data_temp.Place_Name,
                        Info_ID = data_temp.Info_ID,
                        Create_Time = data_temp.Create_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        Event_Count = 0,
                        DepartMent_Name = data_temp.DepartMent_Number,
                        Power_Number = data_temp.Power_Number
                    });
                }
                else
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Conversion for online products: Device_ID is itself a checkpoint card, and the
        /// checkpoint found for the first record supplies the department, device name and place
        /// name for every row. Each Sign_ID is a person card: unknown cards give the NOTHING
        /// placeholder, type 2 cards attach an event to the last row and write nothing, other cards
        /// become the person. Times are normalised as in Data_L3000EF.
        /// </summary>
        private void Data_ONLINE()
        {
            IGT_CHECKPOINTManager M_CheckPoint = BLLFactory.GetCommonManager<GT_CHECKPOINT>() as IGT_CHECKPOINTManager;
            IGT_PATROL_DATAManager M_Data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;
            IGT_PATROL_EVENTManager M_Event = BLLFactory.GetCommonManager<GT_PATROL_EVENT>() as IGT_PATROL_EVENTManager;
            IGT_TEAMManager M_Team = BLLFactory.GetCommonManager<GT_TEAM>() as IGT_TEAMManager;

            GT_CHECKPOINT model_CheckPoint = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING") };
            GT_CHECKPOINT model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
            GT_TEAM model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") };
            GT_CHECKPOINT model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING") };

            int lastData_ID = -1;

            string date_str = "";
            string year_str = "";
            string month_str = "";
            int month_Int = 0;

            List<GT_CHECKPOINT> all_checkpoint = new List<GT_CHECKPOINT>();
            if (list.Count > 3000)
            {
                all_checkpoint = M_CheckPoint.GetAll();
            }

            for (int i = 0; i < list.Count; i++)
            {
                Set_Rich_Text(string.Format(MultiLanguage.GetText("HANDLENOW"), i + 1, list.Count));
                var item = list[i];
                if (i == 0)
                {
                    // Only the first record's Device_ID is looked up; an unknown card falls back
                    // to department 01 and the NOTHING name.
                    model_CheckPoint = M_CheckPoint.GetOneByCard(item.Device_ID);
                    if (model_CheckPoint == null)
                        model_CheckPoint = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING") };
                }

                GT_PATROL_DATA data_temp = new GT_PATROL_DATA();
                data_temp.Dflag = 0;
                data_temp.DepartMent_Number = model_CheckPoint.DepartMent_Number;
                data_temp.Device_Name = model_CheckPoint.CheckPoint_Name;
                data_temp.Device_Number = item.Device_ID;
                data_temp.Place_Name = model_CheckPoint.CheckPoint_Name;
                // Place_Number takes Device_ID, so the noVisible filter in the converted view
                // tests the device card here.
                data_temp.Place_Number = item.Device_ID;
                // Overwritten below by the card of the person found, or by the NOTHING text for an
                // unknown card.
                data_temp.User_Number = item.Sign_ID;

                GT_CHECKPOINT model_Sign;
                if (list.Count > 3000)
                {
                    model_Sign = all_checkpoint.Where(t => t.CheckPoint_Card == item.Sign_ID).FirstOrDefault();
                }
                else
                {
                    model_Sign = M_CheckPoint.GetOneByCard(item.Sign_ID);
                }
                // The person is set again on every record, so unlike Data_L3000EF nothing carries
                // over from an earlier record.
                if (model_Sign == null)
                {
                    model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
                }
                else
                {
                    if (model_Sign.CheckPoint_Type == "2")
                    {
                        // An event card before the first written row is dropped; later ones attach
                        // to the last written row.
                        if (lastData_ID == -1)
                            continue;
                        GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                        data_event.Data_ID = lastData_ID.ToString();
                        data_event.Event_Name = model_Sign.CheckPoint_Name;
                        M_Event.Add(data_event);
                        continue;
                    }
                    model_CheckPoint_User = model_Sign;
                }

                if (model_CheckPoint_User.Team_ID != null)
                { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                else
                { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                if (model_Team == null)
                { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                data_temp.User_Number = model_CheckPoint_User.CheckPoint_Card;
                data_temp.User_Name = model_CheckPoint_User.CheckPoint_Name;
                data_temp.Team_Name = model_Team.Team_Name;
                data_temp.DepartMent_Number = (data_temp.DepartMent_Number == null) ? model_CheckPoint_User.DepartMent_Number : data_temp.DepartMent_Number;

                date_str = item.Patrol_Time;

                // Same year and month normalisation as Data_L3000EF: years 2000 and 0000 become
                // the current year, hex months are converted, a month after the current one moves
                // the year back, and unparsable or non-19-character times skip the record.
                if (date_str.Length == 19)
                {
                    year_str = date_str.Substring(0, 4);
                    month_str = date_str.Substring(5, 2);
                    if (year_str == "2000" || year_str == "0000")
                    {
                        year_str = DateTime.Now.Year.ToString();
                    }
                    if (!int.TryParse(month_str, out month_Int))
                    {
                        int hexMonth = Convert.ToInt32(month_str, 16);
                        month_str = hexMonth.ToString();
                    }
                    if (year_str == DateTime.Now.Year.ToString())
                    {
                        if (Convert.ToInt32(month_str) > DateTime.Now.Month)
                        {
                            year_str = Convert.ToString(Convert.ToInt32(year_str) - 1);
                        }
                    }
                    date_str = year_str + "-" + month_str + date_str.Substring(7);
                    try
                    {
                        DateTime patrolTime = DateTime.ParseExact(date_str, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
                        date_str = patrolTime.ToString("yyyy-MM-dd HH:mm:ss");
                    }
                    catch
                    {
                        continue;
                    }
                    data_temp.Patrol_Time = Convert.ToDateTime(date_str);
                    data_temp.Create_Time = DateTime.Now;
                    data_temp.Info_ID = item.ID.ToString();

                    data_temp.id = Convert.ToInt32(M_Data.Add(data_temp));
                    // Every written row becomes the event target, since no fixed Sign_ID values
                    // are tested here.
                    lastData_ID = data_temp.id;
                    list_data.Add(new View_GT_PATROL_DATA()
                    {
                        id = data_temp.id,

                        Patrol_Time = data_temp.Patrol_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        User_Number = data_temp.User_Number,
                        User_Name = data_temp.User_Name,
                        Team_Name = data_temp.Team_Name,
                        Device_Number = data_temp.Device_Number,
                        Device_Name = data_temp.Device_Name,
                        Place_Number = data_temp.Place_Number,
                        Place_Name = data_temp.Place_Name,
                        Info_ID = data_temp.Info_ID,
                        Create_Time = data_temp.Create_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        Event_Count = 0,
                        DepartMent_Name = data_temp.DepartMent_Number,
                        Power_Number = data_temp.Power_Number
                    });
                }
                else
                {
                    continue;
                }
            }
        }

        /// <summary>
        /// Conversion selected by ExcuteRecordType 0. Unlike Data_L3000EF it parses Patrol_Time
        /// directly under the invariant culture without year or month changes, names FFFFFFFF
        /// records from Event_ID, sends AAAAAAAA through the checkpoint lookup, finds the person by
        /// number rather than card, and reads Event_ID as hex. Type 1 and type 2 checkpoint cards
        /// behave as in Data_L3000EF.
        /// </summary>
        private void Data_L3000EF7()
        {
            IGT_DEVICEManager M_Device = BLLFactory.GetCommonManager<GT_DEVICE>() as IGT_DEVICEManager;
            IGT_CHECKPOINTManager M_CheckPoint = BLLFactory.GetCommonManager<GT_CHECKPOINT>() as IGT_CHECKPOINTManager;
            IGT_PATROL_DATAManager M_Data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;
            IGT_PATROL_EVENTManager M_Event = BLLFactory.GetCommonManager<GT_PATROL_EVENT>() as IGT_PATROL_EVENTManager;
            IGT_TEAMManager M_Team = BLLFactory.GetCommonManager<GT_TEAM>() as IGT_TEAMManager;

            GT_DEVICE model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
            GT_CHECKPOINT model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
            GT_TEAM model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") };
            GT_CHECKPOINT model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING") };

            int lastData_ID = -1;
            int event_ID = 0;
            int user_ID = 0;

            List<GT_CHECKPOINT> all_checkpoint = new List<GT_CHECKPOINT>();
            if (list.Count > 3000)
            {
                all_checkpoint = M_CheckPoint.GetAll();
            }

            for (int i = 0; i < list.Count; i++)
            {
                Set_Rich_Text(string.Format(MultiLanguage.GetText("HANDLENOW"), i + 1, list.Count));
                var item = list[i];
                if (i == 0)
                {
                    model_Device = M_Device.GetOneByNumber(item.Device_ID);
                    if (model_Device == null)
                        model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
                }

                GT_PATROL_DATA data_temp = new GT_PATROL_DATA();
                data_temp.Dflag = 0;
                data_temp.DepartMent_Number = model_Device.DepartMent_Number;
                data_temp.Device_Name = model_Device.Device_Name;
                data_temp.Device_Number = item.Device_ID;
                data_temp.Place_Number = item.Sign_ID;
                switch (item.Sign_ID)
                {
                    case "FFFFFFFF":
                        // For the FFFFFFFF Sign_ID, Event_ID -2 gives TURNONLIGHT, -1 gives
                        // TURNOFFLIGHT and anything else NOTHING.
                        if (item.Event_ID == "-2")
                            data_temp.Place_Name = MultiLanguage.GetText("TURNONLIGHT");
                        else if (item.Event_ID == "-1")
                            data_temp.Place_Name = MultiLanguage.GetText("TURNOFFLIGHT");
                        else
                            data_temp.Place_Name = MultiLanguage.GetText("NOTHING");
                        break;
                    case "DDDDDDDD":
                        data_temp.Place_Name = MultiLanguage.GetText("RECORDDDDDDDDD");
                        break;
                    case "EEEEEEEE":
                        data_temp.Place_Name = MultiLanguage.GetText("RECORDEEEEEEEE");
                        break;
                    default:
                        GT_CHECKPOINT checkpoint_temp;
                        if (list.Count > 3000)
                        {
                            checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Card == item.Sign_ID).FirstOrDefault();
                        }
                        else
                        {
                            checkpoint_temp = M_CheckPoint.GetOneByCard(item.Sign_ID);
                        }
                        if (checkpoint_temp == null)
                        {
                            data_temp.Place_Name = MultiLanguage.GetText("NOTHING");
                        }
                        else
                        {
                            switch (checkpoint_temp.CheckPoint_Type)
                            {
                                case "1": model_CheckPoint_User = checkpoint_temp;
                                    if (model_CheckPoint_User.Team_ID != null)
                                    { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                                    else
                                    { model_Team = null; }
                                    if (model_Team == null)
                                    { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                                    continue;
                                case "2":
                                    if (lastData_ID == -1)
                                        continue;
                                    GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                                    data_event.Data_ID = lastData_ID.ToString();
                                    data_event.Event_Name = checkpoint_temp.CheckPoint_Name;
                                    M_Event.Add(data_event);
                                    continue;
                                default: data_temp.Place_Name = checkpoint_temp.CheckPoint_Name; break;
                            }
                        }
                        break;
                }

                // A time that does not parse throws, which ends the conversion through the
                // caller's catch.
                data_temp.Patrol_Time = Convert.ToDateTime(item.Patrol_Time, CultureInfo.InvariantCulture);
                data_temp.Create_Time = DateTime.Now;
                data_temp.Info_ID = item.ID.ToString();

                // A person is looked up only while the current one is still the NOTHING
                // placeholder; once found, that person is kept for all later records. A failed
                // lookup leaves the placeholder, so the next record with a User_ID tries again.
                if (model_CheckPoint_User.CheckPoint_Name == MultiLanguage.GetText("NOTHING") && item.User_ID != null && item.User_ID != "")
                {
                    // User_ID is read as hex after a leading 0 is added: 1A becomes 01A, which is
                    // 26. The match is the type 1 checkpoint with that number in the row's
                    // department.
                    user_ID = Convert.ToInt32(("0" + item.User_ID).Trim(), 16);
                    GT_CHECKPOINT checkpoint_temp;
                    if (list.Count > 3000)
                    {
                        checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Type == "1" && t.DepartMent_Number == data_temp.DepartMent_Number && t.CheckPoint_Number == user_ID).FirstOrDefault();
                    }
                    else
                    {
                        checkpoint_temp = M_CheckPoint.GetOneByTypeAndDeptAndNumber("1", data_temp.DepartMent_Number, user_ID.ToString());
                    }
                    if (checkpoint_temp == null)
                    {
                        checkpoint_temp = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
                    }
                    model_CheckPoint_User = checkpoint_temp;
                    if (model_CheckPoint_User.Team_ID != null)
                    { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                    else
                    { model_Team = null; }
                    if (model_Team == null)
                    { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                }
                data_temp.User_Number = model_CheckPoint_User.CheckPoint_Card;
                data_temp.User_Name = model_CheckPoint_User.CheckPoint_Name;
                data_temp.Team_Name = model_Team.Team_Name;
                data_temp.DepartMent_Number = (data_temp.DepartMent_Number == null) ? model_CheckPoint_User.DepartMent_Number : data_temp.DepartMent_Number;

                data_temp.id = Convert.ToInt32(M_Data.Add(data_temp));

                // Same rule as Data_L3000EF: rows for fixed Sign_IDs or Event_ID -1/-2 never
                // become the event target.
                if (item.Sign_ID != "DDDDDDDD" && item.Sign_ID != "EEEEEEEE" && item.Sign_ID != "AAAAAAAA" && item.Sign_ID != "FFFFFFFF" && item.Event_ID != "-2" && item.Event_ID != "-1")
                {
                    lastData_ID = data_temp.id;
                }

                // Event_IDs containing a minus sign, such as -1 and -2, write no event; the others
                // are read as hex and looked up as type 2 checkpoints in the row's department.
                if (item.Event_ID != null && item.Event_ID != "" && item.Event_ID.IndexOf("-") == -1)
                {
                    GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                    data_event.Data_ID = lastData_ID.ToString();
                    event_ID = Convert.ToInt32(("0" + item.Event_ID).Trim(), 16);
                    if (list.Count > 3000)
                    {
                        model_CheckPoint_Event = all_checkpoint.Where(t => t.CheckPoint_Type == "2" && t.DepartMent_Number == data_temp.DepartMent_Number && t.CheckPoint_Number == event_ID).FirstOrDefault();
                    }
                    else
                    {
                        model_CheckPoint_Event = M_CheckPoint.GetOneByTypeAndDeptAndNumber("2", data_temp.DepartMent_Number, event_ID.ToString());
                    }
                    if (model_CheckPoint_Event == null)
                    {
                        model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING") };
                    }
                    data_event.Event_Name = model_CheckPoint_Event.CheckPoint_Name;
                    M_Event.Add(data_event);
                }

                // Power_Number is not set on the display row here, so the power column stays empty
                // for this product type.
                list_data.Add(new View_GT_PATROL_DATA()
                {
                    id = data_temp.id,

                    Patrol_Time = data_temp.Patrol_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    User_Number = data_temp.User_Number,
                    User_Name = data_temp.User_Name,
                    Team_Name = data_temp.Team_Name,
                    Device_Number = data_temp.Device_Number,
                    Device_Name = data_temp.Device_Name,
                    Place_Number = data_temp.Place_Number,
                    Place_Name = data_temp.Place_Name,
                    Info_ID = data_temp.Info_ID,
                    Create_Time = data_temp.Create_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    Event_Count = 0,
                    DepartMent_Name = data_temp.DepartMent_Number
                });
            }
        }

        /// <summary>
        /// Conversion selected by ExcuteRecordType 1. A record opens a new data row only when it
        /// differs from the last written row, as the comment below explains; every record with an
        /// Event_ID then adds one event, with a state text taken from State_ID, to the last written
        /// row. Type 1 and type 2 checkpoint cards end the iteration without a row or an event.
        /// </summary>
        private void Data_L9000EF()
        {
            IGT_DEVICEManager M_Device = BLLFactory.GetCommonManager<GT_DEVICE>() as IGT_DEVICEManager;
            IGT_CHECKPOINTManager M_CheckPoint = BLLFactory.GetCommonManager<GT_CHECKPOINT>() as IGT_CHECKPOINTManager;
            IGT_PATROL_DATAManager M_Data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;
            IGT_PATROL_EVENTManager M_Event = BLLFactory.GetCommonManager<GT_PATROL_EVENT>() as IGT_PATROL_EVENTManager;
            IGT_TEAMManager M_Team = BLLFactory.GetCommonManager<GT_TEAM>() as IGT_TEAMManager;

            GT_DEVICE model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
            GT_CHECKPOINT model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
            GT_TEAM model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") };
            // Placeholder for an unknown event checkpoint; its five state texts are NOTHING so
            // every State_ID branch has a value.
            GT_CHECKPOINT model_CheckPoint_Event = new GT_CHECKPOINT()
            {
                CheckPoint_Name = MultiLanguage.GetText("NOTHING"),
                Event_State1 = MultiLanguage.GetText("NOTHING"),
                Event_State2 = MultiLanguage.GetText("NOTHING"),
                Event_State3 = MultiLanguage.GetText("NOTHING"),
                Event_State4 = MultiLanguage.GetText("NOTHING"),
                Event_State5 = MultiLanguage.GetText("NOTHING")
            };

            int lastData_ID = -1;
            int event_ID = 0;
            int user_ID = 0;

            int stateid;

            string lastPatrol_Time = "";
            string lastSign_ID = "";

            List<GT_CHECKPOINT> all_checkpoint = new List<GT_CHECKPOINT>();
            if (list.Count > 3000)
            {
                all_checkpoint = M_CheckPoint.GetAll();
            }

            for (int i = 0; i < list.Count; i++)
            {
                Set_Rich_Text(string.Format(MultiLanguage.GetText("HANDLENOW"), i + 1, list.Count));
                var item = list[i];
                if (i == 0)
                {
                    model_Device = M_Device.GetOneByNumber(item.Device_ID);
                    if (model_Device == null)
                        model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
                }

                // A new patrol entry is written only when both the time and the Sign_ID differ
                // from the last written entry. A record that repeats either one adds no entry and
                // only gives its event to that entry below. lastPatrol_Time and lastSign_ID
                // start empty, so the first usable record always opens an entry.
                if (item.Patrol_Time != lastPatrol_Time && item.Sign_ID != lastSign_ID)
                {
                    GT_PATROL_DATA data_temp = new GT_PATROL_DATA();
                    data_temp.Dflag = 0;
                    data_temp.DepartMent_Number = model_Device.DepartMent_Number;
                    data_temp.Device_Name = model_Device.Device_Name;
                    data_temp.Device_Number = item.Device_ID;
                    data_temp.Place_Number = item.Sign_ID;

                    GT_CHECKPOINT checkpoint_temp;
                    if (list.Count > 3000)
                    {
                        checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Card == item.Sign_ID).FirstOrDefault();
                    }
                    else
                    {
                        checkpoint_temp = M_CheckPoint.GetOneByCard(item.Sign_ID);
                    }
                    if (checkpoint_temp == null)
                    {
                        data_temp.Place_Name = MultiLanguage.GetText("NOTHING");
                    }
                    else
                    {
                        if (checkpoint_temp.CheckPoint_Type == "1" || checkpoint_temp.CheckPoint_Type == "2")
                            continue;
                        data_temp.Place_Name = checkpoint_temp.CheckPoint_Name;
                    }

                    // A time that does not parse throws, which ends the conversion through the
                    // caller's catch.
                    data_temp.Patrol_Time = Convert.ToDateTime(item.Patrol_Time, CultureInfo.InvariantCulture);
                    data_temp.Create_Time = DateTime.Now;
                    data_temp.Info_ID = item.ID.ToString();

                    // A non-empty User_ID is read as hex and matched to a type 1 checkpoint number
                    // in the row's department; an empty one keeps the person and team of the
                    // previous row.
                    if (item.User_ID != null && item.User_ID != "")
                    {
                        user_ID = Convert.ToInt32(("0" + item.User_ID).Trim(), 16);
                        if (list.Count > 3000)
                        {
                            model_CheckPoint_User = all_checkpoint.Where(t => t.CheckPoint_Type == "1" && t.DepartMent_Number == data_temp.DepartMent_Number && t.CheckPoint_Number == user_ID).FirstOrDefault();
                        }
                        else
                        {
                            model_CheckPoint_User = M_CheckPoint.GetOneByTypeAndDeptAndNumber("1", data_temp.DepartMent_Number, user_ID.ToString());
                        }
                        if (model_CheckPoint_User == null)
                        {
                            model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
                        }
                        if (model_CheckPoint_User.Team_ID != null)
                        { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                        else
                        { model_Team = null; }
                        if (model_Team == null)
                        { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                    }
                    data_temp.User_Number = model_CheckPoint_User.CheckPoint_Card;
                    data_temp.User_Name = model_CheckPoint_User.CheckPoint_Name;
                    data_temp.Team_Name = model_Team.Team_Name;
                    data_temp.DepartMent_Number = (data_temp.DepartMent_Number == null) ? model_CheckPoint_User.DepartMent_Number : data_temp.DepartMent_Number;

                    data_temp.id = Convert.ToInt32(M_Data.Add(data_temp));
                    // The comparison values move only when a row is written, so skipped records do
                    // not reset the comparison.
                    lastData_ID = data_temp.id;
                    lastPatrol_Time = item.Patrol_Time;
                    lastSign_ID = item.Sign_ID;

                    list_data.Add(new View_GT_PATROL_DATA()
                    {
                        id = data_temp.id,

                        Patrol_Time = data_temp.Patrol_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        User_Number = data_temp.User_Number,
                        User_Name = data_temp.User_Name,
                        Team_Name = data_temp.Team_Name,
                        Device_Number = data_temp.Device_Number,
                        Device_Name = data_temp.Device_Name,
                        Place_Number = data_temp.Place_Number,
                        Place_Name = data_temp.Place_Name,
                        Info_ID = data_temp.Info_ID,
                        Create_Time = data_temp.Create_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                        Event_Count = 0,
                        DepartMent_Name = data_temp.DepartMent_Number
                    });
                }

                // Runs for every record with an Event_ID, including the one that just opened a
                // row. Before any row is written the event gets Data_ID -1. The department comes
                // from the device rather than the row.
                if (item.Event_ID != null && item.Event_ID != "")
                {
                    GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                    data_event.Data_ID = lastData_ID.ToString();
                    event_ID = Convert.ToInt32(("0" + item.Event_ID).Trim(), 16);
                    if (list.Count > 3000)
                    {
                        model_CheckPoint_Event = all_checkpoint.Where(t => t.CheckPoint_Type == "2" && t.DepartMent_Number == model_Device.DepartMent_Number && t.CheckPoint_Number == event_ID).FirstOrDefault();
                    }
                    else
                    {
                        model_CheckPoint_Event = M_CheckPoint.GetOneByTypeAndDeptAndNumber("2", model_Device.DepartMent_Number, event_ID.ToString());
                    }
                    if (model_CheckPoint_Event == null)
                    {
                        model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING"), Event_State1 = MultiLanguage.GetText("NOTHING"), Event_State2 = MultiLanguage.GetText("NOTHING"), Event_State3 = MultiLanguage.GetText("NOTHING"), Event_State4 = MultiLanguage.GetText("NOTHING"), Event_State5 = MultiLanguage.GetText("NOTHING") };
                    }
                    data_event.Event_Name = model_CheckPoint_Event.CheckPoint_Name;

                    // State_ID is read as decimal after a leading 0 is added, so an empty State_ID
                    // gives 0 and the event stores Input_Number; 1 to 5 pick the matching state
                    // text of the event checkpoint and any other value gives NOTHING.
                    stateid = Convert.ToInt32("0" + item.State_ID);
                    switch (stateid)
                    {
                        case 0: data_event.Event_State = Convert.ToString(item.Input_Number); break;
                        case 1: data_event.Event_State = model_CheckPoint_Event.Event_State1; break;
                        case 2: data_event.Event_State = model_CheckPoint_Event.Event_State2; break;
                        case 3: data_event.Event_State = model_CheckPoint_Event.Event_State3; break;
                        case 4: data_event.Event_State = model_CheckPoint_Event.Event_State4; break;
                        case 5: data_event.Event_State = model_CheckPoint_Event.Event_State5; break;
                        default: data_event.Event_State = MultiLanguage.GetText("NOTHING"); break;
                    }
                    M_Event.Add(data_event);
                }
            }
        }

        /// <summary>
        /// Conversion selected by ExcuteRecordType 2. It follows Data_L3000EF7 for places, times
        /// and the event target, but a type 1 checkpoint card only skips the record, the person
        /// comes only from User_ID, and Event_ID adds no event. A record without a usable User_ID
        /// gets the NOTHING person, so no person carries over between records.
        /// </summary>
        private void Data_DoubleColor_Finger()
        {
            IGT_DEVICEManager M_Device = BLLFactory.GetCommonManager<GT_DEVICE>() as IGT_DEVICEManager;
            IGT_CHECKPOINTManager M_CheckPoint = BLLFactory.GetCommonManager<GT_CHECKPOINT>() as IGT_CHECKPOINTManager;
            IGT_PATROL_DATAManager M_Data = BLLFactory.GetCommonManager<GT_PATROL_DATA>() as IGT_PATROL_DATAManager;
            IGT_PATROL_EVENTManager M_Event = BLLFactory.GetCommonManager<GT_PATROL_EVENT>() as IGT_PATROL_EVENTManager;
            IGT_TEAMManager M_Team = BLLFactory.GetCommonManager<GT_TEAM>() as IGT_TEAMManager;

            GT_DEVICE model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
            GT_CHECKPOINT model_CheckPoint_User = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
            // Placeholders the loop never changes, used to reset the person and team for records
            // without a User_ID.
            GT_CHECKPOINT model_CheckPoint_User_Card = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
            GT_TEAM model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") };
            GT_TEAM model_Team_Card = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") };
            GT_CHECKPOINT model_CheckPoint_Event = new GT_CHECKPOINT() { CheckPoint_Name = MultiLanguage.GetText("NOTHING") };

            int lastData_ID = -1;
            int user_ID = 0;

            List<GT_CHECKPOINT> all_checkpoint = new List<GT_CHECKPOINT>();
            if (list.Count > 3000)
            {
                all_checkpoint = M_CheckPoint.GetAll();
            }

            for (int i = 0; i < list.Count; i++)
            {
                Set_Rich_Text(string.Format(MultiLanguage.GetText("HANDLENOW"), i + 1, list.Count));
                var item = list[i];
                if (i == 0)
                {
                    model_Device = M_Device.GetOneByNumber(item.Device_ID);
                    if (model_Device == null)
                        model_Device = new GT_DEVICE() { DepartMent_Number = "01", Device_Name = MultiLanguage.GetText("UNREGISTEREDDEVICE") };
                }

                GT_PATROL_DATA data_temp = new GT_PATROL_DATA();
                data_temp.Dflag = 0;
                data_temp.DepartMent_Number = model_Device.DepartMent_Number;
                data_temp.Device_Name = model_Device.Device_Name;
                data_temp.Device_Number = item.Device_ID;
                data_temp.Place_Number = item.Sign_ID;
                switch (item.Sign_ID)
                {
                    // AAAAAAAA has no case here and goes through the checkpoint lookup like any
                    // other card.
                    case "FFFFFFFF": data_temp.Place_Name = MultiLanguage.GetText("NOTHING"); break;
                    case "DDDDDDDD": data_temp.Place_Name = MultiLanguage.GetText("RECORDDDDDDDDD"); break;
                    case "EEEEEEEE": data_temp.Place_Name = MultiLanguage.GetText("RECORDEEEEEEEE"); break;
                    default:
                        GT_CHECKPOINT checkpoint_temp;
                        if (list.Count > 3000)
                        {
                            checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Card == item.Sign_ID).FirstOrDefault();
                        }
                        else
                        {
                            checkpoint_temp = M_CheckPoint.GetOneByCard(item.Sign_ID);
                        }
                        if (checkpoint_temp == null)
                        {
                            data_temp.Place_Name = MultiLanguage.GetText("NOTHING");
                        }
                        else
                        {
                            switch (checkpoint_temp.CheckPoint_Type)
                            {
                                case "1":
                                    continue;
                                case "2":
                                    if (lastData_ID == -1)
                                        continue;
                                    GT_PATROL_EVENT data_event = new GT_PATROL_EVENT();
                                    data_event.Data_ID = lastData_ID.ToString();
                                    data_event.Event_Name = checkpoint_temp.CheckPoint_Name;
                                    M_Event.Add(data_event);
                                    continue;
                                default: data_temp.Place_Name = checkpoint_temp.CheckPoint_Name; break;
                            }
                        }
                        break;
                }

                data_temp.Patrol_Time = Convert.ToDateTime(item.Patrol_Time, CultureInfo.InvariantCulture);
                data_temp.Create_Time = DateTime.Now;
                data_temp.Info_ID = item.ID.ToString();

                // Empty and 0 User_IDs use the placeholders; other values are read as hex and
                // matched to a type 1 checkpoint number in the row's department.
                if (item.User_ID != null && item.User_ID != "" && item.User_ID != "0")
                {
                    user_ID = Convert.ToInt32(("0" + item.User_ID).Trim(), 16);
                    GT_CHECKPOINT checkpoint_temp;
                    if (list.Count > 3000)
                    {
                        checkpoint_temp = all_checkpoint.Where(t => t.CheckPoint_Type == "1" && t.DepartMent_Number == data_temp.DepartMent_Number && t.CheckPoint_Number == user_ID).FirstOrDefault();
                    }
                    else
                    {
                        checkpoint_temp = M_CheckPoint.GetOneByTypeAndDeptAndNumber("1", data_temp.DepartMent_Number, user_ID.ToString());
                    }
                    if (checkpoint_temp == null)
                    {
                        checkpoint_temp = new GT_CHECKPOINT() { DepartMent_Number = "01", CheckPoint_Name = MultiLanguage.GetText("NOTHING"), CheckPoint_Card = MultiLanguage.GetText("NOTHING") };
                    }
                    model_CheckPoint_User = checkpoint_temp;
                    if (model_CheckPoint_User.Team_ID != null)
                    { model_Team = M_Team.GetByID(model_CheckPoint_User.Team_ID); }
                    else
                    { model_Team = null; }
                    if (model_Team == null)
                    { model_Team = new GT_TEAM() { Team_Name = MultiLanguage.GetText("NOTHING") }; }
                }
                else
                {
                    // Resets to the unchanged placeholders, so a record without a person never
                    // inherits one from the record before it.
                    model_CheckPoint_User = model_CheckPoint_User_Card;
                    model_Team = model_Team_Card;
                }
                data_temp.User_Number = model_CheckPoint_User.CheckPoint_Card;
                data_temp.User_Name = model_CheckPoint_User.CheckPoint_Name;
                data_temp.Team_Name = model_Team.Team_Name;
                data_temp.DepartMent_Number = (data_temp.DepartMent_Number == null) ? model_CheckPoint_User.DepartMent_Number : data_temp.DepartMent_Number;

                data_temp.id = Convert.ToInt32(M_Data.Add(data_temp));

                // Same target rule as the other conversions; only type 2 checkpoint cards read
                // later attach events to this row.
                if (item.Sign_ID != "DDDDDDDD" && item.Sign_ID != "EEEEEEEE" && item.Sign_ID != "AAAAAAAA" && item.Sign_ID != "FFFFFFFF" && item.Event_ID != "-2" && item.Event_ID != "-1")
                {
                    lastData_ID = data_temp.id;
                }

                list_data.Add(new View_GT_PATROL_DATA()
                {
                    id = data_temp.id,

                    Patrol_Time = data_temp.Patrol_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    User_Number = data_temp.User_Number,
                    User_Name = data_temp.User_Name,
                    Team_Name = data_temp.Team_Name,
                    Device_Number = data_temp.Device_Number,
                    Device_Name = data_temp.Device_Name,
                    Place_Number = data_temp.Place_Number,
                    Place_Name = data_temp.Place_Name,
                    Info_ID = data_temp.Info_ID,
                    Create_Time = data_temp.Create_Time.ToString("yyyy-MM-dd HH:mm:ss"),
                    Event_Count = 0,
                    DepartMent_Name = data_temp.DepartMent_Number
                });
            }
        }
    }
}
