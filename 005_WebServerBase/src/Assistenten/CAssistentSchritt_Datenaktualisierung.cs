/*
 * A data-update wizard step that runs connection tests, an optional access-right task and
 * subclass-defined updates, and decides which result rows may be hidden. BuildAktualisierungen
 * orders the list as the two URL connection tests, then the access-right task, then whatever
 * AppendAktualisierungen adds. The tests are also kept in m_VerbindungstestArray, so the step can
 * check by reference whether a task is a test and whether any test succeeded or is still running.
 * CanHide uses that state, together with whether the cancel button was clicked, to decide per row
 * whether it may be hidden.
 */
using System;
using System.Collections.Generic;

using ObbeNex.Base;
using ObbeNex.AssistentBase;

using WebServerBase.Datenaktualisierung;
using WebServerBase.Zugangsdaten;
using PlattformSpecific;

namespace WebServerBase.Assistenten
{
    public abstract class CAssistentSchritt_Datenaktualisierung : CAssistentSchritt_DatenaktualisierungBase
    {
        /// <summary>
        /// Stays null when MitZugangsrecht returns false, and GetDatenaktualisierung_Zugangsrecht
        /// then returns null.
        /// </summary>
        protected CDatenaktualisierungBase m_Zugangsrecht;
        /// <summary>
        /// Set once the user presses cancel and never reset here. From then on every finished row
        /// may be hidden.
        /// </summary>
        private bool m_bClickedBtnCancel;

        protected abstract void AppendAktualisierungen(List<CDatenaktualisierungBase> Array);

        protected List<CDatenaktualisierung_VerbindungstestBase> m_VerbindungstestArray = new List<CDatenaktualisierung_VerbindungstestBase>();

        public CAssistentSchritt_Datenaktualisierung(CAssistentMainPage _Parent, string _Kurzbezeichnung)
            : base(_Parent, _Kurzbezeichnung)
        {
        }

        public virtual bool MitWebServerVerbindung()
        {
            return CZugangsdaten.IstVerbindungsTypWebServer;
        }

        protected virtual void AddVerbindungstest(List<CDatenaktualisierungBase> Array)
        {
            // The URL1 test is added before the URL2 test, so GetErfolgreichenVerbindungstest
            // prefers URL1 when both succeed.
            m_VerbindungstestArray.Add(new CDatenaktualisierung_VerbindungstestBase_NurUrl1(this));
            m_VerbindungstestArray.Add(new CDatenaktualisierung_VerbindungstestBase_NurUrl2(this));
            // The same instances go into both lists, which lets IstVerbindungstest recognise them
            // by reference.
            Array.AddRange(m_VerbindungstestArray);
        }

        protected virtual CDatenaktualisierung_Zugangsrecht CreateDatenaktualisierung_Zugangsrecht()
        {
            return new CDatenaktualisierung_Zugangsrecht(this);
        }

        protected virtual void AddZugangsrecht(List<CDatenaktualisierungBase> Array)
        {
            if(MitZugangsrecht())
            {
                Array.Add(m_Zugangsrecht = CreateDatenaktualisierung_Zugangsrecht());
            }
        }

        protected override void BuildAktualisierungen(List<CDatenaktualisierungBase> Array)
        {
            // Connection tests come first, then the access right, then the subclass updates. This
            // fixes the order of the tasks in the list.
            AddVerbindungstest(Array);
            AddZugangsrecht(Array);
            AppendAktualisierungen(Array);
        }

        public override CDatenaktualisierungBase GetDatenaktualisierung_Zugangsrecht()
        {
            return m_Zugangsrecht;
        }
        public override List<CDatenaktualisierung_VerbindungstestBase> GetDatenaktualisierung_Verbindungstest()
        {
            return m_VerbindungstestArray;
        }

        public bool IstVerbindungstest(CDatenaktualisierungBase Aktualisierung)
        {
            foreach (CDatenaktualisierung_VerbindungstestBase Test in m_VerbindungstestArray)
            {
                // Reference identity, not value equality, decides whether a task counts as a
                // connection test.
                if (ReferenceEquals(Test, Aktualisierung))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first successful test in list order, or null if none has succeeded.
        /// </summary>
        public CDatenaktualisierung_VerbindungstestBase GetErfolgreichenVerbindungstest()
        {
            foreach (CDatenaktualisierung_VerbindungstestBase Test in m_VerbindungstestArray)
            {
                if (Test.IstErfolgreich())
                {
                    return Test;
                }
            }
            return null;
        }

        public bool HabeErfolgreichenVerbindungstest()
        {
            return GetErfolgreichenVerbindungstest() != null;
        }

        public bool HabeLaufendenVerbindungstest()
        {
            foreach (CDatenaktualisierung_VerbindungstestBase Test in m_VerbindungstestArray)
            {
                if (Test.IstRunningOderWartestellung())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The flag is set before the base handler runs, so any CanHide check made during or after
        /// cancelling already sees it.
        /// </summary>
        protected override void OnClicked_BtnCancel()
        {
            m_bClickedBtnCancel = true;
            base.OnClicked_BtnCancel();
        }

        /// <summary>
        /// The rules are checked in order and the first match wins. If the user cancelled, any row
        /// that is not running or waiting hides. A cancelled row always hides.
        /// </summary>
        public override bool CanHide(CDatenaktualisierungBase Aktualisierung)
        {
            if (m_bClickedBtnCancel && !Aktualisierung.IstRunningOderWartestellung())
            {
                return true;
            }
            if (Aktualisierung.m_Status == T_DatenaktualisierungStatus.Cancelled)
            {
                return true;
            }

            // A finished non-test row hides when no test is running and none succeeded. For
            // example, with both URL tests failed, the later update rows disappear and only the
            // failed tests stay visible.
            if (!Aktualisierung.IstRunningOderWartestellung() && !IstVerbindungstest(Aktualisierung) && !HabeLaufendenVerbindungstest() && !HabeErfolgreichenVerbindungstest())
            {
                return true;
            }

            // Side effect: once any test has succeeded, a check on a test row marks every test as
            // hideable when failed. Whether the failed one then hides is decided by
            // CanHideWennFehlgeschlagen below.
            if (IstVerbindungstest(Aktualisierung) && HabeErfolgreichenVerbindungstest())
            {
                foreach (CDatenaktualisierung_VerbindungstestBase Test in m_VerbindungstestArray)
                {
                    Test.m_bCanHideWennFehlgeschlagen = true;
                }
            }

            // Successful or ignored rows hide. A failed row hides only when
            // CanHideWennFehlgeschlagen allows it. Running and waiting rows otherwise stay
            // visible.
            if (Aktualisierung.IstErfolgreichOderWirdIgnoriert())
            {
                return true;
            }
            if (Aktualisierung.IstFehlgeschlagen() && Aktualisierung.CanHideWennFehlgeschlagen())
            {
                return true;
            }

            return false;
        }

    }
}
