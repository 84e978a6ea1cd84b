using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace ZenraTra.Config
{
	// Usage:
	//
	//  You can declare and use a serializable dictionary just like the
	//  generic Dictionary class, except you can serialize this one. If
	// you have a string to dictionary lookup, define your dictionary as:
	// public SerializableDictionary<string, string> SettingsDict.
	// You can put this dictionary inside other serializable objects and
	// serialize them as well by invoking XmlSerializer. That means you can
	// save this dictionary inside other dictionaries, save options 
	// in dictionaries that make use of other dictionaries, etc.
	// There's no limit.
	//
	/// <summary>
	/// This class provides a Dictionary that supports xml serialization
	/// </summary>
	/// 
	[XmlRoot("Dictionary")]
	public class SerializableDictionary<TKey,TValue>
		: Dictionary<TKey,TValue>, IXmlSerializable
	{
		#region Constructor
		/// <summary>
		/// This class provides a Dictionary that supports xml serialization
		/// </summary>
		public SerializableDictionary() { }
		/// <summary>
		/// This class provides a Dictionary that supports xml serialization
		/// </summary>
		public SerializableDictionary(IEqualityComparer<TKey> eqcomp) : base(eqcomp) { }
		#endregion

		#region IXmlSerializable Members
		/// <summary>
		/// Member of the IXmlserialable interface
		/// </summary>
		public System.Xml.Schema.XmlSchema GetSchema()
		{
			return null;
		}
		/// <summary>
		/// Member of the IXmlserializable interface
		/// </summary>
		public void ReadXml(System.Xml.XmlReader reader)
		{
			// Both serializers are built on every call; the XmlSerializer constructor used here
			// caches its generated assembly per type, so repeated calls do not keep adding
			// assemblies.
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			// IsEmptyElement has to be read before Read() moves past the start tag. An empty
			// <Dictionary/> has no end tag, so calling ReadEndElement on it would fail.
			bool wasEmpty = reader.IsEmptyElement;
			reader.Read();

			if (wasEmpty)
				return;

			// Each pass expects exactly Item, then Key, then Value, the same order WriteXml emits.
			// A duplicate key makes Add throw, so the load is aborted rather than keeping the last
			// value.
			while (reader.NodeType != System.Xml.XmlNodeType.EndElement)
			{
				reader.ReadStartElement("Item");
				reader.ReadStartElement("Key");
				TKey key = (TKey)keySerializer.Deserialize(reader);
				reader.ReadEndElement();
				reader.ReadStartElement("Value");
				TValue value = (TValue)valueSerializer.Deserialize(reader);
				reader.ReadEndElement();
				this.Add(key, value);
				reader.ReadEndElement();
				// This skips whitespace between items so the loop test sees the closing Dictionary
				// tag instead of a whitespace node.
				reader.MoveToContent();
			}
			reader.ReadEndElement();
		}
		/// <summary>
		/// Member of the IXmlserializable interface
		/// </summary>
		public void WriteXml(System.Xml.XmlWriter writer)
		{
			XmlSerializer keySerializer = new XmlSerializer(typeof(TKey));
			XmlSerializer valueSerializer = new XmlSerializer(typeof(TValue));

			// Nothing is written for the wrapper element itself, because the XmlSerializer calling
			// this method writes it.
			foreach (TKey key in this.Keys)
			{
				writer.WriteStartElement("Item");
				writer.WriteStartElement("Key");
				keySerializer.Serialize(writer, key);
				writer.WriteEndElement();
				writer.WriteStartElement("Value");
				TValue value = this[key];
				valueSerializer.Serialize(writer, value);
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}
		#endregion
	}
}
