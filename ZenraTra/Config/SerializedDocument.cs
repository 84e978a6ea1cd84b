using System;
using System.IO;
using System.Linq;

using System.Reflection;

using System.Xml.Serialization;
using System.Diagnostics;

namespace ZenraTra.Config
{
	/// <summary>
	/// The SerialozedDocument augments the Utility Serializer, which is a general
	/// mechanism for strongly typed XML serialization of objects to and from
	/// files. This subclass enforces certain behaviors that are useful when the
	/// serializer is used to save a document of a certain application (say, an
	/// editable text file) that has a specific document format.
	/// 
	/// SerializedDocument is used to implement a document stored on disk that is
	/// intended to be read and written by the current application. That is to say,
	/// this class should not be used to implement a specification file or a
	/// configuration file that other programs may read or write (use it for the 
	/// other programs, but not for your project). It should not be used for a file 
	/// that has a specific published standard of schema and implementation, like an 
	/// SVG file. A SerializedDocument object is supposed to be application specific, 
	/// and is based upon a schema generated from the serialized object using the 
	/// .NET XML serializer.
	/// 
	/// The subclass adds several members that help provide a system for version-
	/// controlled disk files that can be stored and read back to generate a
	/// persistent state.
	/// 
	/// This class has member variables that will help ensure that the current instance 
	/// of an application will not read in a document from a different version of the 
	/// same application, which might have a document that is far enough different to 
	/// cause a failure in loading. An additional document type is also specifed that 
	/// allows for partitioning the space of application documents along different types 
	/// that are used for different purposes. For example, if you have a file in which 
	/// you save and retrieve game files, you may have separate types of documents such 
	/// as GameDefinition, LevelCandidate and HighScore.
	/// 
	/// Each SerializedDocument contains the name of the application and
	/// the version of the application that generated it. When the UtilitySerializer
	/// loads a disk file that implements a document, this subclass can be used to
	/// throw a strongly typed exception that contains more reliable information
	/// about what went wrong.
	/// 
	/// Each SerializedDocument subclass has a standard naming convention based on
	/// its NameSpace that can be used to denote its document type. This is the
	/// mechanism used to tag its used described above. The subclass assigns a
	/// type name based on the naming convention. It can then use that information
	/// to distinguish among types within the same application, based on the
	/// document class. This is further described in comments in the constructor
	/// of this class and the subroutines that actually implement this behavior.
	/// 
	/// </summary>
	public class SerializedDocument: UtilitySerializer
	{
		/// <summary>
		/// When a document is loaded in the VerifyIdentity member function,
		/// a mismatch in application constitutes an error when throwApplicationMismatch
		/// is true.
		/// </summary>
		static bool throwApplicationMismatch;

		/// <summary>
		/// When a document is loaded in the VerifyIdentity member function, the
		/// document version will be checked against the current version of the
		/// application. When throwVersionMismatch is true, an error
		/// will be thrown by VerifyIdentity if there is a version mismatch.
		/// </summary>
		static bool throwVersionMismatch;

		/// <summary>
		/// When a document is loaded in the VerifyIdentity member function, a
		/// mismatch in document type will cause an exception if
		/// throwDocumentTypeMismatch is true. Otherwise the mismatch will be noted
		/// with Trace.WriteLine.
		/// </summary>
		static bool throwDocumentTypeMismatch;

		/// <summary>
		/// When true, the GenerateDocumentTypeInternalName member function uses
		/// the assembly that defines the current instance's type to generate a 
		/// document type name. Otherwise it uses the application assembly.
		/// Useful when you have one application with multiple document types,
		/// or a library application that uses SerializedDocument to serialize
		/// objects used by multiple applications.
		/// </summary>
		static bool useAssemblyIdentity;

		/// <summary>
		/// When true, the GenerateDocumentTypeInternalName member function uses
		/// members of the generating object's type to generate a unique
		/// document type name, by qualifying the application name with the generating
		/// object's class without the need to subclass the SerializedDocument object
		/// per document type.
		/// </summary>
		static bool useQualifiedDocumentIdentity;

		/// <summary>
		/// When a document is loaded in the VerifyIdentity member function, a
		/// mismatch in application constitutes an error when throwApplicationMismatch
		/// is true.
		/// </summary>
		public static bool ThrowApplicationMismatch
		{
			get { return SerializedDocument.throwApplicationMismatch; }
			set { SerializedDocument.throwApplicationMismatch = value; }
		}

		/// <summary>
		/// When a document is loaded in the VerifyIdentity member function,
		/// the document version will be checked against the current version of the
		/// application. When throwVersionMismatch is true, an error
		/// will be thrown by VerifyIdentity if there is a version mismatch.
		/// </summary>
		public static bool ThrowVersionMismatch
		{
			get { return SerializedDocument.throwVersionMismatch; }
			set { SerializedDocument.throwVersionMismatch = value; }
		}

		/// <summary>
		/// When a document is loaded in the VerifyIdentity member function, a
		/// mismatch in document type will cause an exception if
		/// throwDocumentTypeMismatch is true. Otherwise the mismatch will be noted
		/// with Trace.WriteLine.
		/// </summary>
		public static bool ThrowDocumentTypeMismatch
		{
			get { return SerializedDocument.throwDocumentTypeMismatch; }
			set { SerializedDocument.throwDocumentTypeMismatch = value; }
		}

		/// <summary>
		/// When true, the GenerateDocumentTypeInternalName member function uses
		/// the assembly that defines the current instance's type to generate a 
		/// document type name. Otherwise it uses the application assembly.
		/// Useful when you have one application with multiple document types,
		/// or a library application that uses SerializedDocument to serialize
		/// objects used by multiple applications.
		/// </summary>
		public static bool UseAssemblyIdentity
		{
			get { return SerializedDocument.useAssemblyIdentity; }
			set { SerializedDocument.useAssemblyIdentity = value; }
		}

		/// <summary>
		/// When true, the GenerateDocumentTypeInternalName member function uses
		/// members of the generating object's type to generate a unique
		/// document type name, by qualifying the application name with the generating
		/// object's class without the need to subclass the SerializedDocument object
		/// per document type.
		/// </summary>
		public static bool UseQualifiedDocumentIdentity
		{
			get { return SerializedDocument.useQualifiedDocumentIdentity; }
			set { SerializedDocument.useQualifiedDocumentIdentity = value; }
		}

		/// <summary>
		/// By default all mismatches throw, and the document type name is
		/// based on the unqualified application assembly name.
		/// </summary>
		static SerializedDocument()
		{
			// All three checks start out as hard errors; a host that wants lenient loading has to
			// clear these flags before the first document is loaded.
			bool bThrow = true;
			ThrowApplicationMismatch = bThrow;
			ThrowVersionMismatch = bThrow;
			ThrowDocumentTypeMismatch = bThrow;
			// With both identity options off, every document type in one application shares a
			// single type name, so the type check alone cannot tell documents apart.
			UseAssemblyIdentity = false;
			UseQualifiedDocumentIdentity = false;
		}

		/// <summary>
		/// Identity is based on the the application or the parent object
		/// </summary>
		/// <returns>
		/// An assembly associated with the object
		/// </returns>
		public virtual Assembly IdentityAssembly
		{
			get {
				// The flags are static, so switching UseAssemblyIdentity changes the name for
				// every SerializedDocument in the process, including documents already saved under
				// the old name.
				if(UseAssemblyIdentity)
					return this.GetType().Assembly;
				else
					return UtilitySerializer.ApplicationAssembly;
			}
		}

		#region constructors
		/// <summary>
		/// The constructor subclass automatically makes the generation of a unique
		/// document type internal name a part of the SerializedDocument
		/// implementation. This allows you to use the technique of adding a string
		/// to the implementation that specifies the document type. I.e. one of the
		/// types of documents that you might want to keep on disk for your
		/// application. In this case, we ensure that the value of the type is set
		/// during the constructor. Subclasses should implement GenerateDocumentTypeInternalName
		/// to generate a consistent string that they will name the document type
		/// if, so do not implement the constructor in subclasses of this class---
		/// implement GenerateDocumentTypeInternalName instead.
		/// </summary>
		public SerializedDocument()
		{
			// The name is fixed once, at construction, from the static flags as they stand at that
			// moment. When a document is deserialized, the value read from the file replaces it,
			// and VerifyIdentity then compares that value against a freshly generated one.
			this.DocumentTypeName = GenerateDocumentTypeInternalName();
		}

		/// <summary>
		/// Calling this constructor generates a SerializedDocument object for
		/// sDocumentFileName, passing the file name on to the UtilitySerializer
		/// constructor.
		/// </summary>
		/// <param name="sDocumentFileName"></param>
		public SerializedDocument(string sDocumentFileName) :
			base(sDocumentFileName)
		{
		}
		#endregion

		/// <summary>
		/// A choice of different technique for document naming, based on qualified
		/// naming from the generating object using its type.
		/// </summary>
		/// <returns></returns>
		public string GenerateDocumentTypeInternalName()
		{
			// For example, with an assembly named Editor and a class LevelCandidate, this yields
			// "Editor", or "Editor.LevelCandidate" when UseQualifiedDocumentIdentity is set.
			string sName = IdentityAssembly.GetName().Name;

			if (UseQualifiedDocumentIdentity)
			{
				// Only the short class name is used, without its namespace, so two document
				// classes with the same name in different namespaces produce the same type name.
				string sClassName = this.GetType().Name;
				sName = string.Format("{0}.{1}", sName, sClassName);
			}
			return sName;
		}

		/// <summary>
		/// This is the virtual function to override when you make a subclass that
		/// contains your own specific fields. Subclasses can call their base class
		/// versions to inherit consistent naming and versioning conventions, or
		/// they can reimplement these members. Different fields can have different
		/// applications or versions, this allows you to version a document that
		/// is split up into multiple objects. Assigning a version string of the
		/// form yyyy.mm.dd.hh.mm.ss allows you to generate version numbers that
		/// automatically allow you to compare each for inequality. Or not---there's
		/// nothing to stop you from assigning a version string some other way,
		/// as long as you're consistent.
		///
		/// To use DocumentTypeName as a type, your subclass should implement 
		/// GenerateDocumentTypeInternalName to distinguish its own identity
		/// from other possible contents. Typically, you would call the first
		/// constructor with no arguments and add some code to fill in your 
		/// subclass specific serialized fields at construction
		///</summary>
		public virtual string GetDocumentTypeInternalName()
		{
			// VerifyIdentity calls this virtual method rather than
			// GenerateDocumentTypeInternalName, so an override here changes what a loaded document
			// is checked against.
			return GenerateDocumentTypeInternalName();
		}

		///<summary>
		/// If the loaded document path is nonexistent, default behavior
		/// of setting up a path to open in the default folder.
		///</summary>
		public override string DefaultDocumentFileNamePath()
		{
			// A path the document was loaded from takes priority, so a later save writes back to
			// the same file rather than to the default folder.
			if(!string.IsNullOrEmpty(this.LoadedDocumentPath))
				return this.LoadedDocumentPath;
			else
			{
				string defaultPath = UtilitySerializer.FolderPathDefault();

				// DocumentFileName is joined to the default folder as it stands; if it holds a
				// rooted path, Path.Combine returns that path unchanged.
				defaultPath = Path.Combine(defaultPath, this.DocumentFileName);

				return defaultPath;
			}
		}
							
		/// <summary>
		/// Identifying what a SerializedDocument is supposed to be can involve
		/// several different tests. These, plus background settings on whether
		/// to be notified (by printing a trace) or to throw an
		/// exception will allow you to exercise control over local modifications
		/// to your generic SerializedDocument routines without having to recompile
		/// the library.
		/// </summary>
		/// <tag>
		/// ApplicationName, ApplicationVersionNumber, DocumentTypeName,
		/// will all be tested against the current hosting application,
		/// its Assembly version, and the name provided by GenerateDomcumentTypeInternalName.
		///</tag>
		///
		protected override void VerifyIdentity()
		{
			//identify the application
			string sApplicationName = UtilitySerializer.DefaultApplicationName;
			
			// The comparison is ordinal-sensitive to case (ignoreCase is false), so "Editor" and
			// "editor" count as different applications. A null name on either side differs from
			// any non-null name.
			if(string.Compare(ApplicationName , sApplicationName, false) != 0)
			{
				if(SerializedDocument.ThrowApplicationMismatch)
					throw new ApplicationException("SerializedDocument: loaded document is not from this application ");
				else
					Trace.WriteLine( string.Format("SerializedDocument: document from application {0} loaded into application {1}",
						ApplicationName, sApplicationName));
			}
			
			//identify the version
			if (!IsCompatibleVersion())
			{
				// Whether two versions are compatible is decided entirely by IsCompatibleVersion;
				// this method only chooses whether to throw or trace.
				if (SerializedDocument.ThrowVersionMismatch)
					throw new ApplicationException("SerializedDocument: loaded document from different version of this application ");
				else
					Trace.WriteLine(string.Format("SerializedDocument: document from version {0} loaded into application version {1}",
						VersionInformation, UtilitySerializer.DefaultVersion));
			}

			// The checks run in a fixed order (application, then version, then type), so when
			// throwing is enabled the first mismatch found is the only one reported.
			string sDocumentTypeInternalName = GetDocumentTypeInternalName();
			// This compares the type name stored in the file against the name this class would
			// generate now, so changing the identity flags between saving and loading makes
			// otherwise valid documents fail this check.
			if(string.Compare(DocumentTypeName, sDocumentTypeInternalName, false) != 0)
			{
				if(SerializedDocument.ThrowDocumentTypeMismatch)
					throw new ApplicationException("SerializedDocument: loaded document is not of same type");
				else
					Trace.WriteLine( string.Format(
					    "SerializedDocument: document type {0} loaded into document type {1}",
						DocumentTypeName, sDocumentTypeInternalName));
			}	
		}
	}
}
