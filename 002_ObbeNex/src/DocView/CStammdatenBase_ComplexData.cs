/*
 * XML master data whose content is one list of complex elements. The list element is registered
 * for both loading and saving, and m_ItemArray exposes the list's current contents on each access.
 */
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;

namespace ObbeNex.DocView
{
        public abstract class CStammdatenBase_ComplexData<T> : CStammdatenBase where T : XmlElementComplexData, new()
        {
                public XmlElementValueList_ComplexData<T> m_XmlDataArray;

                public List<T> m_ItemArray { get { return m_XmlDataArray.GetList(); } }

                public CStammdatenBase_ComplexData(string _Name) : base()
                {
                        m_XmlDataArray = new XmlElementValueList_ComplexData<T>(_Name, "");
                }
                /// <summary>
                /// bSave and Version are not consulted, so loading and saving use the same element.
                /// </summary>
                protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
                {
                        AddXmlElement(m_XmlDataArray);
                }
        }
}
