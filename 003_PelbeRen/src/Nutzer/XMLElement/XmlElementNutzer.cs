/*
 * Holds one user record as XML: the name, employed-from and employed-to dates, three flags and an
 * integer ID, each stored under a short element name. The record also supplies name lookup,
 * sorting, search and the employment check IstAngestellt. That check combines the flags with the
 * date range and can be run for any date or for today. XmlElementNutzerItemArray is the list of
 * these records, stored as the "NUAR" element with "IT" items.
 */
using System.Collections.Generic;
using ObbeNex.Base;
using PelbeRen.Base;
using ObbeNex.XMLHelper;
using ObbeNex.Stammdaten;

namespace PelbeRen.Nutzer.XMLElement
{
	public class XMLElementNutzer : XmlElementStammdaten
	{
		public static readonly string XMLNAME_NUTZERARRAY = "NUAR";
		public static readonly string XMLNAME_NUTZERITEM = "IT";
		public static readonly string XMLNAME_NUTZERITEMNAME = "N";
		public static readonly string XMLNAME_NUTZERITEMEINGESTELLTAB = "EA";
		public static readonly string XMLNAME_NUTZERITEMEINGESTELLTBIS = "EB";
		public static readonly string XMLNAME_NUTZERISTANGESTELLTER = "NA";
		public static readonly string XMLNAME_NUTZEREINSATZZEIT = "NB";
		public static readonly string XMLNAME_NUTZEREINSATZBSTPLANER = "NP";
		public static readonly string XMLNAME_ID = "ID";

		public XMLElementNutzer() : base(XMLNAME_NUTZERITEM)
		{
		}
		public XmlElementDataValueString m_XmlName = new XmlElementDataValueString(XMLNAME_NUTZERITEMNAME);
		public XmlElementDataValueDatum m_XmlEingestelltAb = new XmlElementDataValueDatum(XMLNAME_NUTZERITEMEINGESTELLTAB);
		public XmlElementDataValueDatum m_XmlEingestelltBis = new XmlElementDataValueDatum(XMLNAME_NUTZERITEMEINGESTELLTBIS);
		public XmlElementDataValueBoolean m_XmlIstAngestellter = new XmlElementDataValueBoolean(XMLNAME_NUTZERISTANGESTELLTER, false);
		public XmlElementDataValueBoolean m_XmlIstEinsatzFuerZeit = new XmlElementDataValueBoolean(XMLNAME_NUTZEREINSATZZEIT, false);
		public XmlElementDataValueBoolean m_XmlIstEinsatzFuerBstPlaner = new XmlElementDataValueBoolean(XMLNAME_NUTZEREINSATZBSTPLANER, false);
		public XmlElementDataValueInteger m_XmlID = new XmlElementDataValueInteger(XMLNAME_ID, 0);

		/// <summary>
		/// The same seven children are registered for both loading and saving; bSave and Version
		/// are not used.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlName);
			AddXmlElement(m_XmlEingestelltAb);
			AddXmlElement(m_XmlEingestelltBis);
			AddXmlElement(m_XmlIstAngestellter);
			AddXmlElement(m_XmlIstEinsatzFuerZeit);
			AddXmlElement(m_XmlIstEinsatzFuerBstPlaner);
			AddXmlElement(m_XmlID);
		}

		public override string GetName()
		{
			return m_XmlName.Value;
		}

		/// <summary>
		/// gibt den Namen ohne führendes "N. " und auch ohne ".M" oder ".A" am Ende zurück
		/// </summary>
		/// <returns></returns>
		public string GetNameKurz()
		{
			return CNutzerNameKonverter.Ohne_M_A_Kennzeichen(m_XmlName.Value);
		}

		/// <summary>
		/// Casts the other item to XMLElementNutzer, so comparing against another item type throws
		/// InvalidCastException. Order is by the case-insensitive m_ListItem text, not by
		/// m_XmlName.
		/// </summary>
		public override int Compare(ICompareItem _rhs)
		{
			return CCompare.CompareNoCase(m_ListItem, ((XMLElementNutzer)_rhs).m_ListItem);
		}

		/// <summary>
		/// Searches only the name field; the dates, flags and ID are never matched.
		/// </summary>
		public override bool Match(string Suchbegriff)
		{
			if (CCommon.Contains(m_XmlName.Value, Suchbegriff))
			{
				return true;
			}

			return false;
		}

		public override void GetStrukturbaumZuordnung(List<string> Array)
		{
			//keine StrukturbaumZuordnung
		}

		/// <summary>
		/// Bounds with Jahr 0 count as unset, and both bounds are inclusive: a date equal to
		/// EingestelltAb or EingestelltBis passes. Example: an employee with IstEinsatzFuerZeit
		/// false returns false for time entry before any date is looked at. With bFuerZeiteingabe
		/// false, only the date range decides.
		/// </summary>
		public bool IstAngestellt(T_Datum CurDatum, bool bFuerZeiteingabe)
		{
			//ist zugeordnet für Zeiteingabe, angestellter kann aber nur als Mitarbeiter eingesetzt werden 
			//  => also kann ein Angestellter nur Mitarbeiter sein wenn IstEinsatzFuerZeit gesetzt ist
			if (bFuerZeiteingabe)
			{
				if (m_XmlIstAngestellter.Value && !m_XmlIstEinsatzFuerZeit.Value) return false;
			}

			if (m_XmlEingestelltAb.Value.Jahr > 0)
			{
				if (CurDatum.Compare(m_XmlEingestelltAb.Value) < 0) return false;
			}
			if (m_XmlEingestelltBis.Value.Jahr > 0)
			{
				if (CurDatum.Compare(m_XmlEingestelltBis.Value) > 0) return false;
			}

			return true;
		}
		public bool IstHeuteAngestellt(bool bFuerZeiteingabe)
		{
			return IstAngestellt(T_Datum.Now, bFuerZeiteingabe);
		}
		/// <summary>
		/// Same as IstHeuteAngestellt(true).
		/// </summary>
		public bool IstHeuteAngestellt_FuerZeiteingabe()
		{
			return IstAngestellt(T_Datum.Now, true);
		}
	}

	public class XmlElementNutzerItemArray : XmlElementValueList_ComplexData<XMLElementNutzer>
	{
		public XmlElementNutzerItemArray() : base(XMLElementNutzer.XMLNAME_NUTZERARRAY, XMLElementNutzer.XMLNAME_NUTZERITEM)
		{
		}
	}
}
