/*
 * Builds the row template for the gallery list. Each row stacks three parts: a heading, an
 * optional error text line, and a line of up to three picture cells. The cells are Left, Center
 * and Right, and each binds to properties whose names end in that suffix, so the row's binding
 * context must provide ImageTextLine_Left, IsSelected_Center, m_ThumbnailData_Right and similar
 * properties. A tap on a cell reports the row object and the column index 0 to 2 to the
 * IGalleryView, so the view can tell which of the three pictures was meant.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using Microsoft.Maui.Controls;
using PlattformSpecific.GalleryAccess;
using static System.Runtime.InteropServices.JavaScript.JSType;
using static ObbeNex.Base.CCommon;

namespace ObbeNex.GalleryAccess
{
    class DataTemplate_GalleryAccess : DataTemplate_UeberschriftZeitKlassifizierung
    {
        public const int ImageSize = 128;
		public static DataTemplate Create(IGalleryView GalleryView)
		{
			// Local factory that the DataTemplate calls once for each row view it creates.
			object Build()
			{
				CLabel lblSelectedText = MFViewCell.CreateTransparentLabel("");
				lblSelectedText.LineBreakMode = LineBreakMode.TailTruncation;
				lblSelectedText.SetBinding(Label.TextProperty, "ErrorTextLine");
				lblSelectedText.SetBinding(VisualElement.IsVisibleProperty, "HasErrorTextLine");

                // Three equal star columns give each picture cell one third of the row width.
                CNewGrid GridNew = new CNewGrid
                {
                    VerticalOptions = LayoutOptions.Fill,
                    HorizontalOptions = LayoutOptions.Fill
                };
                 
				GridNew.RowDefinitions.Add(new RowDefinition() { Height = GridLength.Auto });
                GridNew.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
                GridNew.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });
				GridNew.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Star });

				AddSubCell(GridNew, "Left", 0, GalleryView);
				AddSubCell(GridNew, "Center", 1, GalleryView);
				AddSubCell(GridNew, "Right", 2, GalleryView);

				// The whole picture line is hidden for rows that only carry a heading or error
				// text.
				GridNew.SetBinding(VisualElement.IsVisibleProperty, "HasImageLine");

				CNewGrid GridAll = new CNewGrid
				{
					VerticalOptions = LayoutOptions.Fill,
					HorizontalOptions = LayoutOptions.Fill,
					BackgroundColor = MFColors.m_ColorWindowBackground
				};

				GridAll.AddColumnDefinition(GridLength.Star);
                GridAll.AddRowDefinition(GridLength.Auto);
                GridAll.AddRowDefinition(GridLength.Auto);
                GridAll.AddRowDefinition(GridLength.Auto);

                // Row 0 holds the heading from the base template, row 1 holds the error text and
                // row 2 holds the picture line.
                GridAll.Add(CreateLabelUeberschrift(), 0, 0);
                GridAll.Add(lblSelectedText, 0, 1);
                GridAll.Add(GridNew, 0, 2);

                return GridAll;
			}
			return new DataTemplate(Build);
        }

        /// <summary>
        /// Width and height both bind to m_WidthHeightRequest, so the preview stays square. The
        /// image data comes from m_ThumbnailData_ plus the suffix.
        /// </summary>
        private static View CreateImage(string ZusatzBindingName)
        {
			ImagePreview imgPreview = new ImagePreview
			{
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.CenterAndExpand,
			};
			imgPreview.ActivatePreviewMode();

			imgPreview.SetBinding(VisualElement.WidthRequestProperty, "m_WidthHeightRequest");
			imgPreview.SetBinding(VisualElement.HeightRequestProperty, "m_WidthHeightRequest");
			imgPreview.SetBinding(ImagePreview.SourceDataProperty, "m_ThumbnailData_" + ZusatzBindingName);
            return imgPreview;
        }

        private static void AddSubCell(CNewGrid DataGrid, string ZusatzBindingName, int Column, IGalleryView GalleryView)
        {
            View vw = CreateSubCell(ZusatzBindingName, Column, GalleryView);
            DataGrid.Add(vw, Column, 0);
        }

		/// <summary>
		/// The command parameter is bound to ".", which is the row's whole binding context, and the
		/// column is captured here. ShowPress finishes its press feedback before the tap is
		/// forwarded.
		/// </summary>
		private static void AddTapGesture(View vw, int Column, IGalleryView GalleryView)
        {
            TapGestureRecognizer oTap = new TapGestureRecognizer();

			oTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
			oTap.Command = new Command(async (object? Item) =>
			{
                await CCommon.ShowPress(vw);
                GalleryView.OnTapItem(Item, Column);
                return;
			});

			vw.GestureRecognizers.Add(oTap);
            // The same recognizer is also attached to each direct child View of a container view.
            // This means a tap on the checkbox, label or image inside the inner grid still reaches
            // the command.
            if (vw is ICollection<IView> childCollection)
            {
                foreach (var child in childCollection)
                {
                    if (child is View childView)
                        childView.GestureRecognizers.Add(oTap);
                }
            }
        }

        private static View CreateSubCell(string ZusatzBindingName, int Column, IGalleryView GalleryView)
        {
            Border oBorder = new Border();

			oBorder.BackgroundColor = Colors.Transparent;
			// Six units of horizontal padding keep neighbouring cells apart, and the transparent
			// stroke and background leave the border invisible.
			oBorder.Padding = new Microsoft.Maui.Thickness(6, 0);
            oBorder.Content = CreateSubCellH(ZusatzBindingName, Column, GalleryView);
			oBorder.Stroke = Colors.Transparent;
			AddTapGesture(oBorder, Column, GalleryView);
            return oBorder;
		}

		private static View CreateSubCellH(string ZusatzBindingName, int Column, IGalleryView GalleryView)
		{
			CLabel lbl = MFViewCell.CreateTransparentLabel("");
			lbl.LineBreakMode = LineBreakMode.TailTruncation;

			lbl.SetBinding(Label.TextProperty, "ImageTextLine_" + ZusatzBindingName);
			// Label text color and checkbox color both run IsSelected_ through the same converter,
			// so a selected picture is highlighted consistently.
			lbl.SetBinding(Label.TextColorProperty, "IsSelected_" + ZusatzBindingName, converter: SelectedTextColorProperty.m_Converter);
			lbl.SetBinding(Label.FontAttributesProperty, "FontAttribute_TextLine_" + ZusatzBindingName);

			// The checkbox is sized at 1.5 times the default control font size so it matches the
			// text line beside it.
			CheckBox chkBox = new CheckBox
			{
				WidthRequest = 1.5 * ObbeNex.Base.CCommon.DefaultCtrlFontSize,
				HeightRequest = 1.5 * ObbeNex.Base.CCommon.DefaultCtrlFontSize
            };
			chkBox.SetBinding(CheckBox.ColorProperty, "IsSelected_" + ZusatzBindingName, converter: SelectedTextColorProperty.m_Converter);
            // The checkbox appears only where the item allows selection, and its checked state
            // follows IsSelected_.
            chkBox.SetBinding(VisualElement.IsVisibleProperty, "IsSelectable_" + ZusatzBindingName);
			chkBox.SetBinding(CheckBox.IsCheckedProperty, "IsSelected_" + ZusatzBindingName);

            CNewGrid GridNew = new CNewGrid();

			GridNew.AddColumnDefinition(GridLength.Auto);
			GridNew.AddColumnDefinition(GridLength.Star);

			GridNew.AddRowDefinition(GridLength.Auto);

			GridNew.Add(chkBox, 0, 0);
            GridNew.Add(lbl, 1, 0);

            View imgImageArea = CreateImage(ZusatzBindingName);
            // The image is placed in row 1 and spans both columns, under the checkbox and label.
            GridNew.Add(imgImageArea, 1, 1);
            GridNew.SetColumnSpan(imgImageArea, 2);

			// A cell is hidden when there is no picture at its position, for example the Center
			// and Right cells of a last row holding only one picture.
			GridNew.SetBinding(VisualElement.IsVisibleProperty, "HasImage_" + ZusatzBindingName);
			AddTapGesture(GridNew, Column, GalleryView);
            return GridNew;
        }
    }
}
