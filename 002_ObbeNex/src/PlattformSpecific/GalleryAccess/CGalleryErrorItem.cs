namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// Error met while a gallery folder was read; m_Name holds the error text shown instead of the
	/// folder's content.
	/// </summary>
	public class CGalleryErrorItem
	{
		public string m_Name;

		public CGalleryErrorItem(string _Name)
		{
			m_Name = _Name ?? "";
		}
	}
}
