/*
 * Keeps a Font's settings as plain settable properties: the Font constructor copies them in, and
 * GetFont builds a new Font from them.
 */
using System.Drawing;
using System.Xml.Serialization;

namespace ChordEdit
{
	public class FontHolder
	{
		public string Family { get; set; }
		public float Size { get; set; }
		public FontStyle Style { get; set; }
		public GraphicsUnit Unit { get; set; }
		public byte GdiCharSet { get; set; }
		public bool IsGdiVerticalFont { get; set; }

		public FontHolder() 
		{
			Family = null;
			Size = 0.0f;
			Style = FontStyle.Regular;
			Unit = GraphicsUnit.Point;
			GdiCharSet = 0;
			IsGdiVerticalFont = false;
		}

		public FontHolder(Font fnt)
			: this()
		{
			Family = fnt.FontFamily.Name;
			Size = fnt.Size;
			Style = fnt.Style;
			Unit = fnt.Unit;
			GdiCharSet = fnt.GdiCharSet;
			IsGdiVerticalFont = fnt.GdiVerticalFont;
		}

		public Font GetFont()
		{
			// A null or empty Family, as the default constructor leaves it, makes GetFont return
			// null instead of a Font.
			if (string.IsNullOrEmpty(Family))
				return null;

			return new Font(Family, Size, Style, Unit, GdiCharSet, IsGdiVerticalFont);
		}



	}
}
