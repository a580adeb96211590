using System;
using System.IO;
using System.IO.Compression;
using System.Net.Http;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Diagnostics;
using Newtonsoft.Json;

namespace SelvaTor.Update
{
    /// <summary>
    /// Two update paths: a zip fetched by a local update script, named in the version file, and an
    /// MSI installer found on the downloads page.
    /// </summary>
    public static class DesktopUpdater
    {
        
        public static void updateApp(string fileName)
        {
            // The script must sit in the update folder under the base directory. Without it the
            // app logs the problem and keeps running.
            string scriptPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update/update.cmd");        
            // fileName is given without extension; ".zip" is appended here.
            string downloadUrl = "https://storage.googleapis.com/bralafen-downloads/" + fileName + ".zip";         
            if (!File.Exists(scriptPath))
            {
                LoggerSimple.LogInfo("Update script not found!");
                return;
            }    
            try
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = scriptPath,
                    Arguments = "\"" + downloadUrl + "\"",
                    UseShellExecute = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                };
                Process.Start(psi);
                // On success, Environment.Exit ends the process, so no caller code after updateApp
                // runs.
                Thread.Sleep(2000);
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogInfo("Error starting update: " + ex.Message);
            }
        }
        /// <summary>
        /// async void: callers cannot await it, and every failure is only logged. The update runs
        /// without any version comparison.
        /// </summary>
        public static async void checkAndUpdateApp()
        {
            try
            {
                updateApp((await getVersionFromWeb()).zipFileName);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("", "Failed to check updates", ex);
            }
        }

        // Check the downloads page for a newer .msi installer, ask the user, then
        // download it and hand it off to msiexec.
        public static async Task CheckForMsiUpdateAsync()
        {
            try
            {
                Version currentVersion = Assembly.GetEntryAssembly().GetName().Version;
                MsiUpdateInfo latest = await GetLatestMsiFromWeb();

                if (latest == null || latest.Version == null)
                {
                    LoggerSimple.LogInfo("Update check: could not find the download version on bralafen.com.");
                    MessageBox.Show(
                        "Could not check for updates. Please check your internet connection and try again, or download the latest version from https://bralafen.com/downloads.",
                        "Check for Updates", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                Version latestVersion = latest.Version;

                if (latestVersion <= currentVersion)
                {
                    MessageBox.Show(
                        "You are up to date (version " + currentVersion + ").",
                        "Check for Updates", MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }

                MessageBoxResult result = MessageBox.Show(
                    "A new version is available: " + latest.Version + " (you have " + currentVersion + "). " +
                    "Would you like to download and install it now? This will close the app and start the installer.",
                    "Update Available",
                    MessageBoxButton.YesNo,
                    MessageBoxImage.Question);

                if (result != MessageBoxResult.Yes)
                {
                    return;
                }

                string msiPath = await DownloadMsiAsync(latest);
                if (msiPath == null)
                {
                    MessageBox.Show(
                        "The update could not be downloaded. Please try again later, or download it from https://bralafen.com/downloads.",
                        "Update", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }

                // Launch the MSI installer and exit this app so the installer can replace the
                // files without a locked-file conflict.
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = "msiexec.exe",
                    Arguments = "/i \"" + msiPath + "\"",
                    UseShellExecute = true
                };
                Process.Start(psi);
                Thread.Sleep(2000);
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("", "Failed to check for updates", ex);
                MessageBox.Show(
                    "Could not check for updates. Please try again later, or download the latest version from https://bralafen.com/downloads.",
                    "Check for Updates", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        private static async Task<MsiUpdateInfo> GetLatestMsiFromWeb()
        {
            using (HttpClient client = new HttpClient())
            {
                client.Timeout = TimeSpan.FromSeconds(15);
                string html = await client.GetStringAsync("https://bralafen.com/downloads");

                // Group 1 is the href and group 2 the version digits. Only the first match on the
                // page is used.
                Match match = Regex.Match(html, @"href=""([^""]*Bralafen_Setup_([0-9._]+)_version[0-9_]+\.msi)""");
                if (!match.Success)
                {
                    return null;
                }

                Version version;
                // Underscores become dots, so "5_3_1" parses as 5.3.1. Fewer than two or more than
                // four parts fail TryParse and give null.
                if (!Version.TryParse(match.Groups[2].Value.Replace('_', '.'), out version))
                {
                    return null;
                }

                string downloadUrl = match.Groups[1].Value;
                return new MsiUpdateInfo
                {
                    Version = version,
                    DownloadUrl = downloadUrl,
                    FileName = downloadUrl.Substring(downloadUrl.LastIndexOf('/') + 1)
                };
            }
        }

        private static async Task<string> DownloadMsiAsync(MsiUpdateInfo latest)
        {
            try
            {
                // Saved in the temp folder under the page's file name; WriteAllBytes overwrites an
                // existing file of that name.
                string msiPath = Path.Combine(Path.GetTempPath(), latest.FileName);
                using (HttpClient client = new HttpClient())
                {
                    // The download gets 5 minutes, against 15 seconds for the page, and the whole
                    // file is held in memory before writing.
                    client.Timeout = TimeSpan.FromMinutes(5);
                    byte[] fileData = await client.GetByteArrayAsync(latest.DownloadUrl);
                    File.WriteAllBytes(msiPath, fileData);
                }
                return msiPath;
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("", "Failed to download update", ex);
                // Any download or write failure becomes null, which the caller turns into a
                // message to the user.
                return null;
            }
        }
                    
                   
        /// <summary>
        /// Network and JSON errors are not caught here; both callers catch them.
        /// </summary>
        public static async Task<UpdateInfo> getVersionFromWeb()
        {
           
            UpdateInfo updateInfo = new UpdateInfo();
            string url = "https://storage.googleapis.com/bralafen-downloads/version.json";
            string path = AppDomain.CurrentDomain.BaseDirectory;
            using (HttpClient client = new HttpClient())
            {
                string response = await client.GetStringAsync(url);
                updateInfo = JsonConvert.DeserializeObject<UpdateInfo>(response);
            }
            return updateInfo;
        }

        public static async Task<Tuple<bool,UpdateInfo>> CheckUpdateAvailable()
        {
            UpdateInfo updateInfo = new UpdateInfo();
            try
            {
                LoggerSimple.LogInfo("Checking for updates ");
                Version assemblyVersion = Assembly.GetEntryAssembly().GetName().Version;
                updateInfo = await getVersionFromWeb();
                if (updateInfo.minimumVersion > assemblyVersion)
                {
                    LoggerSimple.LogInfo("Update available.");
                    if (System.Windows.MessageBox.Show("Update available. Would you like to download and update now?",
                    "Update Now",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        updateApp(updateInfo.zipFileName);
                    }
                    // Returns true even when the user answers No. After Yes and a successful
                    // start, the process has already exited.
                    return new Tuple<bool,UpdateInfo>(true,updateInfo);
                }
                else
                {
                    LoggerSimple.LogInfo("No updates available.");
                    return new Tuple<bool, UpdateInfo>(false,updateInfo);
                }                
            }
            catch (Exception ex)
            {
                LoggerSimple.LogError("", "Failed to check updates", ex);                
            }

            // Reached only after an exception, and the UpdateInfo is null.
            return new Tuple<bool, UpdateInfo>(false,null);

        }

        /// <summary>
        /// Only top-level files of extractPath are deleted; subfolders are kept. The zip is deleted
        /// only after extraction succeeds, and errors are only logged.
        /// </summary>
        private static void ExtractZip(string zipFilePath, string extractPath)
        {
            try
            {
                if (File.Exists(zipFilePath))
                {
                    // Delete all existing files in the extract directory
                    string[] existingFiles = Directory.GetFiles(extractPath);
                    foreach (string file in existingFiles)
                    {
                        File.Delete(file);
                    }

                    // Extract the ZIP file
                    ZipFile.ExtractToDirectory(zipFilePath, extractPath);
                    File.Delete(zipFilePath);

                }
                else
                {
                    LoggerSimple.LogInfo("Error: ZIP file not found.");
                }
            }
            catch (Exception ex)
            {
                LoggerSimple.LogInfo("Error during extraction: " + ex.Message);
            }
        }
    }
}
