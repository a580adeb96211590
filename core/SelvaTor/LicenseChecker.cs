/*
 * Gates app start-up on the stored license. ExecuteLicenseChecker reads the license from
 * PersistSettingCommon. An invalid license gets a buy-or-renew prompt and the LicenseKey dialog,
 * and the app shuts down unless the license then passes IsLicenseOnlineValidAsync. A locally
 * valid, non-trial license with raw key data is also checked through OnlineLicenseChecker; a
 * rejection leads down the same prompt-and-dialog path, while an unreachable server is logged and
 * ignored. A license that gets through may raise a one-time expiry alert per threshold, and the
 * alert flags are saved back.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Windows;

namespace SelvaTor
{
    public static class LicenseChecker
    {
        public static async Task ExecuteLicenseChecker(Window window)
        {
            PersistSettingCommon settingsCommom = PersistSettingCommon.getInstance();
            License license = settingsCommom.getLicense();
            // An invalid local license never goes straight to the online check; it must first go
            // through the dialog and then pass IsLicenseOnlineValidAsync.
            if (!license.isValid())
            {
                ShowBuyOrRenewPrompt();
                new LicenseKey() { WindowStartupLocation = WindowStartupLocation.CenterOwner }.ShowDialog();

                // getLicense is called again rather than reusing license, so the check sees what
                // is stored after the dialog closes.
                if (!await IsLicenseOnlineValidAsync(settingsCommom.getLicense()))
                {
                    Application.Current.Shutdown();
                    return;
                }
            }
            else
            {
                // Even though the local date-based check passed, validate the key
                // against the online license server so revoked licenses
                // can no longer be used to run the app.
                // If the license server cannot be reached, the valid local license is trusted.
                if (!license.trial && !string.IsNullOrWhiteSpace(license.RawData))
                {
                    try
                    {
                        OnlineLicenseChecker.CheckResult result = await OnlineLicenseChecker.CheckAsync(license.RawData, license.EMail);
                        // A null result, such as a JSON body of null, is treated as a pass; only
                        // an explicit valid of false rejects.
                        if (result != null && !result.Valid)
                        {
                            LoggerSimple.LogError("License", "Online license check rejected this license: " + result.Message);
                            ShowBuyOrRenewPrompt(result.Message);
                            new LicenseKey() { WindowStartupLocation = WindowStartupLocation.CenterOwner, OnlineRejectionReason = result.Message }.ShowDialog();
                            if (!await IsLicenseOnlineValidAsync(settingsCommom.getLicense()))
                            {
                                Application.Current.Shutdown();
                            }
                            // Returns whether or not the re-check passed, so a rejected license
                            // never reaches the expiry alerts below.
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        // Timeouts, non-success status codes and unparsable JSON all land here,
                        // since CheckAsync throws for each of them.
                        LoggerSimple.LogError("License", "Online license check unreachable, trusting local license", ex);
                    }
                }

                //now client can access its functionality
                bool showExpiringAlert = false;
                // Each threshold is tested on its own, so one run can set several flags yet show
                // only one alert. For example, at 5 days left with no flags set, the 30 and 7 day
                // flags are both set; at 2 days left, the 3 and 2 day flags are set.
                if (license.daysToExpiration() <= 30 && license.thirtydaysAlertShown == false)
                {
                    license.thirtydaysAlertShown = true;
                    showExpiringAlert = true;
                }
                if (license.daysToExpiration() <= 7 && license.sevendaysAlertShown == false)
                {
                    license.sevendaysAlertShown = true;
                    showExpiringAlert = true;
                }
                if (license.daysToExpiration() <= 3 && license.threedaysAlertShown == false)
                {
                    license.threedaysAlertShown = true;
                    showExpiringAlert = true;
                }
                if (license.daysToExpiration() <= 2 && license.twodaysAlertShown == false)
                {
                    license.twodaysAlertShown = true;
                    showExpiringAlert = true;
                }
                if (license.daysToExpiration() <= 1 && license.onedaysAlertShown == false)
                {
                    license.onedaysAlertShown = true;
                    showExpiringAlert = true;
                }
                if (showExpiringAlert)
                {
                    if (MessageBox.Show("Your license will expire in " + license.validForDays + " days — click Yes to renew now at bralafen.com.",
                        "license expiration alert",
                        MessageBoxButton.YesNo,
                        MessageBoxImage.Information) == MessageBoxResult.Yes)
                    {
                        Process.Start(new ProcessStartInfo { FileName = "https://www.bralafen.com/productandservices", UseShellExecute = true });
                    }
                    // Saved only when an alert was shown, so the flags persist and the same
                    // threshold does not alert again on a later start.
                    settingsCommom.SaveLicense(license);
                }
            }
        }

        /// <summary>
        /// The optional reason, when not blank, goes between the fixed opening and the question;
        /// Yes opens the purchase page in the default browser.
        /// </summary>
        private static void ShowBuyOrRenewPrompt(string reason = null)
        {
            string message = "Your license is not valid.";
            if (!string.IsNullOrWhiteSpace(reason))
            {
                message = message + " " + reason;
            }
            message = message + " Would you like to buy or renew your license now? You can also contact support@bralafen.com.";
            if (MessageBox.Show(message,
                "License",
                MessageBoxButton.YesNo,
                MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                Process.Start(new ProcessStartInfo { FileName = "https://bralafen.com/buy-or-renew", UseShellExecute = true });
            }
        }

        /// <summary>
        /// Returns false at once for a license that fails isValid, and true without any network
        /// call for a trial license or one with no raw key data.
        /// </summary>
        private static async Task<bool> IsLicenseOnlineValidAsync(License license)
        {
            if (!license.isValid())
            {
                return false;
            }
            if (license.trial || string.IsNullOrWhiteSpace(license.RawData))
            {
                return true;
            }
            try
            {
                OnlineLicenseChecker.CheckResult result = await OnlineLicenseChecker.CheckAsync(license.RawData, license.EMail);
                return result == null || result.Valid;
            }
            catch (Exception ex)
            {
                // An unreachable server is treated as a pass, so this returns true.
                LoggerSimple.LogError("License", "Online license re-check unreachable, trusting local license", ex);
                return true;
            }
        }
    }

    /// <summary>
    /// Validates a license key against the online license server.
    /// </summary>
    public static class OnlineLicenseChecker
    {
        private const string CheckUrl = "https://script.google.com/macros/s/YOUR_SCRIPT_DEPLOYMENT_ID/exec";
        /// <summary>
        /// Limits the whole request to ten seconds; when it elapses, PostAsync throws, and callers
        /// catch that.
        /// </summary>
        private static readonly TimeSpan Timeout = TimeSpan.FromSeconds(10);

        public class CheckResult
        {
            [Newtonsoft.Json.JsonProperty("valid")]
            public bool Valid { get; set; }
            [Newtonsoft.Json.JsonProperty("status")]
            public string Status { get; set; }
            [Newtonsoft.Json.JsonProperty("validTo")]
            public string ValidTo { get; set; }
            [Newtonsoft.Json.JsonProperty("email")]
            public string Email { get; set; }
            [Newtonsoft.Json.JsonProperty("message")]
            public string Message { get; set; }
        }

        public static async Task<CheckResult> CheckAsync(string key, string email)
        {
            using (System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = Timeout })
            {
                // A null key or email is sent as an empty string, giving a body such as
                // {"key":"","email":""}.
                string body = Newtonsoft.Json.JsonConvert.SerializeObject(new { key = key ?? "", email = email ?? "" });
                using (System.Net.Http.StringContent content = new System.Net.Http.StringContent(body, System.Text.Encoding.UTF8, "application/json"))
                using (System.Net.Http.HttpResponseMessage response = await client.PostAsync(CheckUrl, content))
                {
                    // Any non-2xx status throws here instead of the body being parsed.
                    response.EnsureSuccessStatusCode();
                    string json = await response.Content.ReadAsStringAsync();
                    // A field missing from the reply keeps its default, so an absent valid reads
                    // as false and counts as a rejection.
                    CheckResult result = Newtonsoft.Json.JsonConvert.DeserializeObject<CheckResult>(json);
                    return result;
                }
            }
        }
    }

    public class LicenseRequest
    {
        public String email { get; set; }
        public String validto { get; set; }
    }
}
