namespace ObbeNex.DocView
{
    /// <summary>
    /// Map item labeled "Route dorthin" whose tap opens the helper's navigation URI for the
    /// address.
    /// </summary>
    public class CFrameContent_ActionListItem_RouteToAddress : CFrameContent_ActionListItem_Map
    {
        //===============================================================================
        public CFrameContent_ActionListItem_RouteToAddress(string _Strasse, string _Plz, string _Ort, string _Land) : base("Route dorthin", _Strasse, _Plz, _Ort, _Land)
        {
        }

        //===============================================================================
        protected override string GetUri()
        {
            return m_MapLocationHelper.GetNavigationUri();
        }
    }
}
