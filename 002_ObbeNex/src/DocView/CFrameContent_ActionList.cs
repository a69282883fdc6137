namespace ObbeNex.DocView
{
    /// <summary>
    /// Frame listing items as title and value labels, with optional extra text on top. The layout
    /// is built once, on first access to Main, and later changes to m_Zusatztext or the items do
    /// not show. Items with an empty m_Bez are skipped entirely, even if they have a title.
    /// HasContent reports whether at least one item has a non-empty m_Bez, and it enumerates
    /// m_Actions again on every call.
    /// </summary>
    public class CFrameContent_ActionList : CFrameContent
    {
        //===============================================================================
        public string m_Zusatztext;
        private Controls.CStackLayout _Main;

        Controls.CStackLayout Main
        {
            get
            {
                if (_Main == null)
                {
                    // _Main is assigned before anything is added, so the Main references below
                    // return it and do not build it again.
                    _Main = new Controls.CStackLayout()
                    {
                        Orientation = StackOrientation.Vertical
                    };
                    if (!string.IsNullOrEmpty(m_Zusatztext))
                    {
                        Main.Add(Base.CCommon.CreateTextLabel(m_Zusatztext));
                    }
                    foreach (CFrameContent_ActionListItem c in m_Actions)
                    {
                        bool bTitle = !string.IsNullOrEmpty(c.m_Title);
                        bool bBez = !string.IsNullOrEmpty(c.m_Bez);

                        if (bBez)
                        {

                            if (bTitle)
                            {
                                // The gray title label goes above the value, and only when a title
                                // exists.
                                c.AddTitleLabel(Main);
                            }

                            if (bBez)
                            {
                                c.AddContentLabel(Main);
                            }
                        }
                    }
                }
                return _Main;
            }
        }

        bool m_bHasContent
        {
            get
            {
                bool bHasContent = false;
                foreach (CFrameContent_ActionListItem c in m_Actions)
                {
                    bool bBez = !string.IsNullOrEmpty(c.m_Bez);

                    if (bBez)
                    {
                        bHasContent = true;
                    }
                }
                return bHasContent;
            }
        }

        public CFrameContent_ActionList(Pages.PageBaseWithProgress _Parent, IEnumerable<CFrameContent_ActionListItem> _Actions, string Titel = "", string _Zusatztext = null)
            : base(_Parent, Titel)
        {
            // The sequence is stored, not copied, and is enumerated each time m_bHasContent or
            // Main is first built.
            m_Actions = _Actions;
            m_Zusatztext = _Zusatztext;
        }

        public bool HasContent()
        {
            return m_bHasContent;
        }

        //===============================================================================
        IEnumerable<CFrameContent_ActionListItem> m_Actions;

        protected override View CreateContent()
        {
            // The first call here triggers the lazy build.
            return Main.GetMainView();
        }
    }
}
