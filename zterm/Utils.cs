/*
 * Copies or moves directory trees, logging progress and errors under the given user name.
 * DirectoryMove copies with subfolders through DirectoryCopy and then deletes the source if the
 * trees match by count. DirectoryCopy creates the destination, copies each file with overwrite,
 * gives the copy the source's access rules as protected rules and restores its timestamps, then
 * recurses into subfolders and treats each folder the same way. A failing file or folder is logged
 * and skipped, so one error does not stop the rest of the copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows;
using System.Windows.Interop;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Management.Automation;
using System.Management.Automation.Runspaces;
using ZTerm.Logging;

namespace ZTerm
{
    public class Utils
    {
        //==================================================================
        // Directory Copy
        // http://msdn.microsoft.com/en-us/library/bb762914.aspx
        //
        public static void DirectoryMove(string termusername, string sourceDirName, string destDirName)
        {
            // The copy always includes subfolders. The source is only deleted when the file and
            // folder counts across all levels match, so a failed copy at any level keeps the source.
            Utils.DirectoryCopy(termusername, sourceDirName, destDirName, true);
            // Only totals are compared, and files already in the destination count too: 12 files
            // copied into a folder that held 2 more gives 12 against 14, so the source is kept.
            if ((Directory.GetFiles(sourceDirName, "*", SearchOption.AllDirectories).Length == Directory.GetFiles(destDirName, "*", SearchOption.AllDirectories).Length) &&
                (Directory.GetDirectories(sourceDirName, "*", SearchOption.AllDirectories).Length == Directory.GetDirectories(destDirName, "*", SearchOption.AllDirectories).Length))
            {
                // Recursive delete removes the entire source tree, files and subfolders.
                Directory.Delete(sourceDirName, true);
            }
        }

        public static void DirectoryCopy(string termusername, string sourceDirName, string destDirName, bool copySubDirs)
        {
            // Get the subdirectories for the specified directory.
            Logger.Log(termusername, "Info: Copying Data from " + sourceDirName + " to " + destDirName);
            DirectoryInfo dir = new DirectoryInfo(sourceDirName);
            DirectoryInfo[] dirs = dir.GetDirectories();

            if (!dir.Exists)
            {
                throw new DirectoryNotFoundException(
                    "Source directory does not exist or could not be found: "
                    + sourceDirName);
            }

            // If the destination directory doesn't exist, create it.
            if (!Directory.Exists(destDirName))
            {
                // CreateDirectory also creates any missing parent folders of the destination.
                Directory.CreateDirectory(destDirName);
            }

            // Get the files in the directory and copy them to the new location.
            FileInfo[] files = dir.GetFiles();
            foreach (FileInfo file in files)
            {
                try
                {
                    FileSecurity fileSecurity = file.GetAccessControl();
                    // Protecting the rules and keeping inherited ones as explicit entries means
                    // the copy keeps the source's effective permissions instead of inheriting from
                    // its new parent.
                    fileSecurity.SetAccessRuleProtection(true, true);
                    string temppath = Path.Combine(destDirName, file.Name);
                    string tempsource = Path.Combine(sourceDirName, file.Name);
                    // Overwrite is on, so an existing file of the same name in the destination is
                    // replaced.
                    file.CopyTo(temppath, true);
                    FileInfo fileInfo = new FileInfo(temppath);
                    fileInfo.SetAccessControl(fileSecurity);
                    // The copy gets a fresh creation time, so all three times are reset from the
                    // source after the copy and the access change.
                    File.SetCreationTime(temppath, File.GetCreationTime(tempsource));
                    File.SetLastAccessTime(temppath, File.GetLastAccessTime(tempsource));
                    File.SetLastWriteTime(temppath, File.GetLastWriteTime(tempsource));
                }
                catch (Exception ex)
                {
                    // Logged and skipped; the loop goes on with the next file.
                    Logger.Log(termusername, "Error: " + ex.Message);
                    //continue With rest of files
                }
            }

            // If copying subdirectories, copy them and their contents to new location.
            if (copySubDirs)
            {
                foreach (DirectoryInfo subdir in dirs)
                {
                    try
                    {
                        DirectorySecurity stSecurityRules = subdir.GetAccessControl();
                        stSecurityRules.SetAccessRuleProtection(true, true);
                        string temppath = Path.Combine(destDirName, subdir.Name);
                        string tempsource = Path.Combine(sourceDirName, subdir.Name);
                        // The subfolder is filled before its rules and times are set, so writing
                        // its children does not change the times restored afterwards.
                        DirectoryCopy(termusername, subdir.FullName, temppath, copySubDirs);
                        DirectoryInfo dirInfo = new DirectoryInfo(temppath);
                        dirInfo.SetAccessControl(stSecurityRules);
                        Directory.SetCreationTime(temppath, Directory.GetCreationTime(tempsource));
                        Directory.SetLastAccessTime(temppath, Directory.GetLastAccessTime(tempsource));
                        Directory.SetLastWriteTime(temppath, Directory.GetLastWriteTime(tempsource));
                    }
                    catch (Exception ex)
                    {
                        Logger.Log(termusername, "Error: " + ex.Message);
                        //continue With rest of files
                    }
                }
            }
        }
    }
}
