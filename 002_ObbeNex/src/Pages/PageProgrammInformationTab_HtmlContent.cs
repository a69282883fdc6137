/*
 * Shows an HTML resource in a WebView inside a tab. The tab reports that it needs background data
 * processing. InitDataBk blocks until the reader's LadeDaten task finishes and turns its result,
 * via GetText, into an HtmlWebViewSource. UpdateUI assigns that source to the WebView shortly
 * afterwards on the page's dispatcher. Any navigation after the first one, other than to
 * about:blank, is cancelled and the target is opened in the system browser instead.
 */
using System;
using System.Collections.Generic;
using Microsoft.Maui.Controls;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Base;

namespace ObbeNex.Pages
{
    public class PageProgrammInformationTab_HtmlContent : PageProgrammInformationTab
    {
        private WebView m_WebView;
        private HtmlWebViewSource m_HtmlSource;
        private CBaseResourceStringReader m_Reader;

        // Erster NavigateTo-Aufruf wird ignoriert
        // Ursache: auf iOS führt das zu einer Ausnahme
        private bool m_bFirstNavigateTo = true;

        public PageProgrammInformationTab_HtmlContent(PageBaseWithProgress _Parent, CBaseResourceStringReader _Reader, string _Title) : base(_Parent, _Title)
        {
            m_Reader = _Reader;

            // The WebView starts with an empty HTML document, so it already has a source before
            // the real content is assigned.
            m_WebView = new WebView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Source = new HtmlWebViewSource() { Html = "<HTML><HEAD></HEAD><BODY></BODY></HTML>" }
            };

            // Cancel is set before the Url is parsed, so a Url that Uri cannot parse is already
            // cancelled when the exception is caught and ignored below.
            m_WebView.Navigating += (s, e)=>
            {
                try
                {
                    if (m_bFirstNavigateTo)
                        m_bFirstNavigateTo = false;
                    else if (e.Url != "about:blank")
                    {
                        e.Cancel = true;
                        Uri uri = new Uri(e.Url);            // e.Url ist von Typ string
                        Microsoft.Maui.ApplicationModel.Browser.Default.OpenAsync(uri);
                    }
                }
                catch (Exception)
                {
                }
            };
        }

        /// <summary>
        /// Left empty: this tab's content is the WebView returned by GetMainView, not a frame list.
        /// </summary>
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
        }

        public override bool NeedsDataProcessingInBackground()
        {
            return true;
        }

        public override void UpdateUI()
        {
            base.UpdateUI();

            // Mini-Delay, damit die Navigation anzeige rechtzeitig angezeigt werden kann
            m_ParentContentPage.Dispatcher.DispatchDelayed( TimeSpan.FromMilliseconds(100), ()=>
            { 
                // This relies on InitDataBk having already set m_HtmlSource by the time the
                // delayed callback runs.
                m_WebView.Source = m_HtmlSource;
            });
        }

        public override void InitDataBk()
        {
            var task = m_Reader.LadeDaten();
            // Wait blocks the calling thread until loading completes, after which task.Result
            // holds the data that GetText converts.
            task.Wait();

            m_HtmlSource = new HtmlWebViewSource();
            m_HtmlSource.Html = m_Reader.GetText(task.Result);
        }

        protected override View GetMainView()
        {
            return m_WebView;
        }
    }
}
