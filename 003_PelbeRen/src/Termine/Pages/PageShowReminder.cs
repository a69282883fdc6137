/*
 * Page that shows the current reminder information of a CTerminErinnerungTrace in a single label.
 * The constructor shows a loading message. LadeDaten_CanBlock asks the trace to fill a fresh
 * formatted string and stores it in m_FormattedString. AfterLoadData_UITask then puts that string
 * into the label, so the label changes only in that second step.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics.Text;

using ObbeNex;
using ObbeNex.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;

using PelbeRen.Termine.Pages;

namespace PelbeRen.Termine.Pages
{
        //////////////////////////////////////////////////////////////////////
        public class PageShowReminder : CBaseView
        {
                //Member //////////////////////////////////////////////////////
                private CTerminErinnerungTrace m_TerminErinnerungTrace;
                private CFormattedString m_FormattedString;
                private CLabel m_Label;

                //Konstruktion //////////////////////////////////////////////////////
                public PageShowReminder(CTerminErinnerungTrace _TerminErinnerungTrace)
                {
                        // Enables the menu option in the top toolbar.
                        m_ToolbarOben.m_bHasMenuOption = true;
                        m_TerminErinnerungTrace = _TerminErinnerungTrace;

                        m_Label = CCommon.CreateTextLabel("");

                        m_FormattedString = new CFormattedString("Informationen werden geladen.");
                        m_Label.FormattedText = m_FormattedString.m_FormattedString; ;
                }

                //Hooks //////////////////////////////////////////////////////
                protected override void LadeDaten_CanBlock()
                {
                        // The text is built into a new object and swapped in only at the end, so
                        // the label keeps the loading message until AfterLoadData_UITask runs.
                        CFormattedString TextInfo = new CFormattedString("");
                        m_TerminErinnerungTrace.GetCurrentReminderInformation(TextInfo);

                        m_FormattedString = TextInfo;
                }

                protected override void AfterLoadData_UITask()
                {
                        m_Label.FormattedText = m_FormattedString.m_FormattedString; ;
                }

                protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
                {
                        // The label is the only content added to the page.
                        Parent.Add
                        (
                                m_Label
                        );
                }
        }
}
