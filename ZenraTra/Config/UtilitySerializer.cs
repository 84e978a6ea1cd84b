using System;
using System.IO;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;

using ZenraTra.Encryption;

namespace ZenraTra.Config
{
	/// <summary>
	/// Strongly typed XML serialization of an object to and from a file, by default a file below
	/// the application's folder in the user's documents. With a password the file holds the XML
	/// encrypted by <see cref="Encryptor"/>. Subclasses check what they load in
	/// <see cref="VerifyIdentity"/> and prepare or finish through the saving and loading hooks.
	/// </summary>
	public class UtilitySerializer
	{
		#region application identity
		/// <summary>
		/// Assembly whose name and version identify the application in the documents
		/// </summary>
		public static Assembly ApplicationAssembly
		{
			get { return typeof(UtilitySerializer).Assembly; }
		}

		public static string DefaultApplicationName
		{
			get { return ApplicationAssembly.GetName().Name; }
		}

		/// <summary>Four-part version of the application, as "1.2.3.4"</summary>
		public static string DefaultVersion
		{
			get { return ApplicationAssembly.GetName().Version.ToString(); }
		}

		/// <summary>
		/// The application's folder in the user's documents, created if missing
		/// </summary>
		public static string FolderPathDefault()
		{
			string sPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), DefaultApplicationName);
			if (!Directory.Exists(sPath))
				Directory.CreateDirectory(sPath);
			return sPath;
		}
		#endregion

		#region serialized identity
		public string ApplicationName { get; set; }
		public string VersionInformation { get; set; }
		public string DocumentTypeName { get; set; }
		public SerializableOptions Options { get; set; }
		#endregion

		#region file
		/// <summary>File the document was loaded from, null if it was not loaded</summary>
		[XmlIgnore]
		public string LoadedDocumentPath { get; set; }

		/// <summary>File name of the document in the default folder</summary>
		[XmlIgnore]
		public string DocumentFileName { get; set; }
		#endregion

		#region construction
		/// <summary>
		/// A new document of this application, version and type
		/// </summary>
		public UtilitySerializer()
		{
			Options = new SerializableOptions();
			SetCreationInfo();
		}

		/// <summary>
		/// A document for the file name given; the creation info is left to the caller
		/// </summary>
		public UtilitySerializer(string sDocumentFileName)
		{
			Options = new SerializableOptions();
			DocumentFileName = sDocumentFileName;
		}

		/// <summary>
		/// Stamps the document with the running application, its version and the document's type
		/// </summary>
		protected void SetCreationInfo()
		{
			ApplicationName = DefaultApplicationName;
			VersionInformation = DefaultVersion;
			DocumentTypeName = GetType().Name;
		}
		#endregion

		#region paths
		public virtual string DefaultDocumentFileNamePath()
		{
			return Path.Combine(FolderPathDefault(), DocumentFileName);
		}

		/// <summary>
		/// The file this document loads from and saves to
		/// </summary>
		/// <param name="bMustExist">true to get null when the file does not exist</param>
		public string CurrentDocumentFileNamePath(bool bMustExist)
		{
			string sPath = DefaultDocumentFileNamePath();
			if (bMustExist && !File.Exists(sPath))
				return null;
			return sPath;
		}
		#endregion

		#region hooks
		/// <summary>True if a loaded document's version can be used by the running application</summary>
		protected virtual bool IsCompatibleVersion()
		{
			return VersionInformation == DefaultVersion;
		}

		/// <summary>Checks a loaded document before it is used; throws to reject it</summary>
		protected virtual void VerifyIdentity() { }

		/// <summary>Called just before the document is written</summary>
		protected virtual void OnBeforeSaving() { }

		/// <summary>Called once the document is read and verified</summary>
		protected virtual void OnAfterLoading() { }
		#endregion

		#region save/load
		/// <summary>
		/// Saves the document, unencrypted, to its current path
		/// </summary>
		/// <returns>false with the reason in <paramref name="sMsg"/> if it could not be saved</returns>
		public virtual bool Save(out string sMsg)
		{
			return Save(null, null, out sMsg);
		}

		/// <summary>
		/// Saves the document
		/// </summary>
		/// <param name="sPathFileName">file to write, null for the current path</param>
		/// <param name="sPassword">null or empty to write plain XML</param>
		/// <returns>false with the reason in <paramref name="sMsg"/> if it could not be saved</returns>
		public bool Save(string sPathFileName, string sPassword, out string sMsg)
		{
			sMsg = null;
			try
			{
				if (string.IsNullOrEmpty(sPathFileName))
					sPathFileName = CurrentDocumentFileNamePath(false);

				OnBeforeSaving();

				byte[] abXml;
				using (MemoryStream ms = new MemoryStream())
				{
					new XmlSerializer(GetType()).Serialize(ms, this);
					abXml = ms.ToArray();
				}

				if (string.IsNullOrEmpty(sPassword))
					File.WriteAllBytes(sPathFileName, abXml);
				else
					File.WriteAllText(sPathFileName, new Encryptor(Encryptor.EType.Automatic, sPassword).Encrypt(Encoding.UTF8.GetString(abXml)));
			}
			catch (Exception ex)
			{
				sMsg = ex.Message;
				return false;
			}
			return true;
		}

		/// <summary>
		/// Loads, verifies and finishes a document
		/// </summary>
		/// <param name="sPathFileName">file to read, null for the default path of <typeparamref name="T"/></param>
		/// <param name="sPassword">the password it was saved with, null or empty if plain</param>
		/// <param name="t">the document, null if not loaded</param>
		/// <param name="sMsg">why it was not loaded; null when the file does not exist</param>
		/// <returns>true if loaded</returns>
		public static bool Load<T>(string sPathFileName, string sPassword, out T t, out string sMsg) where T : UtilitySerializer, new()
		{
			t = null;
			sMsg = null;
			try
			{
				if (string.IsNullOrEmpty(sPathFileName))
					sPathFileName = new T().CurrentDocumentFileNamePath(false);
				if (!File.Exists(sPathFileName))
					return false;

				XmlSerializer ser = new XmlSerializer(typeof(T));
				T tLoaded;
				if (string.IsNullOrEmpty(sPassword))
				{
					using (FileStream fs = new FileStream(sPathFileName, FileMode.Open, FileAccess.Read))
						tLoaded = (T)ser.Deserialize(fs);
				}
				else
				{
					string sXml = new Encryptor(Encryptor.EType.Automatic, sPassword).Decrypt(File.ReadAllText(sPathFileName), "<?xml");
					if (sXml == null)
						throw new ApplicationException("UtilitySerializer: wrong password or damaged file");
					using (StringReader sr = new StringReader(sXml))
						tLoaded = (T)ser.Deserialize(sr);
				}

				tLoaded.LoadedDocumentPath = sPathFileName;
				tLoaded.VerifyIdentity();
				tLoaded.OnAfterLoading();
				t = tLoaded;
			}
			catch (Exception ex)
			{
				sMsg = ex.Message;
				return false;
			}
			return true;
		}
		#endregion
	}
}
