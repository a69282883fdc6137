/*
 * Gives CollectionView a ListView-style surface: fields holding ListView settings, ItemSelected
 * and ItemTapped events, and a ScrollTo without a group. Single selection is enforced, and the
 * selection command raises ItemSelected for non-null selections. CallItemTapped, which row tap
 * recognizers call, selects the item and raises ItemTapped inside m_VerhindereMultiTap.Execute.
 */
using System;
using Microsoft.Maui.Controls;
using SkiaSharp.Views.Maui.Controls;


namespace ObbeNex.Controls
{
    public class MFListViewBase : CollectionView
    {
        public bool IsGroupingEnabled;
        public SeparatorVisibility SeparatorVisibility;


        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        public bool HasUnevenRows = true;
        public double RowHeight = 2.0f;
        public bool IsPullToRefreshEnabled = true;

        public Color SeparatorColor = Microsoft.Maui.Graphics.Colors.Black;
        Base.CVerhindereMultiTap m_VerhindereMultiTap = new Base.CVerhindereMultiTap();

        public MFListViewBase() : base()
        {
            Init();
        }

        public MFListViewBase(ListViewCachingStrategy cachingStrategy) : base()
        {
            Init();
        }

        void Init()
        {
            SelectionMode = SelectionMode.Single;

            SelectionChangedCommand = new Command((object _o) =>
            {
                // Clearing the selection raises no ItemSelected.
                if (SelectedItem != null)
                {
                    // The index passed is -1 because no row position is computed.
                    ItemSelected?.Invoke(this, new SelectedItemChangedEventArgs(SelectedItem, -1));
                }
            });
        }

        public void CallItemTapped(object o)
        {
            m_VerhindereMultiTap.Execute(this, async () =>
            {
                // The item is selected before ItemTapped is raised, so handlers already see it as
                // SelectedItem.
                SelectedItem = o;

                ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, o, -1));
            });
        }


        public void ScrollTo(object item, ScrollToPosition position, bool animated)
        {
            object group = null;

            // A null group scrolls across the whole ungrouped item list.
            base.ScrollTo(item, group, position, animated);
        }
    }



}
