using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.Termine.Base
{
    /// <summary>
    /// Remembers reminders that were already issued, so each reminder is reported only once.
    /// </summary>
    public class Stammdaten_AusgefuehrteErinnerungen : CSimpleOnlyDataDocument
    {
        public CErinnerungsItemArray m_AusgefuehrteErinnerungen = new CErinnerungsItemArray();

        public Stammdaten_AusgefuehrteErinnerungen() :
            base("XINI", "Termin", "AusgefuehrteErinnerungen")
        {
        }

        public override string GetProjektTitle()
        {
            return "";
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_AusgefuehrteErinnerungen);
        }

        public async System.Threading.Tasks.Task Aktualisiere(CErinnerungsItemArray GesamtArray, CErinnerungsItemArray NeueErinnerungenArray)
        {
            // Abgerufene Termine aus der Liste aller aktuellen Termine ermitteln und in der Liste der neuen Termine eintragen
            // Und auch gleich in der Liste der abgerufenen Termine eintragen
            Boolean bDirty = false;

            foreach (CErinnerungsItem Item in GesamtArray.GetList())
            {
                // Items not found in the remembered list are both reported as new and remembered,
                // so a later call does not report them again.
                if (m_AusgefuehrteErinnerungen.Find(Item) < 0)
                {
                    NeueErinnerungenArray.GetList().Add(Item);
                    m_AusgefuehrteErinnerungen.GetList().Add(Item);
                    bDirty = true;
                }
            }

            // Termine, die älter als 24 Stunden sind, aus der Liste der abgerufenen entfernen
            T_Datum GrenzDatum = T_Datum.Now;

            // Assuming Decr moves the date back one step, this sets the cut-off to about one day
            // ago, matching the 24 hours in the comment above.
            GrenzDatum.Decr();

            // Runs backwards so RemoveAt does not shift entries that have not been checked yet.
            for (int idx = m_AusgefuehrteErinnerungen.GetList().Count - 1; idx >= 0; idx--)
            {
                // Entries at or before the cut-off are dropped; if one is still in GesamtArray on
                // a later call, it will be reported again.
                if (m_AusgefuehrteErinnerungen.GetList()[idx].m_XmlDatum.Value.Compare(GrenzDatum) <= 0)
                {
                    m_AusgefuehrteErinnerungen.GetList().RemoveAt(idx);
                    bDirty = true;
                }
            }

            // Saves only when something was added or removed.
            if (bDirty)
            {
                await OnSaveDocument();
            }
        }
    }
}
