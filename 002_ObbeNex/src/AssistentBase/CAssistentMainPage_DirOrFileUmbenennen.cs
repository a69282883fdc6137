/*
 * Concrete rename wizard titled "Umbennenen"; after the base's existence checks, its operation
 * simply calls m_Item.Rename with the new name.
 */
using ObbeNex.Controls;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.AssistentBase
{
	public class CAssistentMainPage_DirOrFileUmbenennen : CAssistentMainPage_DirOrFileRenameBase
	{
		public CAssistentMainPage_DirOrFileUmbenennen(CDocument _Doc, CListViewItemFile _Item) : base (_Doc, _Item, "Umbennenen")
		{
		}

		protected override void DoOperationCanThrow(string NewName)
		{
			m_Item.Rename(NewName);
		}
	}
}
