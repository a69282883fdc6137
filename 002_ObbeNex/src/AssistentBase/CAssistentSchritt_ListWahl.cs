/*
 * Base for wizard steps that let the user pick one item of type T from an MFListView.
 * OnFirstEnterPage creates the list with the subclass template and routes selection to
 * OnItemSelected. UpdateUI binds the data once through SetItemSource. OnReEnter restores and
 * centres the previous selection.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
namespace ObbeNex.AssistentBase
{
    public abstract class CAssistentSchritt_ListWahl<T> : CAssistentSchritt
    {
        protected MFListView<T> m_ListView;

        public CAssistentSchritt_ListWahl(CAssistentMainPage _Parent, string _Kurzbezeichnung) : base(_Parent, _Kurzbezeichnung)
        {

        }

        public override void OnReEnter()
        {
            object selectedItem = GetSelectedItem_H();

            // Setting SelectedItem to null first makes the reassignment a real change of value
            // rather than assigning the same item again.
            if (selectedItem != null)
            {
                m_ListView.SelectedItem = null;
                m_ListView.SelectedItem = selectedItem;
                m_ListView.ScrollTo(selectedItem, ScrollToPosition.Center, false);
            }

        }
        protected abstract DataTemplate CreateDataTemplate();
        protected abstract void SetItemSource();
        public override void OnFirstEnterPage()
        {
            base.OnFirstEnterPage();
            m_ListView = new MFListView<T>();
            m_ListView.ItemTemplate = new Func<DataTemplate>(() => CreateDataTemplate());
            m_ListView.ItemSelected += ListView_ItemSelected;
        }
        protected virtual void OnItemSelected(T Item) { }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            OnItemSelected((T)e.SelectedItem);
        }

        private object GetSelectedItem_H()
        {
            if (m_ListView == null) return null;
            return m_ListView.SelectedItem;
        }
        /// <summary>
        /// Returns default(T) when the list does not exist yet, nothing is selected, or the
        /// selection is not a T.
        /// </summary>
        public T GetSelectedItem()
        {
            object selectedItem = GetSelectedItem_H();

            if (selectedItem != null && selectedItem is T)
            {
                return (T)selectedItem;
            }
            return default(T);
        }
        /// <summary>
        /// Needs m_ListView, so OnFirstEnterPage must come first; SetItemSource runs only while no
        /// ItemsSource has been assigned.
        /// </summary>
        public override void UpdateUI()
        {
            base.UpdateUI();

            if (m_ListView.ItemsSource == null)
            { // nur wenn die Daten noch nicht eingebunden wurden -
              // SetItemSource gelegentlich am Ende aufrufen geht schief !
                SetItemSource();
            }
        }
    }
}
