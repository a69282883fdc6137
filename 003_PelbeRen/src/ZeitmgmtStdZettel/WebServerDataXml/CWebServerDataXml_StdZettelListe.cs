/*
 * Defines the server-data container for the hours-slip list. It passes an
 * XmlElementStdZettelItemArray to the base, and UpdateRootComponents appends a list of update
 * error strings after the base components. That list is registered under the same XML name
 * "UpdErr" as each update item's error field.
 */
using ObbeNex.Base;
using System;
using PelbeRen.ZeitmgmtBase.WebServerDataXml;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.XMLHelper;
using ObbeNex.Download;

namespace PelbeRen.ZeitmgmtStdZettel.WebServerDataXml
{
    public class CWebServerDataXml_StdZettelListe
        : CWebServerDataXml_ZeitmgmtBase<XmlElementStdZettelItem>
    {
        /// <summary>
        /// Kept as a field, so its contents survive between load and save calls.
        /// </summary>
        public XmlElementValueList_String m_XmlUpdateFehler = new XmlElementValueList_String(XmlElementStdZettelUpdateAtServerItem.XMLNAME_STDZETTEL_UPDITEM_UPDATEFEHLER, "");

        public CWebServerDataXml_StdZettelListe(CDownloadTask _DownloadTask)
            : base(_DownloadTask, new XmlElementStdZettelItemArray())
        {
        }

        public override void UpdateRootComponents(XmlElementRoot Root,
            bool bSave,
            int Version)
        {
            base.UpdateRootComponents(Root,
                bSave,
                Version);

            Root.AddXmlElement(m_XmlUpdateFehler);
        }
    }

}
