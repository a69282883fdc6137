/*
 * Holds one integer constant, 1, named as the widget update service job ID.
 */
namespace MFAnrufliste.Droid.Jobs
{
    public static class CJobsAnrufliste
    {
        public const int AnruflisteHandyWidgetUpdateService_JOB_ID = 1;
    }
}
