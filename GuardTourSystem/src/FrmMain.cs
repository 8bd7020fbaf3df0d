using BLL_Factory;
using Languages;
using Models;
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace GuardTourSystem
{
    /// <summary>
    /// The main window: asks for the login, brings the database up to date, then offers a menu
    /// item per screen. Its statics hold the settings and the logged-in account the screens read.
    /// </summary>
    public class FrmMain : Form
    {
        /// <summary>
        /// Program.Main checks the dongle while this is set.
        /// </summary>
        public static bool softdog = true;
        public static string Language;
        /// <summary>
        /// The font the screens use for Thai texts.
        /// </summary>
        public static Font f;
        /// <summary>
        /// The guide step (ParaSettings/GuideStep).
        /// </summary>
        public static int step;
        public static ProductModel product;
        public static string COM;
        public static int TimeOut;
        /// <summary>
        /// "1" deletes the records on the reader after an upload.
        /// </summary>
        public static string autoDelete;
        public static GT_SYSTEM config;
        public static View_GT_LOGIN Login;
        public static string DepartMent_Number;
        public static string DepartMent_Name;
        /// <summary>
        /// Set while an upload runs.
        /// </summary>
        public static bool restorePause;

        private Hashtable hashText;
        private Form page;
        private ToolStripMenuItem guideItem;
        private MenuStrip menuStrip1;
        private Panel panel1;
        private StatusStrip statusStrip1;
        private ToolStripStatusLabel labelGuide;
        private System.ComponentModel.IContainer components;
        private Timer timerEvaluation;
        private PlanEvaluationRun evaluation;

        /// <summary>
        /// Reads the settings into the statics; the login follows when the window loads.
        /// </summary>
        public FrmMain()
        {
            this.InitializeComponent();
            // One line per screen: the item's name (its text in the language files), the guide
            // step it stands for (0 for none) and what it opens.
            this.AddMenu("menuDepartMent", 2, () => this.ShowPage(new FrmDepartMent(this)));
            this.AddMenu("menuUpload", 0, () => this.ShowPage(new FrmUpload()));
            this.AddMenu("menuPlace", 3, () => this.OpenDialog(new FrmCheckPoint_Place_Add(this.CurrentDepartMent())));
            this.AddMenu("menuPlan", 0, () => this.OpenDialog(new FrmPlan_Month_Add(this.CurrentDepartMent())));
            this.AddMenu("menuTeam", 0, () => this.ShowPage(new FrmTeam(this.CurrentDepartMent())));
            this.AddMenu("menuChart", 0, () => this.ShowPage(new FrmChart(this.CurrentDepartMent())));

            FrmMain.Language = MultiLanguage.GetDefaultLanguage();
            FrmMain.f = new Font("Tahoma", 10.5f);
            FrmMain.step = Convert.ToInt32(XmlHelper.Xml_read("ParaSettings", "GuideStep"));
            FrmMain.COM = XmlHelper.Xml_read("ParaSettings", "COM");
            FrmMain.TimeOut = Convert.ToInt32(XmlHelper.Xml_read("ParaSettings", "TimeOut"));
            FrmMain.autoDelete = XmlHelper.Xml_read("ParaSettings", "AutoDelete");
            FrmMain.product = new ProductModel();
            FrmMain.product.Protocol = XmlHelper.Xml_read("Product", "Protocol");
            FrmMain.product.ExcuteRecordType = Convert.ToInt32(XmlHelper.Xml_read("Product", "ExcuteRecordType"));
            FrmMain.product.CardReader = Convert.ToBoolean(XmlHelper.Xml_read("Product", "CardReader"));
            FrmMain.product.Online = Convert.ToBoolean(XmlHelper.Xml_read("Product", "Online"));
            FrmMain.product.EventState = Convert.ToBoolean(XmlHelper.Xml_read("Product", "EventState"));
            FrmMain.product.ShowPower = Convert.ToBoolean(XmlHelper.Xml_read("Product", "ShowPower"));
            FrmMain.product.EventDevice = Convert.ToBoolean(XmlHelper.Xml_read("Product", "EventDevice"));
            FrmMain.config = BLLFactory.GetCommonManager<GT_SYSTEM>().GetAll()[0];
        }

        private string GetText(string name)
        {
            return (string)this.hashText[name.ToLower()];
        }

        /// <summary>
        /// Opens a dialog over the main window and disposes it after.
        /// </summary>
        private void OpenDialog(Form dialog)
        {
            using (dialog)
            {
                dialog.ShowDialog(this);
            }
        }

        private void AddMenu(string name, int guideStep, Action open)
        {
            ToolStripMenuItem item = new ToolStripMenuItem(name);
            item.Name = name;
            item.Tag = guideStep;
            item.Click += delegate { open(); };
            this.menuStrip1.Items.Add(item);
        }

        /// <summary>
        /// Shows a screen in the window in place of the one before.
        /// </summary>
        private void ShowPage(Form form)
        {
            if (this.page != null)
            {
                this.page.Close();
            }
            this.page = form;
            form.TopLevel = false;
            form.Dock = DockStyle.Fill;
            this.panel1.Controls.Add(form);
            form.Show();
        }

        private GT_DEPARTMENT CurrentDepartMent()
        {
            GT_DEPARTMENT dept = new GT_DEPARTMENT();
            dept.DepartMent_Number = FrmMain.DepartMent_Number;
            dept.DepartMent_Name = FrmMain.DepartMent_Name;
            return dept;
        }

        /// <summary>
        /// Picks the menu item of the current guide step; none when no screen stands for it.
        /// </summary>
        public void Navigation()
        {
            this.guideItem = null;
            foreach (ToolStripMenuItem item in this.menuStrip1.Items)
            {
                item.BackColor = Color.Empty;
                if ((int)item.Tag == FrmMain.step)
                {
                    this.guideItem = item;
                }
            }
        }

        /// <summary>
        /// Marks the item Navigation picked and names it in the status bar.
        /// </summary>
        public void NavigationShow()
        {
            this.labelGuide.Text = "";
            if (this.guideItem != null)
            {
                this.guideItem.BackColor = Color.Gold;
                this.labelGuide.Text = string.Format(this.GetText("GUIDE"), this.guideItem.Text);
            }
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            this.hashText = MultiLanguage.ChangeLanguage(this);
            FrmLogin login = new FrmLogin();
            if (login.ShowDialog() != DialogResult.OK)
            {
                this.Close();
                return;
            }
            FrmMain.Login = login.Result;
            FrmMain.DepartMent_Number = login.Result.DepartMent_Number;
            FrmMain.DepartMent_Name = login.Result.DepartMent_Name;
            BLLFactory.GetCommonManager<GT_SYSTEM>().AlertDB();
            this.Navigation();
            this.NavigationShow();
            this.evaluation = new PlanEvaluationRun();
            this.timerEvaluation.Start();
        }

        /// <summary>
        /// Evaluates plans every second, except while FrmUpload uploads (restorePause).
        /// </summary>
        private void timerEvaluation_Tick(object sender, EventArgs e)
        {
            if (!FrmMain.restorePause)
            {
                try
                {
                    this.evaluation.RunOnce();
                }
                catch (Exception ex)
                {
                    LOG.LogHelper.WriteLog("计划考核：" + ex.Message);
                }
            }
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
            this.components = new System.ComponentModel.Container();
            this.timerEvaluation = new Timer(this.components);
            this.menuStrip1 = new MenuStrip();
            this.panel1 = new Panel();
            this.statusStrip1 = new StatusStrip();
            this.labelGuide = new ToolStripStatusLabel();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            this.menuStrip1.Location = new Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new Size(930, 24);
            this.menuStrip1.TabIndex = 0;
            this.panel1.BackColor = Color.FromArgb(242, 248, 255);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(930, 551);
            this.panel1.TabIndex = 1;
            this.statusStrip1.Items.AddRange(new ToolStripItem[] { this.labelGuide });
            this.statusStrip1.Location = new Point(0, 575);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new Size(930, 22);
            this.statusStrip1.TabIndex = 2;
            this.labelGuide.Name = "labelGuide";
            this.labelGuide.Size = new Size(0, 17);
            this.timerEvaluation.Interval = 1000;
            this.timerEvaluation.Tick += new EventHandler(this.timerEvaluation_Tick);
            this.ClientSize = new Size(930, 597);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.menuStrip1);
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "FrmMain";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FrmMain";
            this.Load += new EventHandler(this.FrmMain_Load);
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
