namespace ObbeNex.Base
{
	/// <summary>
	/// A data refresh (implemented by the refresh classes of WebServerBase); passed to
	/// CInfoUeberDatenstandBase so that the app can update its widgets after a refresh.
	/// </summary>
	public interface IDatenaktualisierungBase
	{
	}
}
