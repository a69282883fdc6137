/*
 * XML element named Result holding one string element, ResultData. GetID returns that string as
 * is, and the FotoDoku web-server data classes pass it on from their own GetID.
 */
using PelbeRen.FotoDoku.XmlElement;
using ObbeNex.XMLHelper;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using System;

namespace PelbeRen.FotoDoku.XmlElement
{
    class XmlElement_FotoDoku_WebServerResult : XmlElementComplexData
    {
        public XmlElementDataValueString m_XmlResultData = new XmlElementDataValueString("ResultData");

        public XmlElement_FotoDoku_WebServerResult() : base("Result")
        {
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(this.m_XmlResultData);
        }

        public string GetID()
        {
            return this.m_XmlResultData.Value;
        }
    }
}
