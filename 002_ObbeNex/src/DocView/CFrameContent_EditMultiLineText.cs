namespace ObbeNex.DocView
{
    /// <summary>
    /// Multi-line text frame backed by a single Editor created lazily. Every accessor goes through
    /// GetOrCreateEditor, so text, read-only state and change handlers can be set before the
    /// control is shown, and they all act on that one instance.
    /// </summary>
    public class CFrameContent_EditMultiLineText : CFrameContent_EditTextBase
    {
        //===============================================================================
        public CFrameContent_EditMultiLineText(Pages.PageBaseWithProgress _Parent, string _FrameTitle) : base(_Parent, _FrameTitle)
        {
        }

        Editor m_Editor;
        Editor GetOrCreateEditor()
        {
            if (m_Editor == null)
            {
                // Starts with empty text.
                m_Editor = Base.CCommon.CreateEditor("");
            }
            return m_Editor;
        }

        protected override View GetOrCreateCtrl()
        {
            return GetOrCreateEditor();
        }

        protected override string GetText()
        {
            return GetOrCreateEditor().Text;
        }

        protected override void SetText(string Text)
        {
            GetOrCreateEditor().Text = Text;
        }

        protected override void SetReadOnly(bool bReadOnly)
        {
            GetOrCreateEditor().IsReadOnly = bReadOnly;
        }

        protected override bool GetReadOnly()
        {
            return GetOrCreateEditor().IsReadOnly;
        }

        public override void AddTextChanged(EventHandler<TextChangedEventArgs> Handler)
        {
            // Handlers attach to the same editor that GetOrCreateCtrl returns.
            GetOrCreateEditor().TextChanged += Handler;
        }
    }
}
