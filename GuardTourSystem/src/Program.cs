/*
 * Starts the Windows Forms app only after a series of checks, each of which can end startup. The
 * culture must be exactly th-TH. A first-run flag in the XML settings leads to a language dialog
 * and a database switch. A second process with the same name stops startup. When FrmMain.softdog
 * is set, a hardware key must also be found. Language text is loaded on both startup paths before
 * any localized message box, and FrmMain runs only when every check passes.
 */
using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Languages;
using System.Collections;
using BLL_Factory;
using IBLL;
namespace GuardTourSystem
{
    static class Program
    {
        /// <summary>
        /// Table returned by MultiLanguage.ChangeLanguage for the "BACKCLASS" section, filled on
        /// both startup paths.
        /// </summary>
        private static Hashtable hashText;
        /// <summary>
        /// 根据xml配置文件的节点名称得到相应节点内容
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        private static string GetText(string name)
        {
            // The key is lowercased first, so callers may pass any casing; a missing key gives
            // null.
            return (string)hashText[name.ToLower()];
        }
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string LanguageName = Thread.CurrentThread.CurrentCulture.Name;
            // Any other culture, including "en-US" or plain "th", ends startup before settings or
            // language files are read.
            if (LanguageName != "th-TH")
            {
                MessageBox.Show("This system can only be used in Thai language environment", "Warning", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                Application.Exit();
                return;
            }
            string firstRun = XmlHelper.Xml_read("ServerSettings", "FirstRun");
            if (firstRun == "1")
            {
                FrmLanguage fl = new FrmLanguage();
                // Cancelling the dialog exits without loading languages or touching the database.
                if (fl.ShowDialog() == DialogResult.OK)
                {
                    MultiLanguage.LoadLanguage();  //加载语言
                    hashText = MultiLanguage.ChangeLanguage("BACKCLASS");// 初始化文本中的中英文切换
                    //创建数据库与新的数据库交互
                    IGT_SYSTEMManager cManager = (IGT_SYSTEMManager)BLLFactory.GetCommonManager<Models.GT_SYSTEM>();
                    //检验当前数据库并将当前使用的数据库切换为新创建的数据库
                    bool change = cManager.ChangeDatabase();
                    // FirstRun is cleared only when ChangeDatabase reports success, so a failed
                    // switch shows the first-run dialog again on the next start.
                    if (change)
                    {
                        XmlHelper.Xml_write("ServerSettings", "FirstRun", "0");
                    }
                }
                else
                {
                    Application.Exit();
                    return;
                }
            }
            else
            {
                MultiLanguage.LoadLanguage();  //加载语言
                hashText = MultiLanguage.ChangeLanguage("BACKCLASS");// 初始化文本中的中英文切换
            }
            //判断界面是否已经运行
            string curPName = Process.GetCurrentProcess().ProcessName;
            // Matching is by name only, and the result includes this process, hence more than one
            // means another copy.
            Process[] pCur = Process.GetProcessesByName(curPName);
            if (pCur.Length > 1)
            {
                MessageBox.Show(MultiLanguage.GetText("RUNPROGRAM"), MultiLanguage.GetText("ALERT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (FrmMain.softdog)
            {
                #region 旧加密狗
                // noDogShow starts as the "NODOG" text and is emptied only by the new-key path;
                // any non-empty value at the end stops startup.
                bool issame = false;
                string noDogShow = MultiLanguage.GetText("NODOG");
                Dog dog = new Dog(100);
                dog.DogAddr = 0;
                dog.DogBytes = 0;
                dog.ReadDog();
                if (dog.Retcode == 0)
                {
                    unsafe
                    {
                        // Pins DogData and reads its first four bytes as one uint in machine byte
                        // order, then compares its decimal text with a fixed value.
                        fixed (byte* p = dog.DogData)
                        {
                            uint* i = (uint*)p;
                            uint re = *i;
                            if (re.ToString().Trim() == "221152")
                            {
                                issame = true;
                                DataUtils.IsNewDog = false;
                                // With a matching old key, issame skips the new-key check, but
                                // noDogShow still holds the "OLDDOG" text, so startup stops with
                                // that message.
                                noDogShow = MultiLanguage.GetText("OLDDOG");
                            }
                        }
                    }

                }
                #endregion
                #region 换新加密狗
                if (!issame)
                {
                    UmhDog ud = new UmhDog(200);
                    ud.DogCascade = 0;
                    ud.DogPassword = 1084724368u;
                    ud.CheckDog();
                    // CheckDog must return 0 before the read is attempted; cascade and password
                    // are set again before ReadDog.
                    if (ud.Retocde == 0)
                    {
                        string testStr = "DaldaVanNewDog160727";
                        byte[] testBytes = System.Text.Encoding.UTF8.GetBytes(testStr);
                        ud.DogCascade = 0;
                        ud.DogPassword = 1084724368u;
                        ud.DogAddr = 0;
                        // The read length equals the UTF-8 byte length of the reference string.
                        ud.DogBytes = (ushort)testBytes.Length;
                        ud.ReadDog();
                        if (ud.Retocde == 0)
                        {
                            byte[] bytes = new byte[testBytes.Length];
                            Array.Copy(ud.DogData, 0, bytes, 0, testBytes.Length);
                            string teststring = System.Text.Encoding.UTF8.GetString(bytes);
                            // Passes only when the leading bytes of the key's memory decode to
                            // exactly the reference string.
                            if (teststring == testStr)
                            {
                                DataUtils.IsNewDog = true;
                                issame = true;
                                noDogShow = "";
                            }
                        }
                    }
                }
                #endregion

                if (noDogShow != "")
                {
                    MessageBox.Show(noDogShow, MultiLanguage.GetText("ALERT"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    Application.Exit();
                    return;
                }
            }
            // Reached only after every check above has passed.
            Application.Run(new FrmMain());
        }
    }
}
