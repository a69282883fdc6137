/*
 * Holds the main menu configuration as boolean XML values and turns it into access rights.
 * CKonfigurationArray creates one entry per menu section, all switched off, and
 * CKonfigurationHauptmenueDokumente adds one sub entry per document type.
 * InitWebServerZugangsdaten resets every access information in the current access rights to its
 * default, copies the menu flags and the list of allowed document types into them, forces a few
 * fixed values and saves once at the end. The element name of each value is "IA" followed by its
 * section, and m_Entry tells apart entries that share a section.
 */
using PelbeRen.Datenaktualisierung;
using PelbeRen.MobilMini.WebServerDataXml;
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;
using System.Collections.Generic;
using System.Text;
using ZugriffsrechtBase = WebServerBase.Zugriffsrechte.CZugangsrechtBase;
using ZugriffsrechtCommon = WebServerBase.Zugriffsrechte.CZugangsrechtCommonBase;
using ZugriffsrechtInfo = WebServerBase.Zugriffsrechte.CZugangsInformation;
using ZugriffsrechtInfoBool = WebServerBase.Zugriffsrechte.CZugangsInformationTupel_Bool;
using ZugriffsrechtInfoBase = WebServerBase.Zugriffsrechte.CZugangsInformationBase;
using ZugriffsrechtInfoStammdaten = WebServerBase.Zugriffsrechte.CZugangsInformation_StammdatenBase;
using Basis = WebServerBase.Zugriffsrechte.CZugangsrecht;

namespace PelbeRen.MobilMini.Konfiguration
{
	public class CKonfiguration
	{
		/// <summary>
		/// Starts with every main menu flag false; see the CKonfigurationArray constructor.
		/// </summary>
		public CKonfigurationArray m_ArrayList = new CKonfigurationArray();

		public CKonfiguration() { }

		/// <summary>
		/// The three overloads pick the setter by type: a bool tuple is set with InitFrom, and a
		/// CZugangsInformation is set with SetMainZugang, either directly or from the m_Value of a
		/// menu entry.
		/// </summary>
		private void SetHauptmenuZugangsRecht(ZugriffsrechtInfoBool ZugangsInformation, bool bValue)
		{
			ZugangsInformation.InitFrom(bValue);
		}

		private void SetHauptmenuZugangsRecht(ZugriffsrechtInfo ZugangsInformation, bool bValue)
		{
			ZugangsInformation.SetMainZugang(bValue);
		}

		private void SetHauptmenuZugangsRecht(ZugriffsrechtInfo ZugangsInformation, CKonfigurationBaseHauptmenue KonfigurationBaseHauptmenue)
		{
			SetHauptmenuZugangsRecht(ZugangsInformation, KonfigurationBaseHauptmenue.m_Value);
		}

		/// <summary>
		/// setzen der Zugangsrechte aus der Konfiguration
		/// </summary>
		public void InitWebServerZugangsdaten()
		{
			// Resetting first means any access value not set below ends at its default instead of
			// keeping an earlier state.
			Basis Data = Basis.Current;
			foreach (ZugriffsrechtInfoBase Zugangsrecht in Data.m_ZugangsInformationen)
			{
				Zugangsrecht.SetToDefault();
			}
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_Dokument, m_ArrayList.m_KonfigurationHauptmenueDokumente);
			// Yields the comma list of enabled document types; for example, with only KNT and ANG
			// enabled, m_PropErlaubteTypen becomes "KNT,ANG".
			Data.ZugangsInformation_Dokument.m_PropErlaubteTypen.InitFrom(m_ArrayList.m_KonfigurationHauptmenueDokumente.GetListeErlaubteTypen());
			// Prices are always allowed, whatever the configuration says.
			Data.ZugangsInformation_Dokument.m_PropHabePreise.InitFrom(true);


			SetHauptmenuZugangsRecht(Data.ZugangsInformation_ProspektBrowser, m_ArrayList.m_KonfigurationHauptmenueProspekte);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_StammdatenKunden, m_ArrayList.m_KonfigurationHauptmenueKunden);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_StammdatenPosten, m_ArrayList.m_KonfigurationHauptmenuePosten);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_StammdatenMaterial, m_ArrayList.m_KonfigurationHauptmenueMaterial);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_Termine, m_ArrayList.m_KonfigurationHauptmenueTermine);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_Projekte, m_ArrayList.m_KonfigurationHauptmenueProjekte);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_Wartungen, m_ArrayList.m_KonfigurationHauptmenueWartungen);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_Objekte, m_ArrayList.m_KonfigurationHauptmenueObjekte);

			// These values are fixed and do not depend on the configuration: Kunden may always be
			// changed, and Bearbeiter and Nutzer are set to empty strings.
			Data.ZugangsInformation_StammdatenKunden.m_PropAendern.InitFrom(true);
			Data.ZugangsInformation_BearbeiterInfos.m_PropBearbeiter.InitFrom("");
			Data.ZugangsInformation_BearbeiterInfos.m_PropNutzer.InitFrom("");

			// Internal mail and the call monitor are always switched off.
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_InterneMail, false);
			SetHauptmenuZugangsRecht(Data.ZugangsInformation_Anrufmonitor, false);

			// Saved once, after every value has been set.
			Data.SaveNow();
		}

	}

	/// <summary>
	/// A list of the ten menu entries with a typed field for each, so code can reach an entry
	/// directly and can also walk the whole list.
	/// </summary>
	public class CKonfigurationArray : List<CKonfigurationBase>
	{
		public CKonfigurationHauptmenueDokumente m_KonfigurationHauptmenueDokumente = new CKonfigurationHauptmenueDokumente();
		public CKonfigurationHauptmenueFotoDoku m_KonfigurationHauptmenueFotoDoku = new CKonfigurationHauptmenueFotoDoku();
		public CKonfigurationHauptmenueKunden m_KonfigurationHauptmenueKunden = new CKonfigurationHauptmenueKunden();
		public CKonfigurationHauptmenueMaterial m_KonfigurationHauptmenueMaterial = new CKonfigurationHauptmenueMaterial();
		public CKonfigurationHauptmenueObjekte m_KonfigurationHauptmenueObjekte = new CKonfigurationHauptmenueObjekte();
		public CKonfigurationHauptmenuePosten m_KonfigurationHauptmenuePosten = new CKonfigurationHauptmenuePosten();
		public CKonfigurationHauptmenueProjekte m_KonfigurationHauptmenueProjekte = new CKonfigurationHauptmenueProjekte();
		public CKonfigurationHauptmenueProspekte m_KonfigurationHauptmenueProspekte = new CKonfigurationHauptmenueProspekte();
		public CKonfigurationHauptmenueTermine m_KonfigurationHauptmenueTermine = new CKonfigurationHauptmenueTermine();
		public CKonfigurationHauptmenueWartungen m_KonfigurationHauptmenueWartungen = new CKonfigurationHauptmenueWartungen();

		public CKonfigurationArray()
		{
			Add(m_KonfigurationHauptmenueDokumente);
			Add(m_KonfigurationHauptmenueFotoDoku);
			Add(m_KonfigurationHauptmenueKunden);
			Add(m_KonfigurationHauptmenueMaterial);
			Add(m_KonfigurationHauptmenueObjekte);
			Add(m_KonfigurationHauptmenuePosten);
			Add(m_KonfigurationHauptmenueProjekte);
			Add(m_KonfigurationHauptmenueProspekte);
			Add(m_KonfigurationHauptmenueTermine);
			Add(m_KonfigurationHauptmenueWartungen);
			// Overrides the default of true from CKonfigurationBaseBoolean, so menus start off
			// until they are loaded. The cast throws if an entry that is not a
			// CKonfigurationBaseHauptmenue is ever added to this list. The document type sub
			// entries are not in this list and keep true.
			foreach (CKonfigurationBase K in this)
			{
				((CKonfigurationBaseHauptmenue)K).m_Value = false;
			}
		}
	}

	/// <summary>
	/// Base for configuration values; the XML element name is "IA" plus the section.
	/// </summary>
	public abstract class CKonfigurationBase : XmlElementDataValue
	{
		public string m_Entry;

		/// <summary>
		/// Returns the full element name, so for section "Kunden" this yields "IAKunden", not
		/// "Kunden".
		/// </summary>
		public string m_Section
		{
			get
			{
				return m_XmlElementName;
			}
		}

		/// <summary>
		/// Child settings; in the code here only CKonfigurationHauptmenueDokumente fills it.
		/// </summary>
		public List<CKonfigurationBase> m_SubItemArray = new List<CKonfigurationBase>();

		public CKonfigurationBase(string _Section, string _Entry) : base("IA" + _Section)
		{ m_Entry = _Entry; }
	}

	/// <summary>
	/// Boolean value whose text form and parsing are handed to the XmlElementDataValueBoolean
	/// helpers; parsing writes into m_Value by ref.
	/// </summary>
	public class CKonfigurationBaseBoolean : CKonfigurationBase
	{
		public bool m_Value = true;
		public CKonfigurationBaseBoolean(string _Section, string _Entry) : base(_Section, _Entry) { }

		protected override string GetValueAsString()
		{
			return XmlElementDataValueBoolean.GetBoolValueAsString(m_Value);
		}

		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			return XmlElementDataValueBoolean.SetValueFromString(MainVersion, Val, ref m_Value);
		}
	}

	/// <summary>
	/// Fixes the entry to "Hauptmenu", so each menu entry differs only by its section.
	/// </summary>
	public class CKonfigurationBaseHauptmenue : CKonfigurationBaseBoolean
	{
		public CKonfigurationBaseHauptmenue(string _Section) : base(_Section, "Hauptmenu") { }
	}

	/// <summary>
	/// Menu entry for documents with thirteen document type sub entries in a fixed order. The order
	/// sets the order of GetListeErlaubteTypen. Every sub entry uses section "DokBase", the same
	/// element name as this entry, and only m_Entry tells them apart.
	/// </summary>
	public class CKonfigurationHauptmenueDokumente : CKonfigurationBaseHauptmenue
	{
		private List<CKonfigurationHauptmenueDokumentenTyp> m_DokTypArray = new List<CKonfigurationHauptmenueDokumentenTyp>();

		public CKonfigurationHauptmenueDokumente() : base("DokBase")
		{
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("KNT"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("LV"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("ANG"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("ALT"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("ZUS"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("AUF"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("LIS"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("LIE"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("REP"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("ABS"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("ZWR"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("REC"));
			m_DokTypArray.Add(new CKonfigurationHauptmenueDokumentenTyp("TXT"));
			m_SubItemArray.AddRange(m_DokTypArray);
		}

		/// <summary>
		/// Case insensitive linear search by extension; returns the first match or null.
		/// </summary>
		private CKonfigurationHauptmenueDokumentenTyp GetDokTyp(string Extension)
		{
			foreach (CKonfigurationHauptmenueDokumentenTyp DokTyp in m_DokTypArray)
			{
				if (CCompare.CompareNoCase(DokTyp.m_Entry, Extension) == 0)
				{
					return DokTyp;
				}
			}
			return null;
		}

		/// <summary>
		/// The KNT entry is ignored; the result is false as soon as any other type is off. For
		/// example, KNT off with all others on gives true.
		/// </summary>
		public bool HabeZugangAlleDokumenteAusserKontakte()
		{
			foreach (CKonfigurationHauptmenueDokumentenTyp DokTyp in m_DokTypArray)
			{
				if (!DokTyp.IstKontakt() && !DokTyp.m_Value)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Returns the flag of the first KNT entry; the fixed list always contains one, so the
		/// false fallback needs an empty list.
		/// </summary>
		public bool HabeZugangKontakte()
		{
			foreach (CKonfigurationHauptmenueDokumentenTyp DokTyp in m_DokTypArray)
			{
				if (DokTyp.IstKontakt())
				{
					return DokTyp.m_Value;
				}
			}
			return false;
		}

		/// <summary>
		/// Zeichenkette mit den erlaubten Typen für WebServer-Anfragen
		/// </summary>
		public string GetListeErlaubteTypen()
		{
			// Commas go only between entries, so no type enabled gives an empty string, and the
			// untouched defaults give all thirteen extensions from KNT to TXT.
			StringBuilder Text = new StringBuilder("");
			foreach (CKonfigurationHauptmenueDokumentenTyp DokTyp in m_DokTypArray)
			{
				if (DokTyp.m_Value)
				{
					if (Text.Length > 0) Text.Append(",");
					Text.Append(DokTyp.m_Entry);
				}
			}
			return Text.ToString();
		}

		/// <summary>
		/// The base constructor sets m_Entry to "Hauptmenu", and this constructor then replaces it
		/// with the extension.
		/// </summary>
		public class CKonfigurationHauptmenueDokumentenTyp : CKonfigurationBaseHauptmenue
		{
			public CKonfigurationHauptmenueDokumentenTyp(string Extension) : base("DokBase")
			{ m_Entry = Extension; }

			public bool IstKontakt()
			{
				// True for "KNT" in any letter case.
				return CCompare.CompareNoCase(m_Entry, "KNT") == 0;
			}
		}
	}


	/// <summary>
	/// Each of the following entries only fixes its section, which gives element names such as
	/// "IAFotoDoku".
	/// </summary>
	public class CKonfigurationHauptmenueFotoDoku : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueFotoDoku() : base("FotoDoku") { }
	}

	public class CKonfigurationHauptmenueKunden : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueKunden() : base("Kunden") { }
	}

	public class CKonfigurationHauptmenueMaterial : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueMaterial() : base("Material") { }
	}

	public class CKonfigurationHauptmenueObjekte : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueObjekte() : base("Objekte") { }
	}

	public class CKonfigurationHauptmenuePosten : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenuePosten() : base("Posten") { }
	}

	public class CKonfigurationHauptmenueProjekte : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueProjekte() : base("Projekte") { }
	}

	public class CKonfigurationHauptmenueProspekte : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueProspekte() : base("Prospekte") { }
	}
	public class CKonfigurationHauptmenueTermine : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueTermine() : base("Termine") { }
	}

	public class CKonfigurationHauptmenueWartungen : CKonfigurationBaseHauptmenue
	{
		public CKonfigurationHauptmenueWartungen() : base("Wartungen") { }
	}

}
