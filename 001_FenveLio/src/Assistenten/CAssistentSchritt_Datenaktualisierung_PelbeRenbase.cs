/*
 * Records the general connection once for an update assistant step. The first connection-test
 * status that either finishes or leaves no test running writes the successful URL, or "keine
 * Verbindung", into the info object a subclass supplies. Every status, including that first one,
 * is then passed on to the base class.
 */
using ObbeNex.AssistentBase;
using ObbeNex.Base;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;

namespace FenveLio.Assistenten
{
    public abstract class CAssistentSchritt_Datenaktualisierung_PelbeRenBase : CAssistentSchritt_Datenaktualisierung
    {
        private int DidSetInfo;

        protected abstract CInfoUeberDatenstandBase GetInfoUeberDatenstand();

        public CAssistentSchritt_Datenaktualisierung_PelbeRenBase(CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung)
        {
        }
        private void SetNowAllgemeineVerbindung(string strText)
        {
            // Interlocked.Exchange lets the write happen at most once even when statuses arrive on
            // several threads. The flag is set before the null check, so a null info object also
            // uses up the one chance.
            if (Interlocked.Exchange(ref DidSetInfo, 1) != 0)
                return;

            CInfoUeberDatenstandBase? InfoUeberDatenstand = GetInfoUeberDatenstand();
            if (InfoUeberDatenstand == null)
                return;

            CInfoUeberDatenstandBase.SetNowAllgemeineVerbindung(InfoUeberDatenstand, strText);
        }


        protected override void OnVerbindungstestNewStatus(CDatenaktualisierung_VerbindungstestBase Verbindungstest)
        {
            if (Verbindungstest.m_Status == T_DatenaktualisierungStatus.Abgeschlossen)
                SetNowAllgemeineVerbindung(Verbindungstest.GetSuccessUrl());
            else
            {
                if (HabeLaufendenVerbindungstest() == false)
                    SetNowAllgemeineVerbindung("keine Verbindung");
            }
            base.OnVerbindungstestNewStatus(Verbindungstest);
        }
    }
}
