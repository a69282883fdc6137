/*
 * Reads a resource as text and prepares it for display as an HTML page. GetText starts from the
 * loaded text, or from a small error page when loading failed. In dark mode it inserts a style
 * block right after the head tag, and on iOS it inserts a viewport meta tag right after the html
 * tag. Each insertion scans the current text again for the end of the first opening tag whose name
 * matches case-insensitively, then splices text in there. If the tag is not found, the text stays
 * unchanged.
 */
using System.Text;
using ObbeNex.Base;

namespace ObbeNex.DocView
{
    public abstract class CBaseResourceStringReader : CBaseResourceStreamReader
    {
        //===============================================================================
        static int GetTagEndeIndex(string Text, string strTagName)
        {
            // Returns the index just past the '>' that closes the first tag starting with
            // strTagName, or -1. Example: "<html><head></head>" with "head" gives 12, because the
            // matching '<' is at 6 and its '>' is at 11.
            bool bInTag = false;
            bool bGefundenTagName = false;
            // The bound keeps Substring(iPos + 1, strTagName.Length) inside the string. Text
            // shorter than the tag name plus two characters gives l <= 0 and returns -1 straight
            // away.
            int l = Text.Length - strTagName.Length - 2;
            for (int iPos = 0; iPos < l; iPos++)
            {
                char ch = Text[iPos];
                if (ch == '<')
                {
                    bInTag = true;
                    if (Base.CCompare.CompareNoCase(Text.Substring(iPos + 1, strTagName.Length), strTagName) == 0)
                    {
                        // Stays true once set, so the next '>' after a matching '<' ends the scan.
                        bGefundenTagName = true;
                    }
                }
                else if (bInTag && ch == '>')
                {
                    bInTag = false;
                    if (bGefundenTagName)
                    {
                        return iPos + 1;
                    }
                }
            }
            return -1;
        }

        //===============================================================================
        public static string GetViewportMetaTag()
        {
            // Only iOS gets a meta tag; every other platform gets an empty string, and GetText
            // then skips the insertion.
            if (Device.RuntimePlatform == "iOS")
                return "<meta name =\"viewport\" content=\"width = device-width, initial-scale = 1\">";  //   Skalierung auf 100%

            return "";
        }

        //===============================================================================
        /// <summary>
        /// 
        /// Weiteres:
        /// https://docs.microsoft.com/en-us/xamarin/xamarin-forms/user-interface/webview
        /// 
        /// </summary>
        public static string GetStyleColorSchemaForDarkMode()
        {
            return "<style> body { background-color: black; color: white; } </style>\n";
        }

        //===============================================================================
        static string InsertTextAfterTag(string Text, string Tag, string InsertText)
        {
            // iBody is the position just after the tag's closing '>'.
            int iBody = GetTagEndeIndex(Text, Tag);
            if (iBody < 0)
            {
                return Text;
            }

            StringBuilder strb = new StringBuilder(Text.Left(iBody));
            strb.Append(InsertText);

            // The inserted text goes between Text.Left(iBody) and the rest of the text from iBody
            // on.
            strb.Append(Text.Substring(iBody)); // hier alles ab body

            return strb.ToString();
        }

        //===============================================================================
        static string InsertColorSchemaForDarkMode(string Text)
        {
            string StyleColorSchemaForDarkMode = GetStyleColorSchemaForDarkMode();
            return InsertTextAfterTag(Text, "head", StyleColorSchemaForDarkMode);
        }

        //===============================================================================
        public string GetText(Base.CSuccessResult LadenResult)
        {
            string strText;
            if (Base.CSuccessResult.Success(LadenResult))
            {
                // _Text is set only by Read, so it is null if no load has succeeded.
                strText = _Text;
            }
            else
            {
                // The error page contains a head and a body, so the dark-mode style can still be
                // inserted into it.
                strText = "<html><head></head><body><h1>Fehler beim Laden</h1>" + Base.CSuccessResult.GetFehlermeldung(LadenResult) + "</body></html>";
            }

            if (Controls.CBackgroundForegroundDesignModeItem.IstDarkmode())
            {
                strText = InsertColorSchemaForDarkMode(strText);
            }


            string ViewPortTag = GetViewportMetaTag();
            if (!string.IsNullOrEmpty(ViewPortTag))
            {
                // This runs after the dark-mode insertion; the two target different tags, and each
                // call finds its tag again in the already modified text.
                strText = InsertTextAfterTag(strText, "html", ViewPortTag);
            }

            return strText;
        }

        //===============================================================================
        protected override Base.CSuccessResult Read(Stream stream)
        {
            // Reads the whole stream as text with StreamReader's default encoding detection; the
            // stream itself is disposed by the using in LadeDaten.
            StreamReader reader = new StreamReader(stream);
            _Text = reader.ReadToEnd();
            return Base.CSuccessResult.OK();
        }

        protected string _Text;



    }
}
