/*
 * Main call-list page: the newest instance is published in m_Current, optional start data is
 * handled once after the content is built, and the menu gains a configuration entry that opens
 * PageAnruflisteKonfiguration.
 */
using PlattformSpecific.Base;

namespace MFAnrufliste
{
    public class MainPage : MFAnrufliste.DocView.CAnruflisteHandyView
    {
        private CStartApplicationWithData? m_StartData;
        static public MainPage? m_Current;

        public MainPage() : this(null)
        {
        }

        public MainPage(CStartApplicationWithData? _StartData)
        {
            m_StartData = _StartData;
            m_Current = this;
        }

        protected override void AddContent(bool bIsHoriz, ObbeNex.Controls.CStackLayout Parent)
        {
            base.AddContent(bIsHoriz, Parent);
            if (m_StartData != null)
            {
                m_StartData.BehandleStart(this);
                // Cleared after use so that later calls of AddContent do not handle the same start
                // data again.
                m_StartData=null;
            }
        }

        protected override void AddMenueEintraege()
        {
            base.AddMenueEintraege();
            AddMenuButton("Konfiguration", () => OnKonfiguration());
        }

        private void OnKonfiguration()
        {
            StartNewPage((ObbeNex.Pages.PageBaseWithProgress)new Pages.PageAnruflisteKonfiguration());
        }
    }
}
