/*
 * Picker over hour types. It lists "Alles" first and then the text of every entry in
 * CStundenartMitZWGArray.Current. Enthaelt maps the picker index back to that array, shifted by
 * one.
 */
using ObbeNex.Base;
using System.Collections.Generic;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CFilterItemView_Stundenart : CFilterItemView_StringPicker
    {
        public CFilterItemView_Stundenart(ObbeNex.Pages.PageBaseWithProgress _Parent)
            : base(_Parent, "Stundenart")
        {}

        protected override void AddValues(List<string> Array)
        {
            // This entry takes index 0, so every later picker index is one higher than its
            // position in CStundenartMitZWGArray.Current.
            Array.Add("Alles");

            // Es sind Keine Filterobjekte, sondern Strings in Array, deshalb gehen wir hier nur ueber die Liste
            foreach(CStundenartMitZWG item in CStundenartMitZWGArray.Current)
            {
                Array.Add(item.GetText());
            }
        }

        // Ob item enthaelt
        public bool Enthaelt(int Stundenart, bool ZWG)
        {
            // Alles
            if(m_SelectedIndex == 0)
            {
                return true;
            }
            else
            {
                // Picker index 3 reads Current[2]. A match needs both the hour type number and the
                // ZWG flag to be equal.
                CStundenartMitZWG current = CStundenartMitZWGArray.Current[m_SelectedIndex - 1];
                return Stundenart == current.m_StundenArt && ZWG == current.m_IstNeuZWG;
            }
        }
    }
}
