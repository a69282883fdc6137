/*
 * Renders one internal mail as read-only HTML in a WebView, which is built the first time the tab
 * is entered. AddHtmlText turns the mail's plain text into HTML by consuming a StringBuilder from
 * the front. Web links become anchors, line breaks become <br>, and every other character goes
 * through TranslateToHtml. OnFirstEnterPage puts the sections in order: received or sent time,
 * sender or recipient, then the message. The Navigating handler sends http, https and ftp targets
 * to the system browser instead of the WebView.
 */
using PelbeRen.InterneMail.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.HtmlHelper;
using ObbeNex.Pages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using PlattformSpecific;
using System.Text;

namespace PelbeRen.InterneMail.Pages
{
    public class CTabHeaderCtrlItem_Content_InterneMail : CTabHeaderCtrlItem
    {
        private XmlElementInterneMailItem m_ItemData;

        private PageInterneMailContent m_Parent;

        public CTabHeaderCtrlItem_Content_InterneMail(PageInterneMailContent _Parent, XmlElementInterneMailItem _ItemData)
            : base("interne Mail", null)
        {
            this.m_ItemData = _ItemData;
            this.m_Parent = _Parent;
            return;
        }

        int GetLengthLink(StringBuilder sb)
        {
            for (int i = 0; i < sb.Length; i++)
            {
                if ((sb[i] == ' ') || (sb[i] == '\r') || (sb[i] == '\n'))
                    return i;
            }

            return sb.Length;
        }

        string RemoveLink(StringBuilder sb, string Start)
        {
            // The buffer must be strictly longer than the prefix, so a bare "http:" at the end is
            // not treated as a link.
            if (sb.Length <= Start.Length)
                return null;

            if (CCompare.CompareNoCase(sb.ToString().Left(Start.Length), Start) != 0)
                return null;

            var link = GetLengthLink(sb);
            var res = sb.ToString().Left(link);
            sb.Remove(0, link);

            return res;
        }

        bool RemoveText(StringBuilder sb, string Start)
        {
            // Same length rule as RemoveLink. A buffer holding exactly "\r\n" fails this test,
            // matches "\r" on the next call, and the lone "\n" then reaches TranslateToHtml.
            if (sb.Length <= Start.Length)
                return false;

            if (CCompare.CompareNoCase(sb.ToString().Left(Start.Length), Start) != 0)
                return false;

            sb.Remove(0, Start.Length);

            return true;
        }

        void AddHtmlText(StringBuilder sb, string _Text)
        {
            StringBuilder Text = new StringBuilder(_Text);

            // Each pass removes at least one character, so the loop always ends.
            while (Text.Length > 0)
            {
                // Trying "http:" first does not swallow https links, because its fifth character
                // ':' differs from 's'.
                string link = RemoveLink(Text, "http:");
                if (link == null)
                    link = RemoveLink(Text, "https:");
                if (link == null)
                    link = RemoveLink(Text, "ftp:");

                if (!string.IsNullOrEmpty(link))
                {
                    // The link is escaped twice, once as the href target and once as the visible
                    // text.
                    sb.AppendFormat("<a href=\"");
                    foreach (var ch in link)
                        sb.TranslateToHtml(ch);
                    sb.AppendFormat("\">");

                    foreach (var ch in link)
                        sb.TranslateToHtml(ch);
                    sb.Append("</a>");
                }
                else if (RemoveText(Text, "\r\n") ||
                         RemoveText(Text, "\r") ||
                         RemoveText(Text, "\n"))
                    sb.Append("<br>");
                else
                {
                    char Ch = Text[0];
                    Text.Remove(0, 1);
                    sb.TranslateToHtml(Ch);
                }
            }
        }

        void AddHtmlTextMitUeberschrift(StringBuilder sb, string Title, string Text)
        {
            // A blank text drops the whole section, heading included. The title is optional.
            if (string.IsNullOrWhiteSpace(Text))
                return;

            if (!string.IsNullOrWhiteSpace(Title))
            {
                sb.Append("<h2>");
                AddHtmlText(sb, Title);
                sb.Append("</h2>");
            }

            sb.Append("<p>");
            AddHtmlText(sb, Text);
            sb.Append("</p>");
        }

        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();

            WebView wv = new WebView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Colors.Transparent,
            };
            // Only the three web schemes are handled here. Other navigations go ahead unchanged.
            wv.Navigating += (s, e) =>
            {
                if (StartsWith(e.Url, "http:")
                    || StartsWith(e.Url, "https:")
                    || StartsWith(e.Url, "ftp:"))
                {
                    try
                    {
                        // A URL that cannot be parsed is silently ignored, but the navigation is
                        // cancelled all the same.
                        Uri uri = new Uri(e.Url);
                        Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
                    }
                    catch (Exception)
                    {
                    }
                    //cancel the original call
                    e.Cancel = true;
                }
            };

            StringBuilder sb = new StringBuilder("");
            sb.Append("<html>");
            sb.Append(CBaseResourceStringReader.GetViewportMetaTag());
            if (CBackgroundForegroundDesignModeItem.IstDarkmode())
                sb.Append(CBaseResourceStringReader.GetStyleColorSchemaForDarkMode());

            // Adding 0.5 and truncating rounds to the nearest point. A default size of 14 gives
            // 9.8+0.5 → 10pt for titles and 12.6+0.5 → 13pt for content.
            string sTitleFontSize = string.Format("{0}pt", (int)(0.5f + CCommon.DefaultCtrlFontSize * 0.7));
            string sContentFontSize = string.Format("{0}pt", (int)(0.5f + CCommon.DefaultCtrlFontSize * 0.9));
            sb.Append("\n<style>");
            string FontString = "";
            string defaultFontFamillie = CPlattformSpecific.Current.m_DefaultFontFamily;
            // The font-family rule is added only when the platform names a default font. Otherwise
            // FontString stays empty.
            if (!string.IsNullOrEmpty(defaultFontFamillie))
                FontString = string.Format("font-family: \"{0}\";", defaultFontFamillie);
            // Doubled braces become literal CSS braces in AppendFormat.
            sb.AppendFormat("h2 {{ font-size: {0}; {1}color: gray; margin-top: 0; margin-bottom: 0}}", sTitleFontSize, FontString);
            sb.AppendFormat("p {{ font-size: {0}; {1}margin-top: 0; margin-bottom: 8pt }}", sContentFontSize, FontString);
            sb.AppendFormat("a {{ font-size: {0}; {1}}}", sContentFontSize, FontString);
            sb.Append("\n</style>");
            sb.Append("\n</head><body>");

            // The heading chooses between received and sent, and the text is the mail timestamp
            // followed by " Uhr".
            AddHtmlTextMitUeberschrift(sb, this.m_ItemData.IstEmpfangeneIMail() ? "empfangen" : "gesendet", string.Format("{0}", m_ItemData.m_XmlTimestamp.Value.ToString("dd.MM.yyyy     HH:mm") + " Uhr"));
            // Received mail shows who sent it; sent mail shows who it went to.
            if (this.m_ItemData.IstEmpfangeneIMail())
                AddHtmlTextMitUeberschrift(sb, "von", this.m_ItemData.SenderNameKurz);
            else
                AddHtmlTextMitUeberschrift(sb, "an", this.m_ItemData.EmpfaengerNameKurz);
            AddHtmlTextMitUeberschrift(sb, "Nachricht", m_ItemData.m_XmlNachricht.Value);

            sb.Append("\n</body></html>");
            wv.Source = new HtmlWebViewSource
            {
                Html = sb.ToString(),
            };

            // The page shows the WebView only after the HTML source has been set.
            this.m_Content = wv;

        }

        /// <summary>
        /// Case-insensitive prefix test, so "HTTPS:" matches as well.
        /// </summary>
        private bool StartsWith(string url, string Text)
        {
            return CCompare.CompareNoCase(url.Left(Text.Length), Text) == 0;
        }

    }
}
