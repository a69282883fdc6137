/*
 * Collects due reminders from the appointments of today and tomorrow and splits them into those
 * whose time today has already passed and upcoming ones. Everything runs under a try-lock on the
 * current document. If the lock is not obtained, the call returns at once, leaves both arrays
 * untouched and leaves the timestamp null. Depending on Art, all upcoming reminders are kept, or
 * only those that share the earliest timestamp, which is reported through BestZeitstempel.
 */
using PelbeRen.Nutzer.XMLElement;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using System;
using System.Collections.Generic;
using WebServerBase.Zugangsdaten;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Termine.Base
{
	public static class CErinnerungsAktualisierung
	{
		/// <summary>
		/// Restricting reminders to the user's own appointments happens only on a web server
		/// connection.
		/// </summary>
		private static bool ErinnerNurEigeneTermine()
		{
			if (CZugangsdaten.IstVerbindungsTypWebServer == false) { return false; }

			return true;
		}

		public static void BuildErinnerungen(CErinnerungsItemArray ErinnerungenInVergangenheit,
			CErinnerungsItemArray ErinnerungenInZukunft, out DateTime? BestZeitstempel, T_BuildErinnerungen_Art Art)
		{
			BestZeitstempel = null;
			using (TryLock Lock = new TryLock(CDocumentLock.Current, "Erinnerungen"))
			{
				if (Lock.HasLock == false) { return; }
				string MeinName = CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer;
				List<XmlElementTermin> Tmp = new List<XmlElementTermin>();
				T_Zeit AktuelleZeit = T_Zeit.Now;
				T_Datum AktuellesDatum = T_Datum.Now;
				T_Datum DatumIncr = T_Datum.Now;
				DatumIncr.Incr();
				CTerminDoc AnzeigeDoc = new CTerminDoc(null);
				List<CTerminListEntryBase> Liste = new List<CTerminListEntryBase>();
				// Waiting on the task keeps the whole list build inside the held lock.
				AnzeigeDoc.BuildTerminDataListe(null, Liste, AktuellesDatum, DatumIncr, true).Wait();

				foreach (CTerminListEntryBase Entry in Liste)
				{
					if (Entry is CTerminListEntry == false) { continue; }
					XmlElementTermin TerminDaten = ((CTerminListEntry)Entry).m_Data;
					if (TerminDaten.bTempMarkierungIstKeinPlanerItem == true) { continue; }
					// Jahrestag holiday entries are turned into reminders at 6:00 with no lead
					// time; this changes the list entry's own data.
					if (TerminDaten.bTempIstFeiertagEintrag == true && TerminDaten.TempFeiertagTyp == CFeiertagInfo.FEIERTAGTYP_JAHRESTAG)
					{
						TerminDaten.SetStartzeit(6, 0);
						TerminDaten.m_XmlErinnerung.Value = true;
						TerminDaten.m_XmlErinnerungszeit.Value.Stunden = 0;
						TerminDaten.m_XmlErinnerungszeit.Value.Minuten = 0;
						TerminDaten.m_XmlErinnerungszeit.Value.Sekunden = 0;
					}
					if (TerminDaten.m_XmlErinnerung.Value == false) { continue; }
					// Entries with no participants pass even in own-only mode, and holiday entries
					// are not filtered here.
					if (!TerminDaten.bTempIstFeiertagEintrag && ErinnerNurEigeneTermine() == true && TerminDaten.m_XmlNutzerArray.GetList().Count > 0 &&
					   TerminDaten.IchBinBeteiligt(MeinName) == false) { continue; }
					T_Zeit ErinnerungsZeit = TerminDaten.GetRealZeitErinnerung();
					T_Datum ErinnerungsDatum = TerminDaten.GetDatum();
					// Only a reminder dated today whose time is now or earlier counts as past.
					if (ErinnerungsDatum.Compare(AktuellesDatum) == 0 && ErinnerungsZeit.Compare(AktuelleZeit) <= 0)
					{
						CErinnerungsItem NeueInVergangenheit = new CErinnerungsItem(TerminDaten);
						ErinnerungenInVergangenheit.GetList().Add(NeueInVergangenheit);
						continue;
					}
					DateTime DateTimeErinnerung = CZeitstempelHelper.GetFromDateTime(ErinnerungsDatum, ErinnerungsZeit);
					// Example without All: reminders at 9:00, 8:00 and 8:00. The first sets the
					// best time to 9:00, the second clears Tmp and sets 8:00, and the third is
					// added because it is equal, so two items go out with 8:00. With All, every
					// candidate is kept and BestZeitstempel stays null.
					if (Art == T_BuildErinnerungen_Art.All || (BestZeitstempel != null && DateTimeErinnerung.CompareTo(BestZeitstempel) == 0))
					{
						Tmp.Add(TerminDaten);
					}
					else if (BestZeitstempel == null || DateTimeErinnerung.CompareTo(BestZeitstempel) < 0)
					{
						Tmp.Clear();
						Tmp.Add(TerminDaten);
						BestZeitstempel = DateTimeErinnerung;
					}
				}
				foreach (XmlElementTermin TerminDaten in Tmp)
				{
					CErinnerungsItem NeueInZukunft = new CErinnerungsItem(TerminDaten);
					ErinnerungenInZukunft.GetList().Add(NeueInZukunft);
				}
			}
		}

	}
}
