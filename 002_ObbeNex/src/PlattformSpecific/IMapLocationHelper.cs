namespace PlattformSpecific
{
	/// <summary>
	/// Map app of the platform: builds the Uris that show or route to an address and opens them.
	/// Registered in CPlattformSpecific.Current.m_MapLocationHelper.
	/// </summary>
	public interface IMapLocationHelper
	{
		string GetLocationUri(CMapLocationHelperPlattform_Adress Adresse);

		string GetNavigationUri(CMapLocationHelperPlattform_Adress Adresse);

		/// <summary>
		/// Returns an error text, or null/empty when the map was opened.
		/// </summary>
		string OpenMapsUri(string strGeoUri);
	}
}
