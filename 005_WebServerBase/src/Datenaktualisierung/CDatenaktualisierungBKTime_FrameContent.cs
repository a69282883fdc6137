/*
 * Edits the background update interval held in an integer app property through a wheel picker
 * inside a tabbed dialog frame. CreateContent builds the picker preselected at the offered
 * interval nearest to the stored value. Each wheel change writes the chosen interval straight back
 * into the property and marks the dialog modified. HasData then checks the selection and may
 * attach a hint. OnShow, OnHide and HasData use the picker, so they rely on CreateContent having
 * run first.
 */
using System;
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.Pages;

namespace WebServerBase.Datenaktualisierung
{
    public class CDatenaktualisierungBKTime_FrameContent : ObbeNex.DocView.CFrameContent, ITabbedDialogBase
    {
        private CAppPropertyInteger m_ParentProp;

        private ObbeNex.Controls.CWheelPicker m_Picker;

        private CWheelPickerData_BkTime m_PickerData = new CWheelPickerData_BkTime();

        private PageOkCancelHelper m_OkCancelHelper;

        /// <summary>
        /// Whether background updating is available; when false, any positive interval gets the
        /// not-implemented hint instead of the battery hint.
        /// </summary>
        private bool m_bHasAktualisierungImHintergrund;

        public CDatenaktualisierungBKTime_FrameContent(CAppPropertyInteger _ParentProp, PageBaseWithProgress _Parent, PageOkCancelHelper _OkCancelHelper, bool _bHasAktualisierungImHintergrund)
            : base(_Parent, "Aktualisierung im Hintergrund")
        {
            this.m_ParentProp = _ParentProp;
            this.m_OkCancelHelper = _OkCancelHelper;
            this.m_bHasAktualisierungImHintergrund = _bHasAktualisierungImHintergrund;
        }

        public override void OnShow()
        {
            base.OnShow();
            m_Picker.AddTouchEffekt();
        }

        public override void OnHide()
        {
            m_Picker.RemoveTouchEffekt();
        }

        public CDialogSuccessResult HasData()
        {
            // An index of -1 means nothing is selected, which is also what FindIndex returns for
            // an empty interval list.
            if (m_Picker.m_nCurIndex < 0)
            {
                return CDialogSuccessResult.Fehler("Bitte für \"" + GetTitle() + "\" Auswahl treffen!");
            }
            string Hinweis = "";
            // Hints are given only for a positive interval: a value from 1 to 9 with background
            // updating available gets the battery hint (for example 5), while 10 or more gets
            // none. The hint travels with an OK result and does not block the dialog.
            if (m_ParentProp.m_Value>0)
            {
                if (!m_bHasAktualisierungImHintergrund)
                {
                    Hinweis = "Aktualisierung im Hintergrund noch nicht implementiert.";
                }
                else if (m_ParentProp.m_Value<10)
                {
                    Hinweis = "Zu kleine Aktualisierungsraten belasten den Akku.";
                }
                
            }

            return CDialogSuccessResult.OK(Hinweis);
        }

        /// <summary>
        /// Returns the index of the entry in m_ZeitCSpannen closest to the given value, or -1 for
        /// an empty list. A tie keeps the earlier index, because only a strictly smaller difference
        /// replaces it; with entries 5 and 15, a value of 10 picks 5.
        /// </summary>
        private static int FindIndex(int ZeitCSpanne)
        {
            int nIndexMinDiff = -1;
            int MinDiff = 0;
            for (int i = 0; i < CWheelPickerData_BkTime.m_ZeitCSpannen.Count; i++)
            {
                int Diff = Math.Abs(CWheelPickerData_BkTime.m_ZeitCSpannen[i] - ZeitCSpanne);
                if (nIndexMinDiff < 0 || Diff < MinDiff)
                {
                    nIndexMinDiff = i;
                    MinDiff = Diff;
                }
            }
            return nIndexMinDiff;
        }

        public bool NeedData()
        {
            return true;
        }

        protected override global::Microsoft.Maui.Controls.View CreateContent()
        {
            m_Picker = new ObbeNex.Controls.CWheelPicker(FindIndex(m_ParentProp.m_Value), m_PickerData);
            m_Picker.OnChangedIndex += OnSelChanged;
            return m_Picker;
        }

        private void OnSelChanged(object sender, int e)
        {
            m_OkCancelHelper.SetModified(true);
            // The event index points into the same m_ZeitCSpannen list the picker was built from,
            // so the property receives the interval itself, not the index.
            m_ParentProp.m_Value = CWheelPickerData_BkTime.m_ZeitCSpannen[e];
        }


    }
}
