/*
 * Stored document for pending reminders, placed under the same "XINI"/"Termin" arguments as the
 * executed reminders document but with its own name. Its only content is one reminder array,
 * loaded and saved as a whole, and its title is empty.
 */
using PelbeRen.Termine.XMLElement;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.Base
{
    public class Stammdaten_AusstehendeErinnerungen : CSimpleOnlyDataDocument
    {
        public CErinnerungsItemArray m_AusstehendeErinnerungen = new CErinnerungsItemArray();

        public Stammdaten_AusstehendeErinnerungen() :
            base("XINI", "Termin", "AusstehendeErinnerungen")
        {
        }

        public override string GetProjektTitle()
        {
            return "";
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_AusstehendeErinnerungen);
        }
    }
}
