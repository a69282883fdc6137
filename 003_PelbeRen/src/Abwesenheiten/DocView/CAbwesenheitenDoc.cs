/*
 * Holds the absences of several months in a cache of month documents, plus a holiday lookup, and
 * turns a date selection into the flat list shown by the absences view. EnsureCache loads a window
 * of months around a given month and must run before the lookups. FindDoc only searches the cache,
 * and the holiday lookup is created in EnsureCache. BuildAbwesenheitenDataListe fills the cache
 * for the selection and groups absences by day. It hands the days to
 * BuildAbwesenheitenDataListeFrom, which applies the "only mine" filter and adds holidays and
 * placeholders.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.Abwesenheiten.Base;
using PelbeRen.Abwesenheiten.XMLElement;
using PelbeRen.Termine.Base;
using PelbeRen.ZeitmgmtBase.Base;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;

namespace PelbeRen.Abwesenheiten.DocView
{
	public class CAbwesenheitenDoc : CAbwesenheitenMonatDoc
	{
		/// <summary>
		/// Loaded months. Entries are added only by EnsureCache, after a FindDoc miss under the
		/// lock, and are dropped all at once by ClearCache, so each month appears at most once.
		/// </summary>
		List<CAbwesenheitenMonatDoc>m_AbwesenheitenMonatCache=new List<CAbwesenheitenMonatDoc>(); 
		public CFeiertagVerwaltung m_FeiertagVerwaltung;
		bool m_bFeiertageGeladen;
		public CAbwesenheitenView m_AbwesenheitenView;
		public CAbwesenheitenDoc():base(null)
		{

		}
		public CAbwesenheitenView CreateAbwesenheitenView()
		{
			m_AbwesenheitenView = new CAbwesenheitenView(this);
			return m_AbwesenheitenView;
		}

		public override CView CreateView()
		{
			return CreateAbwesenheitenView();
		}

		public CAbwesenheitenMonatDoc FindDoc(CMonatJahr MonatJahr)
		{
			foreach (CAbwesenheitenMonatDoc D in m_AbwesenheitenMonatCache )
			{
				if ( D.m_MonatJahr.Compare ( MonatJahr ) ==0)
					return D;
			}
			return null;
		}
		public void ClearCache()
		{
			lock (this)
			{
				if ( m_FeiertagVerwaltung != null )
					m_FeiertagVerwaltung.ClearCache();
				m_bFeiertageGeladen = false;
				m_AbwesenheitenMonatCache.Clear();
			}
		}
		public Task EnsureCache(CMonatJahr MonatJahr,uint ZusaetzlicheMonate,bool bUseTasks=true)
		{
			lock (this)
			{
				// Waits, while holding the lock, for the serial number helper update before any
				// month is looked up.
				CSeriennummernHelper.Current.Update().Wait();

				List <Task> m_TaskList = new List <Task>();
				// Holidays are loaded once after creation or ClearCache, for the year of the first
				// requested month; ClearCache drops the holiday cache but keeps this instance.
				if ( ! m_bFeiertageGeladen )
				{
					if ( m_FeiertagVerwaltung == null )
						m_FeiertagVerwaltung = new CFeiertagVerwaltung();
					m_bFeiertageGeladen = true;
					Task t = m_FeiertagVerwaltung.EnsureCache(MonatJahr.m_Jahr,ZusaetzlicheMonate,bUseTasks);
					if ( ! t.IsCompleted)
                        m_TaskList.Add(t);
				}
				CMonatJahr MJ= new CMonatJahr(MonatJahr);
				// The window runs from ZusaetzlicheMonate before to ZusaetzlicheMonate after the
				// given month. For May with 2 extra months, MJ starts at March and the loop makes
				// 5 passes, March to July.
				MJ.Add(-(int)ZusaetzlicheMonate);

				for ( uint i =0; i <= 2*ZusaetzlicheMonate; i ++)
				{

					CAbwesenheitenMonatDoc Doc = FindDoc (MJ);
					if (Doc == null)
					{
						Doc = new CAbwesenheitenMonatDoc(MJ);
						m_AbwesenheitenMonatCache.Add(Doc);
						// A month without a file still stays in the cache with its empty data, so
						// it is not looked for again until ClearCache.
						if (Doc.FileExists())
						{
							if(bUseTasks)
                                m_TaskList.Add(Doc.OnOpenDocument());
							else
								Doc.OnOpenDocumentNow();
						}
					}
					MJ.Incr();
				}
				// The lock only covers starting the loads. With tasks, the returned task completes
				// when those month loads and any pending holiday load have finished.
				if (! bUseTasks )
					return Task.FromResult ( true);
                return Task.WhenAll(m_TaskList);
			}
		}

		#region Abwesenheiten Timer View
		/// <summary>
		/// IstImmerFrei prüft, ob ein Tag aufgrund von Feiertag oder Wochenende immer frei ist.
		/// Sinn und Zweck
		/// Anbei Abwesenheiten für einen Tag holen,
		/// falls ws oder Ft: dann Abwesenheiten ignorieren.
		/// Hintergrund: die Feiertage werden mit der gleichen Technik angezeigt.
		/// </summary>
		public bool IstImmerFrei(T_Datum Datum)
		{
			// Needs m_FeiertagVerwaltung, which only EnsureCache creates. A holiday or weekend
			// counts as free whatever absences exist on that day.
			if (m_FeiertagVerwaltung.IstFeiertag(Datum))
				return true;
			if (Datum.IstWochenende())
				return true;
			return false;
		}
		public bool IstImmerFrei(XmlElementAbwesenheit Abwesenheit)
		{
			return IstImmerFrei(Abwesenheit.m_XmlDatum.Value);
		}
		#endregion
		#region Abwesenheiten Aktualisierung
		public void BuildAbwesenheitenDataListeFrom(List<CAbwesenheitenListEntryBase> m_AbwesenheitenDataListe, CAbwesenheitenTagListe AbwesenheitenTagListe, bool bBeachteIchFilter)
		{

			// The passed list is cleared and refilled in place, so anything bound to it sees it
			// change.
			m_AbwesenheitenDataListe.Clear();
			foreach (CAbwesenheitenTag Tag in AbwesenheitenTagListe)
			{
				m_AbwesenheitenDataListe.Add(new CAbwesenheitenHeaderListEntry(Tag.m_Datum));
				int Sort = 0;
				int nGefilterteAbwesenheiten = 0;
				foreach (XmlElementAbwesenheit A in Tag)
				{
					// The filter applies only when bBeachteIchFilter is set and the entry is a
					// real planning item. With the "only mine" flag set, entries in which the user
					// is not involved are skipped and not counted.
					if (A.bTempMarkierungIstKeinePlanungItem==false	
							&& bBeachteIchFilter)
					{
						if (StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten == false )
							;
						else
						{
							if (A.IchBinBeteiligt() )
								;
							else continue;
						}
					}
					nGefilterteAbwesenheiten++;
					m_AbwesenheitenDataListe.Add(new CAbwesenheitenListEntry(m_AbwesenheitenView, this, A, Sort++));
				}
				// Holidays follow the day's absences and do not count toward
				// nGefilterteAbwesenheiten.
				List<CFeiertagInfoTermin> feiertage = new List<CFeiertagInfoTermin>();
				m_FeiertagVerwaltung.AddFeiertage(Tag.m_Datum, feiertage, false);
				foreach (CFeiertagInfoTermin T in feiertage)
				{
					m_AbwesenheitenDataListe.Add(new CAbwesenheitenFeiertagListEntry(T));
				}
				// If nothing was left after filtering, a "no planning" placeholder is added, so
				// each day shows its header and at least one entry.
				if (nGefilterteAbwesenheiten == 0)
				{
					XmlElementAbwesenheit KeinePlanung= XmlElementAbwesenheit.Get_KeinePlanung_Abwesenheit(Tag.m_Datum);
					m_AbwesenheitenDataListe.Add(new CAbwesenheitenListEntry(m_AbwesenheitenView, this, KeinePlanung, Sort++));
				}
			}
		}


		public async Task BuildAbwesenheitenDataListe(CAbwesenheitenView m_AbwesenheitenView, List<CAbwesenheitenListEntryBase> m_AbwesenheitenDataListe,T_Datum m_SelectionStart,T_Datum m_SelectionEnde,bool bBeachteIchFilter)
		{
			CMonatJahr AbMonatJahr = new CMonatJahr(m_SelectionStart.Jahr, m_SelectionStart.Monat);
			CMonatJahr BisMonatJahr = new CMonatJahr(m_SelectionEnde.Jahr, m_SelectionEnde.Monat);
			// Each end gets one neighbouring month, and every month in between is loaded as well,
			// so FindDoc finds each month of the selection.
			await EnsureCache(AbMonatJahr,1);		
			await EnsureCache(BisMonatJahr,1);		
			CMonatJahr Monat = new CMonatJahr(AbMonatJahr);
			while (Monat.Compare(BisMonatJahr) <= 0)
			{
				await EnsureCache(Monat,0);
				Monat.Incr();
			}



			{
				CAbwesenheitenTagListe AbwesenheitenTagListe = new CAbwesenheitenTagListe();
				T_Datum Datum = new T_Datum(m_SelectionStart);
				while (Datum.Compare(m_SelectionEnde) <= 0)
				{
					CMonatJahr MonatJahr = new CMonatJahr(Datum.Jahr, Datum.Monat);
					// Relies on the loops above having cached every month of the selection. Each
					// day scans its whole month list and keeps entries with exactly this date,
					// e.g. a selection of 3 to 5 June reads the June list three times.
					List<XmlElementAbwesenheit> l = FindDoc(MonatJahr).m_XmlData.GetList();
					CAbwesenheitenTag AbwesenheitenTag = AbwesenheitenTagListe.GetOrCreate ( Datum);
					foreach (XmlElementAbwesenheit A in l)
					{
						if (A.m_XmlDatum.Value.Compare(Datum) != 0)
							continue;
						AbwesenheitenTag.Insert(A);
					}
					Datum.Incr();
				}
				BuildAbwesenheitenDataListeFrom(m_AbwesenheitenDataListe, AbwesenheitenTagListe, bBeachteIchFilter);
			}
		}
#endregion

		public bool HabeAbwesenheiten(T_Datum Datum)
		{

			// Free days report no absences, so absences on weekends or holidays are never marked.
			if ( IstImmerFrei(Datum))
			return false;
			CMonatJahr MonatJahr = new CMonatJahr (Datum.Jahr,Datum.Monat);

			// Expects this month to be in the cache already.
			List<XmlElementAbwesenheit>l = FindDoc ( MonatJahr).m_XmlData.GetList();
			foreach (XmlElementAbwesenheit A in l)
			{
				if (A.m_XmlDatum.Value.Compare(Datum) != 0 )
					continue;
				// Same "only mine" rule as the list, but without the planning item exception.
				if ( StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten==false)
				{
				}
				else
					if (A.IchBinBeteiligt() == false)
						continue;
					
				return true;
			}
			return false;
		}
		#region Overrides
		public void LoadDocumentAndOpenView(ObbeNex.Pages.PageBaseWithProgress Parent)
		{
			// Without access the user only gets an alert, shown on the main thread, and no page is
			// opened.
			if (HabeZugangsrecht() == false)
			{
				Device.BeginInvokeOnMainThread (
						   () =>
						   {
							   Parent.DisplayAlert("Information", "Kein Zugang zu " + GetProjektTitle(), "OK");
						   }
						);
				return;
			}
			Parent.StartNewPage(CreateView());
		}
		#endregion

	}
}
