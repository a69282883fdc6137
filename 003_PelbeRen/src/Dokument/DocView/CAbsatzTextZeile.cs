/*
 * A display line bound to a paragraph element, which decides its bold style and, for single-text
 * lines, whether the text sits left or right. Every constructor chains to the paragraph-only one,
 * so m_XmlAbsatz and bold are set before the text fields. The graphic variant keeps the graphic
 * value and shows an italic placeholder text.
 */
using PelbeRen.Dokument.XMLElement;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.DocView
{
	public class CAbsatzTextZeile : CTextZeile
	{
		public XmlElementAbsatzItem m_XmlAbsatz;
		public XmlElementDataValueString m_XmlGrafik = null;

		public CAbsatzTextZeile(string _ZeilenText, XmlElementAbsatzItem _XmlAbsatz) : this(_XmlAbsatz)
		{
			// The null check guards m_XmlAbsatz, which the chained constructor has already set; a
			// null paragraph puts the text on the left.
			if ((_XmlAbsatz != null) && m_XmlAbsatz.ShowAbsatzRechtsbuendig())
			{
				m_ZeilenTextRight = _ZeilenText;
			}
			else
			{
				m_ZeilenTextLeft = _ZeilenText;
			}
		}
		public CAbsatzTextZeile(string _ZeilenTextLeft, string _ZeilenTextRight, XmlElementAbsatzItem _XmlAbsatz) : this(_XmlAbsatz)
		{
			m_ZeilenTextLeft = _ZeilenTextLeft;
			m_ZeilenTextRight = _ZeilenTextRight;
		}

		public CAbsatzTextZeile(XmlElementDataValueString _XmlGrafik, XmlElementAbsatzItem _XmlAbsatz) : this(_XmlAbsatz)
		{
			m_XmlGrafik = _XmlGrafik;
			m_ZeilenTextLeft = "... hier klicken für Grafik ...";
			m_bItalic = true;
		}

		public CAbsatzTextZeile(XmlElementAbsatzItem _XmlAbsatz)
		{
			m_XmlAbsatz = _XmlAbsatz;
			if (m_XmlAbsatz != null)
			{
				m_bBold = m_XmlAbsatz.ShowAbsatzFett();
			}
		}
	}
}
