/*
 * Holds two enums that each end with First and Last alias bounds, and a parameterless delegate
 * returning bool.
 */
using SkiaSharp;
using SkiaSharp.Views.Maui;
using System.Diagnostics.CodeAnalysis;

namespace ObbeNex.Base
{
    public enum T_HatchStyle
    {
        STYLE_LEER,
        STYLE_SOLID,
        STYLE_HS_BDIAGONAL,    /* 45>-Schraffur */
        STYLE_HS_CROSS,        /* 10x10-Gitter */
        STYLE_HS_DIAGCROSS,    /* 45>-Gitter */
        STYLE_HS_FDIAGONAL,    /* 45<-Schraffur */
        STYLE_HS_HORIZONTAL,   /* 11-Schraffur */
        STYLE_HS_VERTICAL,     /* 55-Schraffur */

        /// <summary>
        /// These aliases add no new values: First equals STYLE_LEER, which is 0, and Last equals
        /// STYLE_HS_VERTICAL, which is 7.
        /// </summary>
        First = STYLE_LEER,
        Last = STYLE_HS_VERTICAL
    }

    public enum T_BackgroundForegroundDesignMode
    {
        WieOS,
        ImmerHell,
        ImmerDunkel,

        First = WieOS,
        Last = ImmerDunkel,
    }

    public delegate bool T_HasZugriffsRechtFct();
}
