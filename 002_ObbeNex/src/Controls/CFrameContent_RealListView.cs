/*
 * Base for frame sections whose body is a list view over items of type T. Subclasses supply the
 * items through GetGesamtArray and react to taps in OnItemSelected. The list view is created once,
 * on first request, and OnDataChanged reloads it.
 */
using System;
using System.Collections.Generic;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace ObbeNex.Controls
{
    public abstract class CFrameContent_RealListView<T> : DocView.CFrameContent where T: class
    {
        MFListView<T> m_ListView;
        Func<DataTemplate> m_DataTemplateFactory;
        protected abstract List<T> GetGesamtArray();
        protected abstract void OnItemSelected(T item);
        public CFrameContent_RealListView(PageBaseWithProgress _Parent, string _FrameTitle, Func<DataTemplate> _DataTemplateFactory) : base(_Parent, _FrameTitle)
        {
            m_DataTemplateFactory = _DataTemplateFactory;
        }
        /// <summary>
        /// The view is created lazily and then reused, so the tap handler is attached only once.
        /// </summary>
        protected override View CreateContent()
        {
            if (m_ListView == null)
            {
                m_ListView = new MFListView<T>
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    ItemTemplate = m_DataTemplateFactory,
                    ItemsSource = GetGesamtArray()
                };

                m_ListView.ItemTapped += OnItemTapped;
            }
            return m_ListView;
        }

        /// <summary>
        /// Clearing ItemsSource first forces a full rebind even when GetGesamtArray returns the
        /// same list instance. Before the view exists this does nothing.
        /// </summary>
        public void OnDataChanged()
        {
            if (m_ListView != null)
            {
                m_ListView.ItemsSource = null;
                m_ListView.ItemsSource = GetGesamtArray();
            }
        }

        private void OnItemTapped(object sender, ItemTappedEventArgs args)
        {
            if (args != null && args.Item != null)
            {
                // Taps on items that are not of type T are ignored.
                if (args.Item is T)
                {
                    OnItemSelected(args.Item as T);
                    return;
                }
            }
        }
    }

}
