/*
 * Turns the appointments between Start and Ende into flat widget rows. It fills the entry list
 * through a temporary CTerminDoc and waits for that synchronously, then maps each entry.
 * Appointments give their widget line text and reference data, day headers give a starred title
 * line preceded by an empty row, and any other entry uses its simple text with no data.
 */
using PelbeRen.Termine.DocView;
using ObbeNex.Base;
using PlattformSpecific.Base;

namespace PelbeRen.Termine.Base
{
    public static class CTerminWidgetHelper
    {
        public static List<CWidgetData> GetData(T_Datum Start, T_Datum Ende)
        {
            CTerminDoc TerminDoc = new CTerminDoc(null);
            List<CWidgetData> Ergebnis = new List<CWidgetData>();
            List<CTerminListEntryBase> Liste = new List<CTerminListEntryBase>();

            TerminDoc.BuildTerminDataListe(null, Liste, Start, Ende, false).Wait();

            foreach (CTerminListEntryBase Eintrag in Liste)
            {
                String Text;
                Boolean bIsHeader = false;
                string? Daten = null;

                if (Eintrag is CTerminListEntry)
                {
                    CTerminListEntry Termine = Eintrag as CTerminListEntry;

                    // Struck-out appointments are left out of the widget entirely.
                    if (Termine.m_Data.m_XmlStatus.Value == XMLElement.XmlElementTermin.STATUS_GESTRICHEN)
                        continue;

                    Daten = Termine.m_Data.GetItemRefData();
                    Text = Termine.m_Data.GetWidgetZeilenInfo(out bIsHeader).ToString();
                }
                else if (Eintrag is CTerminHeaderListEntry)
                {
                    CTerminHeaderListEntry Header = Eintrag as CTerminHeaderListEntry;

                    bIsHeader = true;
                    CDatumKlassifikation DatumKlassifikation = new CDatumKlassifikation(Header.m_Data);
                    // The word is "heute" or "morgen" when the date classifies as today or
                    // tomorrow, and empty otherwise, which leaves a double space after the leading
                    // asterisks.
                    String HeuteMorgen = DatumKlassifikation.GetKlassifikation_Heute() ? "heute" : (DatumKlassifikation.GetKlassifikation_Morgen() ? "morgen" : "");
                    Text = String.Format("*** {0} {1} {2} ***", HeuteMorgen, Header.m_Data.GetWochentagKurztext(), Header.m_Data.ToString());
                    // The header data is the date as a zero-padded four-digit year followed by a
                    // two-digit month and a two-digit day.
                    Daten = String.Format("{0:0000}{1:00}{2:00}", Header.m_Data.Jahr, Header.m_Data.Monat, Header.m_Data.Tag);

                    // Leerzeile VOR jede Überschrift
                    Ergebnis.Add(new CWidgetData("", "", false, 0));
                }
                else
                    Text = Eintrag.GetSimpleText();

                Ergebnis.Add(new CWidgetData(Text, Daten, bIsHeader, 0));
            }
            return Ergebnis;
        }
    }
}
