namespace ChordEdit
{
	using System;
	using System.Reflection;
	using System.Windows.Forms;

	using ZenraTra.Forms;
	using ZenraTra.General;

	internal static class ChordEdit {
		private static Configurator cfg = null;
		private static WaitCursorBarrier barCursor = WaitCursorBarrier.Instance;
		private static bool bTestingMode = false;

		/// <summary>
		/// Throws instead of returning null; call HasConfiguration to test first.
		/// </summary>
		public static Configurator CurrentConfiguration {
			get {
				if (cfg == null) {
					throw new ApplicationException("Attempt to use configuration before set");
				}
				return cfg;
			}
		}

		public static bool IsTestingMode { 
			get {
				return bTestingMode;
			}
			set {
				bTestingMode = value;
			}
		}


		/// <summary>
		/// Get user presentable version description for ChordEdit assembly
		/// </summary>
		/// <returns>Assembly description string</returns>
		public static string GetAssemblyName()
		{
			AssemblyName an = System.Reflection.Assembly.GetExecutingAssembly().GetName();
			return string.Format("{0} {1}", an.Name, an.Version);
		}

		public static string GetAssemblyVersion()
		{
			AssemblyName an = Assembly.GetExecutingAssembly().GetName();
			string sVersion = GetVersion(an);
			string sRelease = " (Release)";

			return sVersion + sRelease;
		}

		public static string GetVersion(AssemblyName an)
		{
			return an.Version.ToString();
		}

		public static string GetAssemblyVersion(Assembly asm)
		{
			return GetVersion(asm.GetName());
		}
		public static string GetAssemblyVersion(Type t)
		{
			AssemblyName an = Assembly.GetAssembly(t).GetName();
			return GetVersion(an);
		}

		public static AssemblyName[] GetDependencyNames()
		{
			var assembly = Assembly.GetExecutingAssembly();
			var names = assembly.GetReferencedAssemblies();
			return names;
		}

		public static FormEdit EditForm {
			get;
			private set;
		}

		/// <summary>
		/// The item is dropped silently when there is no edit form or the item is null.
		/// </summary>
		public static void PostJournal(JournalItem jitem, bool bImmediate = false)
		{
			if (EditForm != null && jitem != null) {
				EditForm.PostJournal(jitem, bImmediate);
			}
		}

		#region accessors for configuration
		public static WaitCursorBarrier CursorBarrier
		{
			get { return barCursor; }
		}

		public static BarrierGuard CursorGuard()
		{
			return new BarrierGuard(barCursor);
		}
		#endregion

		#region static window management methods
		public static bool RestartRequested {
			get;
			set;
		}
		#endregion

		#region static variable access

		/// <summary>
		/// A second non-null configuration is rejected. Null is always accepted and clears the
		/// configuration, so another can be set afterwards.
		/// </summary>
		public static void SetConfiguration(Configurator cfg) {
			if (HasConfiguration() && cfg != null) {
				throw new ApplicationException("Configuration already set");
			}
			ChordEdit.cfg = cfg;
		}

		public static bool HasConfiguration()
		{
			return ChordEdit.cfg != null;
		}

		private static void ShowExceptionDialog(Exception ex)
		{
			string sAppName = string.Format("{0}", GetAssemblyName());
			using (FormException form = new FormException(sAppName, ex)) {
				form.ShowDialog();
			}
		}
		#endregion
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		private static void Main(string[] asArgs) {
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			// Exceptions on the UI thread then propagate out of Application.Run to the catch
			// below, instead of going to the default error dialog.
			Application.SetUnhandledExceptionMode(UnhandledExceptionMode.ThrowException);
#if DEBUG
			// Debug builds show the test functions: Options > Test and File > Import MusicXML.
			IsTestingMode = true;
#endif

			try {
				RestartRequested = false;
				EditForm = new FormEdit();
				// Only the first argument is used, as the file to open.
				if (asArgs.Length > 0) {
					EditForm.InitialFile = asArgs[0];
				}
				Application.Run(EditForm);
				// The flag is set while the form runs and acted on only after the message loop has
				// ended.
				if (RestartRequested) {
					Application.Restart();
				}
			}
			catch (Exception ecp) {
				ShowExceptionDialog(ecp);
				Application.Exit();
			}
			finally {
				EditForm.Dispose();
				// Cleared so PostJournal becomes a no-op once the form is disposed.
				EditForm = null;
			}
		}
	}
}
