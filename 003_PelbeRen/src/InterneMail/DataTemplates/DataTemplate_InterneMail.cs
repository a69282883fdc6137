/*
 * Builds the list template for internal mail entries. Each entry is a heading label above a
 * rounded frame. The frame holds the first text line, a row of bound status icons and a
 * word-wrapped second line. The frame margin is bound to a relative value, and
 * CFrameMarginValueConverter scales it. Top and bottom are scaled by the default control font
 * size, and left and right by the owning view's allocated width. Entries can therefore be indented
 * by a fraction of the view width.
 */
using System;
using PelbeRen.InterneMail.DocView;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DataTemplates;
using ObbeNex.Pages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;

namespace PelbeRen.InterneMail.DataTemplates
{
   /// <summary>
   /// Converts between relative and absolute frame margins using the parent view's current width.
   /// </summary>
   internal class CFrameMarginValueConverter : IValueConverter
   {
      private CInterneMailView m_Parent;

      public CFrameMarginValueConverter(CInterneMailView _Parent)
      {
         m_Parent = _Parent;
      }

      /// <summary>
      /// For example, a relative Left of 0.25 in a view 400 wide gives an absolute Left of 100. Top
      /// and Bottom are multiplied by the font size instead. Values that are not a Thickness, and
      /// any exception while scaling, return the input unchanged.
      /// </summary>
      public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         if (!(value is Thickness))
            return value;
         
         Thickness Margin = (Thickness)value;
         Thickness Result = new Thickness();
         try
         {
            Result.Top = Margin.Top * CCommon.DefaultCtrlFontSize;
            Result.Bottom = Margin.Bottom * CCommon.DefaultCtrlFontSize; 
            Result.Left = Margin.Left * m_Parent.SizeAllocated_Width;
            Result.Right = Margin.Right * m_Parent.SizeAllocated_Width;
         }
         catch (Exception)
         {
            return value;
         }

         return Result;
      }
  
      /// <summary>
      /// Reverses Convert by dividing by the same factors, so 100 in a 400-wide view gives back
      /// 0.25.
      /// </summary>
      public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
      {
         if (!(value is Thickness))
            return value;

         Thickness Margin = (Thickness)value;
         Thickness Result = new Thickness();
         try
         {
            Result.Top = Margin.Top / CCommon.DefaultCtrlFontSize;
            Result.Bottom = Margin.Bottom / CCommon.DefaultCtrlFontSize;
            Result.Left = Margin.Left / m_Parent.SizeAllocated_Width;
            Result.Right = Margin.Right / m_Parent.SizeAllocated_Width;
         }
         catch (Exception)
         {
            return value;
         }

         return Result;
      }
   }

   internal class DataTemplate_InterneMail : DataTemplate_UeberschriftZeitKlassifizierung
   {
      /// <summary>
      /// Derives both binding names from one stem; for example, "IconGelesen" binds the image to
      /// m_IconGelesenID and its visibility to m_IsIconGelesenVisible.
      /// </summary>
      protected static Image CreateImage(string BindingNameMainName)
      {
         return CreateImage("m_" + BindingNameMainName + "ID", "m_Is" + BindingNameMainName + "Visible");
      }

      public static DataTemplate Create(CInterneMailView Parent)
      {
         return new DataTemplate(() =>
         {
            var H1 = MFViewCell.CreateTransparentLabel();
            H1.LineBreakMode = LineBreakMode.TailTruncation;
            H1.TextColor = MFColors.m_MFBlau;
            H1.SetBinding(Label.TextProperty, "m_Zeile1Text");
            H1.SetBinding(Label.FontAttributesProperty, "m_TextFontAttributes");
            H1.SetBinding(Label.HorizontalOptionsProperty, "m_HorizontalOptions");

            var StackH1_Right = new CStackLayout { Orientation = StackOrientation.Horizontal, Padding = 0 };
            // The text comes first and the five icons follow it in one horizontal row. Each icon's
            // visibility is bound separately, so only the icons the item flags appear.
            StackH1_Right.Add(H1,
               CreateImage("IconDateianhang"),
               CreateImage("IconGesendetHabeRueck"),
               CreateImage("IconGesendetWarteAufRueck"),
               CreateImage("IconGelesen"),
               CreateImage("IconUngelesen"));

            // The row, the texts and the frame all take their alignment from the item, so the
            // whole entry can be placed left or right.
            StackH1_Right.SetBinding(CStackLayout.HorizontalOptionsProperty, "m_HorizontalOptions");

            var LabelZeit = MFViewCell.CreateTransparentLabel();
            LabelZeit.LineBreakMode = LineBreakMode.WordWrap;
            LabelZeit.SetBinding(Label.TextProperty, "m_Zeile2Text");
            LabelZeit.SetBinding(Label.FontAttributesProperty, "m_TextFontAttributes");
            LabelZeit.SetBinding(Label.HorizontalOptionsProperty, "m_HorizontalOptions");

            var StackH = new CStackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand };
            StackH.Add(StackH1_Right.GetMainView(), LabelZeit);

            var Frame = new CFrame
            {
               VerticalOptions = LayoutOptions.FillAndExpand,
               BackgroundColor = MFColors.m_ColorWindowBackground,
               BorderColor = MFColors.m_MFBlau,
               CornerRadius = 5,
               Content = StackH.GetMainView()
            };
            // The item's m_RelativeFrameMargin is passed through the converter, so the absolute
            // margin depends on Parent's width when the binding evaluates.
            Frame.SetBinding(CFrame.MarginProperty, "m_RelativeFrameMargin", BindingMode.Default, new CFrameMarginValueConverter(Parent));
            Frame.SetBinding(CFrame.HorizontalOptionsProperty, "m_FrameHorizontalOption");

            var StackV = new CStackLayout { Orientation = StackOrientation.Vertical, VerticalOptions = LayoutOptions.FillAndExpand };
            // The heading label from the base template sits above the frame, not inside it.
            StackV.Add(CreateLabelUeberschrift(), Frame);

            return StackV.GetMainView();
         }
         );
      }

   }
}
