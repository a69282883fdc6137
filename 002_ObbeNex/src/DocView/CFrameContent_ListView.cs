/*
 * Generic base that shows a list of items as tappable text labels in a vertical stack. Derived
 * classes supply the items, the text for each item and the reaction to a tap. The stack is built
 * on the first CreateContent call and reused on later calls.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace ObbeNex.DocView
{
    public abstract class CFrameContent_ListView<T> : CFrameContent
    {
        public CFrameContent_ListView(PageBaseWithProgress _Parent, string _FrameTitle) : base(_Parent, _FrameTitle)
        {
        }

        protected abstract List<T> GetGesamtArray();



        protected virtual void InitMainParent()
        {
            m_MainParent.Orientation = StackOrientation.Vertical;
            m_MainParent.HorizontalOptions = LayoutOptions.FillAndExpand;
            // The list from GetGesamtArray is read only here, so items added later do not appear
            // in a stack that is already built. Each loop iteration captures its own Item, so
            // every label reports the item it shows.
            foreach (var Item in GetGesamtArray())
            {
                var lbl = CCommon.CreateTextLabel(GetText(Item));
                CCommon.AddTapGesture(lbl, () => OnItemSelected(Item));
                m_MainParent.Add(lbl);
            }
        }

        protected abstract void OnItemSelected(T Item);

        protected abstract string GetText(T Item);

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            OnItemSelected((T)e.SelectedItem);
        }

        CStackLayout m_MainParent;

        protected override View CreateContent()
        {
            // The stack is built only once; later calls return the same view.
            if (m_MainParent == null)
            {
                m_MainParent = new CStackLayout();
                InitMainParent();
            }

            return m_MainParent.GetMainView();
        }
    }
}
