using System;
using System.IO;

namespace SelvaTor
{
    public static class FileUtils
    {
        /// <summary>
        /// True when the MSOnline PowerShell module (Microsoft Online Services Module) is in one of
        /// the folders PowerShell loads modules from.
        /// </summary>
        public static bool isMSOLInstalled()
        {
            string[] moduleFolders =
            {
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "WindowsPowerShell", "Modules"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "WindowsPowerShell", "v1.0", "Modules"),
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "WindowsPowerShell", "Modules")
            };
            foreach (string folder in moduleFolders)
            {
                if (Directory.Exists(Path.Combine(folder, "MSOnline")))
                    return true;
            }
            return false;
        }
    }
}
