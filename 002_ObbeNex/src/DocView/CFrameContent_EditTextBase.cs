/*
 * Base for frame content that edits text through one control supplied by the derived class.
 * CreateContent hands out that control. The m_Text and m_bIsReadOnly properties forward to the
 * abstract get and set methods, so callers work on the control's live state rather than on a
 * stored copy.
 */
using ObbeNex.Base;
using ObbeNex.Pages;

namespace ObbeNex.DocView
{
        public abstract class CFrameContent_EditTextBase : CFrameContent
        {
                public CFrameContent_EditTextBase(PageBaseWithProgress _Parent, string _FrameTitle) : base(_Parent, _FrameTitle)
                {
                }


                protected abstract View GetOrCreateCtrl();

                protected override View CreateContent()
                {
                        return  GetOrCreateCtrl();
                }
                protected abstract void SetText(string Text);
                protected abstract string GetText();
                protected abstract void SetReadOnly(bool bReadOnly);

                protected abstract bool GetReadOnly();

                /// <summary>
                /// Holds no value of its own; every get and set goes straight to the control
                /// through GetText and SetText.
                /// </summary>
                public string m_Text 
                { 
                        get { return GetText(); } 
                        set { SetText(value); } 
                }  
                public bool m_bIsReadOnly 
                {       get { return GetReadOnly(); }
                        set { SetReadOnly(value); } 
                        
                }

                public abstract void AddTextChanged(EventHandler<TextChangedEventArgs> Handler);


        }
}
