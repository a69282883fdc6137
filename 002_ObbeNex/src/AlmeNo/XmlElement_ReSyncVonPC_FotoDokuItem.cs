/*
 * XML element, named "IT" by default, that holds a list of single photo documentation items
 * serialized under "SIT". The list is registered for load and for save alike, whatever the
 * version. FindIndex does a linear search by IsEqual and returns the first match or -1.
 */
using ObbeNex.Base;
using ObbeNex.XMLHelper;

namespace ObbeNex.AlmeNo;

public class XmlElement_ReSyncVonPC_FotoDokuItem : XmlElementComplexData
{
	public XmlElementValueList_ComplexData<XmlElement_ReSyncVonPC_FotoDoku_SingleItem> m_XmlSingleItemArray = new XmlElementValueList_ComplexData<XmlElement_ReSyncVonPC_FotoDoku_SingleItem>("SIT", null);

	public XmlElement_ReSyncVonPC_FotoDokuItem(string _Name = "IT") : base(_Name)
	{
	}

    protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
    {
        AddXmlElement(m_XmlSingleItemArray);
    }

    public int FindIndex(XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item)
    {
        for (int Index = 0; Index < m_XmlSingleItemArray.GetList().Count; Index++)
        {
            if (m_XmlSingleItemArray.GetList()[Index].IsEqual(Item))
            {
                return Index;
            }
        }
        return -1;
    }

    /// <summary>
    /// Adds up CalcSizeDokuItem over all single items. An empty list gives 0.
    /// </summary>
    private static long CalcSizeDoku(XmlElement_ReSyncVonPC_FotoDokuItem Doku)
	{
		long al_Total = 0;
		foreach (var al_FotoDokuEintrag in Doku.m_XmlSingleItemArray.GetList())
		{
			al_Total += al_FotoDokuEintrag.CalcSizeDokuItem();
		}
		return al_Total;
	}
}
