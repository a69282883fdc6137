/*
 * Adapts a file-list entry received from the server to the file list-view item: the base is built
 * without a local file, and name, size, timestamp and directory flag are read from the entry's XML
 * values. Entries that already exist locally are shown bold in the blue color, all others in the
 * normal foreground color without emphasis.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;

using WebServerBase.XMLElement;

namespace PelbeRen.Pages
{
    #region CListViewItemFileFromServer

    internal class CListViewItemFileFromServer : CListViewItemFile
    {
        public XmlElement_Dateiliste_Item m_Item;

        public CListViewItemFileFromServer(XmlElement_Dateiliste_Item _Item) : base((MFFSFile)null)
        {
            m_Item = _Item;
        }

        protected override bool IsDirectory()
        {
            return m_Item.m_XmlIsDirectory.Value;
        }

        protected override long GetFileLength()
        {
            return m_Item.m_XmlGroesse.Value;
        }

        protected override string GetFileName()
        {
            return m_Item.m_XmlFName.Value;
        }

        /// <summary>
        /// The date is hidden in the list even though GetFileLastWriteTime supplies the server
        /// timestamp.
        /// </summary>
        protected override bool GetIsVisibleFileDate()
        {
            return false;
        }

        protected override System.DateTime GetFileLastWriteTime()
        {
            return m_Item.m_XmlZeitstempel.Value;
        }

        public Microsoft.Maui.Graphics.Color m_DisplayName_Color
        {
            get
            {
                if (!m_Item.m_bFileExistsLocal) return MFColors.m_ColorForeground;
                return MFColors.m_GetBlueColor;
            }
        }

        public Microsoft.Maui.Controls.FontAttributes m_DisplayName_FontAttribute
        {
            get
            {
                if (!m_Item.m_bFileExistsLocal) return Microsoft.Maui.Controls.FontAttributes.None;
                return Microsoft.Maui.Controls.FontAttributes.Bold;
            }
        }

        /// <summary>
        /// Returns the foreground color whether or not the file exists locally; the local-existence
        /// color comes from m_DisplayName_Color.
        /// </summary>
        protected virtual Microsoft.Maui.Graphics.Color GetDisplayNameColor()
        {
            return ObbeNex.Base.MFColors.m_ColorForeground;
        }
    }
    #endregion
}
