/*
 * Appointment document for the year list: it drops days without entries and keeps only
 * appointments matching the current search term of its view.
 */
using PelbeRen.Termine.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace PelbeRen.Termine.DocView
{
    public class CTerminDoc_JahresListe : CTerminDoc
    {
        CTerminView_JahresListe m_TerminView_JahresListe;

        public CTerminDoc_JahresListe(ITerminWidgetStartApplicationWithData _StartData = null) : base(_StartData)
        {
        }

        public CTerminView_JahresListe CreateView_JahresListe()
        {
            m_TerminView_JahresListe = new CTerminView_JahresListe(this, m_StartData);
            // Also stored as m_TerminView so the base class methods reach this view.
            m_TerminView = m_TerminView_JahresListe;
            return m_TerminView_JahresListe;
        }

        public override CView CreateView()
        {
            return CreateView_JahresListe();
        }

        protected override bool ShowAlsoDaysWithoutTermin()
        {
            return false;
        }

        protected override bool MatchTermin(PelbeRen.Termine.XMLElement.XmlElementTermin Termin)
        {
            // Before the view exists every entry passes; a null search term also lets everything
            // through.
            if (m_TerminView_JahresListe == null)
            {
                return true;
            }

            if (m_TerminView_JahresListe.CurrentSuchbegriff != null)
            {
                if (!Termin.Match(m_TerminView_JahresListe.CurrentSuchbegriff))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
