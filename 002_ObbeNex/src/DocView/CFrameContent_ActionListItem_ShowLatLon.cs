using PlattformSpecific;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Item titled "Karte" with value "Adresse anzeigen" whose tap opens the location URI for fixed
    /// coordinates through a platform lat/lon helper.
    /// </summary>
    public class CFrameContent_ActionListItem_ShowLatLon : CFrameContent_ActionListItem_MapLocation
    {
        protected CMapLocationHelperPlattform_LatLon m_MapLocationHelper;

        //===============================================================================
        public CFrameContent_ActionListItem_ShowLatLon( double _Latitude, double _Longitude) : base("Karte", "Adresse anzeigen")
        {
            m_MapLocationHelper = new CMapLocationHelperPlattform_LatLon(_Latitude, _Longitude);
        }

        //===============================================================================
        protected override string GetUri()
        {
            return m_MapLocationHelper.GetLocationUri();
        }
    }
}
