using System;
using System.Linq;

using System.Xml.Serialization;

namespace ZenraTra.Config
{
	///<summary>
	///SerializableOptions implements a dictionary of strings, keyed by
	/// string. It adds convenience functions for getting global or typed 
	/// object options without worry about null values. It also can optionally
	/// qualify keys with an object or type name.
	///</summary>
	public class SerializableOptions: SerializableDictionary<string,string>
	{
        ///<summary>
		/// Expects a key and value, Will Remove the key
		/// if the value is null.
		/// </summary>
		public void Save(string sKey, string sValue)
		{
			// Null and empty keys are rejected, because either one would make the qualified and
			// unqualified key forms indistinguishable.
			if(string.IsNullOrEmpty(sKey))
				throw new ApplicationException("Invalid option storage in SerializableOptions");
			
			// Saving null removes the entry instead of storing it, so a later Get returns null
			// whether the key was cleared or never set.
			if(null == sValue)
			{
				if(ContainsKey(sKey))
					Remove(sKey);
			}
			else
			{
				this[sKey] = sValue;
			}
		}
		///<summary>
		/// Given a qualifying object container for an instance, or the type
		/// name of the type whose instances refer to it, constructs a fully
		/// qualified key, and then saves the key to the object database
		///</summary>
		public void Save(string sKey, object o, object oContainer = null)
		{
			// o must not be null, since ToString is called on it; to remove a value, use the
			// string overload.
			Save(QualifiedKey(sKey, oContainer), o.ToString());
		}
		/// <summary>
		/// If the qualified key derives from the object's conatiner, get 
		/// the value for the key. Use the object's type to qualify the
		/// key.
		/// </summary>
		public string Get(string sKey, object oTypeOrContainer = null)
		{
			string sQualifiedKey = QualifiedKey(sKey, oTypeOrContainer);
		
			if(!ContainsKey(sQualifiedKey))
				return null;
			else
				return this[sQualifiedKey];
		}
		/// Perform calculation to get a key qualified by the type passed in.
		/// The type can be determined either by passing the object of interest,
		/// or a generic "object" container holding a reference by pointer to that
		/// target object.
		/// 
		private string QualifiedKey(string sKey, object oTypeOrContainer = null)
		{
			Type oType = null;
			
			if(null != oTypeOrContainer)
			{
				// A Type passed directly qualifies by that type's own name; any other object
				// qualifies by its runtime type. Passing typeof(Foo) and passing an instance of
				// Foo therefore map to the same key.
				oType = oTypeOrContainer as Type;
				
				if(oType == null)
					oType = oTypeOrContainer.GetType();
			}

			string sQualifiedKey = sKey;
			
			if(oType != null)
				sQualifiedKey = oType.Name + "." + sKey;
			
			return sQualifiedKey;
		}
		
		/// <summary>
		/// If can't get boolean, returns false.
		/// </summary>
		public bool GetBoolean(string sKey, object oTypeOrContainer = null)
		{
			string sValue = Get(sKey, oTypeOrContainer);
			
			bool bValue;
			
			if(String.IsNullOrEmpty(sValue) || !bool.TryParse(sValue, out bValue))
				return false;
			else
				return bValue;		
		}
		
		/// <summary>
		/// If can't get integer, returns 0.
		/// </summary>
		public int GetInteger(string sKey, object oTypeOrContainer = null)
		{
			string sValue = Get(sKey, oTypeOrContainer);
			
			int iValue;
			
			// The parse uses the current culture, so a value saved under one culture may not parse
			// under another; a missing key, a failed parse or an overflow all return 0,
			// indistinguishable from a stored 0.
			if(String.IsNullOrEmpty(sValue) || !int.TryParse(sValue, out iValue))
				return 0;
			else
				return iValue;
		}
		
		/// <summary>
		/// If can't get double, returns 0.
		/// </summary>
		public double GetDouble(string sKey, object oTypeOrContainer = null)
		{
			string sValue = Get(sKey, oTypeOrContainer);
			
			double dValue;
			
			if(String.IsNullOrEmpty(sValue) || !double.TryParse(sValue, out dValue))
				return 0.0;
			else
				return dValue;
		}
	}
}
