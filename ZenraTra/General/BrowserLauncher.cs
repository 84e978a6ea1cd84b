using System;
using System.Diagnostics;
using System.IO;

namespace ZenraTra.General
{
    /// <summary>
    /// Opens a file or URL in the default browser or in a named one
    /// </summary>
    public static class BrowserLauncher
    {
        /// <summary>
        /// Smart takes the first installed of Chrome, Firefox and Edge, else the default;
        /// IE and IExplorer are two names of the same browser
        /// </summary>
        public enum EBrowser { Default, Smart, Chrome, Edge, IE, IExplorer, Firefox }

        /// <summary>
        /// Program names of each named browser, looked for on the PATH
        /// </summary>
        private static string[] Executables(EBrowser eb)
        {
            switch (eb)
            {
                case EBrowser.Chrome: return new[] { "google-chrome", "google-chrome-stable", "chromium", "chromium-browser", "chrome" };
                case EBrowser.Edge: return new[] { "microsoft-edge", "microsoft-edge-stable", "msedge" };
                case EBrowser.IE:
                case EBrowser.IExplorer: return new[] { "iexplore" };
                case EBrowser.Firefox: return new[] { "firefox", "firefox-esr" };
            }
            return new string[0];
        }

        private static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        /// <summary>
        /// Full path of the first of the programs found on the PATH, or null
        /// </summary>
        private static string FindOnPath(string[] asNames)
        {
            string sPath = Environment.GetEnvironmentVariable("PATH") ?? "";
            foreach (string sName in asNames)
            {
                foreach (string sDir in sPath.Split(Path.PathSeparator))
                {
                    if (sDir.Length == 0)
                        continue;
                    string sfn = Path.Combine(sDir, IsWindows ? sName + ".exe" : sName);
                    if (File.Exists(sfn))
                        return sfn;
                }
            }
            return null;
        }

        /// <summary>
        /// True if the browser is installed; the default browser is there when the shell can open URLs
        /// </summary>
        public static bool IsAvailable(EBrowser eb)
        {
            switch (eb)
            {
                case EBrowser.Default:
                case EBrowser.Smart:
                    return IsWindows || FindOnPath(new[] { "xdg-open" }) != null;
            }
            return FindOnPath(Executables(eb)) != null;
        }

        /// <summary>
        /// file:// URL of the file, with the bookmark (if any) as its fragment
        /// </summary>
        public static string UrlFromFileName(string sPath, string sBookmark)
        {
            string sUrl = new Uri(Path.GetFullPath(sPath)).AbsoluteUri;
            if (!string.IsNullOrEmpty(sBookmark))
                sUrl = sUrl + "#" + sBookmark;
            return sUrl;
        }

        public static bool BrowseFile(EBrowser eb, string sFile)
        {
            return BrowseFile(eb, sFile, null);
        }

        /// <summary>
        /// Opens the file in the browser
        /// </summary>
        /// <param name="sArgs">extra command line arguments for a named browser, put before the URL</param>
        /// <returns>false if the browser is not installed</returns>
        public static bool BrowseFile(EBrowser eb, string sFile, string sArgs)
        {
            string sUrl = UrlFromFileName(sFile, null);
            if (eb == EBrowser.Smart)
            {
                eb = EBrowser.Default;
                foreach (EBrowser ebTry in new[] { EBrowser.Chrome, EBrowser.Firefox, EBrowser.Edge })
                {
                    if (IsAvailable(ebTry))
                    {
                        eb = ebTry;
                        break;
                    }
                }
            }

            if (eb == EBrowser.Default)
            {
                if (!IsAvailable(eb))
                    return false;
                ProcessStartInfo psi = IsWindows ? new ProcessStartInfo(sUrl) { UseShellExecute = true }
                    : new ProcessStartInfo(FindOnPath(new[] { "xdg-open" }), "\"" + sUrl + "\"") { UseShellExecute = false };
                Process.Start(psi);
                return true;
            }

            string sExe = FindOnPath(Executables(eb));
            if (sExe == null)
                return false;
            string sLine = string.IsNullOrEmpty(sArgs) ? "\"" + sUrl + "\"" : sArgs + " \"" + sUrl + "\"";
            Process.Start(new ProcessStartInfo(sExe, sLine) { UseShellExecute = false });
            return true;
        }
    } // BrowserLauncher
}
