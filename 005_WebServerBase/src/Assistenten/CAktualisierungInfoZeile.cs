/*
 * A list row that shows a fixed text, in bold or in normal weight. The text and the bold flag are
 * set once in the constructor and read back through the base-class overrides; IsEqual compares two
 * rows on exactly those two values.
 */
using ObbeNex.Base;
using WebServerBase.Datenaktualisierung;
using Microsoft.Maui.Controls;

namespace WebServerBase.Assistenten
{
    public class CAktualisierungInfoZeile : CSimpleListEntry
    {
        private string m_InfoText;
        private bool m_bBold;

        public CAktualisierungInfoZeile(string _InfoText, bool _bBold)
        {
            m_InfoText = _InfoText;
            m_bBold = _bBold;
        }

        protected override FontAttributes GetFontAttributes()
        {
            if (!m_bBold)
            {
                return FontAttributes.None;
            }
            return FontAttributes.Bold;
        }

        protected override string GetText()
        {
            return m_InfoText;
        }

        /// <summary>
        /// Two rows are equal only when both the text and the bold flag match, so the same text in
        /// a different weight counts as a different row.
        /// </summary>
        internal bool IsEqual(CAktualisierungInfoZeile Other)
        {
            if (!m_InfoText.Equals(Other.m_InfoText)) return false;
            if (m_bBold != Other.m_bBold) return false;
            return true;
        }
    }
}
