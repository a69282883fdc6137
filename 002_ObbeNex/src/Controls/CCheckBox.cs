/*
 * CheckBox that starts with the app's MFBlau check color.
 */
using ObbeNex.Base;
using Microsoft.Maui.Controls;

namespace ObbeNex.Controls
{

  public class CCheckBox : CheckBox
  {
    public CCheckBox() : base() {
      Color = MFColors.m_MFBlau;
    }
  }
}
