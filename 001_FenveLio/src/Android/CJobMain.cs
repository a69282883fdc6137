/*
 * Holds a fixed integer identifier for each background service, so the Android side can tell its
 * scheduled jobs apart; every value is distinct.
 */
namespace FenveLio.Android
{
	public static class CJobMain
	{

		#region consts
		public const int AktualisierungImHintergrundService_JOB_ID = 1;
		public const int ErinnerungsfunktionUpdateService_JOB_ID = 2;
		public const int ErinnereAnwenderService_JOB_ID = 3;
		public const int TerminWidgetUpdateService_JOB_ID = 4;
		public const int AnruflisteBueroWidgetUpdateService_JOB_ID = 6;
		public const int InterneMailWidgetUpdateService_JOB_ID = 7;
		public const int BstPlanerWidgetUpdateService_JOB_ID = 8;

		#endregion

	}
}
