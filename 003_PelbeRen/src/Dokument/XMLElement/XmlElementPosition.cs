/*
 * Holds the XML data for a document position plus three small list/item pairs: project calculation
 * figures, text blocks and maintenance term data. Each item names its child elements with short
 * tag constants and registers its fields in UpdateComponentsForLoadOrSave. XmlElementPosition also
 * turns its values into display text. Bits in m_XmlAnsichtTyp decide which columns are filled, and
 * the position type swaps numbers for labels such as "alt." or "Bedarf". Price texts stay empty
 * unless the current user's document access rights include prices.
 */
using System;
using PelbeRen.Posten.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace PelbeRen.Dokument.XMLElement
{
	public class XmlElementPosition : XmlElementComplexData
	{
		/// <summary>
		/// Bit flags combined in m_XmlAnsichtTyp and tested through Ansicht_H. Example: 0x2B =
		/// PosNr | Menge | EP | GP, which fills number, quantity, unit price and total but leaves
		/// the unit empty.
		/// </summary>
		public const int ABSATZ_POSANSICHT_FLAG_PosNr = 0x01;
		public const int ABSATZ_POSANSICHT_FLAG_Menge = 0x02;
		public const int ABSATZ_POSANSICHT_FLAG_ME = 0x04;
		public const int ABSATZ_POSANSICHT_FLAG_EP = 0x08;
		public const int ABSATZ_POSANSICHT_FLAG_EP_MASSGETREU = 0x10;
		public const int ABSATZ_POSANSICHT_FLAG_GP = 0x20; //--> ohne EP => Ohne Berechnung

		/// <summary>
		/// Values of m_XmlPositionsTyp. The text getters below switch on these to replace numbers
		/// with labels or blanks.
		/// </summary>
		public const int POSITIONSTYP_NORMAL = 0;
		public const int POSITIONSTYP_ALTERNATIV = 1;
		public const int POSITIONSTYP_PAUSCHAL = 2;
		public const int POSITIONSTYP_BEDARF = 3;
		public const int POSITIONSTYP_ENTFAELLT = 4;
		public const int POSITIONSTYP_ALTERNATIV_MENGE = 5;
		public const int __POSITIONSTYP_FEST__OLD = 6;
		public const int POSITIONSTYP_BEDARF_MITGP = 7;

		public const int Dokument_Absaetze_AnsichtTyp_BauZeit = 1;
		public const int Dokument_Absaetze_AnsichtTyp_WerkZeit = 2;

		/// <summary>
		/// Element names given to the fields below. Changing one changes the tag that fields are
		/// stored under.
		/// </summary>
		public static readonly string XMLName_ABSATZ_POSITION = "POS";
		public static readonly string XMLName_GRAFIK = "G";
		public static readonly string XMLName_ABSATZ_MENGE = "M";
		public static readonly string XMLName_ABSATZ_EINHEIT = "E";
		public static readonly string XMLName_ABSATZ_EP = "EP";
		public static readonly string XMLName_ABSATZ_GP = "GP";
		public static readonly string XMLName_ABSATZ_POSNR = "PN";
		public static readonly string XMLName_ABSATZ_POSTYP = "PT";
		public static readonly string XMLName_ABSATZ_POSANSICHT = "PA";
		public static readonly string XMLName_ABSATZ_POSFESTPREIS = "PF";
		public static readonly string XMLName_ABSATZ_BAUMINUTEN = "MB";
		public static readonly string XMLName_ABSATZ_WERKMINUTEN = "MW";
		public static readonly string XMLName_ABSATZ_MATPREIS = "MPR";
		public static readonly string XMLName_ABSATZ_MATPROZENT = "MPE";
		public static readonly string XMLName_ABSATZ_FREMDPREIS = "FPR";
		public static readonly string XMLName_ABSATZ_FREMDPROZENT = "FPE";
		public static readonly string XMLName_ABSATZ_MASCHDPREIS = "MAPR";
		public static readonly string XMLName_ABSATZ_MASCHPROZENT = "MAPE";
		public static readonly string XMLName_ABSATZ_RABATT = "RA";
		public static readonly string XMLName_ABSATZ_POS_ANZNK = "NK";

		public XmlElementDataValueString m_XmlGrafik = new XmlElementDataValueString(XMLName_GRAFIK);
		public XmlElementDataValueDouble m_XmlMenge = new XmlElementDataValueDouble(XMLName_ABSATZ_MENGE, -1, 0);
		public XmlElementDataValueDouble m_XmlEP = new XmlElementDataValueDouble(XMLName_ABSATZ_EP, -1, 0);
		public XmlElementDataValueDouble m_XmlGP = new XmlElementDataValueDouble(XMLName_ABSATZ_GP, -1, 0);
		public XmlElementDataValueString m_XmlEinheit = new XmlElementDataValueString(XMLName_ABSATZ_EINHEIT);
		public XmlElementDataValueString m_XmlPosNr = new XmlElementDataValueString(XMLName_ABSATZ_POSNR);
		public XmlElementDataValueDouble m_XmlBauMinuten = new XmlElementDataValueDouble(XMLName_ABSATZ_BAUMINUTEN, -1, 0);
		public XmlElementDataValueDouble m_XmlWerkMinuten = new XmlElementDataValueDouble(XMLName_ABSATZ_WERKMINUTEN, -1, 0);

		public XmlElementDataValueDouble m_XmlMatPreis = new XmlElementDataValueDouble(XMLName_ABSATZ_MATPREIS, -1, 0);
		public XmlElementDataValueDouble m_XmlFremdPreis = new XmlElementDataValueDouble(XMLName_ABSATZ_FREMDPREIS, -1, 0);
		public XmlElementDataValueDouble m_XmlMaschPreis = new XmlElementDataValueDouble(XMLName_ABSATZ_MASCHDPREIS, -1, 0);
		public XmlElementDataValueInteger m_XmlMatProz = new XmlElementDataValueInteger(XMLName_ABSATZ_MATPROZENT, 0);
		public XmlElementDataValueInteger m_XmlFremdProz = new XmlElementDataValueInteger(XMLName_ABSATZ_FREMDPROZENT, 0);
		public XmlElementDataValueInteger m_XmlMaschProz = new XmlElementDataValueInteger(XMLName_ABSATZ_MASCHPROZENT, 0);
		public XmlElementDataValueDouble m_XmlRabatt = new XmlElementDataValueDouble(XMLName_ABSATZ_RABATT, -1, 0);
		public XmlElementDataValueBoolean m_XmlFestpreis = new XmlElementDataValueBoolean(XMLName_ABSATZ_POSFESTPREIS, false);
		public XmlElementDataValueInteger m_XmlAnsichtTyp = new XmlElementDataValueInteger(XMLName_ABSATZ_POSANSICHT, 0);
		public XmlElementDataValueInteger m_XmlPositionsTyp = new XmlElementDataValueInteger(XMLName_ABSATZ_POSTYP, 0);
		public XmlElementDataValueInteger m_XmlPositionAnzahlNK = new XmlElementDataValueInteger(XMLName_ABSATZ_POS_ANZNK, 0);

		/// <summary>
		/// Material, third-party and machine cost item lists of the position. Each is stored under
		/// the list tag its item class defines.
		/// </summary>
		public XmlElementValueList_ComplexData<XmlElementPosten_Material> m_XmlMaterialArray
			= new XmlElementValueList_ComplexData<XmlElementPosten_Material>(XmlElementPosten_Material.XMLName_ABSATZ_MATARRAY, "");
		public XmlElementValueList_ComplexData<XmlElementPosten_Fremdleister> m_XmlFremdleisterArray
			= new XmlElementValueList_ComplexData<XmlElementPosten_Fremdleister>(XmlElementPosten_Fremdleister.XMLName_ABSATZ_FREMDARRAY, "");
		public XmlElementValueList_ComplexData<XmlElementPosten_Maschine> m_XmlMaschinenArray
			= new XmlElementValueList_ComplexData<XmlElementPosten_Maschine>(XmlElementPosten_Maschine.XMLName_ABSATZ_MASCHARRAY, "");

		//--------------------------------------------------------
		public XmlElementPosition()
			:base(XMLName_ABSATZ_POSITION)
		{
		}

		//--------------------------------------------------------
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			// Registers the scalar fields first, then the three item lists. The set depends on
			// neither bSave nor Version, so load and save handle the same elements.
			AddXmlElement(m_XmlGrafik);
			AddXmlElement(m_XmlMenge);
			AddXmlElement(m_XmlEP);
			AddXmlElement(m_XmlGP);
			AddXmlElement(m_XmlEinheit);
			AddXmlElement(m_XmlPosNr);
			AddXmlElement(m_XmlBauMinuten);
			AddXmlElement(m_XmlWerkMinuten);
			AddXmlElement(m_XmlMatPreis);
			AddXmlElement(m_XmlFremdPreis);
			AddXmlElement(m_XmlMaschPreis);
			AddXmlElement(m_XmlMatProz);
			AddXmlElement(m_XmlFremdProz);
			AddXmlElement(m_XmlMaschProz);
			AddXmlElement(m_XmlRabatt);
			AddXmlElement(m_XmlFestpreis);
			AddXmlElement(m_XmlAnsichtTyp);
			AddXmlElement(m_XmlPositionsTyp);
			AddXmlElement(m_XmlPositionAnzahlNK);

			AddXmlElement(m_XmlMaterialArray);
			AddXmlElement(m_XmlFremdleisterArray);
			AddXmlElement(m_XmlMaschinenArray);
		}
		//--------------------------------------------------------
		public static bool ZeigePreise()
		{
			// Reads the current user's document access rights. When this is false, every price
			// text below is empty, except GetGPText's fixed texts for dropped and "Bedarf"
			// positions.
			return WebServerBase.Zugriffsrechte.CZugangsrecht.Current.ZugangsInformation_Dokument.m_HabePreise;
		}

		//------------------------------------------------------------------------
		public double GetEinzelpreis()
		{
			// The discount is a percentage of EP, negated and rounded to two places before it is
			// added back. Example: EP 100 and Rabatt 15 give -15, so the unit price is 85; with
			// Rabatt 0 the result equals EP.
			double dRabattWert = -(m_XmlEP.Value * m_XmlRabatt.Value / 100);
			CRunden.RundeAufNachkommastellen(ref dRabattWert, 2);

			return dRabattWert + m_XmlEP.Value;
		}
		//--------------------------------------------------------
		public string GetEPText()
		{
			// The unit price is blank for dropped and lump-sum positions, when the EP flag is
			// unset, or when prices are hidden. Otherwise it shows the discounted price with two
			// decimals.
			if (m_XmlPositionsTyp.Value == POSITIONSTYP_ENTFAELLT)
				return "";
			if (m_XmlPositionsTyp.Value == POSITIONSTYP_PAUSCHAL)
				return "";
			if (!AnsichtEinzelpreis())
				return "";
			if (!ZeigePreise())
				return "";

			return CCommon.FormatLocale( GetEinzelpreis(), 2, true);
		}
		//--------------------------------------------------------
		public string GetGPText()
		{
			if (!AnsichtGesamtpreis())
				return "";

			// Formatted once up front; only the branches that show a number use it.
			string strGpValue = CCommon.FormatLocale(m_XmlGP.Value, 2, true);

			switch (m_XmlPositionsTyp.Value)
			{
				// Alternative, alternative-quantity and optional-with-total positions show the
				// total in parentheses, or nothing when prices are hidden.
				case POSITIONSTYP_ALTERNATIV:
				case POSITIONSTYP_ALTERNATIV_MENGE:
				case POSITIONSTYP_BEDARF_MITGP:
					if (!ZeigePreise())
						return "";
					return "(" + strGpValue + ")";
				// These two return fixed text whether or not prices may be shown: three spaces for
				// a dropped position, and "Bedarf" for an optional one without total.
				case XmlElementPosition.POSITIONSTYP_ENTFAELLT:
					return "   "; 
				case XmlElementPosition.POSITIONSTYP_BEDARF:
					return "Bedarf";
				// Normal, lump-sum, the old fixed type and any undefined value all show the plain
				// total, provided prices may be shown.
				default:
					if (!ZeigePreise())
						return "";
					return strGpValue;
			}
		}
		//---------------------------------------------------------
		public string GetPosNrText()
		{
			if (!AnsichtPosNr())
				return "";

			// For these two types the number column carries a label instead of the stored number.
			// GetMengeText does not special-case them, so those positions still show their
			// quantity.
			if (m_XmlPositionsTyp.Value == POSITIONSTYP_ALTERNATIV_MENGE)
				return "ALT.";
			if (m_XmlPositionsTyp.Value == POSITIONSTYP_BEDARF_MITGP)
				return "Bedarf"; // Muss man min. nach der Postion einfügen, weil man es nicht VOR Menge darstellen kann.

			return m_XmlPosNr.Value;
		}
		//---------------------------------------------------------
		public string GetMengeText()
		{
			if (!AnsichtMenge())
				return "";

			// Plain alternative, dropped and lump-sum positions show a word instead of a number.
			// All other types are formatted below.
			switch(m_XmlPositionsTyp.Value)
			{
				case POSITIONSTYP_ALTERNATIV:
					return "alt.";
				case POSITIONSTYP_ENTFAELLT:
					return "entfällt";
				case POSITIONSTYP_PAUSCHAL:
					return "pausch";
			}

			// A stored count of 1 or less is raised to 3 decimals. Example: NK 0 or 1 formats 2.5
			// with three decimals, and NK 2 formats it with two.
			int iNachkommastellen = m_XmlPositionAnzahlNK.Value;
			if (iNachkommastellen <= 1)
				iNachkommastellen = 3;
			return CCommon.FormatLocale(m_XmlMenge.Value, iNachkommastellen, true);
		}
		//---------------------------------------------------------
		public string  GetMasseinheitText()
		{
			if (!AnsichtMasseinheit())
				return "";
			// The unit is blank for exactly the three types whose quantity column shows a word.
			int iTyp = m_XmlPositionsTyp.Value;
			if (iTyp == XmlElementPosition.POSITIONSTYP_ALTERNATIV || iTyp == POSITIONSTYP_PAUSCHAL || iTyp == XmlElementPosition.POSITIONSTYP_ENTFAELLT)
				return "";
			return m_XmlEinheit.Value;
		}
		//----------------------------------------------------------------------------
		public bool AnsichtGesamtpreis()
		{
			return Ansicht_H(ABSATZ_POSANSICHT_FLAG_GP);
		}
		//----------------------------------------------------------------------------
		public bool AnsichtEinzelpreis()
		{
			return Ansicht_H(ABSATZ_POSANSICHT_FLAG_EP);
		}
		//----------------------------------------------------------------------------
		public bool AnsichtMenge()
		{
			return Ansicht_H(ABSATZ_POSANSICHT_FLAG_Menge);
		}
		//----------------------------------------------------------------------------
		public bool AnsichtPosNr()
		{
			return Ansicht_H(ABSATZ_POSANSICHT_FLAG_PosNr);
		}
		//----------------------------------------------------------------------------
		public bool AnsichtMasseinheit()
		{
			return Ansicht_H(ABSATZ_POSANSICHT_FLAG_ME);
		}
		//-------------------------------------------------------------------
		public bool Ansicht_H(int Flag)
		{
			// True only when every bit of Flag is set in the view mask. Example: a mask of 0x0B
			// checked with ME (0x04) gives false, because bit 0x04 is clear.
			return (m_XmlAnsichtTyp.Value & Flag) == Flag;
		}
		//-------------------------------------------------------------------
		public bool IstOhneBerechnung()
		{
			// Only normal and lump-sum positions count as charged. Every other type, including
			// values not defined above, returns true.
			if (m_XmlPositionsTyp.Value == POSITIONSTYP_NORMAL)
				return false;
			if (m_XmlPositionsTyp.Value == POSITIONSTYP_PAUSCHAL)
				return false;

			return true;
		}

	}
	//+++++++++++++++++++++++++++++++++++++++++++++
	public class XmlElementPrjKalkDaten : XmlElementValueList_ComplexData<XmlElementPrjKalkDatenItem>
	{
		public XmlElementPrjKalkDaten()
			: base(XmlElementPrjKalkDatenItem.XMLName_PrjKalkDaten, "")
		{
		}
	}
	/// <summary>
	/// One calculation line: label, unit, and the actual (Ist) and target (Soll) values, registered
	/// in that order.
	/// </summary>
	public class XmlElementPrjKalkDatenItem : XmlElementComplexData
	{
		public static readonly string XMLName_PrjKalkDaten = "PKD";
		public static readonly string XMLName_PrjKalkDaten_ITEM = "IT";
		public static readonly string XMLName_PrjKalkDaten_Label = "L";
		public static readonly string XMLName_PrjKalkDaten_Einheit = "E";
		public static readonly string XMLName_PrjKalkDaten_Ist = "I";
		public static readonly string XMLName_PrjKalkDaten_Soll = "S";

		public XmlElementDataValueString m_XmlLabel = new XmlElementDataValueString(XMLName_PrjKalkDaten_Label);
		public XmlElementDataValueString m_XmlEinheit = new XmlElementDataValueString(XMLName_PrjKalkDaten_Einheit);
		public XmlElementDataValueDouble m_XmlIst = new XmlElementDataValueDouble(XMLName_PrjKalkDaten_Ist, -1, 0);
		public XmlElementDataValueDouble m_XmlSoll = new XmlElementDataValueDouble(XMLName_PrjKalkDaten_Soll, -1, 0);

		public XmlElementPrjKalkDatenItem()
			: base(XMLName_PrjKalkDaten_ITEM)
		{
		}

		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlLabel);
			AddXmlElement(m_XmlEinheit);
			AddXmlElement(m_XmlIst);
			AddXmlElement(m_XmlSoll);
		}
		//------------------------------------
		public double IstValue()
		{
			return m_XmlIst.Value;	
		}
		//------------------------------------
		public double DifferenzValue()
		{
			// Target minus actual, so the result is positive while actual stays below target.
			// Example: Soll 40 and Ist 32.5 give 7.5.
			return m_XmlSoll.Value - m_XmlIst.Value;
		}
	}
	//+++++++++++++++++++++++++++++++++++++++++++++
	public class XmlElementTextbausteine : XmlElementValueList_ComplexData<XmlElementTextbausteinItem>
	{
		public XmlElementTextbausteine()
			: base(XmlElementTextbausteinItem.XMLName_Dokument_Textbausteine, "")
		{
		}
	}
	//--------------------------------------------
	public class XmlElementTextbausteinItem : XmlElementComplexData
	{
		public static readonly string XMLName_Dokument_Textbausteine = "TB";
		public static readonly string XMLName_Dokument_Textbaustein = "T";
		public static readonly string XMLName_Dokument_Textbaustein_Bezeichnung = "B";
		public static readonly string XMLName_Dokument_Textbaustein_Value = "V";

		public XmlElementDataValueString m_XmlBezeichnung = new XmlElementDataValueString(XMLName_Dokument_Textbaustein_Bezeichnung);
		public XmlElementDataValueString m_XmlValue = new XmlElementDataValueString(XMLName_Dokument_Textbaustein_Value);

		public XmlElementTextbausteinItem()
			:base(XMLName_Dokument_Textbaustein)
		{
		}
		//--------------------------------------------
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			// Designation first, then value; the set is the same for load and save.
			AddXmlElement(m_XmlBezeichnung);
			AddXmlElement(m_XmlValue);
		}
	}
	//+++++++++++++++++++++++++++++++++++++++++++++
	// Dav. abgeleitete Klasse wird bei WartungDokument verwendet.
	public class XmlElementWartungTerminDaten : XmlElementValueList_ComplexData<XmlElementWartungTerminDatenItem>
	{
		/// <summary>
		/// Here the caller chooses the list tag, and the item tag goes in as the second argument.
		/// The other lists in this file pass an empty string there.
		/// </summary>
		public XmlElementWartungTerminDaten(string strListName)
			: base(strListName, XmlElementWartungTerminDatenItem.XMLName_Wartung_Termindaten_Item)
		{
		}
	}
	//--------------------------------------------
	public class XmlElementWartungTerminDatenItem : XmlElementComplexData
	{
		public static readonly string XMLName_Wartung_Planungsdaten = "PlanDat";
		public static readonly string XMLName_Wartung_Termindaten = "TDat";
		public static readonly string XMLName_Wartung_Termindaten_Item = "IT";
		public static readonly string XMLName_Wartung_Termindaten_Zeitraum = "Z";
		public static readonly string XMLName_Wartung_Termindaten_Notiz = "N";

		public XmlElementDataValueString m_XmlZeitraum = new XmlElementDataValueString(XMLName_Wartung_Termindaten_Zeitraum);
		public XmlElementDataValueString m_XmlNotiz = new XmlElementDataValueString(XMLName_Wartung_Termindaten_Notiz);

		public XmlElementWartungTerminDatenItem()
			: base(XMLName_Wartung_Termindaten_Item)
		{
		}
		//--------------------------------------------
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_XmlZeitraum);
			AddXmlElement(m_XmlNotiz);
		}
	}
}
