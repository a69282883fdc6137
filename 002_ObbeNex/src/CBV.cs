/*
 * Holds two string values, BV1 and BV2, that are stored as child elements of a named complex XML
 * element. Both children are registered again before every read and every write.
 */
namespace ObbeNex
{
	public class CBV:ObbeNex.XMLHelper.XmlElementComplexData
	{
		public string BV1
		{
			get { return m_BV1.Value; }
			set { m_BV1.Value = value; }
		}
		public string BV2
		{
			get { return m_BV2.Value; }
			set { m_BV2.Value = value; }
		}
		ObbeNex.XMLHelper.XmlElementDataValueString m_BV1 = new ObbeNex.XMLHelper.XmlElementDataValueString("BV1");
		ObbeNex.XMLHelper.XmlElementDataValueString m_BV2 = new ObbeNex.XMLHelper.XmlElementDataValueString("BV2");
		public CBV(string _Name)
			:base(_Name)
		{
		}
		protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
		{
			AddXmlElement(m_BV1);
			AddXmlElement(m_BV2);
		}
	} 
}
