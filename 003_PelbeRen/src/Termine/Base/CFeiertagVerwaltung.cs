/*
 * Answers holiday questions for single dates by combining an optional CFeiertagDoc with a per-year
 * cache of computed CFeiertagInfoData. EnsureCache must run for a year before AddFeiertage can
 * report computed holidays for it; for an uncached year, only what the document adds comes back.
 * The IstFeiertag checks fill a temporary list through AddFeiertage and look in it for the wanted
 * type code.
 */
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.Termine.Base
{
	public class CFeiertagVerwaltung
	{
		private List<CFeiertagInfoData> m_FeiertagJahrCache = new List<Base.CFeiertagInfoData>();
		private CFeiertagDoc? m_FeiertagDoc;

		private CFeiertagInfoData? FindData(int Jahr)
		{
			foreach (CFeiertagInfoData a in m_FeiertagJahrCache)
			{
				if (a.m_Jahr == Jahr) { return a; }
			}
			return null;
		}

		public void AddFeiertage(T_Datum Datum, List<CFeiertagInfoTermin> Liste, bool bAuchJahrestage)
		{
			// The document's entries come first and are added even when the year is not cached;
			// computed matches carry the queried date object, not the cached one.
			if (m_FeiertagDoc!=null) { m_FeiertagDoc.AddFeiertage(Datum, Liste, bAuchJahrestage); }
			CFeiertagInfoData? Data = FindData(Datum.Jahr);
			if (Data == null) { return; }

			foreach (CFeiertagInfo Info in Data.FesteFeiertage)
			{
				if (Info.m_Datum.Compare(Datum) == 0)
				{
					Liste.Add(new Base.CFeiertagInfoTermin(Datum, Info.m_Bezeichnung,Base.CFeiertagInfo.FEIERTAGTYP_FEIERTAG));
				}
			}

			foreach (CFeiertagInfo Info in Data.PartielleFeiertage)
			{
				if (Info.m_Datum.Compare(Datum) == 0)
				{
					Liste.Add(new Base.CFeiertagInfoTermin(Datum, Info.m_Bezeichnung, Base.CFeiertagInfo.FEIERTAGTYP_PARTIELLER_FEIERTAG));
				}
			}

		}

		private bool IstFeiertagVomTyp(T_Datum Datum, int Typ)
		{
			List<Base.CFeiertagInfoTermin> InfoEntry = new List<Base.CFeiertagInfoTermin>();
			// Jahrestag entries are requested only when that type is asked for.
			bool bAuchJahrestage = Typ == CFeiertagInfo.FEIERTAGTYP_JAHRESTAG;
			AddFeiertage(Datum, InfoEntry, bAuchJahrestage);

			foreach (CFeiertagInfoTermin a in InfoEntry)
			{
				if (a.m_FeiertagTyp == Typ) { return true; }
			}
			return false;
		}

		public bool IstFeiertag(T_Datum Datum)
		{
			return IstFeiertagVomTyp(Datum, CFeiertagInfo.FEIERTAGTYP_FEIERTAG);
		}

		public bool IstPartiellerFeiertag(T_Datum Datum)
		{
			return IstFeiertagVomTyp(Datum, CFeiertagInfo.FEIERTAGTYP_PARTIELLER_FEIERTAG);
		}

		public void ClearCache()
		{
			// Only the document is dropped; computed years stay cached, and the next EnsureCache
			// creates and loads a new document.
			lock (this)
			{
				m_FeiertagDoc = null;
			}
		}

		public Task EnsureCache(int Jahr, uint ZusaetzlicheMonate, bool bUseTasks = true)
		{
			lock (this)
			{
				List<Task> TasksToDo = new List<Task>();
				if (m_FeiertagDoc == null)
				{
					m_FeiertagDoc = new CFeiertagDoc();
					if (m_FeiertagDoc.FileExists() == true)
					{
						if (bUseTasks == true)
						{
							TasksToDo.Add(m_FeiertagDoc.OnOpenDocument());
						}
						else
						{
							m_FeiertagDoc.OnOpenDocumentNow();
						}

					}
				}
				// The range runs from Jahr minus ZusaetzlicheMonate to Jahr plus
				// ZusaetzlicheMonate, counted in years, so Jahr 2024 with 1 fills 2023 to 2025;
				// years already present are reused.
				for (int i = (int)(Jahr - ZusaetzlicheMonate); i <= Jahr + ZusaetzlicheMonate; i++)
				{
					CFeiertagInfoData? Data = FindData(i);
					if (Data == null)
					{
						Data = new Base.CFeiertagInfoData(i);
						m_FeiertagJahrCache.Add(Data);
					}
				}
				if (bUseTasks == false) { return Task.FromResult(true); }
				// When no load was started, the list is empty and the returned task is already
				// complete.
				return Task.WhenAll(TasksToDo);
			}
		}
	}
}
