/*
 * Builds the MAUI DataTemplate for one photo-documentation list cell. Each cell stacks, top to
 * bottom: a thumbnail, red error labels for the image and sound file names, a tappable caption and
 * a sound icon. All of these bind to item properties by name. Every command parameter is bound to
 * the cell's item itself. Each handler checks that the item is an XmlElement_FotoDoku_SingleItem
 * and forwards it to a callback of the CFotoDokuItemBaseView passed to Create. When that view has
 * options, the stack is placed in a horizontal row next to an option button.
 */
using PelbeRen.FotoDoku.Base;
using PelbeRen.FotoDoku.DocView;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.AlmeNo;

namespace PelbeRen.FotoDoku.DataTemplates
{
    internal class DataTemplate_FotoDokuItem
    {
        /// <summary>
        /// Width and height requested for each thumbnail.
        /// </summary>
        static int ImageSize = 128;
        /// <summary>
        /// One converter shared by all cells, used only to load the sound icon.
        /// </summary>
        static ObbeNex.ValueConverter.GetImageSourceFromName Converter = new ObbeNex.ValueConverter.GetImageSourceFromName();
        /// <summary>
        /// The view is captured by the template lambda, so all cells report clicks to the same
        /// view. The controls are created inside the lambda, so each cell gets its own instances.
        /// </summary>
        public static Microsoft.Maui.Controls.DataTemplate Create(CFotoDokuItemBaseView FotoDokuItemBaseView)
        {
            return new Microsoft.Maui.Controls.DataTemplate(() =>
            {
                ObbeNex.Controls.CLabel LabelImageLadenFehler = ObbeNex.Controls.MFViewCell.CreateTransparentLabel("");
                LabelImageLadenFehler.LineBreakMode = Microsoft.Maui.LineBreakMode.TailTruncation;
                LabelImageLadenFehler.TextColor = Microsoft.Maui.Graphics.Colors.Red;
                // The text is derived from m_ImageFilename by
                // CConverterFromFileName_TextNichtGeladen. Visibility is bound separately to
                // m_IsLabelImageLadenFehlerVisible.
                LabelImageLadenFehler.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "m_ImageFilename", converter: new CConverterFromFileName_TextNichtGeladen());
                LabelImageLadenFehler.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_IsLabelImageLadenFehlerVisible");

                ObbeNex.Controls.CLabel LabelSoundLadenFehler = ObbeNex.Controls.MFViewCell.CreateTransparentLabel("");
                LabelSoundLadenFehler.LineBreakMode = Microsoft.Maui.LineBreakMode.TailTruncation;
                LabelSoundLadenFehler.TextColor = Microsoft.Maui.Graphics.Colors.Red;
                LabelSoundLadenFehler.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "m_SoundFilename", converter: new CConverterFromFileName_TextNichtGeladen());
                LabelSoundLadenFehler.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_IsLabelSoundLadenFehlerVisible" /* darf nur Eins vom Anderen sein */);

                LabelButton LabelButtonTextZeile = ObbeNex.Controls.MFViewCell.CreateTransparentLabelButton();
                // WordWrap lets the caption use several lines, while the error labels are
                // truncated at the end.
                LabelButtonTextZeile.LineBreakMode = Microsoft.Maui.LineBreakMode.WordWrap;
                LabelButtonTextZeile.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "m_TextZeile");
                LabelButtonTextZeile.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_TextZeileIsVisible");
                // Binding to "." passes the whole item to the command.
                LabelButtonTextZeile.SetBinding(LabelButton.CommandParameterProperty, ".");
                // Parameters of any other type are ignored.
                LabelButtonTextZeile.Command = new Microsoft.Maui.Controls.Command(Item =>
                {
                    if (Item is PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem)
                    {
                        FotoDokuItemBaseView.OnBeschriftungClicked(Item as PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem);
                    }
                });

                CStackLayout stl = new CStackLayout
                {
                    Orientation = Microsoft.Maui.Controls.StackOrientation.Vertical,
                    VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
                    HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
                    Padding = 0
                };

                stl.Add(CreateImage(FotoDokuItemBaseView),
                        LabelImageLadenFehler,
                        LabelSoundLadenFehler,
                        LabelButtonTextZeile,
                        CreateSoundIcon(FotoDokuItemBaseView));

                // HasOptions is read each time a cell is built, so the option button appears in
                // every cell or in none.
                if (FotoDokuItemBaseView.HasOptions())
                {
                    var btnOption = ObbeNex.Base.CCommon.CreateOptionButton();
                    btnOption.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
                    // The option command also receives the cell's item.
                    btnOption.SetBinding(ObbeNex.Base.MFImageButton.CommandParameterProperty, ".");
                    btnOption.Command = new Microsoft.Maui.Controls.Command(Item =>
                    {
                        if (Item is PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem)
                        {
                            FotoDokuItemBaseView.OnItemOption(Item as PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem);
                        }
                    });

                    CStackLayout cslParent = new CStackLayout
                    {
                        Orientation = Microsoft.Maui.Controls.StackOrientation.Horizontal,
                        VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
                        HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
                        Padding = 0
                    };

                    // The inner stack is added through GetMainView, and the row's own main view
                    // becomes the cell content.
                    cslParent.Add(stl.GetMainView(), btnOption);

                    return cslParent.GetMainView();
                }
                else
                    return stl.GetMainView();
            });
        }

        /// <summary>
        /// Erstellt die Vorschau-Ansicht mit dem übergebenen Bild etc.
        /// </summary>
        /// <param name="FotoDokuItemBaseView"></param>
        /// <returns></returns>
        protected static ImageWithFingerPaintButton CreateImage(CFotoDokuItemBaseView FotoDokuItemBaseView)
        {
            // The view is handed to the control as its owning page, so the control's helper uses
            // the view's heading label.
            var img = new ImageWithFingerPaintButton(FotoDokuItemBaseView)
            {
                WidthRequest = ImageSize,   // Zum Testen setze ich das bezüglich der Größe Skizze-Speicherung
                HeightRequest = ImageSize  // wird der im ImageWithZoom überschrieben und das ist bei Skizzen nicht erwünscht 
            };
            img.ActivatePreviewMode();
            // humm, gutes Problem, die Bindung der jeweiligen Eigenschaften muss für jede Zelle seperat geschehen !?
            img.SetBinding(ImageWithFingerPaintButton.ImageFilenameProperty, "m_ImageFilename");
            // The bound paths reach the thumbnail through UpdateMarkierungen.
            img.SetBinding(ImageWithFingerPaintButton.MarkierungenProperty, "m_Markierungen");
            img.SetBinding(ImageWithFingerPaintButton.IstSkizzeProperty, "m_IstSkizze");
            // Feeds the control's GetGroesse, which gives the base the sketch size.
            img.SetBinding(ImageWithFingerPaintButton.SkizzeSizeProperty, "m_SkizzeSize");

            // Hides the thumbnail when the item's m_ImageCtrlVisible is false, for example for a
            // sound-only item.
            img.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_ImageCtrlVisible");

            img.SetBinding(ImageWithFingerPaintButton.CommandParameterProperty, ".");

            // TapGestureRecognizer im ImageWithFingerPaint ist da im Angebot - aber nicht in den Doku Viewcells !?
            img.Command = new Microsoft.Maui.Controls.Command(Item =>
            {
                // Sketch or photo is chosen from the item's m_XmlIstSkizze, not from the control's
                // bound m_IstSkizze. Sketches go to OnSkizzeClicked, and everything else goes to
                // OnImageClicked.
                if (Item is PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem)
                {
                    PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem ItemDoku = Item as PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem;
                    if (ItemDoku.m_XmlIstSkizze.Value == true)
                        FotoDokuItemBaseView.OnSkizzeClicked(ItemDoku);
                    else
                        FotoDokuItemBaseView.OnImageClicked(ItemDoku);
                }
            });
            return img;
        }

        protected static ObbeNex.Base.MFImageButton CreateSoundIcon(CFotoDokuItemBaseView FotoDokuItemBaseView)
        {
            var img = new ObbeNex.Base.MFImageButton();
            // The icon is four times the default list icon size on each side.
            img.WidthRequest = 4 * CCommon.DefaultListViewIconSize;
            img.HeightRequest = 4 * CCommon.DefaultListViewIconSize;

            img.Source = Converter.GetImageSource("ic_music.png");
            img.Aspect = Microsoft.Maui.Aspect.AspectFit;
            // Shown only while the item's m_SoundCtrlVisible is true.
            img.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_SoundCtrlVisible");
            img.SetBinding(ObbeNex.Base.MFImageButton.CommandParameterProperty, ".");

            // TapGestureRecognizer im ImageWithFingerPaint ist da im Angebot - aber nicht in den Doku Viewcells !?
            img.Command = new Microsoft.Maui.Controls.Command(Item =>
            {
                // A tap hands the item to OnSoundClicked.
                if (Item is PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem)
                {
                    FotoDokuItemBaseView.OnSoundClicked(Item as PelbeRen.FotoDoku.XmlElement.XmlElement_FotoDoku_SingleItem);
                }
            });
            return img;
        }

    }
}
