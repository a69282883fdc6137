/*
 * Turns the construction-site planner entries from now until the end of the next month into rows
 * for a widget. Planner entries become text rows that carry their item reference. Each day header
 * becomes an empty spacer row followed by a marked date row. Any other entry keeps its own text.
 */
using ObbeNex.Base;
using PlattformSpecific.Base;
using System.Collections.Generic;

namespace PelbeRen.BstPlaner.Base
{
    public static class CBstPlanerWidgetHelper
    {
        public static List<CWidgetData> GetData(T_Datum Start, T_Datum Ende)
        {
            List<CWidgetData> widgetdata = new List<CWidgetData>();
            DocView.CBstPlanerDoc doc = new DocView.CBstPlanerDoc(null);
            List<CBstPlanerListEntryBase> liste = new List<CBstPlanerListEntryBase>();
            // Wait() blocks the calling thread until the list is filled, because this method is
            // synchronous.
            doc.BuildBstPlanerDataListe(null, liste, T_Datum.Now, CZeitbereich.NaechsterMonat().m_Bis, false).Wait();

            foreach (CSimpleListEntry entry in liste)
            {
                string text;
                bool bHeader = false;
                string itemrefdata = null;

                if (entry is CBstPlanerListEntry ple)
                {
                    itemrefdata = ple.m_Data.GetItemRefData();
                    text = ple.GetWidgetZeilenInfo().ToString();
                }
                else if (entry is CBstPlanerHeaderListEntry hle)
                {
                    bHeader = true;
                    CDatumKlassifikation datumKlass = new CDatumKlassifikation(hle.m_Data);
                    // The prefix is "heute", "morgen" or empty; when empty, the line has two
                    // spaces after "***".
                    text = string.Format("*** {0} {1} {2} ***", datumKlass.GetKlassifikation_Heute() ? "heute" : datumKlass.GetKlassifikation_Morgen() ? "morgen" : "", hle.m_Data.GetWochentagKurztext(), hle.m_Data.ToString());
                    // The reference is the date as digits: a four-digit year, then a two-digit
                    // month and day, so month 3 and day 7 become "03" and "07".
                    itemrefdata = string.Format("{0:0000}{1:00}{2:00}", hle.m_Data.Jahr, hle.m_Data.Monat, hle.m_Data.Tag);
                    // The spacer row goes in before the header row, so each day block starts with
                    // an empty line.
                    widgetdata.Add(new CWidgetData("", "", false, 0));
                }
                else
                {
                    text = entry.m_Text;
                }

                widgetdata.Add(new CWidgetData(text, itemrefdata, bHeader, 0));
            }

            return widgetdata;
        }
    }
}
