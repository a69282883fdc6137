/*
 * Holds the resources of one planner item under the element name BPRA and turns them into display
 * text for the detail page, with one method for plain resources and one for personnel.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;
using System.Linq;
using System.Text;

namespace PelbeRen.BstPlaner.XMLElement
{
    public class XmlElementBstPlanerResourceList : XmlElementValueList_ComplexData<XmlElementBstPlanerResource>
    {
        public XmlElementBstPlanerResourceList() : base(PelbeRen.BstPlaner.XMLElement.XmlElementBstPlanerResource.XMLNAME_BSTPLANERRESARRAY, PelbeRen.BstPlaner.XMLElement.XmlElementBstPlanerResource.XMLNAME_BSTPLANERRESITEM)
        {
        }
        /// <summary>
        /// Joins the names of ELEMENTETYP_RESOURCEN entries with CCommon.AppendText; returns an
        /// empty string when there are none.
        /// </summary>
        public string GetResourcenAlsText()
        {
            StringBuilder Text = new StringBuilder();
            foreach (var resourcen in GetList())
            {
                if (resourcen.m_XmlTyp.Value == XmlElementBstPlanerResource.ELEMENTETYP_RESOURCEN)
                {
                    CCommon.AppendText(Text, resourcen.m_XmlName.Value);
                }
            }
            return Text.ToString();
        }
        /// <summary>
        /// Includes entries of types ELEMENTETYP_MITARBEITER and ELEMENTETYP_ANGESTELLTE and
        /// appends " (V)" right after each flagged name. GetMitarbeiterAngestelltenName instead
        /// removes that marker when it is a prefix.
        /// </summary>
        public string GetPersonalAlsText()
        {
            StringBuilder Text = new StringBuilder();
            foreach (var resourcen in GetList())
            {
                if ((resourcen.m_XmlTyp.Value == XmlElementBstPlanerResource.ELEMENTETYP_MITARBEITER)
                    || (resourcen.m_XmlTyp.Value == XmlElementBstPlanerResource.ELEMENTETYP_ANGESTELLTE)
                    )
                {
                    CCommon.AppendText(Text, resourcen.m_XmlName.Value);
                    if (resourcen.m_XmlIstVorarbeiter.Value)
                    {
                        Text.Append(" (V)");
                    }
                }
            }
            return Text.ToString();
        }
    }
}
