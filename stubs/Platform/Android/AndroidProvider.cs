// Stand-in for Android.Provider (CallLog.Calls, MediaStore) and Android.Telephony.TelephonyManager
// constants: the column names, content uris and extra names Android defines.
namespace Android.Provider
{
	/// <summary>The call log provider's contract.</summary>
	public static class CallLog
	{
		public const string Authority = "call_log";

		public static class Calls
		{
			public static readonly Android.Net.Uri ContentUri = Android.Net.Uri.Parse("content://call_log/calls");
			public const string Number = "number";
			public const string CachedName = "name";
			public const string Duration = "duration";
			public const string Type = "type";
			public const string Date = "date";

			public static class InterfaceConsts
			{
				public const string Id = "_id";
			}
		}
	}

	/// <summary>The media provider's contract.</summary>
	public static class MediaStore
	{
		public interface IMediaColumns
		{
			public const string DisplayName = "_display_name";
			public const string MimeType = "mime_type";
			public const string RelativePath = "relative_path";
			public const string IsPending = "is_pending";
		}

		public static class Images
		{
			public static class Media
			{
				public static readonly Android.Net.Uri ExternalContentUri = Android.Net.Uri.Parse("content://media/external/images/media");
			}
		}
	}
}

namespace Android.Telephony
{
	/// <summary>Phone state broadcast extras.</summary>
	public class TelephonyManager
	{
		public const string ActionPhoneStateChanged = "android.intent.action.PHONE_STATE";
		public const string ExtraState = "state";
		public const string ExtraIncomingNumber = "incoming_number";
		public static readonly string ExtraStateRinging = "RINGING";
		public static readonly string ExtraStateIdle = "IDLE";
		public static readonly string ExtraStateOffhook = "OFFHOOK";
	}
}
