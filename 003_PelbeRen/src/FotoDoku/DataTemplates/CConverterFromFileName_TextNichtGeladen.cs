/*
 * Turns a bound file name into the text "Nicht geladen: " followed by that name for display;
 * ConvertBack returns the value unchanged.
 */
using System;
using System.Globalization;
using Microsoft.Maui.Controls;

namespace PelbeRen.FotoDoku.DataTemplates
{
	public class CConverterFromFileName_TextNichtGeladen : IValueConverter
	{
		public object
		Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return "Nicht geladen: " + (string)value;
		}

		public object
		ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return value;
		}
	}


}
