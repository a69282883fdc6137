/*
 * List-template helpers: a centered blue heading label whose text comes from m_UeberschriftText
 * and which is shown only while m_IstUeberschriftSichtbar is true, and a small icon whose image
 * name and visibility come from binding paths given by the caller.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.ValueConverter;

namespace ObbeNex.DataTemplates
{
  public class DataTemplate_UeberschriftZeitKlassifizierung
  {
    protected static CLabel CreateLabelUeberschrift()
    {
      CLabel Lbl_Ueberschrift = MFViewCell.CreateTransparentLabel("");
      Lbl_Ueberschrift.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center;
      Lbl_Ueberschrift.TextColor = MFColors.m_MFBlau;
      Lbl_Ueberschrift.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "m_UeberschriftText");
      Lbl_Ueberschrift.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_IstUeberschriftSichtbar");
      return Lbl_Ueberschrift;
    }
    protected static Microsoft.Maui.Controls.Image CreateImage(string BindingName_IconResName, string BindingName_IconIsVisible)
    {
      Microsoft.Maui.Controls.Image Img_Icon = CCommon.CreateSmallImageForListView();
      // GetImageSourceFromName turns the bound image name into an ImageSource.
      Img_Icon.SetBinding(Microsoft.Maui.Controls.Image.SourceProperty, BindingName_IconResName, converter: new GetImageSourceFromName());
      Img_Icon.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, BindingName_IconIsVisible);
      return Img_Icon;
    }
  }

}
