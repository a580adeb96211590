/*
 * Writes audit records as XML files in an audit folder under the application directory, with one
 * folder per account and one subfolder per call named by timestamp to the second. addActionLog
 * gets that subfolder from createSubFolder, picks a free file name from the action and result,
 * wraps non-XML content in an Action element and writes the file. Every failure is logged and
 * swallowed, so callers never see an exception.
 */
using System;
using System.IO;

namespace SelvaTor
{
    public class ActionLogManager
    {
        private string actionLogFolder = "audit";
        private static ActionLogManager s_instance;
        public static ActionLogManager getInstance()
        {
            if (s_instance == null)
            {
                s_instance = new ActionLogManager();
            }
            return s_instance;
        }
        public void addActionLog(string accountNae, string action, ZActionResult result, string content)
        {
            // A null account name returns without writing or logging anything.
            if (accountNae == null)
            {
                return;
            }
            // Each call makes its own timestamp folder, so two calls in the same second share one
            // folder, which is why numbered file names are tried.
            string curFolder = createSubFolder(accountNae);
            if (curFolder == null)
            {
                return;
            }
            try
            {
                string filepath = Path.Combine(curFolder, action + "_" + result.ToString() + ".xml");
                if (File.Exists(filepath))
                {
                    // Tries suffixes _1 to _99; for example, if Hire_Success.xml exists,
                    // Hire_Success_1.xml is used next. If all are taken, the loop ends on _99 and
                    // that file is overwritten.
                    for (int i = 1; i < 100; i++)
                    {
                        filepath = Path.Combine(curFolder, action + "_" + result.ToString() + "_" + i.ToString() + ".xml");
                        if (!File.Exists(filepath))
                        {
                            break;
                        }
                    }
                }
                content = content.Trim();
                // Only the first and last characters are checked: "plain text" becomes
                // <Action>plain text</Action>, and null content throws and is caught below.
                if (!content.StartsWith("<") || !content.EndsWith(">"))
                {
                    content = "<Action>" + content + "</Action>";
                }
                File.WriteAllText(filepath, content);
            }
            catch (Exception ee)
            {
                LoggerSimple.LogError(accountNae, "Failed to add actiom log: " + action + ". Error: " + ee.Message);
            }
        }
        private string createSubFolder(string accountName)
        {
            try
            {
                string audifolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, actionLogFolder);
                if (!Directory.Exists(audifolder))
                {
                    Directory.CreateDirectory(audifolder);
                }
                string accFolder = Path.Combine(audifolder, accountName);
                if (!Directory.Exists(accFolder))
                {
                    Directory.CreateDirectory(accFolder);
                }

                DateTime dt = DateTime.Now;
                // Folder name is month_day_year_hour_minute_second with a 24-hour clock.
                string subfolder = Path.Combine(accFolder, dt.ToString("MM_dd_yyyy_HH_mm_ss"));
                if (!Directory.Exists(subfolder))
                {
                    Directory.CreateDirectory(subfolder);
                }
                return subfolder;
            }
            catch (Exception e)
            {
                LoggerSimple.LogError(accountName, "Failed to created action log folder", e);
            }
            // Returns null on any failure, and addActionLog then writes nothing.
            return null;
        }

    }
}
