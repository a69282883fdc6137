using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using PlattformSpecific.NotificationImpl;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Item that shows its value and then a second tappable label; tapping that label copies the
    /// value to the clipboard and shows a short toast. The value label itself has no action, so it
    /// stays plain.
    /// </summary>
    public class CFrameContent_ActionListItemForCopyPaste : CFrameContent_ActionListItem
    {
        //===============================================================================
        public CFrameContent_ActionListItemForCopyPaste(Pages.PageBaseWithProgress _Parent, string _Title, string _Bez) : base(_Title, _Bez, null, false)
        {
            m_Parent = _Parent;
        }

        private bool Equals(LayoutOptions o1, LayoutOptions o2)
        {
            if (o1.Alignment != o2.Alignment)
            {
                return false;
            }
            if (o1.Expands != o2.Expands)
            {
                return false;
            }
            return true;
        }

        //===============================================================================
        public override void AddContentLabel(Controls.CStackLayout Parent)
        {
            base.AddContentLabel(Parent);

            // A second label is added below the value, and it is the only tap target.
            AddContentLabel_Impl(Parent, "Text zu Zwischenablage", CopyToClipboard);
        }

        //===============================================================================
        async private void CopyToClipboard()
        {
            // Copies m_Bez as it is at tap time.
            await Clipboard.SetTextAsync(m_Bez);
            CNotificator.DoShowToast("zu Zwischenablage", ToastNotificatorDuration.Short);
        }

        //===============================================================================
        Pages.PageBaseWithProgress m_Parent;
    }
}
