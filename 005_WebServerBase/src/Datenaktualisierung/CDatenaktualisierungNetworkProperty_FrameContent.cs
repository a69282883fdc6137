/*
 * Shows the network condition property as a radio button group in a tabbed dialog frame.
 * CreateContent lists the three conditions in m_Reihenfolge order, preselects the one that matches
 * the stored value and then hooks up the change handler. That handler writes the choice back and
 * marks the dialog modified, while HasData only checks that something is selected.
 */
using ObbeNex.Controls;
using ObbeNex.Controls.RadioButton;
using ObbeNex.DocView;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace WebServerBase.Datenaktualisierung
{
    public class CDatenaktualisierungNetworkProperty_FrameContent : CFrameContent, ITabbedDialogBase
    {
        private CDatenaktualisierungNetworkProperty m_ParentProp;
        private MFRadioButtonGroup m_Radio;
        private ObbeNex.Base.PageOkCancelHelper m_OkCancelHelper;
        /// <summary>
        /// Display order of the radio buttons, which differs from the enum order; button indexes
        /// are translated through this array in both directions.
        /// </summary>
        private T_DatenaktualisierungNetworkTyp[] m_Reihenfolge = { T_DatenaktualisierungNetworkTyp.Always, T_DatenaktualisierungNetworkTyp.NotMetered, T_DatenaktualisierungNetworkTyp.Never };

        public CDatenaktualisierungNetworkProperty_FrameContent(CDatenaktualisierungNetworkProperty _ParentProp, PageBaseWithProgress _Parent, string _FrameTitle, ObbeNex.Base.PageOkCancelHelper _OkCancelHelper)
            : base(_Parent, _FrameTitle)
        {
            m_ParentProp = _ParentProp;
            m_OkCancelHelper = _OkCancelHelper;
        }

        public CDialogSuccessResult HasData()
        {
            if (m_Radio.SelectedIndex < 0)
            {
                return CDialogSuccessResult.Fehler("Bitte für \"" + GetTitle() + "\" Auswahl treffen!");
            }

            return CDialogSuccessResult.OK(true, "");
        }

        public bool NeedData()
        {
            return true;
        }

        protected override global::Microsoft.Maui.Controls.View CreateContent()
        {
            m_Radio = new MFRadioButtonGroup();

            List<string> ItemsSource = new List<string>();
            int nInit = -1;
            for (int i = 0; i < m_Reihenfolge.Length; i++)
            {
                T_DatenaktualisierungNetworkTyp Item = m_Reihenfolge[i];
                ItemsSource.Add(CDatenaktualisierungNetworkProperty.ToString(Item));
                // If no entry matches, nInit stays -1 and no button is selected, which HasData
                // then reports as a missing choice.
                if (Item == m_ParentProp.Typ)
                {
                    nInit = i;
                }
            }

            m_Radio.ItemsSource = ItemsSource;
            m_Radio.SelectedIndex = nInit;
            // The handler is subscribed after SelectedIndex is set, so the initial preselection
            // does not mark the dialog modified.
            m_Radio.CheckedChanged += OnRadioChanged;
            return m_Radio.GetMainView();
        }

        private void OnRadioChanged(object sender, int e)
        {
            m_OkCancelHelper.SetModified(true);
            // Example: button index 1 is NotMetered in this order, so that enum value is converted
            // and stored, not the index 1.
            m_ParentProp.m_Value = CDatenaktualisierungNetworkProperty.ToInteger(m_Reihenfolge[e]);
        }

    }
}
