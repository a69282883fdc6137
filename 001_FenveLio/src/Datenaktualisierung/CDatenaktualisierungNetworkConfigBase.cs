/*
 * Keeps the update settings under the property group "DatenaktualisierungNetworkConfig": a wait
 * time in minutes and a list of network properties that subclasses register through
 * AddNetworkProperty. GetFrameContentList turns these into editor entries. The time entry always
 * comes first, followed by one entry for each registered property the user has access rights for,
 * in the order of registration. Each entry is tagged with its category name.
 */
using ObbeNex.Data;
using ObbeNex.Base;
using WebServerBase.Datenaktualisierung;
using WebServerBase.DownloadTask;
using ObbeNex.Pages;
using FenveLio.SpecialFeatures;
using ObbeNex.DocView;

namespace FenveLio.Datenaktualisierung
{
    public class CDatenaktualisierungNetworkConfigBase : CAppProperties
	{
		#region consts
			/// <summary>
			/// Kategorienname für ein Property der Datenaktualisierung
			/// </summary>
			public const string m_Kategorie_Zeit = "Zeit" ;
			/// <summary>
			/// Kategorienname für ein Property der Datenaktualisierung
			/// </summary>
		public const string m_Kategorie_Stammdaten = "Stammdaten";
			/// <summary>
			/// Kategorienname für ein Property der Datenaktualisierung
			/// </summary>
			public const string m_Kategorie_Dokumente = "Dokumente";
			/// <summary>
			/// Kategorienname für ein Property der Datenaktualisierung
			/// </summary>
			public const string m_Kategorie_Sonstiges = "Sonstiges";
		#endregion

		#region datentypen
			///<summary>Mittelwert in Minuten für die Wartezeit</summary>
			public CAppPropertyInteger m_AktualisierungZeitCSpanneInMinuten;

			public List<CDatenaktualisierungNetworkProperty> m_InfoArray = new ();
		#endregion


		#region constructor/destructor
		protected CDatenaktualisierungNetworkConfigBase() : 
			base("DatenaktualisierungNetworkConfig")
		{
			// Stored under key "ZSM" with a default of 30 minutes; passing this ties the property
			// to this group.
			m_AktualisierungZeitCSpanneInMinuten = new(this,"ZSM",30);	
		}
		#endregion // constructor/destructor

		protected CDatenaktualisierungNetworkProperty AddNetworkProperty(string _Kategorie,string _Title,
			string Key,
			T_DatenaktualisierungNetworkTyp Default,
			CDatenaktualisierungNetworkProperty.T_HasZugriffsRechtFct? HasZugriffsRechtFct)
		{
			// The order of AddNetworkProperty calls decides the order of the editor entries.
			CDatenaktualisierungNetworkProperty Erg = new(this,_Kategorie,_Title,Key,Default,HasZugriffsRechtFct);
			m_InfoArray.Add(Erg);
			return Erg;
		}
		public void GetFrameContentList(PageBaseWithProgress Parent, PageOkCancelHelper OkCancelHelper,
			List<CDatenaktualisierungConfig_FrameContent> content)
		{
			// The time entry is also told whether background updating is available on this
			// platform.
			content.Add(new CDatenaktualisierungConfig_FrameContent(new CDatenaktualisierungBKTime_FrameContent(m_AktualisierungZeitCSpanneInMinuten,
				Parent, OkCancelHelper,CSpecialFeaturesBase.HasAktualisierungImHintergrund()), m_Kategorie_Zeit));

			foreach (CDatenaktualisierungNetworkProperty a in m_InfoArray)
			{
				// Properties without access rights get no entry at all.
				if (a.m_bHasZugriffsRecht == false)
					continue;
				content.Add(new CDatenaktualisierungConfig_FrameContent(new CDatenaktualisierungNetworkProperty_FrameContent(a, Parent,a.m_Title, OkCancelHelper),
					a.m_Kategorie));
			}
		}
	}
}
