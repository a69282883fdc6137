using System.Linq;
using Microsoft.Maui.Networking;

namespace PlattformSpecific.Download
{
	/// <summary>
	/// Network facts the data update needs before it starts a download.
	/// </summary>
	public class CDownloadManager
	{
		public static CDownloadManager Current { get; } = new CDownloadManager();

		/// <summary>
		/// The current connection counts as metered (paid per volume) when it runs over the mobile
		/// network only, with neither WiFi nor Ethernet available.
		/// </summary>
		public bool IsCurrentNetworkMetered()
		{
			var Profiles = Connectivity.Current.ConnectionProfiles.ToList();
			return Profiles.Contains(ConnectionProfile.Cellular)
				&& !Profiles.Contains(ConnectionProfile.WiFi)
				&& !Profiles.Contains(ConnectionProfile.Ethernet);
		}
	}
}
