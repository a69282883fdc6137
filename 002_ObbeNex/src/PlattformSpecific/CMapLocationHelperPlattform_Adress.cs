namespace PlattformSpecific
{
	/// <summary>
	/// Postal address handed to the platform map helper.
	/// </summary>
	public class CMapLocationHelperPlattform_Adress
	{
		public string m_Strasse;
		public string m_Plz;
		public string m_Ort;
		public string m_Land;

		public CMapLocationHelperPlattform_Adress(string _Strasse, string _Plz, string _Ort, string _Land)
		{
			m_Strasse = _Strasse ?? "";
			m_Plz = _Plz ?? "";
			m_Ort = _Ort ?? "";
			m_Land = _Land ?? "";
		}

		/// <summary>
		/// A street alone, or a postcode or town, is enough to find the place; the country alone
		/// is not.
		/// </summary>
		public bool HasAddress()
		{
			return !string.IsNullOrWhiteSpace(m_Strasse)
				|| !string.IsNullOrWhiteSpace(m_Plz)
				|| !string.IsNullOrWhiteSpace(m_Ort);
		}
	}
}
