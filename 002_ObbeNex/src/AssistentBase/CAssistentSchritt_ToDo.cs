using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace ObbeNex.AssistentBase
{

    /// <summary>
    /// Step that only shows a fixed label.
    /// </summary>
    public class CAssistentSchritt_ToDo : CAssistentSchritt
    {
        CLabel m_Lbl;
        public CAssistentSchritt_ToDo(CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung) { }

        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();
            m_Lbl = CCommon.CreateLabel("ToDo");
        }
        public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
        {
            Parent.Add(m_Lbl);
        }
    }

}
