using System.Globalization;

namespace PlattformSpecific
{
	/// <summary>
	/// Position given as latitude and longitude, shown on the map as a geo Uri.
	/// </summary>
	public class CMapLocationHelperPlattform_LatLon
	{
		public double m_Latitude;
		public double m_Longitude;

		public CMapLocationHelperPlattform_LatLon(double _Latitude, double _Longitude)
		{
			m_Latitude = _Latitude;
			m_Longitude = _Longitude;
		}

		/// <summary>
		/// "geo:lat,lon" (RFC 5870) with a dot as decimal separator, e.g. "geo:48.1374,11.5755".
		/// </summary>
		public string GetLocationUri()
		{
			return string.Format(CultureInfo.InvariantCulture, "geo:{0},{1}", m_Latitude, m_Longitude);
		}
	}
}
