/*
 * Editing view for one photo-documentation entry. Text, sketch, photo, gallery and sound actions
 * each create single items that go through AddSingleItemArray, which puts them at the front of the
 * working copy and marks the view modified after 250 ms. The per-item option menu is built from
 * what the item holds and runs the chosen action. Deleting asks Yes/No first and then removes the
 * item and its files. SaveItem passes original and copy to the main view's UpdateItem and, on
 * success, turns the copy into the new original.
 */
using System;
using System.Collections.Generic;
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using System.Threading.Tasks;
using System.Linq;
using ObbeNex.Pages;
using ObbeNex.SoundRecording;
using PelbeRen.FotoDoku.Pages;
using ObbeNex.AlmeNo;
using SkiaSharp;
using ObbeNex.Foto;
using ObbeNex.GalleryAccess;

namespace PelbeRen.FotoDoku.DocView
{
    /// <summary>
    /// Text editor page that starts empty and, when its data is taken over, adds the entered text
    /// as a new text item of the parent view.
    /// </summary>
    public class PageFotoDokuTextEditor_NewText : PageTextEditor
    {
        CFotoDokuItemView_BearbeitenBase m_Parent;

        public PageFotoDokuTextEditor_NewText(CFotoDokuItemView_BearbeitenBase _Parent)
            :base(@"")
        {
            m_Parent = _Parent;
        }

        /// <summary>
        /// Reports success for any text, including an empty one, so the new item is always added.
        /// </summary>
        protected async override Task<CSuccessResult> OnUpdateData()
        {
            m_Parent.AddText(m_Editor.GetText());
            return CSuccessResult.OK();
        }
    }

    public class CFotoDokuItemView_BearbeitenBase : CFotoDokuItemBaseView, ISelectFromFotoGallery, ISoundAction, ISerienaufnahme
    {
        public const string strNeuZuordnen = "Neu zuordnen";

        public CFotoDokuItemView_BearbeitenBase(CFotoDokuMainView _FotoDokuView, XmlElement_FotoDokuItem _Item)
            : base(_FotoDokuView, _Item)
        {

            m_strDocumentLockObject = "Foto-Dokumentation";
            m_ToolbarOben.m_bHasMenuOption = true;
        }

        /// <summary>
        /// The batch is inserted at index 0 in its own order: a list [A,B] plus batch [C,D] becomes
        /// [C,D,A,B]. The list changes at once, but SetModified and the list refresh run once, 250
        /// ms later, since the timer callback returns false.
        /// </summary>
        public void AddSingleItemArray(List<XmlElement_FotoDoku_SingleItem> SingleItemArray)
        {
            m_Item.m_XmlSingleItemArray.GetList().InsertRange(0, SingleItemArray);

            Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
            {
                SetModified(true);
                m_TabFotoDokuItem.UpdateListView();
                return false;
            });
        }

        public void AddSingleItem(XmlElement_FotoDoku_SingleItem SingleItem)
        {
            List<XmlElement_FotoDoku_SingleItem> SingleItemArray = new List<XmlElement_FotoDoku_SingleItem>();
            SingleItemArray.Add(SingleItem);
            AddSingleItemArray(SingleItemArray);
        }

        /// <summary>
        /// A null path adds nothing; otherwise a sound item is created from the path.
        /// </summary>
        public void AddSoundFromFile(CRelPath RelPath)
        {
            if (RelPath == null)
            {
                return;
            }

            var XmlElement = new XmlElement_FotoDoku_SingleItem();
            XmlElement.m_XmlRelAppDataSoundRecordFile.CopyFrom(RelPath);
            AddSingleItem(XmlElement);
        }

        /// <summary>
        /// A null path is ignored.
        /// </summary>
        private void AddImageFromFile(CRelPath RelPath)
        {
            if(RelPath == null)
            {
                return;
            }
            List < CRelPath > RelPathArray = new List<CRelPath>();
            RelPathArray.Add(RelPath);

            AddImagesFromFiles(RelPathArray);
        }

        /// <summary>
        /// Each path is inserted at the front of the batch, so paths p1, p2, p3 give batch p3, p2,
        /// p1, and p3 ends up on top of the entry. The work is synchronous and the returned task is
        /// already complete.
        /// </summary>
        public Task AddImagesFromFiles(List<CRelPath> RelPathArray)
        {
            List<XmlElement_FotoDoku_SingleItem> SingleItemArray = new List<XmlElement_FotoDoku_SingleItem>();

            foreach (CRelPath RelPath in RelPathArray)
            {
                var XmlElement = new XmlElement_FotoDoku_SingleItem();
                XmlElement.m_XmlRelAppDataFotoLink.CopyFrom(RelPath);

                // neu -> Top hinzufügen
                SingleItemArray.Insert(0, XmlElement);

            }
            AddSingleItemArray(SingleItemArray);


            return Task.FromResult(true);
        }

        /// <summary>
        /// Starts series capture with this view as the ISerienaufnahme target.
        /// </summary>
        protected async void OnAction_TakeFoto()
        {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'CFotoHelper.OnSerienaufnahme(ISerienaufnahme)' is unsupported on: 'maccatalyst'
            CFotoHelper.OnSerienaufnahme(this);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'CFotoHelper.OnSerienaufnahme(ISerienaufnahme)' is unsupported on: 'maccatalyst'
        }

        /// <summary>
        /// Any string, including an empty one, becomes a text item.
        /// </summary>
        public void AddText(string Text)
        {
            var XmlElement = new XmlElement_FotoDoku_SingleItem();
            XmlElement.m_XmlSingleText.Value = Text;
            AddSingleItem(XmlElement);

        }
        /// <summary>
        /// The re-assign entry comes first, followed by the entries CFotoHelper adds for this view.
        /// </summary>
        protected override void AddMenueEintraege()
        {
            AddMenuButton(strNeuZuordnen, OnAction_NeuZuordnen, false);

            CFotoHelper.AddMenueEintraege(this, this);
        }

        /// <summary>
        /// Base shortcuts first, then text, sketch, photo, gallery and microphone buttons.
        /// </summary>
        protected override void AddShortcutMenueEintraege()
        {
            base.AddShortcutMenueEintraege();
            AddShortcutImageButton("Text.png", OnAction_TakeText);
            AddShortcutImageButton("skizze.png", OnAction_Skizze);
            AddShortcutImageButton("foto_white.png", OnAction_TakeFoto);
            AddShortcutImageButton("gallerie.png", OnAction_MFGallerie);
            AddShortcutImageButton("microphone_white.png", OnSoundAction);
        }

        /// <summary>
        /// This view is the ISoundAction target of the sound recording.
        /// </summary>
        private void OnSoundAction()
        {
            CSoundRecording.OnSoundAction(this);
        }

        private void OnAction_TakeText()
        {
            StartNewPage(new PageFotoDokuTextEditor_NewText(this));
        }
        #region ISelectFromFotoGallery implementation
        /// <summary>
        /// Each gallery selection arrives as one path and becomes one image item; null is ignored.
        /// </summary>
        public void AddFromFotoGallery(CRelPath RelPath)
        {
            AddImageFromFile(RelPath);
        }

        public void AddZusatzverzeichnisse(PlattformSpecific.GalleryAccess.CGalleryDirectoryItemBase MainItem)
        {
            // nothing
        }

        #endregion

        /// <summary>
        /// This view is passed both as parent page and as gallery target; the third argument is
        /// true.
        /// </summary>
        private void OnAction_MFGallerie()
        {
#pragma warning disable CA1416 // This call site is reachable on all platforms. 'CFotoHelper.OnSelectFromMFFotoGallery(PageBaseWithProgress, ISelectFromFotoGallery, bool)' is unsupported on: 'maccatalyst'
            CFotoHelper.OnSelectFromMFFotoGallery(this, this, true);
#pragma warning restore CA1416 // This call site is reachable on all platforms. 'CFotoHelper.OnSelectFromMFFotoGallery(PageBaseWithProgress, ISelectFromFotoGallery, bool)' is unsupported on: 'maccatalyst'
        }

        /// <summary>
        /// Opens the target selection page for this entry.
        /// </summary>
        protected void OnAction_NeuZuordnen()
        {
            StartNewPage(new PageFotoDokuZielAuswahl(this));
        }

        /// <summary>
        /// Empty here; the create and re-assign views override it to close themselves.
        /// </summary>
        public virtual void OnNeuZuordnenCancelled()
        {

        }


        public override bool HasOptions()
        {
            return true;
        }
        /// <summary>
        /// Actions depend on the item. A photo with caption gives Bildunterschrift, Bearbeite Bild,
        /// Information and Löschen. Text alone gives Bearbeite Text and Löschen. Sound alone gives
        /// Information and Löschen. Löschen is always offered. The trace entry appears only with an
        /// image filename and an active trace file.
        /// </summary>
        public async override void OnItemOption(XmlElement_FotoDoku_SingleItem Item)
        {
            List<CAction> ActionArray = new List<CAction>();

            bool bBeschriftung = !string.IsNullOrEmpty(Item.m_TextZeile) || Item.m_IstSkizze || Item.HasFoto;    // Fall ohne Text sowie ohne Skizze wäre sinnlos

            bool bHasImage = Item.m_IstSkizze;
            bool bHasFoto = Item.HasFoto;
            bool bHasSound = Item.HasSoundRecord;

            if (bBeschriftung)
            {
                ActionArray.Add(new CAction(new Command(() => OnBeschriftungClicked(Item)), bHasFoto ? "Bildunterschrift" : "Bearbeite Text"));
            }

            if (bHasFoto)
            {
                ActionArray.Add(new CAction(new Command(() => OnImageClicked(Item)), "Bearbeite Bild"));
            }

            if (bHasImage)
            {
                ActionArray.Add(new CAction(new Command(() => OnSkizzeClicked(Item)), "Bearbeite Skizze"));

            }
            if(bHasFoto || bHasSound)
            {
                ActionArray.Add(new CAction(new Command(() => OnInformation(Item)), "Information"));
            }

            ActionArray.Add(new CAction(new Command(() => OnRemove(Item)), "Löschen"));

            if(!string.IsNullOrEmpty(Item.m_ImageFilename) && CTraceFile.Current.UseTraceFile)
            {
                ActionArray.Add(new CAction(new Command(() =>
                {
                    CObject.TraceRelease("{0} {1}\n", Item.m_IsLabelImageLadenFehlerVisible ? "nicht geladen" : "geladen", Item.m_ImageFilename);
                    DisplayAlert("Trace", "Pfad hinzugefügt", "OK");   // await geht hier nicht, da nicht async
                }), "Trace Dateipfad"));
            }


            // A null result means nothing was chosen, and nothing happens.
            CAction Action = await CAction.SelectAction(ActionArray, this, "Option");

            if(Action != null)
            {
                Action.DoAction(null);
            }
        }

        public delegate void T_RemoveFct<TItem>(TItem Item);

        /// <summary>
        /// Generic confirmation: answering "Nein" returns without calling Fct; "Ja" passes the item
        /// to Fct.
        /// </summary>
        public static async void DoLoeschenMitAbfrage<TItem>(PageBaseWithProgress Parent, TItem Item, T_RemoveFct<TItem> Fct)
        {
            if (!await Parent.DisplayAlert("Achtung", "Wirklich den Eintrag löschen?", "Ja", "Nein"))
            {
                return;
            }

            Fct(Item);
        }

        public void OnRemove(XmlElement_FotoDoku_SingleItem Item)
        {
            DoLoeschenMitAbfrage(this, Item, OnRemoveNow);
        }

        /// <summary>
        /// If the item is no longer in the entry, only an alert is shown. Otherwise its files are
        /// deleted before it is removed from the list, and SetModified refreshes the list view.
        /// </summary>
        public async void OnRemoveNow(XmlElement_FotoDoku_SingleItem Item)
        {
            int nIndex = m_Item.FindIndex(Item);

            if (nIndex < 0)
            {
                await DisplayAlert("Achtung", "Interner Fehler: Eintrag nicht gefunden", "OK");
                return;
            }


            Item.DeleteFiles();

            m_Item.m_XmlSingleItemArray.GetList().RemoveAt(nIndex);

            SetModified(true);
        }

        /// <summary>
        /// Only in BeiBedarfVerkleinern mode is the file reopened and decoded with the current
        /// options. Three lines are appended only if the decoded size differs from OriginalSize;
        /// for example, 4000 x 3000 decoded as 2000 x 1500 adds the note, storage size and new
        /// dimensions.
        /// </summary>
        internal static void AppendInfoReduziertesBild(ref System.Text.StringBuilder sb, SKSizeI OriginalSize, string Dateiname)
        {
            // Bildgröße Anzeigen, falls evtl reduziert aber nur wenn die Option aktiv ist, sonst wird es erst doppelt geladen, verzögert die Anzeige
            if (CFotoDokuOptions.Current.m_Local.m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern)
            {
                using (System.IO.Stream Stream = ObbeNex.AcrIOReplacement.MFFSFileSystem.GetFile(Dateiname).OpenRead())
                {
                    if (Stream != null)
                    {
                        using (CSKImageDataFromStream data = ImageWithZoom.GetSKDataFromStream(Stream, CFotoDokuOptions.Current, out SKSizeI SizeReduced))
                        {
                            if (data != null && data.m_SKImage != null && data.m_SKData != null)
                            {
                                if (OriginalSize.Width != data.m_SKImage.Width || OriginalSize.Height != data.m_SKImage.Height)
                                {

                                    sb.Append("\nnach Upload evtl reduziert:");
                                    sb.AppendFormat("\nSpeicher: " + CFileHelper.GetFileSizeText(data.m_SKData.Size));
                                    sb.AppendFormat("\nBild {0} x {1}", data.m_SKImage.Width, data.m_SKImage.Height);
                                }
                            }
                        }
                    }
                }
            }

        }

        /// <summary>
        /// Storage size is always shown. For photos the dimensions follow, or "unbekannt" if they
        /// cannot be read. The reduced-size check runs only when the size is known.
        /// </summary>
        private async Task OnInformation(XmlElement_FotoDoku_SingleItem Item)
        {
           System.Text.StringBuilder sb = new System.Text.StringBuilder();

            sb.AppendFormat("Speicher: " + CFileHelper.GetFileSizeText(Item.CalcSizeDokuItem()));

            if (Item.HasFoto)
            {
                SKSizeI? SizeOpt = await ImageHelper.GetPictSizeFromFileAsync(Item.m_ImageFilename);
                string strSize = SizeOpt == null ? @"unbekannt" : string.Format(@"{0} x {1}", SizeOpt.Value.Width, SizeOpt.Value.Height);

                sb.AppendFormat("\nBild: {0}", strSize);
                if (SizeOpt != null)
                {
                    AppendInfoReduziertesBild(ref sb, SizeOpt.Value, Item.m_ImageFilename);
                }
            }

            await DisplayAlert("Information", sb.ToString(), "Ok");

        }

        /// <summary>
        /// Order: refresh the list, set the document flag, then update the shortcut menu.
        /// </summary>
        public void SetModified(bool bModified=true)
        {
            m_TabFotoDokuItem.UpdateListView();
            m_Doc.SetModified(bModified);
            UpdateShortcutMenu();

        }

        /// <summary>
        /// A stored error status is reset to Pending with its message cleared before the update, so
        /// the entry is tried again. On success the saved copy becomes the original and editing
        /// continues on a fresh copy. On failure both stay as they were, so saving can be repeated.
        /// </summary>
        public override async Task<CSuccessResult> SaveItem()
        {
            // falls offline gespeichert auf Fehler darf, soll hier ListFehlerhafteSyncs akutalisiert werden
            if (m_Item.m_XmlStatusSync.Value == XmlElement_FotoDokuItem.StatusSync_Error)
            {
                // Bei neuem Eintrag wieder als nicht synchroniert merken und evtl Fehlermeldung löschen
                m_Item.m_XmlSyncFehlermeldung.Value = @"";
                m_Item.m_XmlStatusSync.Value = XmlElement_FotoDokuItem.StatusSync_Pending;

            }


            CSuccessResult Result = await m_FotoDokuView.UpdateItem(m_OriginalItem, m_Item);

            if (CSuccessResult.Success(Result))
            {
                m_OriginalItem = m_Item;
                m_Item = new XmlElement_FotoDokuItem(m_OriginalItem); // damit beim Neu Zuordnen das REP verwendet wird, und der Status weiter verwaltet wird
                SetModified(false);                 // Aktualisiert immer den Status der Tab
            }

            return Result;
        }


        /// <summary>
        /// A new target counts as a change, which also refreshes the list and the shortcut menu.
        /// </summary>
        public override void SetZielInfo(XmlElement_ZielInfo ZielInfo)
        {
            base.SetZielInfo(ZielInfo);

            SetModified(true);

        }

        /// <summary>
        /// Unlike the base view, image, sketch and caption clicks open editor pages here.
        /// </summary>
        public override void OnImageClicked(XmlElement_FotoDoku_SingleItem Item)
        {
            StartNewPage(new PageFotoDokuImageEditor(this, Item));
        }
        public override void OnSkizzeClicked(XmlElement_FotoDoku_SingleItem Item)
        {
            StartNewPage(new PageFotoDokuSkizzeEditor(this, Item));
        }

        public override void OnBeschriftungClicked(XmlElement_FotoDoku_SingleItem Item)
        {
            StartNewPage(new PageFotoDokuTextEditor(this, Item));
        }

        /// <summary>
        /// Opens a page that creates a new sketch for this view.
        /// </summary>
        private void OnAction_Skizze()
        {
            StartNewPage(new PageFotoDokuSkizzeCreateNew(this));
        }

        #region ISelectFromFotoGallery implementation
        /// <summary>
        /// This view is its own main parent for gallery selection.
        /// </summary>
        public PageBaseWithProgress GetMainParent()
        {
            return this;
        }
        #endregion
    }
}
