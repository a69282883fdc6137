/*
 * Builds the list row for one photo documentation item. The row stacks, top to bottom, an image or
 * sketch thumbnail, a word-wrapped text line and a sound icon, and adds an option button on the
 * right when the parent view asks for one. Each control binds to item properties by name and takes
 * the bound item itself ("." binding) as command parameter. A tap is forwarded to the matching
 * IFotoDokuClicked callback. Create wraps CreateMainCell in a DataTemplate factory, so every row
 * gets its own controls.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.ValueConverter;
using ObbeNex.XMLHelper;
using SkiaSharp;
using System;

namespace ObbeNex.AlmeNo
{
    public class DataTemplate_AlmeNoItem
    {
        /// <summary>
        /// Width and height request of each thumbnail.
        /// </summary>
        static int         ImageSize = 128;
        /// <summary>
        /// Shared by all rows; only used to load the sound icon.
        /// </summary>
        static GetImageSourceFromName Converter = new GetImageSourceFromName();

       

        public static CStackLayout CreateMainCell(IFotoDokuClicked ParentView)
        {
           
            LabelButton m_Text = MFViewCell.CreateTransparentLabelButton();
            m_Text.LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap;
            // The text and its visibility bind to item properties, so an item with empty text
            // hides the line.
            m_Text.SetBinding(Label.TextProperty, "m_TextZeile");
            m_Text.SetBinding(Label.IsVisibleProperty, "m_TextZeileIsVisible");
            m_Text.SetBinding(LabelButton.CommandParameterProperty,".");
            m_Text.Command = new Command((object Item) =>
            {
                // The type check ignores a command parameter that is not an item, for example
                // before the binding context is set.
                if (Item is XmlElement_ReSyncVonPC_FotoDoku_SingleItem)
                {
                    ParentView.OnTextClicked(Item as XmlElement_ReSyncVonPC_FotoDoku_SingleItem);
                }
            });

            CStackLayout sl = new CStackLayout()
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
            };

            // This order fixes the top-to-bottom layout: image, text, sound icon.
            sl.Add(CreateImage(ParentView), m_Text, CreateSoundIcon(ParentView));
            CStackLayout slRes = sl;

            // Only views whose HasOptions returns true get the horizontal wrapper with an option
            // button. CMFDokuView returns false, so its rows stay a single vertical stack.
            if (ParentView.HasOptions())
            {
                CShortcutImage btn = CCommon.CreateOptionButton();
                btn.VerticalOptions = LayoutOptions.Center;
                btn.SetBinding(MFImageButton.CommandParameterProperty, ".");
                btn.Command = new Command((object Item) =>
                {
                    if (Item is XmlElement_ReSyncVonPC_FotoDoku_SingleItem)
                    {
                        ParentView.OnItemOption(Item as XmlElement_ReSyncVonPC_FotoDoku_SingleItem);
                    }
                });
                slRes = new CStackLayout()
                {
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Padding = 0,
                };
                // The vertical stack goes left and the button right in the horizontal wrapper,
                // which replaces sl as the returned cell.
                slRes.Add(sl.GetMainView(), btn);
            }
            return slRes;
        }

        public static DataTemplate Create(IFotoDokuClicked ParentView)
        {
            // The lambda runs once per displayed cell and captures ParentView, so every row
            // reports to the same view.
            DataTemplate AdrDataTemplate = new DataTemplate(() =>
            {
                // Create views with bindings for displaying each property.
                return CreateMainCell(ParentView).GetMainView();
            });
            return AdrDataTemplate;
        }

        protected static SKImageButton_Base64 CreateImage(IFotoDokuClicked ParentView)
        {
            SKImageButton_Base64 Img = new SKImageButton_Base64(ParentView.GetMainParent())
            {
                WidthRequest = ImageSize,
                HeightRequest = ImageSize,
                Margin = new Thickness(5)
            };
            Img.ActivatePreviewMode();
            // Visibility binds to m_ImageCtrlVisible, which is also true for sketches without
            // photo data. The sketch flag and size therefore let the control draw a sketch without
            // any image data.
            Img.SetBinding(SKImageButton_Base64.ImageAsBase64Property, "m_ImageBase64");
            Img.SetBinding(SKImageButton_Base64.IsVisibleProperty, "m_ImageCtrlVisible");
            Img.SetBinding(SKImageButton_Base64.MarkierungenProperty, "m_Markierungen");
            Img.SetBinding(SKImageButton_Base64.IstSkizzeProperty, "m_IstSkizze");
            Img.SetBinding(SKImageButton_Base64.SkizzeSizeProperty, "m_SkizzeSize");
            Img.SetBinding(SKImageButton_Base64.CommandParameterProperty, ".");
            Img.Command = new Command((object Item) =>
            {
                XmlElement_ReSyncVonPC_FotoDoku_SingleItem Item1 = Item as XmlElement_ReSyncVonPC_FotoDoku_SingleItem;
                if (Item1 != null)
                {
                    // Reads the same stored flag that m_IstSkizze exposes, so sketches open the
                    // sketch viewer and photos the image page.
                    if (Item1.m_XmlIstSkizze.Value)
                    {
                        ParentView.OnSkizzeClicked(Item1);
                    }
                    else
                    {
                        ParentView.OnImageClicked(Item1);
                    }
                }
            });
            return Img;
        }

        protected static MFImageButton CreateSoundIcon(IFotoDokuClicked ParentView)
        {
            MFImageButton SoundImg = new MFImageButton()
            {
                WidthRequest = 4 * CCommon.DefaultListViewIconSize,
                HeightRequest = 4 * CCommon.DefaultListViewIconSize,
                Source = Converter.GetImageSource("ic_music.png"),
                Aspect = Aspect.AspectFit,
            };
            // Shown only when the item has sound data.
            SoundImg.SetBinding(MFImageButton.IsVisibleProperty, "m_SoundCtrlVisible");
            SoundImg.SetBinding(MFImageButton.CommandParameterProperty, ".");
            SoundImg.Command = new Command((object Item) =>
            {
                if (Item is XmlElement_ReSyncVonPC_FotoDoku_SingleItem)
                {
                    ParentView.OnSoundClicked(Item as XmlElement_ReSyncVonPC_FotoDoku_SingleItem);
                }
            });
            return SoundImg;
        }

    }
}
