/*
 * A wizard step that shows a label and two text entries backed by m_BV1 and m_BV2.
 * OnFirstEnterPage builds the controls once, seeded from the properties, and AddContent places
 * them on the page. The entered text reaches the properties only when CanLeave runs.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Diagnostics.CodeAnalysis;
namespace ObbeNex.AssistentBase
{
    public class CAssistentSchritt_BV : CAssistentSchritt
    {
        public string m_BV1 { get; set; }
        public string m_BV2 { get; set; }
        protected CLabel m_LblBV;
        protected Entry m_EntryBV1;
        protected Entry m_EntryBV2;
        public CAssistentSchritt_BV(CAssistentMainPage _Parent) : base(_Parent, "BV") { }

        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();
            m_LblBV = CCommon.CreateLabel("BV:");
            m_EntryBV1 = CCommon.CreateEntry(m_BV1);
            m_EntryBV2 = CCommon.CreateEntry(m_BV2);
        }
        public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
        {
            Parent.Add(m_LblBV);
            Parent.Add(m_EntryBV1);
            Parent.Add(m_EntryBV2);
        }
        /// <summary>
        /// The entry text is copied back before the base check, so the properties hold the edited
        /// values even if leaving is refused. OnFirstEnterPage must have run first, or the entries
        /// are null.
        /// </summary>
        public override Task<CSuccessResult> CanLeave()
        {
            m_BV1 = m_EntryBV1.Text;
            m_BV2 = m_EntryBV2.Text;
            return base.CanLeave();
        }
        public override View GetFocusViewOnAppearing()
        {
            return m_EntryBV1;
        }

    }
}
