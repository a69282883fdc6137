/*
 * Enumerates five display choices, None being 0 and Tabs 4.
 */
using ObbeNex.Base;
using Microsoft.Maui.Layouts;

namespace ObbeNex.Controls
{
    public enum T_ShowTabAs { None, Text, Icon, IconAndText, Tabs }
}
