/*
 * Wizard input for a project name, plus a step that shows it together with the two BV entries.
 * CProjektNameDataBase refuses empty input and mirrors every change into another entry obtained
 * through a callback. On leaving, it corrects the name into a valid file name and asks before
 * overwriting an existing project file. The combined step adds the name controls first and
 * validates the name before its own BV check.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace ObbeNex.AssistentBase
{
    /// <summary>
    /// Projektname bekommt einen eigenen Eingabedialog. 
    /// Damit -BV umbenennen im Einstellungsmenü sofort verfügbar
    /// </summary>
    public class CProjektNameDataBase : CAssistentSchrittStringInput
    {
        /// <summary>
        /// Called on every change, so the target entry can be looked up after it has been created.
        /// </summary>
        public delegate Entry T_GetOtherEntry();
        CDocument m_Doc;
        T_GetOtherEntry m_GetOtherEntry;

        public CProjektNameDataBase(CAssistentMainPage _Parent, T_GetOtherEntry _GetOtherEntry, CDocument _Doc) : base(_Parent, "Projektname")
        {
            m_bAllowEmptyInput = false;
            m_Doc = _Doc;
            m_GetOtherEntry = _GetOtherEntry;
        }
        protected override void OnChangedEntry(string NewTextValue)
        {
            base.OnChangedEntry(NewTextValue);
            var other = m_GetOtherEntry?.Invoke();
            if (other != null)
            {
                other.Text = NewTextValue;
            }
        }

        public override async Task<CSuccessResult> CanLeave()
        {
            var r = await base.CanLeave();
            if (!CSuccessResult.Success(r))
            {
                return r;
            }
            string ProjektName = m_Text;
            // The name is passed by reference; on failure, the corrected value is written back
            // into the entry before returning.
            r = CFileHelper.IsCorrectFileName(ref ProjektName);
            if (!CSuccessResult.Success(r))
            {
                m_Entry.Text = ProjektName;
                return r;
            }

            // Tests the name plus "." plus the document's project extension, for example
            // ProjektName followed by that extension. Answering "Nein" refuses leaving the step.
            if (m_Doc.FileExists(ProjektName + "." + m_Doc.GetProjektFilesExtension()))
            {
                bool bDeleteDir = await m_Parent.DisplayAlert("Achtung", "Der Dateiname existiert bereits.\nÜberschreiben?", "Ja", "Nein");
                if (!bDeleteDir)
                {
                    return CSuccessResult.Fehler("");
                }
            }

            return CSuccessResult.OK();
        }
    }

    /// <summary>
    /// Projektname und bv in EINEM Dialog
    /// </summary>
    public class CAssistentSchritt_NewDocument_ProjektNameUndBV : CAssistentSchritt_BV
    {
        public CProjektNameDataBase m_ProjektNameData;

        public CAssistentSchritt_NewDocument_ProjektNameUndBV(CDocument _Doc, CAssistentMainPage _Parent) : base(_Parent)
        {
            // The callback reads m_EntryBV1 only when invoked, since the entry does not exist
            // before OnFirstEnterPage. Until then it returns null and mirroring is skipped.
            m_ProjektNameData = new CProjektNameDataBase(m_Parent, () => { return m_EntryBV1; }, _Doc);
            m_BV1 = m_ProjektNameData.m_Text;
        }

        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();
            // Runs after base.OnFirstEnterPage, so m_EntryBV1 already exists when the name control
            // is created.
            m_ProjektNameData.CreateCtrl();
        }
        public override void AddContent(bool bIsHorizontal, CStackLayout Parent)
        {
            m_ProjektNameData.AddCtrl(bIsHorizontal, Parent);
            base.AddContent(bIsHorizontal, Parent);
        }
        public override async Task<CSuccessResult> CanLeave()
        {
            // BV values are copied back only when the name passes validation.
            var r = await m_ProjektNameData.CanLeave();
            if (!CSuccessResult.Success(r))
            {
                return r;
            }
            return await base.CanLeave();
        }
        public override View GetFocusViewOnAppearing()
        {
            return m_ProjektNameData.m_Entry;
        }

    }
}
