/*
 * Web server XML payload for the basic master data. After the base root components it adds one
 * CStammdatenFensaVoXml block to the root, so the values received land in m_Data.
 */
using PelbeRen.StammdatenFensaVo.Base;
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.StammdatenFensaVo.WebServerDataXml
{
    public class CWebServerDataXml_FensaVoStammdaten : CWebServerDataXml
    {
        public CStammdatenFensaVoXml m_Data = new CStammdatenFensaVoXml();

        public CWebServerDataXml_FensaVoStammdaten(CDownloadTask _DownloadTask) :
            base(_DownloadTask)
        {
        }

        public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
        {
            base.UpdateRootComponents(Root, bSave, Version);
            Root.AddXmlElement(m_Data);
        }
    }
}
