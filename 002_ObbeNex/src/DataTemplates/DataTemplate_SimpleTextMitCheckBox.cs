/*
 * Builds list-row views with a bound check mark and a single-line text label. Create wraps
 * CreateView in a DataTemplate so each row gets its own controls. The optional item type decides
 * which optional bindings are added, and with no type given all of them are bound.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using System;

namespace ObbeNex.DataTemplates
{
  public class DataTemplate_SimpleTextMitCheckBox
  {
    public static Microsoft.Maui.Controls.DataTemplate Create(Type obj = null)
    {
      return new Microsoft.Maui.Controls.DataTemplate(() =>
      {
        return CreateView(obj);
      });
    }
    public static Microsoft.Maui.Controls.View CreateView(Type obj = null)
    {
      Microsoft.Maui.Controls.Label ListItemText = MFViewCell.CreateTransparentLabel("");
      ListItemText.LineBreakMode = Microsoft.Maui.LineBreakMode.NoWrap;
      ListItemText.SetBinding(Microsoft.Maui.Controls.Label.TextProperty, "m_ListItemText");
      ListItemText.SetBinding(Microsoft.Maui.Controls.Label.TextColorProperty, "m_TextColor");
      // Each optional binding is skipped when the given item type lacks that property.
      if (CHabeProperty.HabeProperty(obj, "m_HorizontalTextAlignment"))
      {
        ListItemText.SetBinding(Microsoft.Maui.Controls.Label.HorizontalTextAlignmentProperty, "m_HorizontalTextAlignment");
      }
      if (CHabeProperty.HabeProperty(obj, "m_FontAttr"))
      {
        ListItemText.SetBinding(Microsoft.Maui.Controls.Label.FontAttributesProperty, "m_FontAttr");
      }
      if (CHabeProperty.HabeProperty(obj, "m_TextDecoration"))
      {
        ListItemText.SetBinding(Microsoft.Maui.Controls.Label.TextDecorationsProperty, "m_TextDecoration");
      }
      CStackLayout Container = new CStackLayout()
      {
        Orientation = Microsoft.Maui.Controls.StackOrientation.Horizontal,
        VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
        HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand
      };
      Container.Add(CreateCheckBox(obj), ListItemText);
      // Row height is 1.8 times the control font size, for example 18 for a font size of 10.
      Container.HeightRequest = 1.8 * CCommon.DefaultCtrlFontSize;
      return Container.GetMainView();
    }
    public static Microsoft.Maui.Controls.View CreateCheckBox(Type obj = null)
    {
      CheckButtonDrawing ctrl = new CheckButtonDrawing();
      ctrl.SetBinding(CheckButtonDrawing.CheckedProperty, "m_ListItemChecked");
      ctrl.SetBinding(ObbeNex.Controls.RadioButton.BaseRadioCheckMarkCanvsaView.BackgroundColorProperty, "BkColor");
      // Without this binding the check mark stays visible for every row.
      if (CHabeProperty.HabeProperty(obj, "m_CheckBoxIsVisible"))
      {
        ctrl.SetBinding(Microsoft.Maui.Controls.VisualElement.IsVisibleProperty, "m_CheckBoxIsVisible");
      }
      return ctrl;
    }
  }
}
