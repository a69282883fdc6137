/*
 * A check box whose click toggles Checked, so each click raises CheckedChanged.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Base;

namespace ObbeNex.Controls.RadioButton
{
    public class CustomCheckBox : CustomRadioOrCheckButtonBase
    {
        protected override void OnClick()
        {
            Checked = !Checked;
        }
    }
}
