/*
 * Passes an address to the platform-specific map helper, which builds location and navigation URIs
 * for it and opens such URIs.
 */
using PlattformSpecific;
using PlattformSpecific.NotificationImpl;

namespace ObbeNex.Base
{
    public class CMapLocationHelper : CMapLocationHelperPlattform_Adress
    {
        public CMapLocationHelper(string _Strasse, string _Plz, string _Ort, string _Land):base(_Strasse, _Plz, _Ort, _Land)
        {
        }

        /// <summary>
        /// Both URI getters return an empty string when the platform provides no map helper.
        /// </summary>
        public string GetLocationUri()
        {
            IMapLocationHelper MapLocationHelper = CPlattformSpecific.Current.m_MapLocationHelper;
            if (MapLocationHelper == null)
            {
                return "";
            }
            return MapLocationHelper.GetLocationUri(this);
        }

        public string GetNavigationUri()
        {
            IMapLocationHelper MapLocationHelper = CPlattformSpecific.Current.m_MapLocationHelper;
            if (MapLocationHelper == null)
            {
                return "";
            }
            return MapLocationHelper.GetNavigationUri(this);
        }

        /// <summary>
        /// With no helper, the null-conditional call yields null and nothing happens; a non-blank
        /// error text from the helper is shown as a short toast.
        /// </summary>
        public static void OpenMapsUri(string strGeoUri)
        {
            string strError = CPlattformSpecific.Current.m_MapLocationHelper?.OpenMapsUri(strGeoUri);
            if (String.IsNullOrWhiteSpace(strError) == false)
            {
                CNotificator.DoShowToast(strError, ToastNotificatorDuration.Short);
            }
        }
    }

}
