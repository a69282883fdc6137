/*
 * Holds the time-sheet entries in m_Data and routes each add, delete or change by where the entry
 * came from. Entries not flagged m_XmlIstItemVomServer are edited in the list directly and set
 * m_XmlDataLokalModified. Entries flagged as from the server are left as they are and queued as
 * old/new pairs in m_DataUpdateAtServer instead. OnNewItemMain picks add, delete or change from
 * which of its two arguments is null, and each edit path ends by saving the document.
 */
using PelbeRen.Base;
using PelbeRen.Pages;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtStdZettel.DownloadTask;
using PelbeRen.ZeitmgmtStdZettel.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using PlattformSpecific.NotificationImpl;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtStdZettel.DocView
{
    public class CStdZettelDoc : CZeitBaseDoc<XmlElementStdZettelItem>
    {
		public CStdZettelView				m_StdZettelView;
		/// <summary>
		/// Saved as LocMod and set once a local entry is added, removed or replaced; the update
		/// download task reads it to decide its timestamp.
		/// </summary>
		public XmlElementDataValueBoolean	m_XmlDataLokalModified = new XmlElementDataValueBoolean("LocMod", false);
		/// <summary>
		/// Pending changes to server entries; each queued item counts as one unsynchronised entry.
		/// </summary>
		public XmlElementStdZettelUpdateAtServerItemArray m_DataUpdateAtServer = new XmlElementStdZettelUpdateAtServerItemArray();

        public CStdZettelDoc()
            : base("StdZettel", new XmlElementStdZettelItemArray())
        {
        }

		protected virtual CStdZettelView CreateStdZettelView()
		{
			return new CStdZettelView(this);
		}
		public override CView CreateView()
        {
			m_StdZettelView = CreateStdZettelView();
			return m_StdZettelView;
        }

		public override string GetProjektTitle()
		{
			return "Stundenzettel";
		}
		/// <summary>
		/// Registers the modified flag and the pending-change list after the base components, so
		/// both are written on save and read back on load.
		/// </summary>
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            base.UpdateComponentsForLoadOrSave(bSave, Version);
			AddXmlElement(m_XmlDataLokalModified);
			AddXmlElement(m_DataUpdateAtServer);
        }
		public override bool HabeZugangsrecht()
		{
			return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_MainZugang; 
		}

		protected override void DoneSaveTo(string _Filename, MFFSFile TmpFile)
		{
            base.DoneSaveTo(_Filename, TmpFile);
            CInfoUeberNochNichtSynchronisiert.SetValue(CInfoUeberNochNichtSynchronisiert.Current.m_PropStdZettel, GetCountNotSync(), null, 0);
		}

		/// <summary>
		/// Adds the queued server changes to the local entries; for example, 2 queued changes and 3
		/// entries not from the server give 5.
		/// </summary>
		public int GetCountNotSync()
		{
			int Count = m_DataUpdateAtServer.GetList().Count;

			foreach (var Item in m_Data.GetList())
				if (!Item.m_XmlIstItemVomServer.Value)
					Count++;
			return Count;
		}

		public virtual XmlElementStdZettelItem GetItemLetzteEndeZeitVon(T_Datum Datum)
		{
			return GetItemLetzteEndeZeitVon(Datum, m_Data.GetList());
		}

		/// <summary>
		/// Keeps only a strictly later time, so on equal times the first match in the list wins;
		/// returns null when no entry has that date.
		/// </summary>
		protected XmlElementStdZettelItem GetItemLetzteEndeZeitVon(T_Datum Datum, List<XmlElementStdZettelItem> Data)
		{
			XmlElementStdZettelItem ItemGefunden = null;
			foreach (var Item in Data)
			{
				if (CCompare.Compare(Item.m_Zeitstempel_Datum, Datum) == 0)
				{
					if ((ItemGefunden == null) || (CCompare.Compare(Item.m_Zeitstempel_Zeit, ItemGefunden.m_Zeitstempel_Zeit) > 0))
						ItemGefunden = Item;
				}
			}
			return ItemGefunden;
		}

		public virtual XmlElementStdZettelItem GetItemLetzteEndeZeitVonHeute()
		{
			return GetItemLetzteEndeZeitVon(T_Datum.Now);
		}

        // Haupt-Funktionen
		private async Task<CSuccessResult> OnChangeItemVomServer_H(XmlElementStdZettelItem OldItem, XmlElementStdZettelItem NewItem)
		{
			// An old entry that already appears as old data in a pending change is refused, so
			// each server entry has at most one outstanding change.
			if (OldItem != null)
			{
				foreach (var Item in m_DataUpdateAtServer.GetList())
				{
					if (Item.m_XmlHasOldData.Value && Item.m_XmlOldData.isEqual(OldItem))		// muß isEqual sein, weil das Objekt per Net geladen wurde und irgend ein anderes Objekt hat sein muss!!
						return CSuccessResult.Fehler("Dieser Eintrag hat bereits eine ausstehende Änderung.");
				}
			}

			// The Has flags record which side is present: a deletion has only old data and a
			// change has both.
			XmlElementStdZettelUpdateAtServerItem NewìtemZuUpdateAtServer = new XmlElementStdZettelUpdateAtServerItem();

			NewìtemZuUpdateAtServer.m_XmlHasOldData.Value = (OldItem != null);
			if (NewìtemZuUpdateAtServer.m_XmlHasOldData.Value)
				NewìtemZuUpdateAtServer.m_XmlOldData.CopyFrom(OldItem);

			NewìtemZuUpdateAtServer.m_XmlHasNewData.Value = (NewItem != null);
			if (NewìtemZuUpdateAtServer.m_XmlHasNewData.Value)
				NewìtemZuUpdateAtServer.m_XmlNewData.CopyFrom(NewItem);

			if (!NewìtemZuUpdateAtServer.m_XmlHasOldData.Value && !NewìtemZuUpdateAtServer.m_XmlHasNewData.Value)
				return CSuccessResult.Fehler("Interner Fehler: weder alt noch neu zum Ändern angegeben");
			// A request with only new data is refused, so OnAddNewItem_AmServer returns this error
			// and queues nothing.
			if (!NewìtemZuUpdateAtServer.m_XmlHasOldData.Value && NewìtemZuUpdateAtServer.m_XmlHasNewData.Value)
				return CSuccessResult.Fehler("Interner Fehler: Neues Element hat bereits \"VomServer\" gesetzt");

			// Queued before saving, so the saved file and the not-synchronised count include it.
			m_DataUpdateAtServer.GetList().Add(NewìtemZuUpdateAtServer);
			CSuccessResult ResSave = await OnSaveDocument();
			if (m_StdZettelView != null)
				m_StdZettelView.m_bDoAktualisierungInOnAppAppearing = true;
			return ResSave;
		}
		private Task<CSuccessResult> OnAddNewItem_AmServer(XmlElementStdZettelItem NewItem)
		{
			return OnChangeItemVomServer_H(null, NewItem);
		}
		private Task<CSuccessResult> OnAddNewItem_Lokal(XmlElementStdZettelItem NewItem)
		{
			m_Data.GetList().Add(NewItem);
			m_Data.GetList().Sort((x, y) => x.Compare(y));
			m_XmlDataLokalModified.Value = true;
			return OnSaveDocument();
		}

		protected virtual Task<CSuccessResult> OnAddNewItem(XmlElementStdZettelItem NewItem)
		{
			if (NewItem.m_XmlIstItemVomServer.Value)
			    return OnAddNewItem_AmServer(NewItem);
            return OnAddNewItem_Lokal(NewItem);
		}

		private Task<CSuccessResult> OnDeleteOldItem_AmServer(XmlElementStdZettelItem OldItem)
		{
			return OnChangeItemVomServer_H(OldItem, null);
		}
		/// <summary>
		/// Tries the same instance first, then the first entry that isEqual matches, so a copy is
		/// found too; returns -1 otherwise.
		/// </summary>
		private int FindItem(XmlElementStdZettelItem Item)
		{
			int i = m_Data.GetList().IndexOf(Item);
			if (i >= 0)
				return i;

			for (i = 0; i < m_Data.GetList().Count; i++)
			{
				if (m_Data.GetList()[i].isEqual(Item))
					return i;
			}
			return -1;		// nicht gefunden
		}
		/// <summary>
		/// If the entry is not found, nothing is removed, no save happens and an error result is
		/// returned.
		/// </summary>
		private Task<CSuccessResult> OnDeleteOldItem_Lokal(XmlElementStdZettelItem OldItem)
		{
			int i = FindItem(OldItem);
			if (i < 0)
				return Task.FromResult(CSuccessResult.Fehler("interner Fehler: Alten Eintrag zum Löschen nicht gefunden!"));

			m_Data.GetList().RemoveAt(i);
			m_XmlDataLokalModified.Value = true;
			return OnSaveDocument();
		}
		protected virtual Task<CSuccessResult> OnDeleteOldItem(XmlElementStdZettelItem OldItem)
		{
			if (OldItem.m_XmlIstItemVomServer.Value)
				return OnDeleteOldItem_AmServer(OldItem);
			return OnDeleteOldItem_Lokal(OldItem);
		}
		private Task<CSuccessResult> OnChangeOldItemToNewItem_AmServer(XmlElementStdZettelItem OldItem, XmlElementStdZettelItem NewItem)
		{
			return OnChangeItemVomServer_H(OldItem, NewItem);
		}
		/// <summary>
		/// Removes the old entry and hands the new one to the sorted add, which also saves, so the
		/// new entry takes its sorted place rather than the old index.
		/// </summary>
		private Task<CSuccessResult> OnChangeOldItemToNewItem_Lokal(XmlElementStdZettelItem OldItem, XmlElementStdZettelItem NewItem)
		{
			int i = FindItem(OldItem);
			if (i < 0)
				return Task.FromResult(CSuccessResult.Fehler("interner Fehler: Alten Eintrag zum Löschen nicht gefunden!"));

			m_Data.GetList().RemoveAt(i);
			m_XmlDataLokalModified.Value = true;
			return OnAddNewItem_Lokal(NewItem);
		}

		protected virtual Task<CSuccessResult> OnChangeOldItemToNewItem(XmlElementStdZettelItem OldItem, XmlElementStdZettelItem NewItem)
		{
			if (OldItem.m_XmlIstItemVomServer.Value)
      			return OnChangeOldItemToNewItem_AmServer(OldItem, NewItem);
      		return OnChangeOldItemToNewItem_Lokal(OldItem, NewItem);
		}

		/// <summary>
		/// An old/new pair that isEqual(…, false) judges equal only shows a toast and returns OK
		/// without saving.
		/// </summary>
		public async Task<CSuccessResult> OnNewItemMain(XmlElementStdZettelItem OldItem, XmlElementStdZettelItem NewItem)
		{
			if ((OldItem != null) && (NewItem != null) && OldItem.isEqual(NewItem, false))
			{
				CNotificator.DoShowToast("Keine Änderung festgestellt", ToastNotificatorDuration.Short);
				return CSuccessResult.OK();
			}

			CSuccessResult Ret;
			if ((OldItem == null) && (NewItem != null))
				Ret = await OnAddNewItem(NewItem);
			else if ((OldItem != null) && (NewItem == null))
				Ret = await OnDeleteOldItem(OldItem);
			else if ((OldItem != null) && (NewItem != null))
				Ret = await OnChangeOldItemToNewItem(OldItem, NewItem);
			else
				Ret = CSuccessResult.Fehler("Interner Fehler: weder alt noch neu zum Ändern angegeben");
			return Ret;
		}
	}
}
