/*
 * Main screen of the photo documentation. It shows the document's items in one tab, opens pages
 * for creating, viewing, editing or reassigning them, and saves every change to the document.
 * UpdateItem replaces, adds or deletes one item, refreshes the tab and saves. Items with sync
 * status 1 are display-only. The cleanup action removes all synchronized items and their files
 * after the user confirms.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelbeRen.FotoDoku.DataTemplates;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;

namespace PelbeRen.FotoDoku.DocView
{
    public class CFotoDokuMainView : CView_TabBase
    {
        private CFotoDokuDoc m_FotoDokuDoc;
        private CTabHeaderCtrlItem_FotoDoku m_TabFotoDoku;


        public CFotoDokuMainView(CFotoDokuDoc _Doc) : base(_Doc)
        {
            m_FotoDokuDoc = _Doc;
            // Sets the direct update object held by the base view to the photo documentation
            // variant.
            m_AktualisierungDirect = new FotoDoku.Datenaktualisierung.CAktualisierungDirect_FotoDoku();
        }

        protected override CTabHeaderCtrlItem AddTabs(List<CTabHeaderCtrlItem> Array)
        {
            // The tab is built once and reused, so later calls re-add the same instance; it is
            // given the list returned by the document's GetList.
            if (m_TabFotoDoku == null)
            {
                m_TabFotoDoku = new CTabHeaderCtrlItem_FotoDoku(this, m_FotoDokuDoc.m_FotoDoku.GetList());
            }
            Array.Add(m_TabFotoDoku);
            // Returns the first tab in the list, which is this tab only when the caller passed an
            // empty list.
            return Array[0];
        }
        protected override void AddMenueEintraege()
        {
            AddMenuButton("Aufräumen", OnAction_Aufraeumen, false);
        }

        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            AddShortcutImageButton("plus.png", OnNeu);
        }

        private async void OnNeu()
        {
            await StartNewPage(new CFotoDokuItemView_CreateNew(this));
        }

        private async void OnAction_Aufraeumen()
        {
            int SyncAnzahlAbs = 0;
            foreach (var Item in m_FotoDokuDoc.m_FotoDoku.GetList())
            {
                if (Item.m_IsStatusSyncOk)
                {
                    SyncAnzahlAbs++;
                }
            }

            if (SyncAnzahlAbs < 1)
            {
                await DisplayAlert("Information", "Keine bereits synchronisierten Fotodokumentationen vorhanden.", "Ok");
                return;
            }
            string Info = string.Format("synchronisierte Fotodokumentationen: {0}\nDiese sind weiterhin über \"sonstige Dateien\" verfügbar.\n\nJetzt vom Gerät löschen?", SyncAnzahlAbs);

            if (await DisplayAlert("Information", Info, "Löschen", "Abbrechen"))
            {
                // Runs from the end so RemoveAt does not shift items still to be visited; for
                // example, removing index 2 of 4 leaves indices 1 and 0 unchanged.
                for (int i = m_FotoDokuDoc.m_FotoDoku.GetList().Count - 1; i >= 0; i--)
                {
                    XmlElement_FotoDokuItem Item = m_FotoDokuDoc.m_FotoDoku.GetList()[i];
                    if (Item.m_IsStatusSyncOk)
                    {
                        m_FotoDokuDoc.m_FotoDoku.GetList().RemoveAt(i);

                        foreach (var Single in Item.m_XmlSingleItemArray.GetList())
                        {
                            // Deletes the files of every single entry of the removed item from the
                            // device.
                            Single.DeleteFiles();
                        }
                    }
                }

                var bSave = await m_FotoDokuDoc.OnSaveDocument();
                // On a failed save an error is shown and the view closes; the list refresh below
                // still runs.
                if (!CSuccessResult.Success(bSave))
                {
                    await DisplayAlert("Fehler", "Das Speichern ist fehlgeschlagen.", "OK");
                    await CloseNow();
                }

                m_TabFotoDoku.UpdateListView();
            }
        }

        /// <summary>
        /// Linear search using IsEqual; returns the index of the first match, or -1 when nothing
        /// matches.
        /// </summary>
        private int FindIndex(XmlElement_FotoDokuItem Item)
        {
            for (int i = 0; i < m_FotoDokuDoc.m_FotoDoku.GetList().Count; i++)
            {
                XmlElement_FotoDokuItem uebergeord_T = m_FotoDokuDoc.m_FotoDoku.GetList()[i];
                if (uebergeord_T.IsEqual(Item))
                {
                    return i;
                }
            }

            return -1;
        }



        /// <summary>
        /// Handles four cases. Original and new: the old entry is replaced by the new one at the
        /// top. Original only: it is deleted together with its single-entry files. New only: it is
        /// inserted at the top. Neither: the list is just refreshed and saved. An original that
        /// cannot be found yields an error without changing anything. Example: an original at index
        /// 3 with a new item removes index 3 and inserts the new item at index 0.
        /// </summary>
        public Task<CSuccessResult> UpdateItem(XmlElement_FotoDokuItem OriginalItem, XmlElement_FotoDokuItem NewItem)
        {
            if (OriginalItem != null)
            {
                int iReplace = FindIndex(OriginalItem);
                if (iReplace < 0)
                {
                    return Task.FromResult(CSuccessResult.Fehler("Interner Fehler: Original-Item zum Ändern nicht gefunden"));
                }

                if (NewItem == null)
                {
                    foreach (var Single in OriginalItem.m_XmlSingleItemArray.GetList())
                    {
                        Single.DeleteFiles();
                    }
                }

                m_FotoDokuDoc.m_FotoDoku.GetList().RemoveAt(iReplace);
            }

            if (NewItem != null)
            {
                // Stamps the new item with the current time, so an edited item moves to the top
                // with a fresh date.
                NewItem.m_XmlDate.Value = DateTime.Now;
                m_FotoDokuDoc.m_FotoDoku.GetList().Insert(0, NewItem);
            }

            m_TabFotoDoku.UpdateListView();

            UpdateBtnWarnung();

            return m_FotoDokuDoc.OnSaveDocument();
        }

        public static bool IstNurAnzeige(XmlElement_FotoDokuItem Item)
        {
            // Sync status 1 marks an item that may only be viewed, not edited or reassigned.
            return Item.m_XmlStatusSync.Value == 1;
        }

        public async void OnNeuZuordnen(XmlElement_FotoDokuItem Item)
        {
            if (IstNurAnzeige(Item))
            {
                return;
            }

            await StartNewPage(new CFotoDokuItemView_Bearbeiten_NurFuerNeuZuordnen(this, Item));
        }

        public async void OnItemAction(XmlElement_FotoDokuItem Item)
        {
            if (IstNurAnzeige(Item))
            {
                await StartNewPage(new CFotoDokuItemView_Anzeigen(this, Item));
            }
            else
            {
                await StartNewPage(new CFotoDokuItemView_Bearbeiten(this, Item));
            }
        }

        public async void OnItemOption(XmlElement_FotoDokuItem Item)
        {
            List<CAction> Actions = new List<CAction>();

            bool bIstNurAnzeige = IstNurAnzeige(Item);
            if (!bIstNurAnzeige)
            {
                // Reassigning is offered only for editable items; display-only items get Anzeigen
                // instead of Bearbeiten.
                Actions.Add(new CAction(new Command(() => OnNeuZuordnen(Item)), "Neu zuordnen"));
            }
            Actions.Add(new CAction(new Command(() => OnItemAction(Item)), bIstNurAnzeige ? "Anzeigen" : "Bearbeiten"));
            Actions.Add(new CAction(new Command(() => OnRemove(Item)), "Löschen"));

            var Action = await CAction.SelectAction(Actions, this, "Option");
            // A null result runs no action.
            Action?.DoAction(null);
        }

        private void OnRemove(XmlElement_FotoDokuItem Item)
        {
            CFotoDokuItemView_BearbeitenBase.DoLoeschenMitAbfrage(this, Item, OnRemoveNow);
        }

        private void OnRemoveNow(XmlElement_FotoDokuItem Item)
        {
            // Passing null as the new item makes UpdateItem delete the item and its files, then
            // save.
            UpdateItem(Item, null);
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return PelbeRen.Base.CInfoUeberDatenstand.Current.m_PropFotoDoku;
        }

        protected override int GetCountNotSync()
        {
            return m_FotoDokuDoc.GetCountNotSync();
        }
    }
}
