/*
 * BoxView whose private Color and BackgroundColor setters each write the value to both base
 * properties, so code inside the class keeps fill and background identical.
 */
using ObbeNex.Base;
using Microsoft.Maui.Controls;

using Microsoft.Maui.Graphics;


namespace ObbeNex.Controls
{
  public class CBoxView : BoxView
  {
    private new Color Color {
      get {
        return base.Color;
      }
      set
      {
        base.Color = value;
        base.BackgroundColor = value;
      }
    }
    private new Color BackgroundColor {
      get
      {
        return base.BackgroundColor;
      }
      set
      {
        base.Color = value;
        base.BackgroundColor = value;
      }
    }
  }
}
