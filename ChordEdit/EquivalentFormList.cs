/*
 * Holds EquivalentForm entries; the Add overload builds each one from two strings and a partial
 * flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace ChordEdit
{
	public class EquivalentFormList : List<EquivalentForm>
	{
		public void Add(string sLeft, string sRight, bool bPartial = false)
		{
			Add(new EquivalentForm(sLeft, sRight, bPartial));
		}
	}
}
