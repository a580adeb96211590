/*
 * Collects summary messages both in a process-wide list and in a text file next to the
 * application. getSummaryReport joins the list as plain text or as HTML. clear empties only the
 * list, so the file keeps growing across runs while the report covers messages since the last
 * clear.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace SelvaTor
{
    public static class UserSummaryLogger
    {
        /// <summary>
        /// The file sits in the application's base directory and is appended to, never truncated,
        /// by this class.
        /// </summary>
        private static string ZTERMLogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "User_Summary_Data.txt");
        private static List<string> perAccountLogs = new List<string>();
        /// <summary>
        /// Any message containing "Password" (an ordinal, case-sensitive match) is dropped from
        /// both the list and the file. A message containing "password" in lower case is kept.
        /// </summary>
        public static void Log(string message)
        {
            // ignore user password, even if it passed in.
            if (!message.Contains("Password"))
            {
                perAccountLogs.Add(message);
                // The file is reopened on every call. An I/O failure here throws after the message
                // has already been added to the list.
                File.AppendAllText(ZTERMLogPath, message + Environment.NewLine);
            }
        }

        /// <summary>
        /// When asHtml is true each line ends with "&lt;br/&gt;" and no newline; otherwise each
        /// line ends with Environment.NewLine. An empty list gives an empty string.
        /// </summary>
        public static string getSummaryReport(bool asHtml)
        {
            
            StringBuilder stringBuilder = new StringBuilder();
            foreach (var log in perAccountLogs)
            {
                stringBuilder.Append(log);
                // this log may used for email body, html format requires <br/> at the end of each line
                if (asHtml)
                {
                    stringBuilder.Append("<br/>");
                }
                else
                {
                    stringBuilder.Append(Environment.NewLine);
                }
            }
            return stringBuilder.ToString();

        }

        public static void clear()
        {
            // The file at ZTERMLogPath is left untouched.
            perAccountLogs.Clear();
        }
    }
}
