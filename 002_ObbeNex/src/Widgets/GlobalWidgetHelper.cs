/*
 * Holds one shared constant of 100; because it is const, its value is compiled into each place
 * that reads it.
 */
using ObbeNex.Base;
using ObbeNex.DataTemplates;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using System.Runtime.CompilerServices;

namespace ObbeNex.Widgets
{
    public static class GlobalWidgetHelper
    {
        public const int MaxListViewWidgetTextLineLength = 100;
    }
}
