using ObbeNex.Base;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Base of master-data items (customers, items, users ...): list text from GetName and the
	/// category bit array from an optional string element of the item. Adds no XML elements itself.
	/// </summary>
	public abstract class XmlElementStammdaten : CStammdatenListViewItem
	{
		public XmlElementStammdaten(string _Name)
			: base(_Name)
		{
		}

		/// <summary>
		/// Text of the item in lists (bound by the list templates).
		/// </summary>
		public string m_ListItem
		{
			get { return GetName(); }
		}

		public abstract string GetName();

		/// <summary>
		/// Element holding the item's category bit array as text (see CBitArray); null if the item
		/// has none.
		/// </summary>
		protected virtual XmlElementDataValueString GetBitArrayText()
		{
			return null;
		}

		/// <summary>
		/// Null when there is no bit array text, so the category filter falls back to
		/// GetStrukturbaumZuordnung.
		/// </summary>
		public override CBitArray GetBitArray()
		{
			XmlElementDataValueString Text = GetBitArrayText();
			if (Text == null || string.IsNullOrWhiteSpace(Text.Value))
			{
				return null;
			}
			return new CBitArray(Text.Value);
		}
	}
}
