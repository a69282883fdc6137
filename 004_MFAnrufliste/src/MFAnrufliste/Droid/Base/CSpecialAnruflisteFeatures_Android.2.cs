/*
 * Android implementation of the call-list platform features. GetHandyAnrufe wraps
 * GetHandyAnrufe_H, which takes the last known context and requests phone permission. It then
 * reads the device call log newest first, through QueryNew from API 29 on and through QueryOld
 * before that, and appends the calls as XmlElementAnrufHandyItem. The other members open or query
 * another app by phone number, refresh the phone call-list widgets, and map call types to icons.
 * InitGlobalBeiBedarf registers an instance of this class with CSpecialAnruflisteFeatures when
 * none is registered.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security.AccessControl;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Provider;
using Android.Widget;
using MFAnrufliste.Android.Widget;
using MFAnrufliste.Base;
using MFAnrufliste.XMLElement;
using PelbeRen.Base;
using ObbeNex;
using ObbeNex.Base;
using Microsoft.Maui.ApplicationModel;
using PlattformSpecific.Android;
using PlattformSpecific.Android.CommonImpl;
using PlattformSpecific.Android.IPC;
using PlattformSpecific.Base;
using _Microsoft.Android.Resource.Designer;
using static Android.Renderscripts.Element;

namespace MFAnrufliste.Droid.Base
{
    public class CSpecialAnruflisteFeatures_Android
        : ISpecialAnruflisteFeatures
    {
        /// <summary>
        /// The limit passed to the query, and also the list size at which the read loop stops.
        /// </summary>
        public const int MaxCallLimit = 100;

        /// <summary>
        /// Call-log dates are milliseconds since the Unix epoch in UTC. DateTimeOffset.DateTime has
        /// an unspecified kind, which ToLocalTime treats as UTC. Example: 3600000 is 01:00 UTC and
        /// shows as 02:00 in a UTC+1 zone.
        /// </summary>
        public static DateTime FromUnixTimeToLocalTime(long UnixMilliseconds)
        {
            return DateTimeOffset.FromUnixTimeMilliseconds(UnixMilliseconds).DateTime.ToLocalTime();   
        }

        /// <summary>
        /// [2023-12-24] Handy-Datei
        /// 
        /// Diese Routine analysiert die Anrufliste und übergibt die erforderlichen Daten in das Array
        /// Array. Es wird die auf dem Handy vorhandene Anrufliste analysiert.
        /// https://stackoverflow.com/questions/54904191/how-to-get-details-of-call-log-using-content-resolver-in-android-q-10
        /// </summary>
        /// <param name="Array"></param>
        /// <returns></returns>
        public async Task<CSuccessResult> GetHandyAnrufe_H(List<XmlElementAnrufHandyItem> Array)
        {
            Context m_Context = CGlobalContextVerwaltung_Android.GetLastContext();
            if (m_Context == null)
                return CSuccessResult.Fehler("GetLastContext nicht gesetzt.");

            // Any status other than Granted ends with an error result and leaves Array unchanged.
            var status = await Permissions.RequestAsync<Permissions.Phone>();
            if (status != PermissionStatus.Granted)
                return CSuccessResult.Fehler("Z.Zt. Kein Zugriffsrecht auf Android-Anrufliste");

            string[] columns = new string[] { 
                CallLog.Calls.InterfaceConsts.Id, 
                CallLog.Calls.Number, 
                CallLog.Calls.CachedName,
                CallLog.Calls.Duration, 
                CallLog.Calls.Type, 
                CallLog.Calls.Date
            };

            ICursor cur = null;
            // API 29 is Android 10. From there the limit goes in query arguments; before that it
            // goes in the sort-order text.
            if ((int)Build.VERSION.SdkInt >= 29)
            {
                try
                {
                    cur = QueryNew(m_Context, columns, true);
                }
                catch (Exception ex)
                {
                    // If the limited query throws, the same query is retried without a limit, and
                    // the loop below still stops at MaxCallLimit. An exception from the retry
                    // propagates to GetHandyAnrufe.
                    CObject.TraceRelease("versuche QueryNew ohne Limit\n");
                    cur = QueryNew(m_Context, columns, false);
                    CObject.TraceRelease("QueryNew ohne Limit erfolgreich\n");
                }
            }
            else
            {   // https://www.techiedelight.com/get-call-log-in-android/
                // QueryOld
                // vor Version 29 war scheinbar das Lesen des CallLog ohne Limit erlaubt
                try
                {
                    cur = QueryOld(m_Context, columns, true);
                }
                catch (Exception ex)
                {
                    CObject.TraceRelease("versuche QueryOld ohne Limit\n");
                    cur = QueryOld(m_Context, columns, false); 
                    CObject.TraceRelease("QueryOld ohne Limit erfolgreich\n");
                }
            }

            // A null cursor or an empty result skips the loop and still returns OK.
            if(cur != null && cur.MoveToFirst())
            {
                do
			    {
                    XmlElementAnrufHandyItem Item = new XmlElementAnrufHandyItem();
                    Item.m_XmlID.Value = cur.GetInt(cur.GetColumnIndex(CallLog.Calls.InterfaceConsts.Id));
                    Item.m_XmlRufnummer.Value = cur.GetString(cur.GetColumnIndex(CallLog.Calls.Number));
                    Item.m_XmlTeilnehmer.Value = cur.GetString(cur.GetColumnIndex(CallLog.Calls.CachedName));
                    Item.m_XmlDauerInSekunden.Value = cur.GetInt(cur.GetColumnIndex(CallLog.Calls.Duration));
                    // Only the low eight bits of the type are kept; 3 stays 3, and 259 also
                    // becomes 3.
                    Item.m_XmlCallType.Value = (int)(byte)cur.GetInt(cur.GetColumnIndex(CallLog.Calls.Type));
                    Item.m_XmlTimestamp.Value = FromUnixTimeToLocalTime(cur.GetLong(cur.GetColumnIndex(CallLog.Calls.Date)));
                    // The condition counts the whole list, including entries the caller added
                    // before, and is checked after adding. The first row is therefore always
                    // added. With 98 entries already present, two rows are read.
                    Array.Add(Item);
                }
				while (Array.Count < MaxCallLimit && cur.MoveToNext());
            }

            return CSuccessResult.OK();
        }

        /// <summary>
        /// Sorts by date descending from offset 0, so the newest calls come first. The limit is
        /// optional.
        /// </summary>
        private ICursor QueryNew(Context ctx, string[] columns, bool bMitMaxCallLimit)
        {
            Bundle args = new Bundle();

            if(bMitMaxCallLimit)
                args.PutInt(ContentResolver.QueryArgLimit, MaxCallLimit);
            args.PutInt(ContentResolver.QueryArgOffset, 0);
            args.PutStringArray(ContentResolver.QueryArgSortColumns, new string[] { CallLog.Calls.Date });
            args.PutInt(ContentResolver.QueryArgSortDirection, (int)SortDirection.Descending);
            
            return ctx.ContentResolver.Query(CallLog.Calls.ContentUri, columns, args, null); // visibleColumns, selectionQueryArgs, 
        }

        /// <summary>
        /// The limit is appended to the sort order, which gives "date desc limit 100".
        /// </summary>
        private ICursor QueryOld(Context ctx, string[] columns, bool bMitMaxCallLimit)
        {
            string SortOrder = CallLog.Calls.Date + " desc";

            if(bMitMaxCallLimit)
                SortOrder += " limit " + MaxCallLimit.ToString();
            
            return ctx.ContentResolver.Query(CallLog.Calls.ContentUri, columns, null, null, SortOrder);
        }

        /// <summary>
        /// Any exception, including one from a failed fallback query, is traced and turned into an
        /// error result.
        /// </summary>
        public async Task<CSuccessResult> GetHandyAnrufe(List<XmlElementAnrufHandyItem> Array)
        {
            try
            {
                return await GetHandyAnrufe_H(Array);
            }
            catch(Exception ex)
            {
                CObject.TraceRelease("Exception in GetHandyAnrufe_H");
                CObject.TraceRelease(CObject.FlattenException(ex));
            }

            return CSuccessResult.Fehler("Exception aufgetreten");
        }
        
        public void UpdateWidgets()
        {
            UpdateWidgets(CGlobalContextVerwaltung_Android.GetLastContext());
        }
        
        /// <summary>
        /// A null context does nothing. A new provider instance exists only to call
        /// UpdateAllWidgets.
        /// </summary>
        public static void UpdateWidgets(Context ctx)
        {
            if (ctx == null)
                return;

            // https://stackoverflow.com/questions/3455123/programmatically-update-widget-from-activity-service-receiver
            HandyAnruflistenWidget widget = new HandyAnruflistenWidget();
            widget.UpdateAllWidgets(ctx);
        }

        public void StarteKundeMitTelNr(string TelNr)
        {
            CStartApplicationWithData_StarteKundeMitTelNrBase SAWD = new CStartApplicationWithData_StarteKundeMitTelNrBase();
            SAWD.m_TelNr = TelNr;
            Intent Data = Component.CreateIntentForOtherApp("de.belnera.PelbeRen.StarteKundeMitTelNr");
            SAWD.SaveTo(Data); // Unbedingt vor return aufrufen

            // Without a context, the prepared intent is dropped silently.
            Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
            if (ctx == null)
                return;

            try
            {
                ctx.StartActivity(Data);
            }
            catch (Exception ex)
            {
                // Start failures, such as the target app being absent, show a short toast and are
                // not rethrown.
                Toast.MakeText(ctx, ex.Message, ToastLength.Short).Show();
            }
        }

        /// <summary>
        /// Queries another app's content provider, whose URI comes from CKundensucheMitTelNrBase,
        /// with TelNr as the selection. Both out values are set on every return path.
        /// </summary>
        public bool KundensucheMitTelNr(string TelNr, out string KundenNamen, out string Fehlermeldung)
        {
            Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();

            global::Android.Net.Uri uri = global::Android.Net.Uri.Parse(CKundensucheMitTelNrBase.GetContentUri());

            ICursor CS = ctx.ContentResolver.Query(uri, null, TelNr, null, null);
            
            // A null cursor is retried once before the lookup is reported as unavailable.
            if (CS == null)
                CS = ctx.ContentResolver.Query(uri, null, TelNr, null, null);

            if(CS == null)
            {
                KundenNamen = "";
                Fehlermeldung = "TelNr zu KndName nicht möglich. MF mobil nicht installiert?";
                return false;
            }

            int Count = CS.Count;
            // Zero rows or several rows both give an error that names the count.
            if(Count != 1)
            {
                KundenNamen = "";
                Fehlermeldung = string.Format("interner Fehler: {0} Datensätze geliefert, erwartet: 1", Count);
                return false;  
            }

            // The cursor starts before the first row; this step positions it on the only row.
            CS.MoveToNext();
            Fehlermeldung = CS.GetString(CS.GetColumnIndex(CKundensucheMitTelNrBase.ColErrorMessage));
            KundenNamen = CS.GetString(CS.GetColumnIndex(CKundensucheMitTelNrBase.ColKndNamen));

            // The return value is true only when the provider sent back no error message.
            return string.IsNullOrEmpty(Fehlermeldung);
        }

        /// <summary>
        /// Types other than outgoing and incoming, such as missed, rejected or voicemail, get the
        /// missed-call icon.
        /// </summary>
        public int GetWidgetCallTypeIcon(int Type)
        {
            switch (Type)
            {
                case XmlElementAnrufHandyItem.OUTGOING_TYPE:
                    return Resource.Drawable.ic_call_outgoing;
                case XmlElementAnrufHandyItem.INCOMING_TYPE:
                    return Resource.Drawable.ic_call_incoming;
                default:
                    return Resource.Drawable.ic_call_missed;
            }
        }

        /// <summary>
        /// [2023-12-24] Handy-Datei
        /// </summary>
        public static void InitGlobalBeiBedarf()
        {
            // Widget OnUpdate and BuildNewItemList call this repeatedly; a new instance is
            // registered only when none is registered yet.
            if (!CSpecialAnruflisteFeatures.IstInitialisiert())
                CSpecialAnruflisteFeatures.Init(new CSpecialAnruflisteFeatures_Android());
        }
    }
}
