/*
 * Appends a message to one log file per day in a LOG folder under the application's base
 * directory, creating the folder and file as needed, and quietly drops any error raised while
 * opening or writing.
 */
using System;
using System.IO;
namespace LOG
{

    public class LogHelper
    {

        public static void WriteLog(string message)
        {
            StreamWriter sw = null;
            try
            {
                string logPath = AppDomain.CurrentDomain.BaseDirectory + "\\LOG";
                if (!Directory.Exists(logPath))
                {
                    Directory.CreateDirectory(logPath);
                }

                logPath = logPath + string.Format("\\{0}.log", DateTime.Now.ToString("yyyy-MM-dd"));
                if (sw == null)
                {
                    sw = !File.Exists(logPath) ? File.CreateText(logPath) : File.AppendText(logPath);
                }

               

                // A null message writes nothing, but the day's file has already been created or
                // opened.
                if (message != null)
                {
                    sw.WriteLine(DateTime.Now.ToString("HH:mm:ss,fff") + "      " + message);
                }
            }
            catch {
            }
            finally
            {
                if (sw != null)
                {

                    // This runs in finally, so the file handle is released even when writing
                    // fails.
                    sw.Flush();
                    sw.Dispose();
                    sw = null;
                }
            }
        }
    }
}
