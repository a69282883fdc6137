/*
 * Keeps appointments ordered by timestamp. Insert places a new one before the first entry with a
 * later timestamp, so equal timestamps stay in insertion order and the latest one goes to the end.
 */
using PelbeRen.Termine.XMLElement;

namespace PelbeRen.Termine.Base
{
    public class CTerminListe : List<XmlElementTermin>
    {
        public void Insert(XmlElementTermin Termin)
        {
            for (int idx = 0; idx < Count; idx++)
            {
                XmlElementTermin vgl = this[idx];

                if (DateTime.Compare(Termin.m_XmlZeitstempel.Value, vgl.m_XmlZeitstempel.Value) < 0)
                {
                    Insert(idx, Termin);
                    return;
                }
            }
            Add(Termin);
        }
    }
}
