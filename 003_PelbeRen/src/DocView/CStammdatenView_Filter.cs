using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.DocView
{
	abstract public partial class CStammdatenView<TItem>
	{
		/// <summary>
		/// Second part of the structure-tree filter tab: takes over the node chosen in the tree.
		/// </summary>
		public partial class CTabHeaderCtrlItem_Strukturbaum_Stammdaten
		{
			/// <summary>
			/// Stores the chosen node (null = nothing chosen) as the filter and marks the filter page as
			/// changed, so OK accepts it and cancel restores the saved selection.
			/// </summary>
			private void OnSelChangedFilter(object sender, CNewTreeViewNode_Strukturbaum Node)
			{
				if (Node == m_CurSelStrukturBaum)
				{
					return;
				}

				m_CurSelStrukturBaum = Node;
				m_bFilterChanged = true;
				if (m_ParentPageBaseWithProgress is CFilterMainPage FilterPage)
				{
					FilterPage.OnFilterChanged();
				}
			}
		}
	}
}
