/*
 * Translates the text of Windows Forms forms, user controls and their child items from
 * per-language XML files in a Languages folder under the working directory. LoadLanguage reads the
 * saved language name from DefaultLanguage.xml, and ReadXMLText then fills the shared static
 * dictionary. That dictionary maps each form key to a table of lowercase control names and their
 * translated strings. The ChangeLanguage overloads work only after that load: they pick one table
 * and walk the control tree through SubItem and its ToolStrip, menu and chart helpers, writing
 * each matching text. ChangeLanguage(string) also stores the table it picks, so GetText can look
 * up single strings later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using System.Collections;
using Languages;
using System.Data;
using System.Threading;
using System.Windows.Forms.DataVisualization.Charting;
using System.IO;
using System.Drawing;

namespace Languages
{
    /// <summary>
    /// 全局化类用于处理程序需要进行全局化的问题。
    /// </summary>
    public class MultiLanguage
    {
        /// <summary>
        /// 语言区域性标识符
        /// </summary>
        public static string culture = Thread.CurrentThread.CurrentCulture.Name;
        /// <summary>
        /// 保存字符哈希链接，存储当前窗体的名词与字符对应关系
        /// </summary>
        static Hashtable backClassHashText;
        /// <summary>
        /// 保存字符哈希链接，存储各种语言与窗体名词对应关系
        /// </summary>
        static Dictionary<string, Hashtable> hash;
        /// <summary>
        /// 字体
        /// </summary>
        static Font f = null;
        /// <summary>
        /// 在获取配置文件数据时，输入参数名称，从数据表中得到参数名所对应的参数值。
        /// </summary>
        /// <param name="name">
        /// 参数值所对应的名称
        /// </param>
        /// <returns>
        /// 返回所对应的参数值
        /// </returns>
        public static string GetText(string name)
        {
            // Looks up the lowercase key in the table last picked by ChangeLanguage(string), so
            // that call must come first. A name with no entry gives null, because a Hashtable
            // indexer returns null for a missing key; for example GetText("BtnOK") reads key
            // btnok.
            return (string)backClassHashText[name.ToLower()];
        }

        /// <summary>
        /// 获得系统默认的语言
        /// </summary>
        /// <returns>
        /// 返回当前系统默认语言
        /// </returns>
        public static string GetDefaultLanguage()
        {
            // Chinese is used only when the file has no DefaultLanguage element under its root;
            // the file itself must exist or loading throws.
            string defaultLanguage = "Chinese";
            XmlTextReader reader = new XmlTextReader("Languages/DefaultLanguage.xml");
            // A null resolver stops the reader from fetching external resources, such as DTDs,
            // that the file refers to.
            reader.XmlResolver = null;
            XmlDocument doc = new XmlDocument();
            doc.Load(reader);
            XmlNode root = doc.DocumentElement;
            // Only a direct child of the root counts. Its inner text becomes the language name and
            // also the file name ReadXMLText opens, so English reads Languages/English.xml.
            XmlNode current = root.SelectSingleNode("DefaultLanguage");
            if (current != null)
            {
                defaultLanguage = current.InnerText;
            }
            reader.Close();
            return defaultLanguage;
        }

        /// <summary>
        /// 设置系统默认的语言
        /// </summary>
        /// <param name="lang">
        /// 待设置的语言
        /// </param>
        public static void SetDefaultLanguage(string lang)
        {
            // The DataSet must infer a table named Zallenex with at least one row and a
            // DefaultLanguage column; otherwise the table or Rows[0] access throws.
            DataSet ds = new DataSet();
            ds.ReadXml("Languages/DefaultLanguage.xml");
            DataTable dt = ds.Tables["Zallenex"];
            dt.Rows[0]["DefaultLanguage"] = lang;
            // AcceptChanges marks the edit as the current state before WriteXml rewrites the whole
            // file with the new value.
            ds.AcceptChanges();
            ds.WriteXml("Languages/DefaultLanguage.xml");
        }
        /// <summary>
        /// 加载软件使用之前的最后一次所使用的语言
        /// </summary>
        /// <returns>
        /// 返回语言
        /// </returns>
        public static string LoadLanguage()
        {
            // The saved name is returned even when its language file is missing and the dictionary
            // is left empty.
            string defaultLan = GetDefaultLanguage();
            //加载语言
            ReadXMLText(defaultLan);
            return defaultLan;
        }

        /// <summary>
        /// 转换语言
        /// </summary>
        /// <param name="form">
        /// 要转换的窗体名称
        /// </param>
        public static Hashtable ChangeLanguage(string form)
        {
            // Only swaps the table that GetText reads; no controls are touched. The key must match
            // with exact case, and when nothing is loaded or the key is unknown, null is returned
            // and the previously selected table stays in place.
            if (hash != null)
            {
                if (hash.ContainsKey(form))
                {
                    backClassHashText = hash[form];
                    return backClassHashText;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 外部调用的转换语言方法。
        /// </summary>
        /// <param name="form">
        /// 转换语言的窗体
        /// </param>
        /// <returns>
        /// 返回当前窗体的哈希链接
        /// </returns>
        public static Hashtable ChangeLanguage(Form form)
        {
            // The form's Name, with its exact case, selects the table, while entries inside the
            // table, the form title included, use lowercase keys.
            if (hash != null)
            {
                if (hash.ContainsKey(form.Name))
                {
                    Hashtable hashText = hash[form.Name];
                    Control.ControlCollection controls = form.Controls;

                    // Any exception while walking the controls makes the method return null, but
                    // text already replaced before the throw stays on screen.
                    try
                    {
                        SubItem(controls, hashText);
                        // The caption comes from the entry keyed by the form's own lowercase name;
                        // a form named MainForm takes its title from key mainform. The font is
                        // applied only when f holds one, and only together with a translated
                        // title.
                        if (hashText.Contains(form.Name.ToLower()))
                        {
                            form.Text = (string)hashText[form.Name.ToLower()];
                            if (f != null)
                            {
                                form.Font = f;
                            }
                        }
                    }
                    catch
                    {
                        return null;
                    }
                    // The table is returned without being stored, so GetText keeps using whatever
                    // ChangeLanguage(string) last selected.
                    return hashText;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// 外部调用的转换语言方法。
        /// </summary>
        /// <param name="control">
        /// 转换语言的用户控件
        /// </param>
        /// <returns>
        /// 返回当前用户控件的哈希链接
        /// </returns>
        public static Hashtable ChangeLanguage(UserControl control)
        {
            if (hash != null)
            {
                // User controls are keyed by their runtime class name, not by their Name property,
                // so every instance of one class shares a table. No title is set; only the
                // children are translated.
                if (hash.ContainsKey(control.GetType().Name))
                {
                    Hashtable hashText = hash[control.GetType().Name];
                    Control.ControlCollection controls = control.Controls;

                    try
                    {
                        SubItem(controls, hashText);
                    }
                    catch
                    {
                        return null;
                    }
                    return hashText;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// 读取对应语言文件的文本内容。
        /// </summary>
        /// <param name="lang">
        /// 语言
        /// </param>
        static void ReadXMLText(string lang)
        {
            try
            {
                // The dictionary is replaced before the file check, so switching to a language
                // whose file is missing leaves every lookup empty instead of keeping the old
                // language.
                hash = new Dictionary<string, Hashtable>();
                XmlTextReader reader = null;
                if (new FileInfo("Languages/" + lang + ".xml").Exists)
                {
                    reader = new XmlTextReader("Languages/" + lang + ".xml");
                    reader.XmlResolver = null;
                }
                else
                {
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.Load(reader);
                XmlNode root = doc.DocumentElement;
                XmlNodeList xmlLst = root.SelectNodes("Form");
                foreach (XmlNode frm in xmlLst)
                {
                    Hashtable tempHash = new Hashtable();
                    // The Form element's inner text serves as its key and is fed back into an
                    // XPath filter on its Name child. Take a Form holding Name MainForm and a
                    // Control with name BtnOK and text OK: attributes add nothing to inner text,
                    // so the key is MainForm and the table maps btnok to OK.
                    XmlNodeList currentlist = root.SelectNodes("Form[Name='" + frm.InnerText + "']/Controls/Control");
                    foreach (XmlNode node in currentlist)
                    {
                        // A Control without a text attribute throws on text.InnerText, and a
                        // repeated name throws in Add. The empty catch skips only that entry, so
                        // the first of two duplicates wins.
                        try
                        {
                            XmlNode name = node.SelectSingleNode("@name");
                            XmlNode text = node.SelectSingleNode("@text");
                            if (name != null)
                                tempHash.Add(name.InnerText.ToLower(), text.InnerText);
                        }
                        catch
                        { }
                    }
                    // A second Form with the same key throws here, and the outer catch then stops
                    // the load, keeping only the forms added before it.
                    hash.Add(frm.InnerText, tempHash);
                }
                reader.Close();
            }
            catch
            { }
        }
        /// <summary>
        /// 转换StatusStrip控件
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="hashText"></param>
        private static void SubStatusStripItem(ToolStripItemCollection controls, Hashtable hashText)
        {
            // Status strip items are translated at the top level only: drop-down children are not
            // visited, and items whose text is a lone | are skipped.
            foreach (ToolStripItem item in controls)
            {
                if (item.Text != "|")
                {
                    if (hashText.Contains(item.Name.ToLower()))
                    {
                        item.Text = (string)hashText[item.Name.ToLower()];
                        if (f != null)
                        {
                            item.Font = f;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 转换ToolStrip控件
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="hashText"></param>
        private static void SubToolStripItem(ToolStripItemCollection controls, Hashtable hashText)
        {
            foreach (ToolStripItem item in controls)
            {
                // An item whose text is a lone | is skipped together with any drop-down items
                // under it.
                if (item.Text != "|")
                {
                    // Because the type test is exact, only a plain ToolStripDropDownButton has its
                    // drop-down items walked, and that walk runs before the button's own text is
                    // replaced.
                    if (item.GetType() == typeof(ToolStripDropDownButton))
                    {
                        ToolStripDropDownButton ss = (ToolStripDropDownButton)item;
                        SubToolStripItem(ss.DropDownItems, hashText);
                    }
                    if (hashText.Contains(item.Name.ToLower()))
                    {
                        item.Text = (string)hashText[item.Name.ToLower()];
                        if (f != null)
                        {
                            item.Font = f;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 转换MenuStrip控件
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="hashText"></param>
        private static void SubMenuStripItem(ToolStripItemCollection controls, Hashtable hashText)
        {
            foreach (ToolStripItem item in controls)
            {
                // Menus have no | check. Each item whose exact type is ToolStripMenuItem has its
                // submenu walked first, to any depth, such as File, then File > Recent, then its
                // entries.
                if (item.GetType() == typeof(ToolStripMenuItem))
                {
                    SubMenuStripItem(((ToolStripMenuItem)item).DropDownItems, hashText);
                }
                if (hashText.Contains(item.Name.ToLower()))
                {
                    item.Text = (string)hashText[item.Name.ToLower()];
                    if (f != null)
                    {
                        item.Font = f;
                    }
                }
            }
        }

        private static void SubChartSeries(SeriesCollection controls, Hashtable hashText)
        {
            foreach (Series series in controls)
            {
                // A series is matched by its Name, and the translation goes to LegendText, the
                // text the legend shows.
                if (hashText.Contains(series.Name.ToLower()))
                {
                    series.LegendText = (string)hashText[series.Name.ToLower()];
                    if (f != null)
                    {
                        series.Font = f;
                    }
                }
            }
        }

        /// <summary>
        /// 遍历转换所有的控件
        /// </summary>
        /// <param name="controls"></param>
        /// <param name="hashText"></param>
        private static void SubItem(Control.ControlCollection controls, Hashtable hashText)
        {
            foreach (Control con in controls)
            {
                // Dispatch uses the full type name with exact matching, so a class derived from
                // Label or Panel falls to the default branch. MenuStrip and StatusStrip reach
                // their own cases even though both derive from ToolStrip.
                switch (con.GetType().ToString())
                {
                    case "System.Windows.Forms.DataVisualization.Charting.Chart"://chart控件
                        System.Windows.Forms.DataVisualization.Charting.Chart chart = (System.Windows.Forms.DataVisualization.Charting.Chart)con;
                        SubChartSeries(chart.Series, hashText);
                        break;
                    case "System.Windows.Forms.Label":
                        int tmpLC = 0;
                        // A right-aligned label keeps its right edge. With Left 100 and Width 50
                        // the edge is 150; if the new text widens the label to 80, Left becomes 70
                        // after translation.
                        if (((Label)con).TextAlign == System.Drawing.ContentAlignment.MiddleRight)
                        {
                            tmpLC = con.Left + con.Width;
                        }
                        if (hashText.Contains(con.Name.ToLower()))
                        {
                            con.Text = (string)hashText[con.Name.ToLower()];
                            if (f != null)
                            {
                                con.Font = f;
                            }
                        }
                        if (((Label)con).TextAlign == System.Drawing.ContentAlignment.MiddleRight)
                        {
                            con.Left = tmpLC - con.Width;
                        }
                        break;
                    // These containers only have their children walked; their own Text, such as a
                    // tab page caption, is left unchanged.
                    case "System.Windows.Forms.ToolStripContainer":
                    case "System.Windows.Forms.ToolStripContentPanel":
                    case "System.Windows.Forms.ToolStripPanel":
                    case "System.Windows.Forms.TabControl":
                    case "System.Windows.Forms.TabPage":
                    case "System.Windows.Forms.SplitContainer":
                    case "System.Windows.Forms.SplitterPanel":
                        SubItem(con.Controls, hashText);
                        break;
                    case "System.Windows.Forms.MenuStrip":
                        System.Windows.Forms.MenuStrip ms = (System.Windows.Forms.MenuStrip)con;
                        if (hashText.Contains(ms.Name.ToLower()))
                        {
                            // The strip's own text is looked up before its items, which
                            // SubMenuStripItem walks recursively.
                            ms.Text = (string)hashText[ms.Name.ToLower()];
                            if (f != null)
                            {
                                ms.Font = f;
                            }
                        }
                        SubMenuStripItem(ms.Items, hashText);
                        break;
                    case "System.Windows.Forms.ToolStrip":
                        ToolStrip ts = (ToolStrip)con;
                        if (hashText.Contains(ts.Name.ToLower()))
                        {
                            ts.Text = (string)hashText[ts.Name.ToLower()];
                            if (f != null)
                            {
                                ts.Font = f;
                            }
                        }
                        // Only the ToolStrip helper recurses into drop-down buttons; the status
                        // strip helper below does not.
                        SubToolStripItem(ts.Items, hashText);
                        break;
                    case "System.Windows.Forms.StatusStrip":
                        StatusStrip st = (StatusStrip)con;
                        if (hashText.Contains(st.Name.ToLower()))
                        {
                            st.Text = (string)hashText[st.Name.ToLower()];
                            if (f != null)
                            {
                                st.Font = f;
                            }
                        }
                        SubStatusStripItem(st.Items, hashText);
                        break;
                    case "System.Windows.Forms.DataGridView":
                        DataGridView dataGridView = (DataGridView)con;
                        // Headers are matched by each column's Name. The font, when set, goes on
                        // every column's cells whether or not a header was translated.
                        for (int i = 0; i < dataGridView.Columns.Count; i++)
                        {
                            if (hashText.Contains(dataGridView.Columns[i].Name.ToLower()))
                            {
                                dataGridView.Columns[i].HeaderText = (string)hashText[dataGridView.Columns[i].Name.ToLower()];
                            }
                            if (f != null)
                            {
                                dataGridView.Columns[i].DefaultCellStyle.Font = f;
                            }
                        }
                        break;
                    case "System.Windows.Forms.GroupBox":
                    case "System.Windows.Forms.Panel":
                        // Children are translated before the group box or panel's own caption.
                        SubItem(con.Controls, hashText);
                        if (hashText.Contains(con.Name.ToLower()))
                        {
                            con.Text = (string)hashText[con.Name.ToLower()];
                            if (f != null)
                            {
                                con.Font = f;
                            }
                        }
                        break;
                    // These input controls are skipped, so the default branch cannot replace the
                    // value or text a user sees in them.
                    case "System.Windows.Forms.NumericUpDown":
                        break;
                    case "System.Windows.Forms.TextBox":
                        break;
                    case "System.Windows.Forms.ComboBox":
                        break;
                    default:
                        // Any other control gets its Text replaced when its lowercase Name has an
                        // entry. Its own children are not visited from here.
                        if (hashText.Contains(con.Name.ToLower()))
                        {
                            con.Text = (string)hashText[con.Name.ToLower()];
                            if (f != null)
                            {
                                con.Font = f;
                            }
                        }
                        break;
                }
            }
        }
    }
}
