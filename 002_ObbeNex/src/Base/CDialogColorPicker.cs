/*
 * Lets the user pick a color. The dialog shows a box with the current color and a list of
 * available colors, each entry drawn as a row without text and with its color as background.
 * Picking an entry only updates the preview box. The chosen color is reported through OnSelItem
 * when the dialog closes with OK.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using System;
using System.Threading.Tasks;


namespace ObbeNex.Base
{
    public class CDialogColorPicker_SimpleListEntry : CSimpleListEntry
    {
        internal Color m_Color;
        public CDialogColorPicker_SimpleListEntry(Color _Color)
        {
            m_Color = _Color;
        }

        protected override string GetText()
        {
            return "";
        }

        protected override Color GetBkColor()
        {
            return m_Color;
        }
    }


    public class CDialogColorPicker : CDialogBaseCtrl
    {
        private CDialogColorPickerListView m_ListView;
        private CBoxView m_CurrentCtrl;

        public event EventHandler<Color> OnSelItem;

        public CDialogColorPicker(Color CurrentClr, string _Title) : base(_Title, false)
        {

            CStackLayout sl = this.GetMainContent();
            sl.Add(CCommon.CreateTextLabel("Aktuell:"));
            m_CurrentCtrl = new CBoxView { Color = CurrentClr, HeightRequest = 1.5 * CCommon.DefaultCtrlFontSize };
            sl.Add(m_CurrentCtrl);

            sl.Add(CCommon.CreateTextLabel("Verfügbar:"));
            m_ListView = new CDialogColorPickerListView(this);
            m_ListView.OnSelItem += OnSelColorItem;
            m_ListView.AddTo(sl);

        }

        private void OnSelColorItem(object sender, Color e)
        {
            m_CurrentCtrl.Color = e;
        }

        public override Task<CSuccessResult> CanCloseDialogWithOK()
        {
            // The event carries the preview box's color, so confirming without picking reports the
            // color passed in, and cancelling raises nothing here.
            OnSelItem?.Invoke(this, m_CurrentCtrl.Color);
            return Task.FromResult<CSuccessResult>(CSuccessResult.OK());
        }

    }

}
