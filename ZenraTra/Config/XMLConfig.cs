using System;

using System.Diagnostics;

// ===============================================================================================================
// ZenraTra.Config namespace
// ---------------------------------------------------------------------------------------------------------------
// Contains files for:
// - Objects which configure all the input so they are in one place rather than being spread throughout the program,
//   and methods for resetting themselves or creating samples
// - Defining and saving XML configuration or similar settings
// ===============================================================================================================
namespace ZenraTra.Config {
    // ==========================================================================
    // XML Configuration class
    // ==========================================================================
    /// <summary>
    /// XML systems configuration: derived from UtilitySerializer that provides the services for construction, etc
    /// </summary>
    public class XMLConfig : UtilitySerializer {
        #region Configuration settings
        // --------------------------------------------------------------------------------------------------
        // Config settings
        // --------------------------------------------------------------------------------------------------
        /// <summary>Path where the configuration files are stored: the user's Documents folder is the default for this class</summary>
        /// <remarks>Change this to define the location where you want the configuration files to be stored</remarks>
        public static string ConfigurationPath { get; set; }

        /// <summary>
        /// True to apply the Version Info and Company Path to the configuration file path
        /// </summary>
        public static bool ApplyVersionInfo { get; set; }

        /// <summary>
        /// Get/set the Settings file name used in settings save/restore. This is not the entire path, which is in <see cref="ConfigurationPath"/> and a folder of the Company Name.
        /// </summary>
        /// <remarks>Separated from the static default setting name as some applications might need to change it</remarks>
        public static string SettingsFileNameDefault { get; set; }

        static XMLConfig()
        {
            // The per-user Documents folder is the root below which the application and version
            // folders are added.
            ConfigurationPath = System.Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // On by default, so settings of each version live in their own folder.
            ApplyVersionInfo = true;
            SettingsFileNameDefault = "Settings.xml";
        } // static constructor
        #endregion

        #region Construction/Initialization
        // --------------------------------------------------------------------------------------------------
        // Construction/Initialization
        //  Override the base to enforce some standards
        //  - default settings path: below [user]/company/version
        //  - create configuration folder qpplying company/version (optional)
        // --------------------------------------------------------------------------------------------------
        /// <summary>
        /// Helper function to obtain the default configuration path, creating the folders if they do not exist
        /// </summary>
        /// <returns><c>[Personal folder]/ConfigurationPath/CompanyName/Version/</c> </returns>
        public static string FolderPathDefault()
        {
            string sPath = ConfigurationPath;
            // already below the [user] path: ie My Documents: "C:\Users\[USER]\Documents"
            sPath = System.IO.Path.Combine(sPath, DefaultApplicationName); // guaranteed by constructor
            // Folders are created on demand, so just asking for the path touches the file system.
            if (!System.IO.Directory.Exists(sPath))
                System.IO.Directory.CreateDirectory(sPath);

            if (ApplyVersionInfo) {
                sPath = System.IO.Path.Combine(sPath, DefaultVersion);
                if (!System.IO.Directory.Exists(sPath))
                    System.IO.Directory.CreateDirectory(sPath);
            } // if including version in path

            return sPath;
        } // FolderPathDefault()

        /// <summary>
        /// Base class default constructor requires the creation info be set.
        /// </summary>
        public XMLConfig() : base(SettingsFileNameDefault) {
            // Only this constructor stamps the creation info; the one taking a file name leaves
            // that to the caller.
            SetCreationInfo();
        }

        /// <summary>
        /// Base class has default path, which is to the path/company/version, then local to the system
        /// </summary>
        /// <param name="sSettingsFileName">File name of the settings document</param>
        public XMLConfig(string sSettingsFileName) : base(sSettingsFileName) { }

        /// <summary>
        /// Provides the default configuration path
        /// </summary>
        /// <returns><c><see cref="LoadedDocumentPath"/></c> if it is not empty, otherwise the default path for the config file</returns>
        public override string DefaultDocumentFileNamePath()
        {
            // Once a document was loaded from somewhere, saving goes back to that same file
            // instead of the default folder.
            if (!string.IsNullOrEmpty(LoadedDocumentPath)) return LoadedDocumentPath;

            string sPath = FolderPathDefault();

            return System.IO.Path.Combine(sPath, DocumentFileName);
        } // DefaultDocumentFileNamePath()
        #endregion

        #region Config Version & Load Compliance

        /// <summary>
        /// Helper function to determine if the version in the file matches closely enough the version running now
        /// </summary>
        /// <remarks>Terminal digits do not need to match, but the first two digits do</remarks>
        /// <returns>True if the version major/minor match</returns>
        protected override bool IsCompatibleVersion() {
            // An empty version on either side is treated as incompatible, not as a wildcard.
            if (string.IsNullOrEmpty(UtilitySerializer.DefaultVersion)) return false;

            if (string.IsNullOrEmpty(VersionInformation)) return false;

            string[] sOld = UtilitySerializer.DefaultVersion.Split('.');
            string[] sNew = VersionInformation.Split('.');

            // assume a standard [built] format: first two most important
            if ((sNew.Length != 4) || (sOld.Length != 4)) return false;

            return (sNew[0] == sOld[0] && sNew[1] == sOld[1]);
        } // IsCompatibleVersion()

        /// <summary>
        /// Method called after loading to verify that the loaded document is usable - name and type should match
        /// </summary>
        protected override void VerifyIdentity() {
            string applicationName = UtilitySerializer.DefaultApplicationName;
            // Ordinal, case-sensitive match of the application name stored in the file against the
            // running one.
            if (string.Compare(ApplicationName, applicationName) != 0) {
                Trace.WriteLine(string.Format("XMLConfig: document from application {0} loaded into application {1}", applicationName, ApplicationName));
                throw new System.ApplicationException("XMLConfig: loaded document is not from this application ");
            }

            // The runtime type name of the derived class is used, so a file saved by one
            // configuration class is rejected by another.
            string type = GetType().Name;
            if (string.Compare(DocumentTypeName, type) != 0) {
                Trace.WriteLine(string.Format("XMLConfig: document type {0} loaded into document type {1}", DocumentTypeName, type));
                throw new System.ApplicationException("XMLConfig: loaded document is not of same type");
            }

            // Runs last, so a mismatch of application or type is reported before any version
            // difference.
            if (!IsCompatibleVersion()) {
                Trace.WriteLine(string.Format("XMLConfig: document from version {0} loaded into application version {1}", UtilitySerializer.DefaultVersion, VersionInformation));
                throw new System.ApplicationException(string.Format("XMLConfig: document version incompatibilty: file is {0}, application is {1}.", VersionInformation, UtilitySerializer.DefaultVersion));
            }
        }
        #endregion
    } // XMLConfig
} // ZenraTra.Config namespace
