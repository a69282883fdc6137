/*
 * Base for calendars read from the device: it stores no XML data, has an empty display name and
 * never counts another calendar as similar.
 */
using ObbeNex.XMLHelper;

namespace PelbeRen.CalendarFromOS
{
    public class CBaseCalendar : XmlElementComplexData
    {
        public CBaseCalendar() : base("")
        {

        }

        public virtual string GetDisplayName()
        {
            return "";
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
        }

        public virtual bool IstAehnlich(CBaseCalendar _Other)
        {
            return false;
        }
    }
}
