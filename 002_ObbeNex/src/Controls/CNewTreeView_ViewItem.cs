/*
 * Holds the tree's data model and its per-row view state. CNewTreeViewNode is the persistent node
 * whose expanded flag survives collapsing. CNewTreeView_ViewItem is one visible row, recreated
 * whenever its parent expands, and it links the node to its display parent, its sibling nodes and
 * its indent for painting.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.Base;

namespace ObbeNex.Controls
{
    public class CNewTreeViewNode
    {
        public string m_Label;
        /// <summary>
        /// Read when rows are built and flipped by ToggleExpand; a collapsed node's children get no
        /// rows.
        /// </summary>
        public bool m_bExpanded = false;
        public List<CNewTreeViewNode> m_Children = new List<CNewTreeViewNode>();
        public bool m_bInitialSelect = false;
        
        public CNewTreeViewNode(string _Label)
        {
            m_Label = _Label;
        }

        /// <summary>
        /// Searches only the direct children for an exact label match and returns the first one, or
        /// null.
        /// </summary>
        public CNewTreeViewNode FindChildByName(string Name)
        {
            foreach (CNewTreeViewNode CurrNode in m_Children)
            {
                if (CurrNode.m_Label == Name)
                {
                    return CurrNode;
                }
            }
            return null;
        }



    }

    public class CNewTreeView_ViewItem : BindableObject
    {
        // some static properties which you can use for binding

        public static readonly BindableProperty ItemIsSelectedProperty =
            BindableProperty.Create("ItemIsSelected", typeof(bool), typeof(CNewTreeView_ViewItem), null);

        /// <summary>
        /// The parent is a view item, while the siblings are model nodes, because the painter only
        /// needs to know whether a sibling exists.
        /// </summary>
        public CNewTreeView_ViewItem m_ParentNode;
        public CNewTreeViewNode m_PrevNode;
        public CNewTreeViewNode m_Node;
        public CNewTreeViewNode m_NextNode;
        public CNewTreeView m_TreeView;
        public int m_nIndent;

        // some readonly accessor properties
        public CNewTreeView_ViewItem m_ViewItem { get { return this; } } // could encapsulate all View Elements of the item.
        public string m_Text => m_Node.m_Label;
        public bool ItemIsSelected
        {
            get => (bool)GetValue(ItemIsSelectedProperty);
            set => SetValue(ItemIsSelectedProperty, value);
        }
        /// <summary>
        /// The highlight behind the label: blue when selected, transparent otherwise.
        /// </summary>
        public Color BkColor => ((ItemIsSelected == true) ? MFColors.m_MFBlau : Colors.Transparent);

        // Constructor

        public CNewTreeView_ViewItem(CNewTreeView _TreeView, int _nIndent, CNewTreeView_ViewItem _ParentNode, CNewTreeViewNode _PrevNode, CNewTreeViewNode _Node, CNewTreeViewNode _NextNode)
        {
            m_TreeView = _TreeView;
            m_nIndent = _nIndent;
            m_ParentNode = _ParentNode;
            m_PrevNode = _PrevNode;
            m_Node = _Node;
            m_NextNode = _NextNode;
        }

    }
}
