/*
 * Reacts to phone-state broadcasts. When the phone is ringing and a caller number is present, a
 * background task looks up a customer name for that number, posts a silent notification with the
 * number and name, and refreshes the call-list widgets. Broadcasts without extras, other states
 * and an empty number are ignored.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Telephony;
using MFAnrufliste.Base;
using MFAnrufliste.Droid.Base;
using PlattformSpecific.Android.NotificationImpl;
using _Microsoft.Android.Resource.Designer;

namespace MFAnrufliste.Droid.BroadCastReceivers
{
    [BroadcastReceiver(Enabled = true, Exported = true)]
    [IntentFilter(new[] { "android.intent.action.PHONE_STATE" })]
    public class IncomingCallReceiver : BroadcastReceiver
    {
        public override void OnReceive(Context context, Intent intent)
        {
            if (intent.Extras != null)
            {
                // Only the ringing state leads to a lookup; other states fall through without
                // action.
                if (intent.GetStringExtra(TelephonyManager.ExtraState) == TelephonyManager.ExtraStateRinging)
                {
                    string CallNumber = intent.GetStringExtra(TelephonyManager.ExtraIncomingNumber);

                    if (!String.IsNullOrEmpty(CallNumber))
                    {
                        // The task is not awaited, so OnReceive returns before the lookup,
                        // notification and refresh finish.
                        Task.Run(() =>
                        {
                            string KundenName, Error;
                            CSpecialAnruflisteFeatures.KundensucheMitTelNr(CallNumber, out KundenName, out Error);
                            // The lookup error text is discarded. An empty name becomes
                            // "unbekannt", so the notification reads "eingehender Anruf: 0123
                            // (unbekannt)".
                            if (String.IsNullOrEmpty(KundenName))
                                KundenName = "unbekannt";
                            StringBuilder sb = new StringBuilder("eingehender Anruf: ");
                            sb.Append(CallNumber);
                            sb.Append(" (");
                            sb.Append(KundenName);
                            sb.Append(")");

                            Notification.Builder builder =
                                NotificationHelper.CreateSilentNotification(context);

                            if(builder != null)
                            {
                                builder.SetSmallIcon(Resource.Drawable.ic_action_notification);
                                builder.SetContentTitle("MF Anrufliste");
                                builder.SetContentText(sb.ToString());
                                NotificationHelper.Notify(context, builder, 1);
                            }

                            // Widgets are refreshed whether or not a notification builder was
                            // available.
                            CSpecialAnruflisteFeatures_Android.UpdateWidgets(context);
                        });
                    }
                }
            }
        }
    }
}
