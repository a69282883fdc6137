namespace PlattformSpecific.Base
{
	/// <summary>
	/// State of one kind of data (last successful update, error of the last try), as shown next to
	/// a data list, e.g. in a widget.
	/// </summary>
	public interface IDatenstandInfo
	{
		bool m_bHasZugriffsRecht { get; }

		string GetInfo();
	}
}
