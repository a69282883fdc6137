/*
 * Wraps one customer element as a list entry whose text is that customer's stored name value, read
 * anew on each call.
 */
using PelbeRen.Base;
using PelbeRen.DocView;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;

namespace PelbeRen.Kunden.Pages
{
	public class CKundenZeile : CSimpleListEntry
	{
		internal XmlElementKunde m_Kunde;

		public CKundenZeile( XmlElementKunde _Kunde ) : base()
		{
			m_Kunde = _Kunde;
		}

		protected override string GetText()
		{
			return m_Kunde.m_XmlName.Value;
		}
	}
}
