/*
 * Static helpers that shrink a photo to a small JPEG and convert between string lists and
 * comma-separated text. They also read typed values from string-keyed dictionaries, copy directory
 * trees with their access rules and timestamps, and merge template and account data. Others split
 * a CSV line with quoted cells and format a date in the current culture's short pattern. No method
 * keeps state between calls.
 */
using log4net;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.ActiveDirectory;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Web.Services.Protocols;
using BelneZo;

namespace SelvaTor
{
    public class Util
    {
        /// <summary>
        /// Linear search of the installed encoders by exact MIME type; returns null when none
        /// matches.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int j;
            ImageCodecInfo[] encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        /// <summary>
        /// Stretches the image to exactly 96x96, ignoring aspect ratio, then encodes it as JPEG at
        /// qualities 80, 70 and so on down to 10. It returns the first encoding under 102400 bytes,
        /// or null if even quality 10 is too large. Image.FromStream throws for data it cannot
        /// decode.
        /// </summary>
        public static byte[] normalizeJPegImage(byte[] imgdata)
        {
            Image newThumbPhoto = Util.ResizeImage(Image.FromStream(new MemoryStream(imgdata)), new Size(96, 96), false);

            ImageCodecInfo myImageCodecInfo;
            EncoderParameter myEncoderParameter;
            EncoderParameters myEncoderParameters;

            myImageCodecInfo = GetEncoderInfo("image/jpeg");
            for (long i = 80; i > 0 ; i-=10)
            {
                MemoryStream ms = new MemoryStream();
                myEncoderParameters = new EncoderParameters(1);
                myEncoderParameter = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, i);
                myEncoderParameters.Param[0] = myEncoderParameter;
                newThumbPhoto.Save(ms, myImageCodecInfo, myEncoderParameters);
                
                if (ms.Length < (102400))
                {
                    return ms.ToArray();
                }
            }
            return null;
        }

        /// <summary>
        /// With preserveAspectRatio, the smaller scale factor is used so the result fits inside
        /// size. For example, 400x200 into 96x96 gives factors 0.24 and 0.48; 0.24 wins and the
        /// result is 96x48. The (int) casts truncate. Otherwise the image is stretched to size
        /// exactly. Always returns a new Bitmap.
        /// </summary>
        public static System.Drawing.Image ResizeImage(System.Drawing.Image image, System.Drawing.Size size, bool preserveAspectRatio = true)
        {
            int newWidth;
            int newHeight;
            if (preserveAspectRatio)
            {
                int originalWidth = image.Width;
                int originalHeight = image.Height;
                float percentWidth = (float)size.Width / (float)originalWidth;
                float percentHeight = (float)size.Height / (float)originalHeight;
                float percent = percentHeight < percentWidth ? percentHeight : percentWidth;
                newWidth = (int)(originalWidth * percent);
                newHeight = (int)(originalHeight * percent);
            }
            else
            {
                newWidth = size.Width;
                newHeight = size.Height;
            }
            System.Drawing.Image newImage = new System.Drawing.Bitmap(newWidth, newHeight);
            using (System.Drawing.Graphics graphicsHandle = System.Drawing.Graphics.FromImage(newImage))
            {
                graphicsHandle.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphicsHandle.DrawImage(image, 0, 0, newWidth, newHeight);
            }
            return newImage;
        }

        /// <summary>
        /// Appends a comma after every item, including the last, so a and b give "a,b,"; an empty
        /// sequence gives an empty string.
        /// </summary>
        public static string toCSString(IEnumerable<string> iList)
        {
            StringBuilder csbuider = new StringBuilder();
            foreach (var item in iList)
            {
                csbuider.Append(item);
                csbuider.Append(',');
            }
            return csbuider.ToString();
        }
        /// <summary>
        /// Null or blank input gives an empty collection. Otherwise the text is split on commas and
        /// only pieces longer than one character are kept, untrimmed. The empty piece left by
        /// toCSString's trailing comma is dropped, and so is any one-character value: "a,bc,"
        /// yields only "bc".
        /// </summary>
        public static BlockingCollection<string> toList(String csstring)
        {
            BlockingCollection<string> items = new BlockingCollection<string>();
            if (string.IsNullOrWhiteSpace(csstring))
                return items;

            foreach (var item in csstring.Split(','))
            {
                if (item.Length > 1)
                    items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// A missing key or null value gives defaultVal, and a real bool is returned as is.
        /// Otherwise the value's text must be "true" or "false" ignoring case, or an exception is
        /// thrown. For example, "TRUE" gives true and "yes" throws.
        /// </summary>
        public static bool getDataAsBool(IDictionary<string, object> map, string key, bool defaultVal)
        {
            if (map.ContainsKey(key))
            {
                object data = map[key];
                if (data == null)
                    return defaultVal;
                if (data is bool)
                    return (bool)data;
                else if (String.Equals("true", data.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    return true;
                else if (String.Equals("false", data.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    return false;
                else
                    throw new Exception("Invalid data type. Expect 'bool' but it is: " + data.GetType());
            }
            return defaultVal;
        }
        /// <summary>
        /// A missing key or null value gives defaultVal; any other value is returned through
        /// ToString.
        /// </summary>
        public static string getDataAsString(IDictionary<string, object> map, string key, string defaultVal)

        {
            if (map.ContainsKey(key))
            {
                object data = map[key];
                if (data == null)
                    return defaultVal;
                if (data is string)
                    return (string)data;
                return data.ToString();
            }
            return defaultVal;
        }
        public static string getDataAsString(IDictionary<string, object> map, string key)
        {
            return getDataAsString(map, key, "");
        }
        /// <summary>
        /// A missing key or null value gives DateTime.MinValue. Otherwise the text is parsed with
        /// the current culture, and DateTime.Parse throws on text it cannot read.
        /// </summary>
        public static DateTime getDataAsDateTime(IDictionary<string, object> map, string key)
        {
            if (map.ContainsKey(key))
            {
                object data = map[key];
                if (data == null)
                    return new DateTime();
                if (data is string)
                    return DateTime.Parse((string)data);
                return DateTime.Parse(data.ToString());
            }
            return new DateTime();
        }

        /// <summary>
        /// A missing key or null value gives defaultValue. Any other value is parsed, so
        /// non-numeric or out-of-range text throws instead of falling back; "42" gives 42, while
        /// 3.5 throws.
        /// </summary>
        public static int getDataAsInt(IDictionary<string, object> map, string key, int defaultValue)
        {
            if (map.ContainsKey(key))
            {
                object data = map[key];
                if (data == null)
                    return defaultValue;
                if (data is string)
                    return int.Parse((string)data);
                return int.Parse(data.ToString());
            }
            return defaultValue;
        }

        /// <summary>
        /// Copies the whole tree recursively; nothing here deletes the source.
        /// </summary>
        public static void DirectoryMove(string termusername, string sourceDirName, string destDirName)
        {
            DirectoryCopy(termusername, sourceDirName, destDirName, true);            
        }

        /// <summary>
        /// Recursively copies files and subdirectories along with their access rules and their
        /// creation, last-access and last-write times. A failure on one file or subdirectory is
        /// logged and skipped so the rest still copy. Failures reading the source or creating the
        /// destination propagate to the caller.
        /// </summary>
        public static void DirectoryCopy(string termusername, string sourceDirName, string destDirName, bool copySubDirs)
        {
            LoggerSimple.LogInfo(termusername, "Info: Copying Data from " + sourceDirName + " to " + destDirName);
            // Get the subdirectories for the specified directory.
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                try
                {
                    FileSecurity fSecurity = file.GetAccessControl();
                    // Protects the rule set and keeps inherited rules as explicit ones, so the
                    // copy keeps the source's effective permissions instead of inheriting from its
                    // new parent. The object is applied only to the copy, so the source is
                    // unchanged.
                    fSecurity.SetAccessRuleProtection(true, true);

                    string destFilePathName = Path.Combine(destDirName, file.Name);
                    string sourceFilePathName = Path.Combine(sourceDirName, file.Name);

                    file.CopyTo(destFilePathName, true);
                    var info = new FileInfo(destFilePathName);
                    info.SetAccessControl(fSecurity);

                    // Times are set after the copy and the access rules, so they replace the times
                    // the copy gave the new file.
                    File.SetCreationTime(destFilePathName, File.GetCreationTime(sourceFilePathName));
                    File.SetLastAccessTime(destFilePathName, File.GetLastAccessTime(sourceFilePathName));
                    File.SetLastWriteTime(destFilePathName, File.GetLastWriteTime(sourceFilePathName));
                }
                catch (Exception e)
                {
                    LoggerSimple.LogError(termusername, "Error" + e);
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    try
                    {
                        DirectorySecurity fSecurity = subdir.GetAccessControl();
                        fSecurity.SetAccessRuleProtection(true, true);

                        string destFilePathName = Path.Combine(destDirName, subdir.Name);
                        string sourceFilePathName = Path.Combine(sourceDirName, subdir.Name);

                        // The subdirectory's contents are copied first and its times are set
                        // afterwards. Otherwise, writing files into it would change its last-write
                        // time again.
                        DirectoryCopy(termusername, subdir.FullName, destFilePathName, copySubDirs);
                        var info = new DirectoryInfo(destFilePathName);
                        info.SetAccessControl(fSecurity);

                        Directory.SetCreationTime(destFilePathName, Directory.GetCreationTime(sourceFilePathName));
                        Directory.SetLastAccessTime(destFilePathName, Directory.GetLastAccessTime(sourceFilePathName));
                        Directory.SetLastWriteTime(destFilePathName, Directory.GetLastWriteTime(sourceFilePathName));
                    }
                    catch (Exception e)
                    {
                        LoggerSimple.LogError(termusername, "Failed to copy directory", e);
                    }
                }
            }
        }

        /// <summary>
        /// Builds accountData in layers. Template values come first and fill only keys that are
        /// still null. Then the account's name, encrypted password and every one of its keys are
        /// written. The CN fallback runs last, after all those values are in place.
        /// </summary>
        public static void mergeAccountData(ITemplate template, IAccount account, ref IAccount accountData)
        {
            mergeTemplateData(template, ref accountData);
            accountData.Name = account.Name;
            accountData.PasswordEncrypted = account.PasswordEncrypted;

            foreach (var key in account.Keys)
            {
                accountData.setAccountData(key, account[key]);
            }

            if (!accountData.ContainsKey("UserConfig_AD_CNName") || string.IsNullOrWhiteSpace((string)accountData["UserConfig_AD_CNName"]))
            {
                // we populate CN name as the name of the account for uniqueness
                accountData["UserConfig_AD_CNName"] = account.Name;
            }
        }

        /// <summary>
        /// Walks the template and its children depth-first, setting a value only where
        /// getAccountData returns null. The first template to supply a key wins, parents before
        /// children; later duplicates are only logged. Each child must be a Template, or the cast
        /// throws.
        /// </summary>
        public static void mergeTemplateData(ITemplate template, ref IAccount accountData)
        {
            foreach (var item in template.getTemplateItems())
            {
                if (accountData.getAccountData(item.Name) == null)
                    accountData.setAccountData(item.Name, item.Value);
                else
                    LoggerSimple.LogDebug("Duplicate template item found: {0}", item.Name);
            }

            if (template.getChildTemplates() != null)
            {
                foreach (var item in template.getChildTemplates())
                {
                    mergeTemplateData((Template)item, ref accountData);
                }
            }
        }

        /// <summary>
        /// Returns a new collection with every item that does not equal p, so all matches are
        /// removed and cvps itself is left unchanged. Items must not be null, since Equals is
        /// called on each one.
        /// </summary>
        public static BlockingCollection<T> removeItem<T>(BlockingCollection<T> cvps, T p)
        {
            BlockingCollection<T> items = new BlockingCollection<T>();
            foreach (T item in cvps)
            {
                if (!item.Equals(p))
                    items.Add(item);
            }
            return items;
        }

        /// <summary>
        /// Removes spaces and tabs only; other whitespace, such as newlines, stays.
        /// </summary>
        internal static string removeSpaces(string str)
        {
            return str.Replace(" ", "").Replace("\t", "");
        }

        /// <summary>
        /// Empties the collection in place by taking items until TryTake finds none.
        /// </summary>
        public static void clearConcurrentList<T>(BlockingCollection<T> collection)
        {
            T item;
            while (collection.TryTake(out item))
            {
            }
        }

        /// <summary>
        /// Splits one CSV line in a single pass. Text inside double quotes is copied as is, commas
        /// included, and an unclosed quote takes the rest of the line. Commas outside quotes end a
        /// cell, and each cell is trimmed. For example, x, "1,2" ,y gives x, 1,2 and y. Doubled
        /// quotes are not unescaped, so "a""b" gives ab. An empty line yields one empty cell.
        /// </summary>
        public static string[] getColumnValues(string line)
        {
            IList<string> cellsList = new List<string>();
            char[] cellchars = line.ToCharArray();
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < cellchars.Length; i++)
            {
                char c = cellchars[i];
                switch (c)
                {
                    case '"':
                        ++i;
                        for (; i < cellchars.Length; ++i)
                        {
                            if (cellchars[i] == '"')
                                break;
                            sb.Append(cellchars[i]);
                        }
                        break;
                    case ',':
                        cellsList.Add(sb.ToString().Trim());
                        sb.Clear();
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }
            cellsList.Add(sb.ToString().Trim());
            return cellsList.ToArray();
        }

        /// <summary>
        /// Uses the current culture's short date pattern and widens a lone M or d to two digits.
        /// For example, M/d/yyyy becomes MM/dd/yyyy, so month 3, day 5 prints as 03/05 before the
        /// year.
        /// </summary>
        public static string getTaskScheduleDate(DateTime dt)
        {
            String datePatern = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            if (datePatern.IndexOf("MM") < 0)
            {
                datePatern = datePatern.Replace("M", "MM");
            }
            if (datePatern.IndexOf("dd") < 0)
            {
                datePatern = datePatern.Replace("d", "dd");
            }
            LoggerSimple.LogInfo("Short date format: " + datePatern);
            return dt.ToString(datePatern, System.Globalization.CultureInfo.CurrentCulture);
        }
    }
}
