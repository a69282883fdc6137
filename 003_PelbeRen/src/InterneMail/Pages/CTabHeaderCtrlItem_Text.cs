/*
 * A tab titled "Text" that wraps a single editor for the message body. The constructor creates the
 * editor, makes its view the tab content and registers it with the parent page so the page shrinks
 * for the iOS keyboard; the cast requires the parent to be a KeyboardResizingAwareContentPage.
 * HasData reports an error when the editor or its text is null and otherwise reports whether the
 * text is non-empty. NeedData decides whether that result is required. Whichever way the content
 * is added, the editor is prepared before the base class adds it.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace PelbeRen.InterneMail.Pages
{
    public class CTabHeaderCtrlItem_Text : CTabHeaderCtrlItem, ITabbedDialogBaseTab, ITabbedDialogBase
    {
        CMyEditorMantel m_Editor;

        bool m_bNeedDialogData;
        string m_EmptyDialogDataFehlertext;
        /// <summary>
        /// Applied to the editor each time the focus view is requested, so changing it affects
        /// later appearances.
        /// </summary>
        public bool m_bSetCursorToBeginWhenFocused = true;

        public CTabHeaderCtrlItem_Text(PageBaseWithProgress Parent,
                                                                        bool _bNeedDialogData,
                                                                        string _EmptyDialogDataFehlertext)
            : base("Text", null)
        {
            m_bNeedDialogData = _bNeedDialogData;
            m_EmptyDialogDataFehlertext = _EmptyDialogDataFehlertext;

            m_Editor = CCommon.CreateMyEditor("");
            m_Content = m_Editor.GetView();
            ((PlattformSpecific.KeyboardResizingAwareContentPage)Parent).SetShrinkForIOSKeyboard((Editor)(m_Editor.GetView()));
        }

        public override View GetFocusViewOnAppearing()
        {
            m_Editor.SetCursorToBeginWhenFocused(m_bSetCursorToBeginWhenFocused);
            return m_Editor.GetView();
        }

        internal void SetNachricht(string Text)
        {
            // A null text is ignored, while an empty string is still passed on; the editor applies
            // the text later and not right away.
            if (Text != null)
            {
                m_Editor.SetTextLater(Text);
            }
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public CDialogSuccessResult HasData()
        {
            // Uses the error text given to the constructor when there is no editor or no text.
            if (m_Editor == null) return CDialogSuccessResult.Fehler(m_EmptyDialogDataFehlertext);
            var Nachricht = GetText();
            if (Nachricht == null) return CDialogSuccessResult.Fehler(m_EmptyDialogDataFehlertext);

            // Empty text is not an error, only OK with the has-data flag false.
            return CDialogSuccessResult.OK(Nachricht.Length > 0);
        }

        public bool NeedData()
        {
            return m_bNeedDialogData;
        }

        public string GetText()
        {
            return m_Editor.GetText();
        }

        public override void PrepareAddContentToAssistent()
        {
            // The editor is prepared before the base class adds the content, both on the assistant
            // path and on the tab path below.
            m_Editor.PrepareForAddContent();
            base.PrepareAddContentToAssistent();
        }

        public override void AddTabContent(CStackLayout m_Main)
        {
            m_Editor.PrepareForAddContent();
            base.AddTabContent(m_Main);
        }

    }
}
