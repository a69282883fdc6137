/*
 * XML container for the Posten content download. It registers m_XmlPostenDoc under the root after
 * the base class's own components, and OnDataLoaded later reads this element to fill CPostenDoc.
 */
using System;

using ObbeNex.Base;
using ObbeNex.XMLHelper;
using ObbeNex.Download;

using PelbeRen.Posten.XMLElement;
using WebServerBase.WebServerDataXml;

namespace PelbeRen.Posten.WebServerDataXml; 

class CWebServerDataXml_Posten : CWebServerDataXml
{
    public XmlElementPostenDoc m_XmlPostenDoc = new XmlElementPostenDoc();

    public CWebServerDataXml_Posten(CDownloadTask _DownloadTask) : base(_DownloadTask) 
    {
    }

    public override void UpdateRootComponents(XmlElementRoot Root, bool bSave, int Version)
    {
        base.UpdateRootComponents(Root, bSave, Version);
	    Root.AddXmlElement(m_XmlPostenDoc);
    }    
}
