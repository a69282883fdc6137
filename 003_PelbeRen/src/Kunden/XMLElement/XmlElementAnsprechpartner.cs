/*
 * Describes one contact person as a complex data element with seven string fields and one
 * selection flag, each stored under a short XML name. The fields are registered for load and save
 * in a fixed order. A display name is built from the name and function. A search term is matched
 * against the string fields in turn.
 */
using PelbeRen.XMLElement;
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System;

namespace PelbeRen.Kunden.XMLElement
{
	public class XmlElementAnsprechpartner : XmlElementComplexData, IMatchSuchbegriff
	{
		public static readonly string XMLNAME_AP_ITEM = "APIT";
		public static readonly string XMLNAME_AP_NAME = "N";
		public static readonly string XMLNAME_AP_FCT = "F";
		public static readonly string XMLNAME_AP_TEL = "T";
		public static readonly string XMLNAME_AP_MOBIL = "TM";
		public static readonly string XMLNAME_AP_TEL_PRIV = "TP";
		public static readonly string XMLNAME_AP_FAX = "FX";
		public static readonly string XMLNAME_AP_EMAIL = "EM";
		public static readonly string XMLNAME_AP_Selected = "SL";

		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString( XMLNAME_AP_NAME );
		public XmlElementDataValueString m_XmlFunktion = new XmlElementDataValueString( XMLNAME_AP_FCT );
		public XmlElementDataValueString m_XmlTel = new XmlElementDataValueString( XMLNAME_AP_TEL );
		public XmlElementDataValueString m_XmlTelMobil = new XmlElementDataValueString( XMLNAME_AP_MOBIL );
		public XmlElementDataValueString m_XmlTelPriv = new XmlElementDataValueString( XMLNAME_AP_TEL_PRIV );
		public XmlElementDataValueString m_XmlFax = new XmlElementDataValueString( XMLNAME_AP_FAX );
		public XmlElementDataValueString m_XmlEMail = new XmlElementDataValueString( XMLNAME_AP_EMAIL );
		public XmlElementDataValueBoolean m_XmlSelected = new XmlElementDataValueBoolean( XMLNAME_AP_Selected, false );

		public XmlElementAnsprechpartner() : base( "" )
		{
		}
		/// <summary>
		/// Registers the eight fields in the same order for both load and save, whatever the
		/// version.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave( bool bSave, int Version )
		{
			AddXmlElement( m_XmlName );
			AddXmlElement( m_XmlFunktion );
			AddXmlElement( m_XmlTel );
			AddXmlElement( m_XmlTelMobil );
			AddXmlElement( m_XmlTelPriv );
			AddXmlElement( m_XmlFax );
			AddXmlElement( m_XmlEMail );
			AddXmlElement( m_XmlSelected );
		}

		/// <summary>
		/// Appends the function in parentheses only when it is non-empty: name A with function B
		/// gives "A (B)", while a null or empty function returns the name unchanged.
		/// </summary>
		public static string GetAnsprechpartnerNameMitFunktion(string Funktion, string Name)
		{
			if (Funktion is not null && Funktion.Length > 0)
			{
				return Name + " (" + Funktion + ")";
			}
			return Name;
		}
		public string GetNameMitFunktion()
		{
			return GetAnsprechpartnerNameMitFunktion( m_XmlFunktion.Value, m_XmlName.Value );
		}

		/// <summary>
		/// Tests the seven string fields in declaration order through CCommon.Contains and returns
		/// true at the first hit. The selection flag takes no part in the search.
		/// </summary>
		public bool Match( string Suchbegriff )
		{
			if( CCommon.Contains( m_XmlName.Value, Suchbegriff ) )
			{
				return true;
			}
			if( CCommon.Contains( m_XmlFunktion.Value, Suchbegriff ) )
			{
				return true;
			}
			if( CCommon.Contains( m_XmlTel.Value, Suchbegriff ) )
			{
				return true;
			}
			if( CCommon.Contains( m_XmlTelMobil.Value, Suchbegriff ) )
			{
				return true;
			}
			if( CCommon.Contains( m_XmlTelPriv.Value, Suchbegriff ) )
			{
				return true;
			}
			if( CCommon.Contains( m_XmlFax.Value, Suchbegriff ) )
			{
				return true;
			}
			if( CCommon.Contains( m_XmlEMail.Value, Suchbegriff ) )
			{
				return true;
			}
			return false;
		}

		public string GetName()
		{
            return m_XmlName.Value;
        }
    }
}
