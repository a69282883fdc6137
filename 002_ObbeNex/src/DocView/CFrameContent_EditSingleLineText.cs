/*
 * Wraps a single-line Entry as the editable content of a frame and implements the text, read-only
 * and change-notification hooks of CFrameContent_EditTextBase. Every hook goes through
 * GetOrCreateEntry, so one Entry is created on first use. The frame content, the text and
 * read-only accessors and any TextChanged handlers all share that Entry, whichever of them is
 * touched first.
 */
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace ObbeNex.DocView
{
        public class CFrameContent_EditSingleLineText : CFrameContent_EditTextBase
        {
                public CFrameContent_EditSingleLineText(PageBaseWithProgress _Parent, string _FrameTitle) : base(_Parent, _FrameTitle)
                {
                }

                Entry m_Entry;

                /// <summary>
                /// Creates the Entry with empty text on the first call. Text or a read-only flag
                /// set before the frame builds its content is kept, because it lands on this same
                /// instance.
                /// </summary>
                Entry GetOrCreateEntry()
                {
                        if (m_Entry == null) 
                        {
                                m_Entry = CCommon.CreateEntry("");
                        }
                        return m_Entry;
                }

                protected override View GetOrCreateCtrl()
                {
                        return  GetOrCreateEntry();
                }

                protected override string GetText()
                {
                        return GetOrCreateEntry().Text;
                }

                protected override void SetText(string Text)
                {
                        GetOrCreateEntry().Text = Text;
                }

                protected override void SetReadOnly(bool bReadOnly)
                {
                        GetOrCreateEntry().IsReadOnly = bReadOnly;
                }

                protected override bool GetReadOnly()
                {
                        return GetOrCreateEntry().IsReadOnly;
                }

                public override void AddTextChanged(EventHandler<TextChangedEventArgs> Handler)
                {
                        // Each call adds one more subscription, so adding the same handler twice
                        // makes it run twice per change.
                        GetOrCreateEntry().TextChanged += Handler;
                }
        }
}
