/*
 * A radio button that a click can only check; unchecking comes from code such as
 * MFRadioButtonGroup.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;

namespace ObbeNex.Controls.RadioButton
{
    public class CustomRadioButton : CustomRadioOrCheckButtonBase
    {
        protected override void OnClick()
        {
            if (Checked == false)
            {
                Checked = true;
            }
        }
    }
}
