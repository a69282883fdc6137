/*
 * Single left/right text line used in document lists. Both sides share one font style: bold,
 * otherwise italic, otherwise none. The background defaults to transparent and is read through a
 * virtual method, so derived lines can compute it. CDokView_MitPos sets it for shading.
 */
using ObbeNex.Base;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace PelbeRen.Dokument.DocView
{
    public class CTextZeile : CSimpleListEntry_OneLineLeftRight
    {
        public string m_ZeilenTextLeft;
        public string m_ZeilenTextRight;
        public bool m_bBold;
        public bool m_bItalic;
        private Color _AlternatingBkColor = Colors.Transparent;

        /// <summary>
        /// Starts with empty strings on both sides; the other constructor stores the given values
        /// unchecked.
        /// </summary>
        public CTextZeile()
        {
            m_ZeilenTextLeft = "";
            m_ZeilenTextRight = "";
        }

        public CTextZeile(string _ZeilenTextLeft, string _ZeilenTextRight)
        {
            m_ZeilenTextLeft = _ZeilenTextLeft;
            m_ZeilenTextRight = _ZeilenTextRight;
        }

        /// <summary>
        /// The getter goes through GetAlternatingBkColor, so an override can ignore the value
        /// stored by the setter.
        /// </summary>
        public Color m_AlternatingBkColor
        {
            get
            {
                return GetAlternatingBkColor();
            }
            set
            {
                _AlternatingBkColor = value;
            }
        }

        protected virtual Color GetAlternatingBkColor()
        {
            return _AlternatingBkColor;
        }

        protected override string GetTextLeft()
        {
            return m_ZeilenTextLeft;
        }

        protected override string GetTextRight()
        {
            return m_ZeilenTextRight;
        }

        /// <summary>
        /// Bold takes precedence: a line with both flags set is rendered bold only.
        /// </summary>
        protected FontAttributes GetFontAttributes()
        {
            if (m_bBold)
            {
                return FontAttributes.Bold;
            }
            else if (m_bItalic)
            {
                return FontAttributes.Italic;
            }

            return FontAttributes.None;
        }

        protected override FontAttributes GetFontAttributesLeft()
        {
            return GetFontAttributes();
        }

        protected override FontAttributes GetFontAttributesRight()
        {
            return GetFontAttributes();
        }
    }
}
