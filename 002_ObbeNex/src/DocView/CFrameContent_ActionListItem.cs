namespace ObbeNex.DocView
{
    /// <summary>
    /// One entry with a title, a value and an optional tap action; subclasses assign m_Action after
    /// the base constructor. AddTitleLabel adds a small gray title, and AddContentLabel adds the
    /// value label, which is colored and tappable only when an action exists.
    /// </summary>
    public class CFrameContent_ActionListItem
    {
        public CFrameContent_ActionListItem(string _Title, string _Bez, Action _Action = null, bool _bUseReadOnlyEntryForContent = false)
        {
            m_Title = _Title;
            m_Bez = _Bez;
            m_Action = _Action;
            m_bUseReadOnlyEntryForContent = _bUseReadOnlyEntryForContent;
            if (m_bUseReadOnlyEntryForContent)
            {
                // Read-only-entry mode requires that no action is passed.
                CObject.ASSERT(_Action == null);
            }
        }

        //===============================================================================
        public void DoAction()
        {
            if (m_Action != null)
            {
                m_Action();
            }
        }

        public string m_Title;
        public string m_Bez;
        public Action m_Action;
        bool m_bUseReadOnlyEntryForContent;

        public virtual void AddTitleLabel(Controls.CStackLayout Parent)
        {
            Controls.CLabel label = Base.CCommon.CreateTextLabel(m_Title);
            Parent.Add(label);
            label.TextColor = Colors.Gray;
            // Example: a font size of 15 becomes 9.9.
            label.FontSize = (double)label.FontSize * 0.66; ;
        }

        protected static void AddContentLabel_Impl(Controls.CStackLayout Parent, string Bez, Action cmd)
        {
            Controls.CLabel label = Base.CCommon.CreateTextLabel(Bez);
            Parent.Add(label);
            // Without a command the label keeps its default look and has no tap gesture.
            if (cmd != null)
            {
                label.TextColor = ObbeNex.Base.MFColors.m_MFBlau;
                label.BackgroundColor = Colors.Transparent;
                Base.CCommon.AddTapGesture(label, cmd, null);
            }
        }

        public virtual void AddContentLabel(Controls.CStackLayout Parent)
        {
            // Whether m_Action is set is checked once, when the label is added; DoAction reads
            // m_Action again at tap time.
            AddContentLabel_Impl(Parent, m_Bez, m_Action != null ? DoAction : null);
        }
    }
}
