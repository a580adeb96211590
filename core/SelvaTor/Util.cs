/*
 * Static helpers used across the program: shrinking a picture into a small JPEG, turning string
 * lists to and from comma-joined text, reading typed values out of object dictionaries with
 * fallbacks, copying directory trees with their access rules and timestamps, merging template
 * defaults into account data, and formatting dates for scheduled tasks. The dictionary readers
 * share one pattern: a missing key or a null value gives the default, and other values are
 * converted from their string form. toCSString and toList work as a pair, with toList dropping the
 * empty piece left by the trailing comma that toCSString writes.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.Security.AccessControl;
using System.Collections.Concurrent;

namespace SelvaTor
{
    public class Util
    {
        /// <summary>
        /// Scans the installed encoders in order and returns null when none reports the given MIME
        /// type.
        /// </summary>
        private static ImageCodecInfo GetEncoderInfo(string mimeType)
        {
            int     j;
            ImageCodecInfo[]    encoders;
            encoders = ImageCodecInfo.GetImageEncoders();
            for (j = 0; j < encoders.Length; ++j)
            {
                if (encoders[j].MimeType == mimeType)
                    return encoders[j];
            }
            return null;
        }

        public static byte[] normalizeJPegImage(byte[] imgdata)
        {
            // Stretches the picture to exactly 96 by 96 pixels, ignoring the source aspect ratio,
            // because preserveAspectRatio is passed as false.
            Image   image = ResizeImage(Image.FromStream(new MemoryStream(imgdata)), new Size(96, 96), false);
            ImageCodecInfo  ici;

            ici = GetEncoderInfo("image/jpeg");
            // Tries qualities 80, 70 and so on down to 10, and returns the first encoding under
            // 102400 bytes; if even quality 10 is too large, the loop ends and the method returns
            // null.
            for (long q=80; q > 0; q-=10)
            {
                var ms = new MemoryStream();
                EncoderParameters ep = new EncoderParameters(1);
                ep.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality, q);
                image.Save(ms, ici, ep);                    
                if (ms.Length < 102400)
                {
                    return ms.ToArray();
                }
            }
            return null;
        } 

        #region resize image
        /// <summary>
        /// With aspect kept, both sides are scaled by the smaller of the two ratios so the result
        /// fits inside size: a 400x200 image into 96x96 gives ratios 0.24 and 0.48, so 0.24 is used
        /// and the result is 96x48. Without it, the image is drawn stretched to exactly size. A new
        /// Bitmap is returned and the source image is not disposed here.
        /// </summary>
        public static Image ResizeImage(Image image, Size size, bool preserveAspectRatio = true)
        {
            int     newWidth;
            int     newHeight;
            Image   newImage;

            if (preserveAspectRatio)
            {
                int originalWidth = image.Width;
                int originalHeight = image.Height;
                float percentWidth = (float)size.Width / (float)originalWidth;
                float percentHeight = (float)size.Height / (float)originalHeight;
                float percent = percentHeight < percentWidth ? percentHeight : percentWidth;
                // The int cast truncates, so a side can come out one pixel below the exact
                // product.
                newWidth = (int)(originalWidth * percent);
                newHeight = (int)(originalHeight * percent);
            }
            else
            {
                newWidth = size.Width;
                newHeight = size.Height;
            }
            newImage = new System.Drawing.Bitmap(newWidth, newHeight);
            using (Graphics graphicsHandle = Graphics.FromImage(newImage))
            {
                graphicsHandle.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                graphicsHandle.DrawImage(image, 0, 0, newWidth, newHeight);
            }
            return newImage;
        }
        #endregion

        
        /// <summary>
        /// covert a collection of string into a csv string.
        /// </summary>
        /// <param name="iList"></param>
        /// <returns></returns>
        public static string toCSString(IEnumerable<string> iList)
        {
            // Every item is followed by a comma, the last one included, so a and b give a,b, with
            // a trailing comma, and an empty list gives an empty string.
            StringBuilder   rs;

            rs = new StringBuilder();
            foreach (string str in iList)
            {
                rs.Append(str);
                rs.Append(',');
            }
            return rs.ToString();
        }

        /// <summary>
        /// Null, empty or whitespace input yields an empty collection. Only pieces longer than one
        /// character are kept, so the empty piece after a trailing comma is dropped: ab,cd, gives
        /// ab and cd. Pieces are not trimmed.
        /// </summary>
        public static BlockingCollection<string> toList(string csstring)
        {
            BlockingCollection<string>  rs;
            string[]                    items;

            rs = new BlockingCollection<string>();
            if (string.IsNullOrWhiteSpace(csstring))
                return rs;
             items = csstring.Split(',');
            foreach (string i in items)
            {
                if (i.Length > 1)
                    rs.Add(i);
            }
            return rs;
        }

        /// <summary>
        /// A missing key or a null value gives defaultVal, and a real bool is returned as it is.
        /// Otherwise the value's text must equal true or false ignoring case, and anything else,
        /// such as 1 or yes, throws.
        /// </summary>
        public static bool getDataAsBool(IDictionary<string, Object> map, string key, bool defaultVal)
        {
            Object     rs;
            if (map.ContainsKey(key))
            {
                rs = map[key];
                if (rs == null)
                    return defaultVal;
                else if (rs is bool)
                    return (bool)rs;
                else if ("true".Equals(rs.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    return true;
                else if ("false".Equals(rs.ToString(), StringComparison.CurrentCultureIgnoreCase))
                    return false;
                else
                    throw new Exception("Invalid data type. Expect 'bool' but it is: " + rs.GetType());
            }
            return defaultVal;
        }

        /// <summary>
        /// Values that are not strings come back through ToString, so a boxed int 5 gives the text
        /// 5.
        /// </summary>
        public static string getDataAsString(IDictionary<string, Object> map, string key, string defaultVal)
        {
            Object     rs;
            if (map.ContainsKey(key))
            {
                rs = map[key];
                if (rs == null)
                    return defaultVal;
                else if (rs is string)
                    return (string)rs;
                else
                    return rs.ToString();
            }
            return defaultVal;
        }

        /// <summary>
        /// A missing key or a null value gives an empty string.
        /// </summary>
        public static string getDataAsString(IDictionary<string, Object> map, string key)
        {
            return getDataAsString(map, key, "");
        }

        /// <summary>
        /// A missing key or a null value gives false; other values follow the rules of the
        /// three-argument overload, including its exception.
        /// </summary>
        public static bool getDataAsBool(IDictionary<string, Object> map, string key)
        {
            return getDataAsBool(map, key, false);
        }

        /// <summary>
        /// A missing key or a null value gives 0.
        /// </summary>
        public static int getDataAsInt(IDictionary<string, Object> map, string key)
        {
            return getDataAsInt(map, key, 0);
        }

        /// <summary>
        /// A missing key or a null value gives new DateTime(0), the zero-tick date, which callers
        /// can test for in place of null. Other values are parsed from their text with the current
        /// culture, and text that is not a date throws from DateTime.Parse.
        /// </summary>
        public static DateTime getDataAsDateTime(IDictionary<string, Object> map, string key)
        {
            Object      val;

            if (map.ContainsKey(key))
            {
                val = map[key];
                if (val == null)
                    return new DateTime(0);
                else if (val is string)
                    return DateTime.Parse((string)val);
                else
                    return DateTime.Parse(val.ToString());
            }
            return new DateTime(0);
        }

        /// <summary>
        /// Values are parsed with int.Parse from their text, so a boxed long 7 gives 7, while 7.5
        /// or an empty string throws a FormatException.
        /// </summary>
        public static int getDataAsInt(IDictionary<string, Object> map, string key, int defaultValue)
        {
            Object      val;

            if (map.ContainsKey(key))
            {
                val = map[key];
                if (val == null)
                    return defaultValue;
                else if (val is string)
                    return int.Parse((string)val);
                else
                    return int.Parse(val.ToString());
            }
            return defaultValue;
        }

        /// <summary>
        /// Passes the arguments to DirectoryCopy with subdirectories included.
        /// </summary>
        public static void DirectoryMove(string termusername, string sourceDirName, string destDirName)
        {
            DirectoryCopy(termusername, sourceDirName, destDirName, true);
        }

        /// <summary>
        /// Copies the files of sourceDirName into destDirName, creating it if needed, and with
        /// copySubDirs recurses into every subdirectory. Each copied file and subdirectory gets the
        /// source's access rules with inheritance from its new parent turned off, plus the source's
        /// creation, access and write times. A failure on one file or subdirectory is logged and
        /// the loop moves on, so the copy can end partly done without throwing.
        /// </summary>
        public static void DirectoryCopy(string termusername, string sourceDirName, string destDirName, bool copySubDirs)
        {
            LoggerSimple.LogInfo(termusername, "Info: Copying Data from " + sourceDirName + " to " + destDirName);
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: "+ sourceDirName);
            }

            // If the destination directory does not exist, then create it.  
            if (!Directory.Exists(destDirName))
            {
                Directory.CreateDirectory(destDirName);
            }

            // Get the file contents of the directory to copy.  
            FileInfo[] files = dir.GetFiles();

            foreach (FileInfo file in files)
            {
                try
                {
                    // Get the security rules from the source file directory and apply them to the item we will be creating
                    FileSecurity rs = file.GetAccessControl();                

                    // Set IsProtected to true because we don't want access rules to be inherited from the parent directory
                    rs.SetAccessRuleProtection(true, true);

                    // Create the path to the new copy of the file.  
                    string temppath = Path.Combine(destDirName, file.Name);
                    // Used only to read the source file's timestamps below.
                    string srcpath = Path.Combine(sourceDirName, file.Name);

                    // Copy the file.  
                    file.CopyTo(temppath, true);

                    // Need an instance of FileInfo for SetAccessControl
                    FileInfo  af = new FileInfo(temppath);

                    // Call SetAccessControl with our new security rules from the source file directory
                    af.SetAccessControl(rs);


                    // Timestamps are set last, once the file exists at temppath and already
                    // carries its access rules.
                    System.IO.File.SetCreationTime(temppath, System.IO.File.GetCreationTime(srcpath));
                    System.IO.File.SetLastAccessTime(temppath, System.IO.File.GetLastAccessTime(srcpath));
                    System.IO.File.SetLastWriteTime(temppath, System.IO.File.GetLastWriteTime(srcpath));
                }
                catch (Exception e)
                {
                    // Logs the failure with the user name and carries on with the next file.
                    LoggerSimple.LogError(termusername, "Error"+ e);
                }
                    
            }

            // If copying subdirectories, copy them and their contents to new location.  
            if (copySubDirs)
            {
                // Each subdirectory is filled first and gets its rules and times only afterwards,
                // so writing its contents does not alter the times applied last.
                foreach (DirectoryInfo subdir in dirs)
                {
                    try
                    {
                        // Get the security rules from the source file directory and apply them to the item we will be creating
                        var directorySecurity = subdir.GetAccessControl();

                        // Set IsProtected to true because we don't want access rules to be inherited from the parent directory
                        directorySecurity.SetAccessRuleProtection(true, true);

                        // Create the path to the new copy of the directory.
                        string temppath = Path.Combine(destDirName, subdir.Name);
                        string srcpath = Path.Combine(sourceDirName, subdir.Name);


                        // Call the DirectoryCopy to copy the subdirectory.  
                        DirectoryCopy(termusername, subdir.FullName, temppath, copySubDirs);


                        // Need an instance of DirectoryInfo for SetAccessControl
                        DirectoryInfo  sp = new DirectoryInfo(temppath);

                        // Call SetAccessControl with our new security rules from the source file directory
                        sp.SetAccessControl(directorySecurity);

                        System.IO.Directory.SetCreationTime(temppath, System.IO.Directory.GetCreationTime(srcpath));
                        System.IO.Directory.SetLastAccessTime(temppath, System.IO.Directory.GetLastAccessTime(srcpath));
                        System.IO.Directory.SetLastWriteTime(temppath, System.IO.Directory.GetLastWriteTime(srcpath));

                    }
                    catch (Exception ex)
                    {
                        LoggerSimple.LogError(termusername, "Failed to copy directory", ex);
                    }
                }
            }
        }
        /// <summary>
        /// Fills accountData in three steps: template defaults for keys that are not yet set, then
        /// every value from account, overwriting any default with the same key, then
        /// UserConfig_AD_CNName set to account.Name when that key is missing or blank. Name and
        /// PasswordEncrypted are copied as they are.
        /// </summary>
        public static void mergeAccountData(ITemplate template, IAccount account, ref IAccount accountData)
        {
            mergeTemplateData(template, ref accountData);

            accountData.Name = account.Name;
            accountData.PasswordEncrypted = account.PasswordEncrypted;
            foreach (string key in account.Keys)
            {
                accountData.setAccountData(key, account[key]);
            }
            if (!accountData.ContainsKey("UserConfig_AD_CNName")
                || String.IsNullOrWhiteSpace((string)accountData["UserConfig_AD_CNName"]))
            {
                ((IDictionary<string, Object>)accountData)["UserConfig_AD_CNName"] = account.Name;
            }
        }
        /// <summary>
        /// Walks the template tree depth first, each template's items before those of its children.
        /// An item is written only when the account's value for its name is null, so the first
        /// template to supply a key wins and later duplicates are only logged.
        /// </summary>
        public static void mergeTemplateData(ITemplate template, ref IAccount accountData)
        {
            foreach (TemplateItem ti in template.getTemplateItems())
            {
                if (accountData.getAccountData(ti.Name)==null)
                {
                    accountData.setAccountData(ti.Name, ti.Value);                    
                }
                else
                {
                    LoggerSimple.LogDebug("Duplicate template item found: {0}", ti.Name);
                }
            }
            if (template.getChildTemplates() != null)
            {
                foreach (ITemplate child in template.getChildTemplates())
                {
                    mergeTemplateData((Template)child, ref accountData);
                }
            }
        }
        /// <summary>
        /// Builds a new collection holding every item not equal to p, so all matches are removed
        /// and cvps itself is left unchanged.
        /// </summary>
        public static BlockingCollection<T> removeItem<T>(BlockingCollection<T> cvps, T p)
        {
            BlockingCollection<T>  rs = new BlockingCollection<T>();
            foreach (T i in cvps)
            {
                if (!i.Equals(p))
                {
                    rs.Add(i);
                }
            }
            return rs;
        }

        /// <summary>
        /// Removes spaces and tabs only; other whitespace such as newlines stays.
        /// </summary>
        public static string  removeSpaces(string str)
        {
            return str.Replace(" ", "").Replace("\t", "");
        }

        /// <summary>
        /// Takes items until TryTake reports the collection empty, so the same collection object
        /// stays in place for anyone holding it.
        /// </summary>
        public static void      clearConcurrentList<T>(BlockingCollection<T> collection)
        {
            T   item;
            while (collection.TryTake(out item))
            {
            }
        }

        /// <summary>
        /// Splits one CSV line into trimmed fields. A double quote starts a quoted run copied up to
        /// the next quote, so commas inside it stay in the field and the quotes are dropped: a,
        /// "b,c" ,d gives a, b,c and d. An empty line gives one empty field, and n commas outside
        /// quotes give n+1 fields.
        /// </summary>
        public static string[] getColumnValues(string line)
        {
            IList<string>   rs = new List<string>();
            char[]          chars = line.ToCharArray();
            StringBuilder   strb = new StringBuilder();
            for (int j = 0; j < chars.Length; ++j)
            {
                switch (chars[j])
                {
                    case '"':
                        // Leaves j on the closing quote, which the outer loop's increment then
                        // steps past; a quote with no closing one runs to the end of the line.
                        for (++j; j < chars.Length; ++j)
                        {
                            if (chars[j] == '"')
                                break;
                            strb.Append(chars[j]);
                        }
                        break;
                    case ',':
                        rs.Add(strb.ToString().Trim());
                        strb.Clear();
                        break;
                    default:
                        strb.Append(chars[j]);
                        break;
                }
            }
            rs.Add(strb.ToString().Trim());
            return rs.ToArray();
        }

        /// <summary>
        /// Formats dt with the current culture's short date pattern, widened so month and day
        /// always have two digits: M/d/yyyy becomes MM/dd/yyyy. A pattern that already contains MM
        /// or dd is left unchanged for that part.
        /// </summary>
        public static string  getTaskScheduleDate(DateTime dt)
        {
            string  sdatefmt;
            sdatefmt = System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
            if (sdatefmt.IndexOf("MM")<0)
            {
                sdatefmt = sdatefmt.Replace("M", "MM");
            }
            if (sdatefmt.IndexOf("dd") < 0)
            {
                sdatefmt = sdatefmt.Replace("d", "dd");
            }
            LoggerSimple.LogInfo("Short date format: " + sdatefmt);
            return dt.ToString(sdatefmt, System.Globalization.CultureInfo.CurrentCulture);
        }
    }//class Util
}
