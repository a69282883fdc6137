/*
 * Models one customer record as a master data element. It has nineteen string fields for name,
 * address, phone numbers, web, note, a bit array text and customer number, plus a list of extra
 * file names and a list of contact persons. All of these are registered for load and save in
 * declaration order. Match searches them field by field before going into the files and contacts.
 * Helpers build a postal code and town line and report whether contacts, a note or extra files
 * exist, and ShowContent opens a content page for the record.
 */
using PelbeRen.Pages;
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Text;

namespace PelbeRen.Kunden.XMLElement
{
	public class XmlElementKunde : XmlElementStammdaten
	{
		public const string XMLNAME_KUNDENARRAY = "KA";
		public const string XMLNAME_KNDITEM = "IT";
		public const string XMLNAME_KND_NAME = "KN";
		public const string XMLNAME_KND_ADR_1 = "A1";
		public const string XMLNAME_KND_ADR_2 = "A2";
		public const string XMLNAME_KND_ADR_3 = "A3";
		public const string XMLNAME_KND_STR = "S";
		public const string XMLNAME_KND_PLZ = "P";
		public const string XMLNAME_KND_ORT = "O";
		public const string XMLNAME_KND_LAND = "L";
		public const string XMLNAME_KND_TEL_1 = "T1";
		public const string XMLNAME_KND_TEL_2 = "T2";
		public const string XMLNAME_KND_MOBIL = "TM";
		public const string XMLNAME_KND_TEL_SONST = "TS";
		public const string XMLNAME_KND_TEL_PRIV = "TP";
		public const string XMLNAME_KND_FAX = "F";
		public const string XMLNAME_KND_EMAIL = "EM";
		public const string XMLNAME_KND_INTERNET = "I";
		public const string XMLNAME_KND_INFO = "T";
		public const string XMLNAME_BIT_ARRAY = "BA";
		public const string XMLName_KundenItem_SonstigeDateien = "SDA";
		public const string XMLName_KundenItem_KndNummer = "N";

		/// <summary>
		/// Built anew on each read from the current postal code and town values, appended in that
		/// order through CCommon.AppendText with a single space as separator.
		/// </summary>
		public string m_PlzOrt
		{
			get
			{
				StringBuilder Text = new StringBuilder();
				CCommon.AppendText( Text, m_XmlPlz.Value, " " );
				CCommon.AppendText( Text, m_XmlOrt.Value, " " );
				return Text.ToString();
			}
		}

		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString( XMLNAME_KND_NAME );
		public XmlElementDataValueString m_XmlAdr1 = new XmlElementDataValueString( XMLNAME_KND_ADR_1 );
		public XmlElementDataValueString m_XmlAdr2 = new XmlElementDataValueString( XMLNAME_KND_ADR_2 );
		public XmlElementDataValueString m_XmlAdr3 = new XmlElementDataValueString( XMLNAME_KND_ADR_3 );
		public XmlElementDataValueString m_XmlStrasse = new XmlElementDataValueString( XMLNAME_KND_STR );
		public XmlElementDataValueString m_XmlPlz = new XmlElementDataValueString( XMLNAME_KND_PLZ );
		public XmlElementDataValueString m_XmlOrt = new XmlElementDataValueString( XMLNAME_KND_ORT );
		public XmlElementDataValueString m_XmlLand = new XmlElementDataValueString( XMLNAME_KND_LAND );
		public XmlElementDataValueString m_XmlTel1 = new XmlElementDataValueString( XMLNAME_KND_TEL_1 );
		public XmlElementDataValueString m_XmlTel2 = new XmlElementDataValueString( XMLNAME_KND_TEL_2 );
		public XmlElementDataValueString m_XmlTelMobil = new XmlElementDataValueString( XMLNAME_KND_MOBIL );
		public XmlElementDataValueString m_XmlTelSonst = new XmlElementDataValueString( XMLNAME_KND_TEL_SONST );
		public XmlElementDataValueString m_XmlTelPriv = new XmlElementDataValueString( XMLNAME_KND_TEL_PRIV );
		public XmlElementDataValueString m_XmlFax = new XmlElementDataValueString( XMLNAME_KND_FAX );
		public XmlElementDataValueString m_XmlEMail = new XmlElementDataValueString( XMLNAME_KND_EMAIL );
		public XmlElementDataValueString m_XmlInternet = new XmlElementDataValueString( XMLNAME_KND_INTERNET );
		public XmlElementDataValueString m_XmlInfo = new XmlElementDataValueString( XMLNAME_KND_INFO );		
		/// <summary>
		/// Holds the bit array text that GetBitArrayText hands to the base class; Match does not
		/// search it.
		/// </summary>
		public XmlElementDataValueString m_XmlBitArray = new XmlElementDataValueString( XMLNAME_BIT_ARRAY );		
		public XmlElementDataValueString m_XmlKndNr = new XmlElementDataValueString( XMLName_KundenItem_KndNummer );
		/// <summary>
		/// Extra file names; Match and HabeSonstigeDateien read them through GetList.
		/// </summary>
		public XmlElementValueList_String m_XmlSonstigeDateien = new XmlElementValueList_String( XMLName_KundenItem_SonstigeDateien, "" );
		/// <summary>
		/// Contact persons stored as items named XMLNAME_AP_ITEM; Match searches each one and
		/// HabeAnsprechpartner counts them.
		/// </summary>
		public XmlElementValueList_ComplexData<XmlElementAnsprechpartner> m_XmlAPArray = new XmlElementValueList_ComplexData<XmlElementAnsprechpartner>( XmlElementAnsprechpartner.XMLNAME_AP_ITEM, "" );

		/// <summary>
		/// When false, HabeAnsprechpartner reports no contacts even if the list has entries.
		/// </summary>
		public bool m_bSupportAnsprechpartner = true;

		public XmlElementKunde() : base( XMLNAME_KNDITEM )
		{
		}

		/// <summary>
		/// Registers all twenty-one elements in declaration order for both load and save, so the
		/// order here is the order of the stored fields.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave( bool bSave, int Version )
		{
			AddXmlElement( m_XmlName );
			AddXmlElement( m_XmlAdr1 );
			AddXmlElement( m_XmlAdr2 );
			AddXmlElement( m_XmlAdr3 );
			AddXmlElement( m_XmlStrasse );
			AddXmlElement( m_XmlPlz );
			AddXmlElement( m_XmlOrt );
			AddXmlElement( m_XmlLand );
			AddXmlElement( m_XmlTel1 );
			AddXmlElement( m_XmlTel2 );
			AddXmlElement( m_XmlTelMobil );
			AddXmlElement( m_XmlTelSonst );
			AddXmlElement( m_XmlTelPriv );
			AddXmlElement( m_XmlFax );
			AddXmlElement( m_XmlEMail );
			AddXmlElement( m_XmlInternet );
			AddXmlElement( m_XmlInfo );
			AddXmlElement( m_XmlBitArray );
			AddXmlElement( m_XmlKndNr );
			AddXmlElement( m_XmlSonstigeDateien );
			AddXmlElement( m_XmlAPArray );
		}

		public override string GetName()
		{
			return m_XmlName.Value;
		}

		/// <summary>
		/// Casts the other item to XmlElementKunde, so comparing against another ICompareItem type
		/// throws InvalidCastException. The order comes from a case-insensitive comparison of the
		/// inherited m_ListItem, not of m_XmlName.
		/// </summary>
		public override int Compare( ICompareItem _rhs )
		{
			XmlElementKunde rhs = (XmlElementKunde)_rhs;
			return CCompare.CompareNoCase( m_ListItem, rhs.m_ListItem );
		}

		/// <summary>
		/// Adds nothing, so customers contribute no entries to the given list.
		/// </summary>
		public override void GetStrukturbaumZuordnung(List<string> Array)
		{
		}

		/// <summary>
		/// Returns true at the first hit. It checks eighteen string fields (the bit array text is
		/// skipped), then each extra file name, then each contact person through its own Match. It
		/// returns false only if nothing matched.
		/// </summary>
		public override bool Match(string Suchbegriff)
		{
			if (CCommon.Contains(m_XmlName.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlAdr1.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlAdr2.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlAdr3.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlStrasse.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlPlz.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlOrt.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlLand.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlTel1.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlTel2.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlTelMobil.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlTelSonst.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlTelPriv.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlFax.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlEMail.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlInternet.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlInfo.Value, Suchbegriff))
			{
				return true;
			}
			if (CCommon.Contains(m_XmlKndNr.Value, Suchbegriff))
			{
				return true;
			}
			foreach (var Datei in m_XmlSonstigeDateien.GetList())
			{
				if (CCommon.Contains(Datei, Suchbegriff))
				{
					return true;
				}
			}
			// Delegates to XmlElementAnsprechpartner.Match, so contact fields are searched even
			// when m_bSupportAnsprechpartner is false.
			foreach (var Ansprechpartner in m_XmlAPArray.GetList() )
			{
				if( Ansprechpartner.Match( Suchbegriff ) )
				{
					return true;
				}
			}
			return false;
		}

		protected override XmlElementDataValueString GetBitArrayText()
		{
			return m_XmlBitArray;
		}

		public void ShowContent(PageBaseWithProgress page)
		{
			page.StartNewPage(new Kunden.Pages.PageKundenContent(this));
		}

		/// <summary>
		/// Both conditions must hold: contact support is enabled and the list has at least one
		/// entry.
		/// </summary>
		public bool HabeAnsprechpartner()
		{
			return m_bSupportAnsprechpartner && m_XmlAPArray.GetList().Count > 0;
		}

		/// <summary>
		/// A null, empty or whitespace-only note counts as absent.
		/// </summary>
		public bool HabeNotiz()
		{
			return !string.IsNullOrWhiteSpace( m_XmlInfo.Value );
		}

		public bool HabeSonstigeDateien()
		{
			return m_XmlSonstigeDateien.GetList().Count > 0;
		}
	}
}
