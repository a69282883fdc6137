/*
 * Stores per-module counters of items not yet synchronised, plus a count of unread internal mails,
 * in an application-properties set named "InfoNotSync" that is loaded the first time Current is
 * read. SetValue changes up to two counters and saves, all under one static lock. GetGesamtCount
 * sums the counters, and GetFrameContentList turns the nonzero ones into tappable text frames.
 * Only CNotSyncInfo entries count toward the total and the frames.
 */
using ObbeNex;
using ObbeNex.Pages;
using WebServerBase.Base;
using ObbeNex.DocView;
using ObbeNex.Data;
using ObbeNex.Controls;
using ObbeNex.Base;

namespace PelbeRen.Base
{
    /// <summary>
    /// Integer property that starts at 0 and adds a display title and the start-button info used to
    /// open the module behind the counter.
    /// </summary>
    public class CNotSyncInfo : CAppPropertyInteger
    {

        public string m_Title;
        public IMobilStartButtonInfo m_StartInfo;
        public CNotSyncInfo(string _Title, CAppProperties _Parent, string _Key, IMobilStartButtonInfo _StartInfo) : base(_Parent, _Key, 0)
        {
            m_Title = _Title;
            m_StartInfo = _StartInfo;
        }
    }

    public class CInfoUeberNochNichtSynchronisiert : CAppProperties
    {

        public CNotSyncInfo m_PropFotoDoku;
        public CNotSyncInfo m_PropIMail;
        public CNotSyncInfo m_PropStdZettel;
        public CNotSyncInfo m_PropTermin;

        /// <summary>
        /// A plain integer property rather than CNotSyncInfo, so GetGesamtCount and
        /// GetFrameContentList skip it.
        /// </summary>
        public CAppPropertyInteger m_PropUnreadIMail;

        static Lazy<CInfoUeberNochNichtSynchronisiert> _Current = new Lazy<CInfoUeberNochNichtSynchronisiert>(CreateCurrent);
        public static CInfoUeberNochNichtSynchronisiert Current { get => _Current.Value; }

        /// <summary>
        /// Static and shared by SetValue, GetGesamtCount and GetFrameContentList, so readers never
        /// see a counter change that has not yet been saved.
        /// </summary>
        static object _lock = new object();

        static CInfoUeberNochNichtSynchronisiert CreateCurrent()
        {
            var current = new CInfoUeberNochNichtSynchronisiert();
            current.LoadNow();
            return current;
        }

        CInfoUeberNochNichtSynchronisiert() : base("InfoNotSync")
        {
            m_PropFotoDoku = new CNotSyncInfo("Foto Dokumentation", this, "FD", CMobilStartButtonInfo_FotoDoku.Current);
            m_PropIMail = new CNotSyncInfo("interne Mails", this, "IM", CMobilStartButtonInfo_InterneMail.Current);
            m_PropStdZettel = new CNotSyncInfo("Stundenzettel", this, "SZ", CMobilStartButtonInfo_StdZettel.Current);
            m_PropTermin = new CNotSyncInfo("Terminplaner", this, "TD", CMobilStartButtonInfo_Termine.Current);

            m_PropUnreadIMail = new CAppPropertyInteger(this, "IMUG", 0);
        }

        /// <summary>
        /// Both values are set and saved in one locked step; a null Info or Info2 is skipped, so
        /// SetValue(m_PropIMail, 3, m_PropUnreadIMail, 5) updates both counters, and
        /// SetValue(m_PropIMail, 3) updates only one.
        /// </summary>
        public static void SetValue(CAppPropertyInteger? Info, int Value, CAppPropertyInteger? Info2 = null, int Value2 = 0)
        {
            lock (_lock)
            {
                Current.SetValue_NoLock(Info, Value);
                Current.SetValue_NoLock(Info2, Value2);
                Current.SaveNow();
            }
        }

        void SetValue_NoLock(CAppPropertyInteger? Info, int Value)
        {
            if (Info == null)
            {
                return;
            }
            // The property must belong to this instance's m_Properties; a counter from another
            // properties set fails this assertion.
            CObject.ASSERT((m_Properties.IndexOf(Info) >= 0));
            Info.m_Value = Value;
        }


        /// <summary>
        /// Adds up every CNotSyncInfo value, so FD 2, SZ 1 and the others at 0 give 3.
        /// </summary>
        public int GetGesamtCount()
        {
            int val = 0;
            lock (_lock)
            {
                foreach (var a in m_Properties)
                {
                    if (a is CNotSyncInfo)
                    {
                        CNotSyncInfo Item = a as CNotSyncInfo;
                        val = val + Item!.m_Value;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Chooses the German wording by count: a fixed phrase for 0, singular wording for 1, and
        /// the number followed by the plural form otherwise.
        /// </summary>
        static string GetContentString(int Count)
        {
            if (Count == 0)
            {
                return "keine ausstehenden Synchronisierungen";
            }
            if (Count == 1)
            {
                return "eine ausstehende Synchronisierung";
            }
            return $"{Count} ausstehende Synchronisierungen";
        }

        public void GetFrameContentList(PageBaseWithProgress Parent, List<CFrameContent> content)
        {
            lock (_lock)
                foreach (var a in m_Properties)
                {
                    if (a is CNotSyncInfo)
                    {
                        CNotSyncInfo Item = a as CNotSyncInfo;
                        // Modules with a zero counter get no frame; each frame is tied to its own
                        // Item, so a tap opens that module on Parent.
                        if (Item.m_Value != 0)
                        {
                            CFrameContent NotSyncTerminFrame = new CFrameContent_SimpleText(Parent, Item.m_Title,
                                GetContentString(Item.m_Value));
                            if (Item.m_StartInfo != null)
                            {
                                NotSyncTerminFrame.GetMainView().AddTapGesture(() => { Item.m_StartInfo.OpenDocument(Parent); });
                            }
                            content.Add(NotSyncTerminFrame);

                        }
                    }
                }
            return;
        }

    }
}
