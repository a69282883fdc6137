namespace PlattformSpecific.Android.CommonImpl
{
	/// <summary>
	/// Sort direction of a content query (ContentResolver.QueryArgSortDirection); the values are
	/// Android's.
	/// </summary>
	public enum SortDirection
	{
		Ascending = 0,
		Descending = 1,
	}
}
