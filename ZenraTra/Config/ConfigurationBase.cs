using System;

namespace ZenraTra.Config {
    /// <summary>
    /// Derive a configuration class from here to provide prepare function
    /// </summary>
    public abstract class ConfigurationBase : XMLConfig {
        /// <summary>
        /// All XML Config have to provide a method to create a brand new configuration
        /// </summary>
        public abstract void PrepareNew();
    } // ConfigurationBase

    /// <summary>
    /// A singleton interface to the user's configuration settings
    /// </summary>
    /// <remarks>To use, initialize the static class options in <see cref="LoadPathFileName"/> and <see cref="Password"/>
    /// Then call <see cref="LoadConfiguration"/> - if an error occurs, <see cref="LoadErrorMessage"/> will indicate the error
    /// To save, call <see cref="SaveConfiguration"/>
    /// Access the settings through <see cref="TheConfiguration"/>
    /// </remarks>
    /// <typeparam name="TCFG">Type of the configuration held</typeparam>
    public static class ConfigurationHolder<TCFG> where TCFG : ConfigurationBase, new() {
        /// <summary>Holder for the configuration</summary>
        public static TCFG TheConfiguration { get; private set; }

        /// <summary>Path to load the configuration: if "" will use prepared new</summary>
        public static string LoadPathFileName { get; set; }
        /// <summary>
        /// Password for saving and loading, or null
        /// </summary>
        public static string Password { get; set; }
        /// <summary>
        /// Human readable error messages about the configuration load process, <c>null</c> if no errors occurred
        /// </summary>
        /// <value>Set to <c>null</c> only when configuration load is successful</value>
        public static string LoadErrorMessage { get; private set; }

        static ConfigurationHolder()
        {
            // Left null until LoadConfiguration runs, so TheConfiguration must not be read before
            // that.
            TheConfiguration = null; // can't create a new one until we have method arguments
            // typically user will set path and password
            LoadPathFileName = null;    // empty or null will cause taking the default path
            // Assumed that user will set this himself before load is called
            Password = null;
            LoadErrorMessage = null; // didn't start loading, so no error message yet
        }

        /// <summary>
        /// Load the configuration settings for this user: creates it if required
        /// </summary>
        public static void LoadConfiguration()
        {
            // Loads only once; later calls keep the first instance even if the path or password
            // has since changed.
            if (TheConfiguration != null) return;   // no need to load twice
            TheConfiguration = Load();  // we should be OK
        }

        /// <summary>
        /// Save of the configuration settings
        /// </summary>
        public static bool SaveConfiguration(out string sMsg)
        {
            sMsg = null; // nothing yet

            // Nothing to save before loading; returns false with a null message.
            if (TheConfiguration == null) return false; // do it later

            ConfigurationBase cfg = TheConfiguration;

            // Saves to the same LoadPathFileName and Password, so a null path falls back to the
            // default path.
            return cfg.Save(LoadPathFileName, Password, out sMsg);
        }

        /// <summary>
        /// Helper to load from path, returns only if we have a proper file loaded or failed
        /// </summary>
        /// <returns>The loaded configuration, or a newly prepared one</returns>
        private static TCFG Load()
        {
            string sMsg = null;
            TCFG cfg = null;
            try {
                // A failed load is treated like an absent file; the message is kept for
                // LoadErrorMessage.
                if (!UtilitySerializer.Load<TCFG>(LoadPathFileName, Password, out cfg, out sMsg))
                    cfg = null;
            } catch (Exception exc) {
                // An exception, including the identity and version rejections from VerifyIdentity,
                // ends up as a fresh configuration with the message kept.
                sMsg = exc.Message;
            }

            if (cfg == null) {               // check if we preset - initialize and return otherwise - store the error message
                // Fresh defaults are built whenever nothing usable loaded, so callers always
                // receive a non-null configuration.
                cfg = new TCFG();               // different from default: not loaded at all - create the default and then prepare new
                cfg.PrepareNew();
            }
            // Set even when defaults were created, so a non-null message together with a usable
            // configuration means the file was lost or rejected.
            LoadErrorMessage = sMsg; // got this far normally - remembered error if not a simple loss of configuration

            return cfg;
        } // Load()
    } // ConfigurationHolder
} // ZenraTra.Config
