/*
 * An abstract text-editing page. The editor gets the initial text through SetTextLater, and every
 * text change marks PageOkCancelHelper as modified. The subclass's OnUpdateData is handed to that
 * helper. After the page appears, the editor receives focus with a 250 ms delay.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Controls;

namespace ObbeNex.Pages
{
    public abstract class PageTextEditor : PageBaseWithProgress
    {
        protected CMyEditorMantel m_Editor;
        protected string m_Text;
        PageOkCancelHelper m_OkCancelHelper;

        protected abstract Task<CSuccessResult> OnUpdateData();

        public PageTextEditor(string _Text)
        {
            m_Text = _Text;
            m_Editor = CCommon.CreateMyEditor("");
            m_Editor.SetTextLater(m_Text);
            m_Editor.AddTextChanged(OnEditorTextChanged);
            m_OkCancelHelper = new PageOkCancelHelper(this, OnUpdateData);

            // GetView must return an Editor here, or the cast throws.
            SetShrinkForIOSKeyboard((Editor)m_Editor.GetView());
        }

        void OnEditorTextChanged(object sender, TextChangedEventArgs e)
        {
            m_OkCancelHelper.SetModified();
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            Parent.Add(m_Editor.GetView());
        }

        protected override async Task OnAfterAppearing()
        {
            await base.OnAfterAppearing();

            // Erfordert Verzögerung auf iOS sonst Absturz
            Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(250), () =>
            {
                m_Editor.Focus();
            });
        }
    }
}
