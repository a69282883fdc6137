/*
 * Gathers the application's permission sections into one property set and answers questions across
 * them. CZugangsrechtBase creates one object per section and gives each this set as its main
 * object. CZugangsrechtCommonBase keeps the general section list filled through Add, a flag
 * recording whether data came from the web server, and the checks built on that list. InitFrom
 * copies section contents between two sets by matching internal section names, and HabeEinenZugang
 * scans the same list for any granted main access.
 */
using System;
using System.Collections.Generic;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Data;

namespace WebServerBase.Zugriffsrechte
{
	/// <summary>
	/// Zugriffsrechte, grundsätzlich je Anwendung
	/// </summary>
	/// <remarks>
	/// Nur Zugriffsrechte berücksichtigen,
	/// die wirklich vom WebServer für den jeweiligen Nutzer verwaltet werden.
	/// </remarks>
	public class CZugangsrechtBase : CZugangsrechtCommonBase
	{
		public CZugangsInformation_Dokument					ZugangsInformation_Dokument;
		public CZugangsInformation_ProspektBrowser			ZugangsInformation_ProspektBrowser;
		public CZugangsInformation_StammdatenKunden			ZugangsInformation_StammdatenKunden;
		public CZugangsInformation_StammdatenPosten			ZugangsInformation_StammdatenPosten;
		public CZugangsInformation_StammdatenMaterial		ZugangsInformation_StammdatenMaterial;
		public CZugangsInformation_InterneMail				ZugangsInformation_InterneMail;
		public CZugangsInformation_Anrufmonitor				ZugangsInformation_Anrufmonitor;
		public CZugangsInformation_Termine					ZugangsInformation_Termine;
		public CZugangsInformation_BearbeiterInfos			ZugangsInformation_BearbeiterInfos;
		public CZugangsInformation_Projekte					ZugangsInformation_Projekte;
		public CZugangsInformation_Wartungen				ZugangsInformation_Wartungen;
		public CZugangsInformation_Objekte					ZugangsInformation_Objekte;
		public CZugangsInformation_BstPlaner				ZugangsInformation_BstPlaner;
		public CZugangsInformation_StdZettel				ZugangsInformation_StdZettel;
		public CZugangsInformation_StdZettelGesamtanzeige	ZugangsInformation_StdZettelGesamtanzeige;
		public CZugangsInformation_Zeitliste				ZugangsInformation_Zeitliste;
		public CZugangsInformation_Abwesenheiten			ZugangsInformation_Abwesenheiten;

		/// <summary>
		/// Passes Permission explicitly, the same name the common base uses by default; every
		/// section constructor receives this object as its main set.
		/// </summary>
		protected CZugangsrechtBase() : base("Permission")
		{
			ZugangsInformation_Dokument						= new CZugangsInformation_Dokument(this);

			ZugangsInformation_ProspektBrowser				= new CZugangsInformation_ProspektBrowser(this);
			ZugangsInformation_StammdatenKunden				= new CZugangsInformation_StammdatenKunden(this);
			ZugangsInformation_StammdatenPosten				= new CZugangsInformation_StammdatenPosten(this);
			ZugangsInformation_StammdatenMaterial			= new CZugangsInformation_StammdatenMaterial(this);
			
			ZugangsInformation_InterneMail					= new CZugangsInformation_InterneMail(this);
			ZugangsInformation_Anrufmonitor					= new CZugangsInformation_Anrufmonitor(this);
			ZugangsInformation_Termine						= new CZugangsInformation_Termine(this);
			ZugangsInformation_BearbeiterInfos				= new CZugangsInformation_BearbeiterInfos(this);

			ZugangsInformation_Projekte						= new CZugangsInformation_Projekte(this);
			ZugangsInformation_Wartungen					= new CZugangsInformation_Wartungen(this);
			ZugangsInformation_Objekte						= new CZugangsInformation_Objekte(this);
			ZugangsInformation_BstPlaner					= new CZugangsInformation_BstPlaner(this);

			ZugangsInformation_StdZettel					= new CZugangsInformation_StdZettel(this);
			ZugangsInformation_StdZettelGesamtanzeige		= new CZugangsInformation_StdZettelGesamtanzeige(this);
			ZugangsInformation_Zeitliste					= new CZugangsInformation_Zeitliste(this);
			ZugangsInformation_Abwesenheiten				= new CZugangsInformation_Abwesenheiten(this);
		}
	}


	public class CZugangsrechtCommonBase : CAppProperties
	{
		/// <summary>
		/// Boolean property registered on this set under the name DatenVonWebServer; the public
		/// property reads and writes it directly.
		/// </summary>
		CAppPropertyBool	m_PropHabeDatenVonWebServer;
		public bool			m_HabeDatenVonWebServer		{ get { return m_PropHabeDatenVonWebServer.m_Value; } set { m_PropHabeDatenVonWebServer.m_Value = value; } }

		/// <summary>
		/// Sections in the order they were passed to Add; InitFrom and HabeEinenZugang both walk
		/// this list.
		/// </summary>
		public List<CZugangsInformationBase>	m_ZugangsInformationen = new List<CZugangsInformationBase>();
		


		protected CZugangsrechtCommonBase(string FileName = "Permission") : base(FileName)
		{
			m_PropHabeDatenVonWebServer					= new CAppPropertyBool(this, "DatenVonWebServer");
		}

		/// <summary>
		/// Fails only when the stored connection type is not NurEmail and no server data has
		/// arrived yet; in e-mail-only mode it reports OK even without server data.
		/// </summary>
		static public CSuccessResult IstInitialisiert(CZugangsrechtCommonBase Current)
		{
			if (Zugangsdaten.CZugangsdaten.Current.m_VerbindungsTyp != Zugangsdaten.T_VerbindungsTyp.NurEmail && !Current.m_HabeDatenVonWebServer)
				return CSuccessResult.Fehler("Datenaktualisierung wurde noch nicht durchgeführt.");
			else
				return CSuccessResult.OK();
		}

		/// <summary>
		/// For each section here, this finds a section in Other whose internal name compares equal
		/// and lets the local section copy itself from it. Sections without a match keep their
		/// values, and sections that exist only in Other are ignored. The nested loops cost one
		/// comparison per pair of sections.
		/// </summary>
		public virtual void InitFrom(CZugangsrechtBase Other)
		{

			foreach (CZugangsInformationBase RubrikListe in m_ZugangsInformationen)
			{
				foreach (CZugangsInformationBase sas in Other.m_ZugangsInformationen)
				{
					if (RubrikListe.m_Rubrik.m_Internal.CompareTo(sas.m_Rubrik.m_Internal) == 0)
					{
						RubrikListe.InitFrom(sas);
						// Stops at the first match, so if Other holds two sections with the same
						// internal name, only the first one is copied.
						break;
					}
				}
			}
		}

		/// <summary>
		/// No duplicate check: adding the same section twice puts it in the list twice.
		/// </summary>
		internal void Add(CZugangsInformationBase Info)
		{
			m_ZugangsInformationen.Add(Info);
		}

		/// <summary>
		/// Prüft ob der User einen der Zugangsinformationen Haupteinträge zum Bearbeiten und Ansehen von Stammdaten und Zeiten hat.
		/// </summary>
		public  bool HabeEinenZugang()
		{
			foreach (CZugangsInformationBase ib in m_ZugangsInformationen)
			{
				// Entries that are not CZugangsInformation have no main access flag and are
				// skipped. The first section with main access ends the scan with true, and an
				// empty list gives false.
				CZugangsInformation ci = ib as CZugangsInformation;
				if (ci != null)
				{
					if (ci.m_MainZugang)
						return true;
				}
			}
			return false;
		}

	}
}
