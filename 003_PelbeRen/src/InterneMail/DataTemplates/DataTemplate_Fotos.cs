/*
 * Builds the list template for photo tabs. Each entry is a 128-unit preview image stacked above an
 * option button. The image shows the bound item's file name and Base64 content, and a tap sends
 * that item to the tab's OnItemClicked. The option button forwards the same item to OnItemOption.
 */
using PelbeRen.InterneMail.Base;
using PelbeRen.InterneMail.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui;
using Microsoft.Maui.Controls;

namespace PelbeRen.InterneMail.DataTemplates
{
   internal class DataTemplate_Fotos
   {
      static private int ImageSize = 128;

      protected static View CreateImage(CTabHeaderCtrlItem_iMailFotos Parent)
      {
         var Result = new PreviewInterneMailFotoImage(Parent)
         {
            WidthRequest = ImageSize,
            HeightRequest = ImageSize,
            Margin = 6
         };
         Result.ActivatePreviewMode();

         Result.SetBinding(PreviewInterneMailFotoImage.ImageFilenameProperty, "m_ImageFilename");
         Result.SetBinding(PreviewInterneMailFotoImage.ImageBase64ContentProperty, "m_ImageContentBase64");
         // Binding "." passes the bound list item itself as the command parameter.
         Result.SetBinding(PreviewInterneMailFotoImage.CommandParameterProperty, ".");
         Result.Command = new Command((Item) =>
         {
            // Parameters that are not CFotosTabItem are ignored, so a click never reaches the
            // parent with a different type.
            if (Item is CFotosTabItem Temp)
               Parent.OnItemClicked(Item as CFotosTabItem);
         });

         return Result;
      }

      public static DataTemplate Create(CTabHeaderCtrlItem_iMailFotos Parent)
      {
         // The factory runs once for each displayed item, so every entry gets its own image,
         // button and command closures.
         return new DataTemplate(() =>
         {
            var ImageCtrl = CreateImage(Parent);

            var NewItem = CCommon.CreateOptionButton();
            NewItem.VerticalOptions = LayoutOptions.Center;
            NewItem.HorizontalOptions = LayoutOptions.End;
            NewItem.SetBinding(MFImageButton.CommandParameterProperty, ".");
            // The option button repeats the image's type check before it calls OnItemOption.
            NewItem.Command = new Command((Item) =>
            {
               if (Item is CFotosTabItem Temp)
                  Parent.OnItemOption(Item as CFotosTabItem);
            });

            var Stack = new CStackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand, HorizontalOptions = LayoutOptions.FillAndExpand, Spacing = 0 };
            Stack.Add(ImageCtrl, NewItem);
            return Stack.GetMainView();
         });
      }
   }
}
