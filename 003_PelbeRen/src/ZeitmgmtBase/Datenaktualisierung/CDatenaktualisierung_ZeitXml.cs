/*
 * Data-update steps that take a finished web-server download and write it to a local document.
 * Each of the four simple steps creates a new document, copies the downloaded data into it and
 * saves it only when the download's XML file info sets m_XmlSrcIsOlder. Otherwise the step reports
 * success without writing. The generic base does the same for time lists, gated by
 * m_XmlZeitliste_Modified, and lets subclasses change how the downloaded items enter the document
 * through UpdateNewData. Every save is waited on synchronously, so OnDataLoaded blocks its thread
 * until the save ends and returns the save's own result. GetDatenstandInfo and GetNetwork link
 * each step to its data-state entry and network setting.
 */
using ObbeNex.Base;
using ObbeNex.DocView;
using PelbeRen.Datenaktualisierung;
using PelbeRen.ZeitmgmtBase.DownloadTask;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugriffsrechte;
using PelbeRen.ZeitmgmtBase.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.XMLHelper;
using ObbeNex.Pages;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.Base;
using FenveLio.Datenaktualisierung;


namespace PelbeRen.ZeitmgmtBase.Datenaktualisierung
{
    #region Datenaktualisierung_Baustellen
    public class CDatenaktualisierung_Baustellen : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_Baustellen>
    {
        public CDatenaktualisierung_Baustellen(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent) { }

        public override string GetBezeichnung()
        {
            return "Baustellenliste";
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_Baustellen DownloadTask)
        {
            // When this flag is false, nothing is written and the current local file stays as it
            // is.
            if (DownloadTask.m_XmlData.m_XmlFileInfo.m_XmlSrcIsOlder.Value)
            {
                var NewDoc = new CBaustellenDoc();
                NewDoc.m_Daten = DownloadTask.m_XmlData.m_Daten;
                // Wait blocks until the asynchronous save finishes, and t.Result passes the save's
                // success or failure straight back to the caller.
                var t = NewDoc.OnSaveDocument();
                t.Wait();
                return t.Result;
            }
            return CSuccessResult.OK();
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropBaustellen;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_BaustellenListe;
        }
    }
    #endregion

    #region Datenaktualisierung_Maschinen
    public class CDatenaktualisierung_Maschinen : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_Maschinen>
    {
        public CDatenaktualisierung_Maschinen(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent) { }

        public override string GetBezeichnung()
        {
            return "Maschinenliste";
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_Maschinen DownloadTask)
        {
            if (DownloadTask.m_XmlData.m_XmlFileInfo.m_XmlSrcIsOlder.Value)
            {
                var NewDoc = new CMaschinenDoc();
                NewDoc.m_Daten = DownloadTask.m_XmlData.m_Daten;
                var t = NewDoc.OnSaveDocument();
                t.Wait();
                return t.Result;
            }
            return CSuccessResult.OK();
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropMaschinen;
        }

        protected override CDatenaktualisierungNetworkProperty GetNetwork()
        {
            return CDatenaktualisierungNetworkConfig.Current.m_MaschinenListe;
        }
    }
    #endregion

    #region Datenaktualisierung_Nutzer
    /// <summary>
    /// Unlike the site and machine steps, this one does not override GetNetwork, so the base
    /// class's network setting applies.
    /// </summary>
    public class CDatenaktualisierung_Nutzer : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_Nutzer>
    {
        public CDatenaktualisierung_Nutzer(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent) { }

        public override string GetBezeichnung()
        {
            return "Nutzerliste";
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_Nutzer DownloadTask)
        {
            if (DownloadTask.m_XmlData.m_XmlFileInfo.m_XmlSrcIsOlder.Value)
            {
                var NewDoc = new CNutzerDoc();
                NewDoc.m_Daten = DownloadTask.m_XmlData.m_Daten;
                var t = NewDoc.OnSaveDocument();
                t.Wait();
                return t.Result;
            }
            return CSuccessResult.OK();
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropNutzer;
        }
    }
    #endregion

    #region Datenaktualisierung_StammdatenZeitmgmt
    /// <summary>
    /// Four fields are copied from the download here, and the shared static cache is rebuilt
    /// afterwards.
    /// </summary>
    public class CDatenaktualisierung_StammdatenZeit : CSimpleOnlyDataDatenaktualisierung_MFBase<CDownloadTaskWebServer_StammdatenZeit>
    {
        public CDatenaktualisierung_StammdatenZeit(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent) { }

        public override string GetBezeichnung()
        {
            return "Stammdaten Zeit";
        }

        protected override CSuccessResult OnDataLoaded(CDownloadTaskWebServer_StammdatenZeit DownloadTask)
        {
            if (DownloadTask.m_XmlData.m_XmlFileInfo.m_XmlSrcIsOlder.Value)
            {
                var NewDoc = new CStammdatenZeitDoc();
                NewDoc.m_DatenRegelarbeitszeiten = DownloadTask.m_XmlData.m_DatenRegelarbeitszeiten;
                NewDoc.m_DatenTaetigkeiten = DownloadTask.m_XmlData.m_DatenTaetigkeiten;
                NewDoc.m_StammdatenZeitmgmtXml = DownloadTask.m_XmlData.m_StammdatenZeitmgmtXml;
                var t = NewDoc.OnSaveDocument();
                t.Wait();
                // The cache is rebuilt after the save so the static m_Cache properties read the
                // newly written file. It runs whatever result the save returned.
                CStammdatenZeitDoc.UpdateCache();
                return t.Result;
            }
            return CSuccessResult.OK();
        }

        /// <summary>
        /// This returns true, unlike the other steps in this file, which keep the base class's
        /// behaviour.
        /// </summary>
        protected override bool NeedForStart_Zugangsrecht()
        {
            return true;
        }

        protected override CDatenstandInfo GetDatenstandInfo()
        {
            return CInfoUeberDatenstand.Current.m_PropStammdatenZeit;
        }
    }
    #endregion


    #region CDatenaktualisierung_ZeitmgmtBase
    /// <summary>
    /// Generic step for time-list downloads. T is the item type, and TDownloadTask is a download
    /// task that produces both the downloaded data and a fresh document for T.
    /// </summary>
    public abstract class CDatenaktualisierung_ZeitmgmtBase<T, TDownloadTask> : CDatenaktualisierung_MFBase<TDownloadTask>
        where T : XmlElementZeitItemBase, new()
        where TDownloadTask : CDownloadTaskWebServer_ZeitmgmtBase<T>, new()
    {
        public CDatenaktualisierung_ZeitmgmtBase(CAssistentSchritt_DatenaktualisierungBase _Parent) : base(_Parent) { }

        protected abstract override bool HabeZugangsrecht();

        /// <summary>
        /// By default the downloaded items are appended after any items that CreateDocument put
        /// into the new document's list. Subclasses can override this to filter or merge instead.
        /// </summary>
        protected virtual void UpdateNewData(CZeitBaseDoc<T> Doc, CWebServerDataXml_ZeitmgmtBase<T> Data, TDownloadTask DownloadTask)
        {
            Doc.m_Data.GetList().AddRange(Data.m_Data.GetList());
        }

        protected override CSuccessResult OnDataLoaded(TDownloadTask DownloadTask)
        {
            CWebServerDataXml_ZeitmgmtBase<T> NeuerStand = DownloadTask.GetZeitmgmtBase();
            // If the time list was not modified, no document is created and the step reports
            // success.
            if (NeuerStand.m_XmlZeitliste_Modified.Value)
            {
                var NewDoc = DownloadTask.CreateDocument();
                UpdateNewData(NewDoc, NeuerStand, DownloadTask);
                var t = NewDoc.OnSaveDocument();
                t.Wait();
                return t.Result;
            }
            return CSuccessResult.OK();
        }
    }
    #endregion


}
