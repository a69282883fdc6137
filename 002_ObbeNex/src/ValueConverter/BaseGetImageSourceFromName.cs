using System.Globalization;
using System.Reflection;

namespace ObbeNex.ValueConverter
{
	/// <summary>
	/// Turns an image name such as "Filter.png" into the ImageSource of the embedded resource
	/// m_Prefix + name in the assembly of m_ResolvingType. Usable as binding converter.
	/// </summary>
	public class BaseGetImageSourceFromName : IValueConverter
	{
		/// <summary>
		/// Subclasses in other assemblies set this to their own type so their images are found.
		/// </summary>
		protected Type m_ResolvingType;
		protected string m_Prefix;

		public BaseGetImageSourceFromName(string _Prefix)
		{
			m_Prefix = _Prefix;
			m_ResolvingType = GetType();
		}

		/// <summary>
		/// Null for a null or empty name.
		/// </summary>
		public ImageSource? GetImageSource(string Name)
		{
			if (string.IsNullOrEmpty(Name))
			{
				return null;
			}
			Assembly ResAssembly = m_ResolvingType.GetTypeInfo().Assembly;
			return ImageSource.FromResource(m_Prefix + Name, ResAssembly);
		}

		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			return GetImageSource(value as string);
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
