namespace ObbeNex.Download
{
	/// <summary>
	/// Receives the progress of a direct download (CDownloadImmediate).
	/// </summary>
	public interface IDownloadImmediateProgress
	{
		void SetProgress(int Percent, string Text);
	}
}
