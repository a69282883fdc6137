/*
 * Keeps one process-wide set of three documents (CNutzerDoc, CBaustellenDoc and
 * CStammdatenZeitDoc) together with the current user Ich. Each document sits in a
 * CSeriennummernFileHelper that remembers its file's last write time. Update starts OnOpenDocument
 * on a fresh document for every helper whose last open failed or whose file changed, awaits all of
 * them, and swaps the new documents in. It then copies access-right flags and resolves Ich. The
 * lookup methods scan the loaded documents linearly by ID or name.
 */
using PelbeRen.Nutzer.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using PelbeRen.ZeitmgmtBase.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtBase.Base
{
    /// <summary>
    /// Non-generic base so that helpers for different document types fit into one list. m_BaseDoc
    /// mirrors the typed document of the derived class.
    /// </summary>
    public abstract class CSeriennummernFileHelperBase
    {
        public CSimpleOnlyDataDocument m_BaseDoc;
        public abstract CSimpleOnlyDataDocument CreateNewDoc();
        public abstract void SetDoc(CSimpleOnlyDataDocument _Doc);

        /// <summary>
        /// Receives the document being loaded. Update only passes it to SetDoc after the open task
        /// has finished, so the previous document stays in place while loading.
        /// </summary>
        public CSimpleOnlyDataDocument TempDocForOpen;
        public Task<CSuccessResult> OpenTask;

        public CSuccessResult ResultOpen
        {
            get
            {
                // A missing, faulted or canceled task counts as "nicht geladen". Reading Result of
                // a task that is still running blocks until it completes.
                if(null != OpenTask && !OpenTask.IsFaulted && !OpenTask.IsCanceled)
                {
                    return OpenTask.Result;
                }
                else
                {
                    return CSuccessResult.Fehler("nicht geladen");
                }
            }
        }

        // Um später abfragen zu können, ob das File sich geändert hat
        DateTime? LastWriteTime = null;

        public CSeriennummernFileHelperBase()
        {
        }

        /// <summary>
        /// Returns null when there is no document or the document has no file, which
        /// HasChangedSinceLastRead treats as changed.
        /// </summary>
        public DateTime? GetLastWriteTimeFromCurrentFile()
        {
            if(null == m_BaseDoc)
            {
                return null;
            }

            if(null == m_BaseDoc.GetFile())
            {
                return null;
            }

            return m_BaseDoc.GetFile().LastWriteTime;
        }

        public void UpdateLastWriteTime()
        {
            // The time is only recorded after a successful open. A failure resets it to null, so
            // the next Update reopens the file.
            if(CSuccessResult.Success(ResultOpen))
            {
                LastWriteTime = GetLastWriteTimeFromCurrentFile();
            }
            else
            {
                LastWriteTime = null;
            }
        }

        /// <summary>
        /// Reports a change when no time was recorded, when the current time is unknown, or when
        /// the times differ in either direction.
        /// </summary>
        public bool HasChangedSinceLastRead()
        {
            if(!LastWriteTime.HasValue)
            {
                return true;
            }

            DateTime? curr = GetLastWriteTimeFromCurrentFile();
            if(!curr.HasValue)
            {
                return true;
            }

            return 0 != LastWriteTime.Value.CompareTo(curr.Value);
        }
    }

    /// <summary>
    /// The new() constraint lets CreateNewDoc build a fresh, empty document of the exact type for
    /// every reload.
    /// </summary>
    public class CSeriennummernFileHelper<T> : CSeriennummernFileHelperBase where T : CSimpleOnlyDataDocument, new()
    {
        public T _Doc;
        public T m_Doc
        {
            get
            {
                return _Doc;
            }
            set
            {
                _Doc = value;
                // Keeps the base-class reference in step with the typed one, because the
                // write-time checks read only m_BaseDoc.
                m_BaseDoc = m_Doc;
            }
        }

        public CSeriennummernFileHelper() : base()
        {
            m_Doc = new T();
            m_BaseDoc = m_Doc;
        }

        public override CSimpleOnlyDataDocument CreateNewDoc()
        {
            return new T();
        }

        public override void SetDoc(CSimpleOnlyDataDocument _Doc)
        {
            // A document of another type triggers the assert and keeps the current document.
            if(_Doc is not T)
            {
                CObject.ASSERT(false);
            }
            else
            {
                m_Doc = _Doc as T;
            }
        }
    }

    public class CSeriennummernHelper
    {
        /// <summary>
        /// Lazy creates the single instance on the first access to Current.
        /// </summary>
        static private Lazy<CSeriennummernHelper> _Current = new Lazy<CSeriennummernHelper>(CreateCurrent);
        /// <summary>
        /// Holds the three helpers in the order Nutzer, Baustellen, StammdatenZeit. Update opens
        /// them in this order and reports the first failure in this order.
        /// </summary>
        List<CSeriennummernFileHelperBase> m_FileHelper;
        public CSeriennummernFileHelper<CNutzerDoc> _NutzerFileHelper = new CSeriennummernFileHelper<CNutzerDoc>();
        public CNutzerDoc m_NutzerDoc { get { return _NutzerFileHelper.m_Doc; } }

        public CSeriennummernFileHelper<CBaustellenDoc> _BaustellenFileHelper = new CSeriennummernFileHelper<CBaustellenDoc>();
        public CBaustellenDoc m_BaustellenDoc { get { return _BaustellenFileHelper.m_Doc; } }

        public CSeriennummernFileHelper<CStammdatenZeitDoc> _StammdatenZeitFileHelper = new CSeriennummernFileHelper<CStammdatenZeitDoc>();
        public CStammdatenZeitDoc m_StammdatenZeitDoc { get { return _StammdatenZeitFileHelper.m_Doc; } }

        /// <summary>
        /// Filled by InitIchNutzer during Update: the name comes from the access rights, and the ID
        /// is -1 unless a stored user matches.
        /// </summary>
        public XMLElementNutzer Ich = new XMLElementNutzer();
        public static CSeriennummernHelper Current { get { return _Current.Value; } }
        static private CSeriennummernHelper CreateCurrent()
        {
            return new CSeriennummernHelper();
        }

        CSeriennummernHelper()
        {
            m_FileHelper = new List<CSeriennummernFileHelperBase> { _NutzerFileHelper, _BaustellenFileHelper, _StammdatenZeitFileHelper};
        }

        // Gebe die Zeile zurück, wenn es nicht die Zeile von Ich ist oder wenn ich alle ausfüllen kann
        // Ansonsten gebe ich einen leeren String zurück
        public string GetZeileMitAngWennNichtIchOderFuerAlle(string ZeileMitAng, bool ZugansrechtFuerBeliebigeMitarbeiter)
        {
            // Example: with Ich named "X", the line "X" and no right for arbitrary employees, the
            // result is "". With that right, or for any other line, the line is returned. The
            // comparison uses CompareTo, unlike the case-insensitive name lookups below.
            if(String.IsNullOrEmpty(ZeileMitAng))
            {
                return "";
            }
            else
            if(String.IsNullOrEmpty(Ich.m_XmlName.Value))
            {
                // If no own name is known, nothing can be recognised as one's own line, so every
                // line is returned.
                return ZeileMitAng;
            }
            else
            if(!ZugansrechtFuerBeliebigeMitarbeiter && 0 == Ich.m_XmlName.Value.CompareTo(ZeileMitAng))
            {
                return "";
            }
            else
            {
                return ZeileMitAng;
            }
        }

        public XMLElementNutzer GetNutzerItemZuID(int ID, bool IstAngestellter)
        {
            // -1 stands for no user and yields null without searching.
            if(ID == -1)
            {
                return null;
            }
            foreach(XMLElementNutzer item in m_NutzerDoc.m_Daten.GetList())
            {
                // An item matches only when its IstAngestellter flag equals the argument as well
                // as its ID.
                if(item.m_XmlIstAngestellter.Value != IstAngestellter)
                {
                    continue;
                }
                if(item.m_XmlID.Value == ID)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first user whose name matches case-insensitively, regardless of the
        /// IstAngestellter flag. An empty name yields null.
        /// </summary>
        public XMLElementNutzer GetNutzerItemZuName(string _Name)
        {
            if(String.IsNullOrEmpty(_Name))
            {
                return null;
            }
            
            foreach (XMLElementNutzer item in m_NutzerDoc.m_Daten.GetList())
            {
                if (CCompare.CompareNoCase(item.m_XmlName.Value, _Name) == 0)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// -1 gives "". An ID without a match gives a placeholder, e.g. ID 7 gives "?ID7?", so
        /// unknown IDs stay visible in the text.
        /// </summary>
        string GetNutzerZuID(int ID, bool IstAngestellter)
        {
            if(ID == -1)
            {
                return "";
            }
            foreach(XMLElementNutzer item in m_NutzerDoc.m_Daten.GetList())
            {
                if(item.m_XmlIstAngestellter.Value != IstAngestellter)
                {
                    continue;
                }
                if(item.m_XmlID.Value == ID)
                {
                    return item.m_XmlName.Value;
                }
            }
            return String.Format("?ID{0}?", ID);
        }

        string GetNutzerZuID(List<int> IDArray, bool IstAngestellter)
        {
            // Joins the names with ", ", e.g. IDs 3 and 4 named A and B give "A, B". A leading -1
            // adds "" while the builder is still empty, so no separator is written for it.
            StringBuilder builder = new StringBuilder();
            foreach(int item in IDArray)
            {
                if(builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(GetNutzerZuID(item, IstAngestellter));
            }

            return builder.ToString();
        }
        /// <summary>
        /// "Mitarbeiter" are users whose IstAngestellter flag is false; the Angestellten variants
        /// below search with true.
        /// </summary>
        public string GetMitarbeiterZuID(int ID)
        {
            return GetNutzerZuID(ID, false);
        }

        public string GetMitarbeiterZuID(List<int> IDArray)
        {
            return GetNutzerZuID(IDArray, false);
        }

        public string GetAngestelltenZuID(int ID)
        {
            return GetNutzerZuID(ID, true);
        }

        public string GetAngestelltenZuID(List<int> IDArray)
        {
            return GetNutzerZuID(IDArray, true);
        }

        /// <summary>
        /// All Mitarbeiter names come first, then all Angestellten names, one entry per ID
        /// including "" for -1 and "?ID..?" for unknown IDs.
        /// </summary>
        public List<string> GetNutzerNamen(List<int> MitIDArray, List<int> AngIDArray)
        {
            List<string> result = new List<string>();
            foreach(int id in MitIDArray)
            {
                result.Add(GetMitarbeiterZuID(id));
            }
            foreach(int id in AngIDArray)
            {
                result.Add(GetAngestelltenZuID(id));
            }
            return result;
        }

        /// <summary>
        /// Same linear ID search as for users, but without an employee flag. -1 yields null.
        /// </summary>
        public XmlElementBaustellenItem GetBaustellenItemZuID(int ID)
        {
            if(ID == -1)
            {
                return null;
            }
            foreach(XmlElementBaustellenItem item in m_BaustellenDoc.m_Daten.GetList())
            {
                if(item.m_XmlID.Value == ID)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first site whose name matches case-insensitively. An empty name yields null.
        /// </summary>
        public XmlElementBaustellenItem GetBaustellenItemZuName(string _Name)
        {
            if(String.IsNullOrEmpty(_Name))
            {
                return null;
            }

            foreach (XmlElementBaustellenItem item in m_BaustellenDoc.m_Daten.GetList())
            {
                if (CCompare.CompareNoCase(item.m_XmlName.Value, _Name) == 0)
                    return item;
            }

            return null;
        }

        /// <summary>
        /// -1 gives "" and an unknown ID gives "?ID&lt;n&gt;?", matching the user variant.
        /// </summary>
        public string GetBaustelleZuID(int ID)
        {
            if(ID == -1)
            {
                return "";
            }
            foreach(XmlElementBaustellenItem item in m_BaustellenDoc.m_Daten.GetList())
            {
                if(item.m_XmlID.Value == ID)
                {
                    return item.m_XmlName.Value;
                }
            }
            return String.Format("?ID{0}?", ID);
        }

        internal XmlElementRegelarbeitszeit GetRegelarbeitszeit(T_Datum Datum)
        {
            return m_StammdatenZeitDoc.GetRegelarbeitszeit(Datum);
        }

        /// <summary>
        /// Joins site names with ", " in the order of the IDs, using the same separator rule as the
        /// user lists.
        /// </summary>
        public string GetBaustellenZuID(List<int> IDArray)
        {
            StringBuilder builder = new StringBuilder();
            foreach(int item in IDArray)
            {
                if(builder.Length > 0)
                {
                    builder.Append(", ");
                }
                builder.Append(GetBaustelleZuID(item));
            }

            return builder.ToString();
        }

        public XmlElementRegelarbeitszeitenStammdatenItem GetRegelarbeitszeitStammdaten()
        {
            // Without a document a new default item is returned, so callers always get a non-null
            // object.
            if(m_StammdatenZeitDoc == null)
            {
                return new XmlElementRegelarbeitszeitenStammdatenItem();
            }
            else
            {
                return m_StammdatenZeitDoc.m_DatenRegelarbeitszeiten;
            }
        }

        void InitIchNutzer(CZugangsrecht Zugangsrecht)
        {
            // Starts from ID -1 and the user name from the access rights, so Ich keeps that raw
            // name if no stored user matches.
            Ich.m_XmlID.Value = -1;
            Ich.m_XmlName.Value = Zugangsrecht.ZugangsInformation_BearbeiterInfos.m_Nutzer;

            foreach(XMLElementNutzer nutzer in m_NutzerDoc.m_Daten.GetList())
            {
                if (CCompare.CompareNoCase(nutzer.m_XmlName.Value, Ich.m_XmlName.Value) == 0)
                {
                    // Takes over the stored ID and the stored spelling of the name. The first
                    // case-insensitive match wins.
                    Ich.m_XmlID.Value = nutzer.m_XmlID.Value;
                    Ich.m_XmlName.Value = nutzer.m_XmlName.Value;
                    break;
                }
            }
        }

        /// <summary>
        /// Copied from the current access rights at the end of each successful Update.
        /// </summary>
        public bool bGPSLocalisierungErmoeglichen;
        public bool bHabeStdZettelEingabeFuerBeliebigeMitarbeiter;
        public bool bHabeZeitlisteFuerBeliebigeMitarbeiter;

        //Update
        public async Task<CSuccessResult> Update()
        {
            List<Task<CSuccessResult>> OpenTaskArray = new List<Task<CSuccessResult>>();
            List<CSeriennummernFileHelperBase> OpenNow = new();
            foreach (CSeriennummernFileHelperBase aktHelper in m_FileHelper)
            {
                // A helper is reopened when its last open did not succeed or its file's write time
                // changed. On the very first call ResultOpen reports "nicht geladen", so all three
                // are opened.
                if (!CSuccessResult.Success(aktHelper.ResultOpen) || aktHelper.HasChangedSinceLastRead())
                {
                    OpenNow.Add(aktHelper);
                    // Each helper loads into a newly created document, and all opens run
                    // concurrently.
                    aktHelper.TempDocForOpen = aktHelper.CreateNewDoc();
                    aktHelper.OpenTask = aktHelper.TempDocForOpen.OnOpenDocument();
                    OpenTaskArray.Add(aktHelper.OpenTask);
                }
            }

            if (OpenTaskArray.Count> 0)
            {
                // If any open task faults, this await rethrows and no document is swapped in.
                await Task.WhenAll(OpenTaskArray);
                foreach (var aktHelper in OpenNow)
                {
                    // Every reopened helper gets its new document whether or not the open
                    // succeeded. UpdateLastWriteTime then leaves the time null for failures, so
                    // the next Update tries again.
                    aktHelper.SetDoc(aktHelper.TempDocForOpen);
                    aktHelper.UpdateLastWriteTime();
                }

                foreach (var aktTask in OpenTaskArray)
                {
                    // The first failed result, in list order, is returned. Access-right flags and
                    // Ich are then not refreshed.
                    if(!CSuccessResult.Success(aktTask.Result))
                    {
                        return aktTask.Result;
                    }
                }
            }

            CZugangsrecht Zugangsrecht = CZugangsrecht.Current;

            CZugangsInformation_StdZettel StdZettel = Zugangsrecht.ZugangsInformation_StdZettel;
            bGPSLocalisierungErmoeglichen = StdZettel.m_GPSLocalisierungErmoeglichen;
            bHabeStdZettelEingabeFuerBeliebigeMitarbeiter = StdZettel.m_HabeEingabeFuerBeliebigeMitarbeiter;

            CZugangsInformation_Zeitliste Zeitliste = Zugangsrecht.ZugangsInformation_Zeitliste;
            bHabeZeitlisteFuerBeliebigeMitarbeiter = Zeitliste.m_HabeAnzeigeFuerBeliebigeMitarbeiter;

            // Runs after the documents are loaded, because the search needs the current
            // m_NutzerDoc.
            InitIchNutzer(Zugangsrecht);

            return CSuccessResult.OK();
        }
    }
}
