namespace PlattformSpecific.GalleryAccess
{
	/// <summary>
	/// View that shows the gallery rows; a tap on a cell reports the row item and the column (0-2).
	/// </summary>
	public interface IGalleryView
	{
		void OnTapItem(object Item, int Column);
	}
}
