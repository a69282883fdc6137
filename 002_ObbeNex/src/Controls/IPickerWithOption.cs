/*
 * Declares four delegate shapes: string or bool with no argument, and void or bool taking an int.
 */
using ObbeNex.Base;

namespace ObbeNex.Controls
{
    public delegate string T_GridValueInput_GetTextFct();
    public delegate bool T_GridValueInput_ShowInputFct();
    public delegate void T_SetPickerValue(int Val);
    public delegate bool T_SetPickerValueFilter(int Val);
}
