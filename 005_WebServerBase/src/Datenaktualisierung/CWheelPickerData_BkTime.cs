/*
 * Supplies a wheel picker with fixed background intervals in minutes, showing 0 as "ausgeschaltet"
 * and every other value as "alle N min".
 */
using System;
using System.Collections.Generic;
using ObbeNex.Controls;

namespace WebServerBase.Datenaktualisierung
{
    class CWheelPickerData_BkTime : CWheelPickerData
    {
        /// <summary>
        /// Index positions map directly to these minutes. GetText with an index outside 0 to 7
        /// throws from the list indexer.
        /// </summary>
        internal static List<int> m_ZeitCSpannen = new List<int>() { 0, 10, 15, 30, 60, 120, 180, 240 };
        public override int GetMaxCount()
        {
            return m_ZeitCSpannen.Count;
        }

        public override string GetText(int Index)
        {
            if (m_ZeitCSpannen[Index] == 0)
            {
                return "ausgeschaltet";
            }
            else
            {
                return string.Format("alle {0} min", m_ZeitCSpannen[Index]);
            }
        }

        public override int GetZusatzZeilenAnzahlAussen()
        {
            return 2;
        }
    }
}
