/*
 * Turns a start intent into launch data. It returns a
 * HandyAnruflistenWidgetStartApplicationWithData only when GehoertZu accepts the intent, and null
 * otherwise, so callers must handle null.
 */
using Android.Content;
using MFAnrufliste.Android.Widget;
using PlattformSpecific.Android.Widgets;
using PlattformSpecific.Base;

namespace MFAnrufliste.Droid.Base
{
    public static class CStartApplicationWithData_AndroidMain_Anrufliste
    {
        public static CStartApplicationWithData Create(Intent intent)
        {
            CStartApplicationWithData_BaseAndroid SAWD = new HandyAnruflistenWidgetStartApplicationWithData();
            if(SAWD.GehoertZu(intent))
                return SAWD;
            return null;
        }
    }
}
