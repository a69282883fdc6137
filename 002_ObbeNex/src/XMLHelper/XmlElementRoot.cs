using System;
using System.Xml.Linq;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.XMLHelper
{
	/// <summary>
	/// Root element of a document file. Its children are whatever the document registers in
	/// UpdateRootComponents; they are written straight into the root element and read from it.
	/// </summary>
	public class XmlElementRoot : XmlElementComplexData
	{
		XmlLoadAndSave m_Doc;

		public XmlElementRoot(XmlLoadAndSave _Doc, string _RootName)
			: base(_RootName)
		{
			m_Doc = _Doc;
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			m_Doc.UpdateRootComponents(this, bSave, Version);
		}

		/// <summary>
		/// Hands out the root element of the loaded XML. A missing root or a root with another name
		/// (compared ignoring case) is an error.
		/// </summary>
		public CSuccessResult Init(XDocument Doc, out XElement Root)
		{
			Root = Doc.Root;
			if (Root == null)
			{
				return CSuccessResult.Fehler("XML-Daten ohne Wurzelelement");
			}
			if (string.Compare(Root.Name.LocalName, m_XmlElementName, StringComparison.OrdinalIgnoreCase) != 0)
			{
				return CSuccessResult.Fehler("Wurzelelement {0} erwartet, gefunden: {1}", m_XmlElementName, Root.Name.LocalName);
			}
			return CSuccessResult.OK();
		}

		/// <summary>
		/// Saving writes only values that differ from their defaults.
		/// </summary>
		public CSuccessResult WriteChildren(int MainVersion, XElement Parent)
		{
			return WriteChildren(MainVersion, Parent, false);
		}
	}
}
