/*
 * Displays the contents of a trace file and offers menu actions to clear it, send it by email or
 * copy it to the clipboard. LadeDaten_CanBlock reads the file into m_strText and puts a
 * placeholder there when the file is empty. AddContent shows that text and scrolls to its end
 * after a short delay. The email and clipboard actions read the file again when they run, instead
 * of using the cached text.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.ApplicationModel.DataTransfer;
using PlattformSpecific;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Base;
using ObbeNex.App;

namespace ObbeNex.Pages
{
    public class PageShowTrace : CBaseView
    {
        CScrollView m_ScrollView = new CScrollView();
        CLabel m_Label;
        string m_strText = "";
        CTraceFileBase m_TraceFile;

        public PageShowTrace(CTraceFileBase _TraceFile)
        {
            m_ToolbarOben.m_bHasMenuOption = true;
            m_TraceFile = _TraceFile;

            m_Label = CCommon.CreateTextLabel("");
            m_ScrollView.Content = m_Label;
        }

        protected override void AddTraceMenu()
        {
            AddMenuButton("Löschen", LoescheTrace);
            AddMenuButton("Sende als Email", SendEmailTraceData);
            AddMenuButton("zu Zwischenablage", CopyToClipboard, false);
        }

        async void CopyToClipboard()
        {
            await Clipboard.Default.SetTextAsync(m_TraceFile.ReadContent());
        }

        async void SendEmailTraceData()
        {
            CEmail EMail = new CEmail()
            {
                m_Recipient = "info@beispiel-datentechnik.example",
                m_Subject = $"{m_TraceFile.TraceDateiname} von {CProgrammInformation.GetPrgName()} {CProgrammInformation.GetPrgVersion()}",
                m_Body = m_TraceFile.ReadContent()
            };
            await EMail.Sende(this);
            // ShowData runs only after Sende has completed.
            ShowData();
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
        {
            m_Label.Text = m_strText;

            Parent.Add(m_ScrollView);

            // The scroll to the end of the label happens 250 ms after the scroll view is added;
            // the scroll task is not awaited.
            Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(250), () =>
            {
                m_ScrollView.ScrollToAsync(m_Label, ScrollToPosition.End, false);
            });
        }

        protected override void LadeDaten_CanBlock()
        {
            m_strText = m_TraceFile.ReadContent();

            if (string.IsNullOrEmpty(m_strText))
                m_strText = "<z.Zt. keine Trace-Daten>";
        }

        async void LoescheTrace()
        {
            m_TraceFile.Reset();
            // After the trace is reset, the page closes instead of showing the emptied content.
            await CloseNow();
        }

        /// <summary>
        /// Left empty, so this page adds no program-information menu entries.
        /// </summary>
        protected override void AddProgrammInfoMenu()
        {
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }
    }
}
