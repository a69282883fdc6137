/*
 * Keeps the absence list that arrives with a download task and adds it to the XML root after the
 * base components, so it is read and written along with the rest of the server data.
 */
using ObbeNex.Download;
using ObbeNex.XMLHelper;
using PelbeRen.Abwesenheiten.XMLElement;
using WebServerBase.WebServerDataXml;


namespace PelbeRen.Abwesenheiten.WebServerDataXml
{
public class CWebServerDataXml_Abwesenheiten : CWebServerDataXml
{
    public XmlElementAbwesenheitDoc m_XmlAbwesenheitenDoc = new XmlElementAbwesenheitDoc();
    public CWebServerDataXml_Abwesenheiten(CDownloadTask _DownloadTask) : base(_DownloadTask)
    {
    }
    public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
    {
        base.UpdateRootComponents(Root, bSave, Version);
        Root.AddXmlElement(m_XmlAbwesenheitenDoc);
    }
}
}
