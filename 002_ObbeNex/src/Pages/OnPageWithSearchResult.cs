/*
 * Holds page types: a position enum, two delegates and an option mode enum.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Threading;

using ObbeNex.Controls;
using ObbeNex.Base;

namespace ObbeNex.Pages
{
    /// <summary>
    /// It has no access modifier, so it is internal to its assembly.
    /// </summary>
    enum T_CoordPos { Start, Middle, End }

    public delegate void T_DoDatenaktualisierung(CancellationTokenSource cancelSrc);

    public enum T_FotoDokuOption_Mode
    {
        Originalgroesse,
        BeiBedarfVerkleinern,

        First = Originalgroesse,
        Last = BeiBedarfVerkleinern
    }

    public delegate void T_StartAction();
}
