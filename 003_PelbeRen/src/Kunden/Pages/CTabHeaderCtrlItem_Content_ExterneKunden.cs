/*
 * Provides a tab titled "Kunden" that lists the customers of a given XML list as CKundenZeile
 * rows. Selecting a row opens that customer's content from the parent page.
 */
using PelbeRen.Kunden.DocView;
using PelbeRen.Kunden.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;

namespace PelbeRen.Kunden.Pages
{
	public class CTabHeaderCtrlItem_Content_ExterneKunden : CTabHeaderCtrlItem_ListView<CKundenZeile>
	{
		XmlElementValueList_ComplexData<XmlElementKunde> m_XmlKunden;
		PageBaseWithProgress m_ParentContentPage;

		public CTabHeaderCtrlItem_Content_ExterneKunden(PageBaseWithProgress _ParentContentPage, XmlElementValueList_ComplexData<XmlElementKunde> _XmlKunden)
			: base("Kunden", null)
		{
			m_XmlKunden = _XmlKunden;
			m_ParentContentPage = _ParentContentPage;
		}

		protected override DataTemplate CreateDataTemplate()
		{
			return CSimpleListEntry.CreateDataTemplate();
		}

		protected override void SetItemSource()
		{
			// The row list is built anew on each call and follows the order of GetList.
			List<CKundenZeile> data = new List<CKundenZeile>();
			foreach (XmlElementKunde Kunde in m_XmlKunden.GetList())
			{
				data.Add(new CKundenZeile(Kunde));
			}

			m_ListView.ItemsSource = data;
		}

		protected override void OnItemSelected(CKundenZeile Item)
		{
			// The content is opened on the parent page, not on the tab.
			Item.m_Kunde.ShowContent(m_ParentContentPage);
		}
	}
}
