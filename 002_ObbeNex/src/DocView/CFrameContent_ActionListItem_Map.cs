using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using PlattformSpecific;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Map item titled "Karte" that holds a CMapLocationHelper built from the address parts;
    /// subclasses pick which URI the helper supplies.
    /// </summary>
    public abstract class CFrameContent_ActionListItem_Map : CFrameContent_ActionListItem_MapLocation
    {
        protected Base.CMapLocationHelper m_MapLocationHelper;

        public CFrameContent_ActionListItem_Map(string Title, string _Strasse, string _Plz, string _Ort, string _Land) : base("Karte", Title)
        {
            m_MapLocationHelper = new Base.CMapLocationHelper(_Strasse, _Plz, _Ort, _Land);
        }

        public bool HasAddress()
        {
            return m_MapLocationHelper.HasAddress();
        }
    }
}
