/*
 * A view that shows a document's text lines as a scrolling list. m_TextZeilenArray is handed to
 * the list only in AfterLoadData_UITask, so it must be filled by the time loading finishes.
 */
using System.Collections.Generic;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using Microsoft.Maui.Controls;

namespace PelbeRen.Dokument.DocView
{
	public class CDokumentBaseTextZeilenView : CView
	{
		public List<CTextZeile> m_TextZeilenArray;
		public CTextZeilenListView m_ListView = new CTextZeilenListView();

		public CDokumentBaseTextZeilenView(CDocument _Doc) : base(_Doc)
		{
		}

		protected virtual DataTemplate CreateDataTemplate()
		{
			return CSimpleListEntry_OneLineLeftRight.CreateDataTemplate();
		}
		protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
		{
			// This assigns the method itself, not its result, so an override of CreateDataTemplate
			// replaces the list's default template.
			m_ListView.ItemTemplate = CreateDataTemplate;
			Parent.Add(m_ListView);
		}


		protected override void AfterLoadData_UITask()
		{
			base.AfterLoadData_UITask();
			m_ListView.SetGesamtArray(m_TextZeilenArray);
		}
	}
}
