using System;
using System.Text;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Phone item that dials via a tel: URI. Before dialing, it scans the number against an allowed
    /// character set. If an invalid character occurs, it opens an edit page with the valid prefix
    /// and the full value instead of calling.
    /// </summary>
    public class CFrameContent_ActionListItem_Tel : CFrameContent_ActionListItem_DeviceUri
    {
        private Pages.PageBaseWithProgress m_MainParent;

        //===============================================================================
        public CFrameContent_ActionListItem_Tel(Pages.PageBaseWithProgress _MainParent, string _Title, string _Bez) : base(_Title, _Bez, "tel")
        {
            m_MainParent = _MainParent;
        }

        const string GueltigeZeichen = "0123456789 ()+/-*.#,;";

        private static bool IstTelNrZeichen(char ch)
        {
            return (GueltigeZeichen.IndexOf(ch) >= 0);
        }

        /// <summary>
        /// Returns the characters before the first invalid one, or null when every character is
        /// allowed. Example: "0123–4" with an en dash returns "0123".
        /// </summary>
        public string HatUngueltigeZeichen()
        {
            StringBuilder strbResult = new StringBuilder("");
            string s = m_Bez;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (!IstTelNrZeichen(ch))
                {
                    return strbResult.ToString();
                }

                strbResult.Append(ch);
            }
            return null;
        }

        //===============================================================================
        protected override void OpenUri()
        {
            // dient dazu sdass auf Halbgeviertstrich kein Download erfolgt
            var UngueltigeZeichen = HatUngueltigeZeichen();
            if ( !String.IsNullOrEmpty(UngueltigeZeichen) )
            {
                // StartNewPage is not awaited, and dialing is skipped.
                m_MainParent.StartNewPage( new Pages.PageEditTelNrBeforeCall(UngueltigeZeichen, m_Bez));
                return;
            }
            base.OpenUri();
        }
    }
}
