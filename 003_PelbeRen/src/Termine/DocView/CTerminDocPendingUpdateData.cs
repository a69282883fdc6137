/*
 * Persists the queue of appointment changes that still have to reach the server in a single file
 * under the appointment folder, and updates a global count of unsynchronized entries after every
 * save. Entries can be counted, those carrying a server warning counted separately, and removed
 * one at a time, with the removal undone when saving fails.
 */
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using System.Threading.Tasks;
using PelbeRen.Base;
using PlattformSpecific.NotificationImpl;

namespace PelbeRen.Termine.DocView
{
    public class CTerminDocPendingUpdateData : CSimpleOnlyDataDocument
    {
        public XmlElementTerminUpdateAtServerItemArray m_DataUpdateAtServer = new XmlElementTerminUpdateAtServerItemArray();

        private const string FileName = "PendingUpdateData";

        public CTerminDocPendingUpdateData() : base("XINI", "Termine", FileName)
        {
        }

        public override string GetProjektTitle()
        {
            return FileName;
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_DataUpdateAtServer);
        }

        protected override void DoneSaveTo(string _Filename, ObbeNex.AcrIOReplacement.MFFSFile TmpFile)
        {
            base.DoneSaveTo(_Filename, TmpFile);
            // Runs after each save so the unsynchronized counter matches the list just written.
            CInfoUeberNochNichtSynchronisiert.SetValue(CInfoUeberNochNichtSynchronisiert.Current.m_PropTermin, GetCountNotSync());
        }

        internal int GetCountNotSync()
        {
            return m_DataUpdateAtServer.GetList().Count;
        }

        internal int GetCountOnlyWarning()
        {
            var Count = 0;
            foreach (var Item in m_DataUpdateAtServer.GetList())
            {
                // Only entries with a non-empty warning text count; null and empty are treated
                // alike.
                if (!string.IsNullOrEmpty(Item.m_XmlWarnungSyncServer.Value))
                {
                    Count++;
                }
            }
            return Count;
        }

        internal async Task OnLoeschen_DataUpdateAtServer(XmlElementTerminUpdateAtServerItem Item)
        {
            // A missing item shows a toast and nothing is saved.
            var Index = m_DataUpdateAtServer.GetList().IndexOf(Item);
            if (Index < 0)
            {
                CNotificator.DoShowToast("Kein Eintrag zum Löschen gefunden!", ToastNotificatorDuration.Short);
                return;
            }
            m_DataUpdateAtServer.GetList().RemoveAt(Index);

            var Result = await OnSaveDocument();
            if (!CSuccessResult.Success(Result))
            {
                // Put back at the old index so the in-memory list again matches the unchanged
                // file, then the save error is shown.
                m_DataUpdateAtServer.GetList().Insert(Index, Item);
                CNotificator.DoShowToast(CSuccessResult.GetFehlermeldung(Result), ToastNotificatorDuration.Short);
            }
        }
    }
}
