using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace ObbeNex.DocView
{
    /// <summary>
    /// Item whose tap opens the URI returned by the subclass's GetUri; GetUri is called only at tap
    /// time, after subclass constructors have set their fields.
    /// </summary>
    public abstract class CFrameContent_ActionListItem_MapLocation : CFrameContent_ActionListItem
    {

        public CFrameContent_ActionListItem_MapLocation(string _Name, string _Value) : base(_Name, _Value, null, false)
        {
            m_Action = OpenUri;
        }

        protected void OpenUri()
        {
            Base.CMapLocationHelper.OpenMapsUri(GetUri());
        }

        protected abstract string GetUri();
    }
}
