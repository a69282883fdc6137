/*
 * Builds a vertical CarouselView that works as a wheel picker. The constructor reads the number of
 * outer rows from the picker data, sizes the view from it, and creates one item for each index up
 * to the data's maximum count. It preselects the item that matches the start index and binds each
 * item's text, colour and border thickness through a template. When the current item changes, the
 * handler stores the item's index, reports it through OnChangedIndex, and makes both the new and
 * the previous item refresh their bindings.
 */
using ObbeNex.Base;
using System;
using System.Collections.Generic;
using static System.Collections.Specialized.BitVector32;
using static System.Net.Mime.MediaTypeNames;


namespace ObbeNex.Controls
{
    public class CWheelPicker_CarouselView : CarouselView
    {
        /// <summary>
        /// Must be non-null before construction, because ZusatzZeilen and the item loop dereference
        /// it with the null-forgiving operator.
        /// </summary>
        internal CWheelPickerData? m_Data;

        /// <summary>
        /// Zeilen außerhalb, wenn die Liste angezeigt wird
        /// </summary>
        public int ZusatzZeilen => m_Data!.GetZusatzZeilenAnzahlAussen();


        // Wieviel Zeilen sind auf dem Display sichtbar
        public int GesamtZeilen => 2 * ZusatzZeilen + 1;


        /// <summary>
        /// Starts as the constructor argument and is overwritten by the current-item handler with
        /// the index of each newly selected item.
        /// </summary>
        public int m_nCurIndex;

        public event EventHandler<int>? OnChangedIndex;


        public CWheelPicker_CarouselView(int _nCurIndex, CWheelPickerData? _Data)
        {
            m_nCurIndex = _nCurIndex;
            m_Data = _Data;

            // Each visible row gets twice the font size. For example, with ZusatzZeilen = 2 there
            // are 5 rows, so the height is 10 × DefaultCtrlFontSize.
            this.HeightRequest = GesamtZeilen * 2 * CCommon.DefaultCtrlFontSize;

            this.VerticalOptions = LayoutOptions.Center;
            this.HorizontalOptions = LayoutOptions.FillAndExpand;
            this.ItemsLayout = (LinearItemsLayout)LinearItemsLayout.Vertical;
            // With ZusatzZeilen = 2 the inset is 4 font sizes, which is exactly the 2 outer rows
            // of 2 font sizes each above and below the centred item.
            this.PeekAreaInsets = new Thickness(2 * ZusatzZeilen * CCommon.DefaultCtrlFontSize);




            List<CWheelPickerViewItem> Items = new List<CWheelPickerViewItem>();
            // If m_nCurIndex lies outside 0 to GetMaxCount()−1, no item is preselected here.
            for (int i = 0; i < m_Data!.GetMaxCount(); i++)
            {
                CWheelPickerViewItem item = new(this, i);
                Items.Add(item);
                if (i == m_nCurIndex)
                {
                    this.CurrentItem = item;
                }
            }

            this.ItemsSource = Items;

            this.ItemTemplate = new DataTemplate(() =>
            {
                Microsoft.Maui.Controls.Label s1 = CCommon.CreateTextLabel("");
                // The paths bind by name to the item members m_Text and m_TextColor, so renaming
                // those members silently breaks the display.
                s1.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "m_Text");
                s1.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, "m_TextColor");
                s1.HorizontalOptions = LayoutOptions.Center;

                Border elsaNiaBorder = new()
                {
                    Content = s1
                };

                elsaNiaBorder.StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle()
                {
                    CornerRadius = 5
                };
                elsaNiaBorder.Stroke = MFColors.m_MFBlau;
                elsaNiaBorder.Padding = 2;
                elsaNiaBorder.SetBinding(Border.StrokeThicknessProperty, "m_BorderThickness");

                return elsaNiaBorder;
            });




            // CurrentItem can arrive as null, and the type check skips that case without changing
            // m_nCurIndex.
            this.CurrentItemChanged += (object? o, CurrentItemChangedEventArgs e) =>
            {

                // Evtl. doch ein bug, denn auch ein null wird zurückgegebn
                if (e.CurrentItem is CWheelPickerViewItem t)
                {
                    this.m_nCurIndex = t.m_Index;
                    OnChangedIndex?.Invoke(this, m_nCurIndex);
                    // Dadurch wird der neue Eintrag ja wieder neu angezeigt
                    t.InvokePropertyChange();
                    // Auch den alten Eintrag aktualisieren
                    (e.PreviousItem as CWheelPickerViewItem)?.InvokePropertyChange();
                }

            };


        }


        /// <summary>
        /// This only scrolls to make the item visible; it does not assign m_nCurIndex itself.
        /// </summary>
        public void SetNewIndex(int NewIndex)
        {
            this.ScrollTo(NewIndex, position: ScrollToPosition.MakeVisible, animate: true);
        }

        public void AddTouchEffekt()
        {
            
        }

        public void RemoveTouchEffekt()
        {
            
        }

        void md(object? o, CurrentItemChangedEventArgs e)
        {

            // Evtl. doch ein bug, denn auch ein null wird zurückgegebn
            if (e.CurrentItem is CWheelPickerViewItem t)
            {
                this.m_nCurIndex = t.m_Index;
                OnChangedIndex?.Invoke(this, m_nCurIndex);
                // Dadurch wird der neue Eintrag ja wieder neu angezeigt
                t.InvokePropertyChange();
                // Auch den alten Eintrag aktualisieren
                (e.PreviousItem as CWheelPickerViewItem)?.InvokePropertyChange();
            }

        }







    }

}
