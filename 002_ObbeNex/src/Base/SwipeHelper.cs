/*
 * Builds swipe actions for list cells. InitContextActions wraps a cell view in a SwipeView that
 * carries the given items on its right side. CreateSwipeItemForListViewItem makes a SwipeItemView
 * that shows an icon from the named image resource between two colored spacer boxes. The older
 * variant instead creates a plain SwipeItem with that icon. Both bind their command parameter to
 * the item's binding context and pass it to the supplied action. The constants name the image
 * resources used for these actions.
 */
using System;
using ObbeNex.ValueConverter;

namespace ObbeNex.Base
{
    public static class SwipeHelper
    {
        public const string m_imgDetails = "swipe_details.png";
        public const string m_imgExternOeffnen = "swipe_extern_oeffnen.png";
        public const string m_imgLoeschen = "swipe_loeschen.png";
        public const string m_imgOeffnen = "swipe_oeffnen.png";
        public const string m_imgTeilen = "swipe_teilen.png";
        public const string m_imgUmbenennen = "swipe_umbenennen.png";

        public const string m_imgDateiAufTermin = "swipe_datei_auftermin.png";
        public const string m_imgDateiInterneMail = "swipe_datei_imail.png";
        public const string m_imgDateiInterneMailChat = "swipe_datei_imail_chat.png";

        /// <summary>
        /// vwCell is passed by ref so the caller's variable is replaced by the wrapper; null or
        /// empty items leave the cell as it was.
        /// </summary>
        public static void InitContextActions(ref View vwCell, SwipeItems? SwipeActions)
        {
            if((SwipeActions==null) || (SwipeActions.Count==0))
                return;

            vwCell = new Microsoft.Maui.Controls.SwipeView()
            {
                Content = vwCell,
                RightItems = SwipeActions,
            };
        }

        /// <summary>
        /// Narrow colored box, half the default control font size wide, placed on each side of the
        /// icon.
        /// </summary>
        static View CreatePlatzhalter()
        {
            return new ObbeNex.Controls.CBoxView()
            {
                Color = MFColors.m_MFBlau,
                WidthRequest = CCommon.DefaultCtrlFontSize/2
            };
        }
        public static Microsoft.Maui.Controls.ISwipeItem CreateSwipeItemForListViewItem(string Text, string strImgRes, Action<object>  fct)
        {
            SwipeItemView vwSwipeItem= new SwipeItemView();
            if(string.IsNullOrEmpty(strImgRes)==false)
            {
                // The icon is held to a fixed square of twice the default control font size, with
                // AspectFit keeping its proportions inside it.
                vwSwipeItem.Content = new Microsoft.Maui.Controls.HorizontalStackLayout()
                {
                    Children =
                    {
                        CreatePlatzhalter(),

                        new Image
                        {
                            MinimumHeightRequest= 2*CCommon.DefaultCtrlFontSize,
                            MaximumHeightRequest= 2*CCommon.DefaultCtrlFontSize,
                            MinimumWidthRequest= 2*CCommon.DefaultCtrlFontSize,
                            MaximumWidthRequest= 2*CCommon.DefaultCtrlFontSize,
                            
                            Aspect = Aspect.AspectFit,
                            Source = ValueConverter.GetImageSourceFromName.Current.GetImageSource(strImgRes)!,
                        },

                        CreatePlatzhalter()                        
                    }
                };
            }
            else
            {
                // The text-only fallback is reached only with an empty image name, and the
                // assertion flags that case.
                CObject.ASSERT(false);
                vwSwipeItem.Content=Controls.MFViewCell.CreateTransparentLabel(Text);
            }

            // Both the content and the item get the swipe background, so no other color shows
            // around the content.
            vwSwipeItem.Content.BackgroundColor = MFColors.m_BackgroundColorSwipe;
            vwSwipeItem.BackgroundColor = MFColors.m_BackgroundColorSwipe;
            
            // "." binds CommandParameter to the binding context itself, so the action receives the
            // data object behind the cell.
            vwSwipeItem.SetBinding(SwipeItemView.CommandParameterProperty, ".");
            vwSwipeItem.Command = new Command<object>((Action<object>)((Object Item)=>
            {
                fct((Object)Item);
            
            }));            
            return vwSwipeItem;
        }

        /// <summary>
        /// Uses SwipeItem, a MenuItem, so the icon goes into IconImageSource and the parameter is
        /// bound through MenuItem.CommandParameterProperty.
        /// </summary>
        public static Microsoft.Maui.Controls.ISwipeItem CreateSwipeItemForListViewItem_Old(string Text, string strImgRes, Action<object>  fct)
        {
            SwipeItem swipeitemFavorite = new SwipeItem();
            if(string.IsNullOrEmpty(strImgRes)==false)
                swipeitemFavorite.IconImageSource = GetImageSourceFromName.Current.GetImageSource(strImgRes);
            else
            {
                CObject.ASSERT(false);
                swipeitemFavorite.Text = Text;
            }
            swipeitemFavorite.BackgroundColor=MFColors.m_BackgroundColorSwipe;
            swipeitemFavorite.SetBinding(MenuItem.CommandParameterProperty, ".");
            swipeitemFavorite.Command = new Command<object>((Action<object>)((Object Item)=>
            {
                fct((Object)Item);
            
            }));            
            return swipeitemFavorite;
        }
    }
}
