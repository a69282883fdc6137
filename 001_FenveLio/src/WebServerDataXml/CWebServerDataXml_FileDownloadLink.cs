/*
 * Web server XML data for a file download link. The root is built as in the base class and then
 * gets the result element appended, so loading or saving includes m_XmlResult.
 */
using FenveLio.XMLElement;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using System;
using WebServerBase.WebServerDataXml;

namespace FenveLio.WebServerDataXml
{
    class CWebServerDataXml_FileDownloadLink : CWebServerDataXml
    {
        public XMLElement_FileDownloadLink_Result m_XmlResult = new XMLElement_FileDownloadLink_Result();

        public CWebServerDataXml_FileDownloadLink(CDownloadTask _DownloadTask)
            : base(_DownloadTask)
        {

        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);

            ((XmlElementComplexData)Root).AddXmlElement(m_XmlResult);
        }

    }
}
