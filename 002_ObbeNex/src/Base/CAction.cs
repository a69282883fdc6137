using ObbeNex.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ObbeNex.Base
{
    // Eine auszuführende Aktion.
    public class CAction
    {
        public ICommand m_Command; // Auszuführender Befehl
        public string m_Bezeichnung; // wird also Optionen angeboten, wird hier der Bezeichner eings Auswahlpunktes gespeichert
        public string m_strResIcon = "";

        /// <summary>
        /// The caption is also the key for mapping a menu choice back to its action, so captions
        /// within one list should be unique.
        /// </summary>
        public CAction(ICommand _Command, string _Bezeichnung)
        {
            m_Command = _Command;
            m_Bezeichnung = _Bezeichnung;
        }

        // Führt die Aktion aus.
        public void DoAction(object o = null)
        {
            // Throws if m_Command is null.
            m_Command.Execute(o);
        }

        public static CAction CreateAction_Anzeige(ICommand _Command) { return new CAction(_Command, "Anzeigen"); }
        public static CAction CreateAction_Bearbeiten(ICommand _Command) { return new CAction(_Command, "Bearbeiten"); }
        public static CAction CreateAction_Loeschen(ICommand _Command) { return new CAction(_Command, "Löschen"); }


        // Bittet den User aus einer Liste von Aktionen eine Option auszuwählen.
        // Die auszIn, Options kann auch mehr als eine Option haben.
        // Es wird n der Option nur die Bezeichnung angeboten.            
        public static async Task<CAction> SelectActionAlsoIfOne(List<CAction> Actions, ObbeNex.Pages.PageBaseWithProgress page, string Title = "Option")
        {
            // An empty list still shows a sheet with only the cancel entry.
            if (Actions == null) { return null; }
           
            string[] Options = new string[Actions.Count];
            for (int i = 0; i < Actions.Count; i++) { Options[i] = Actions[i].m_Bezeichnung; }

            string strCancel = "Abbrechen";

            // Fragen
            string Option = null;
            try
            {
                // A failing sheet is treated like a cancel, and the result is then null.
                Option = await page.DisplayActionSheet(Title, strCancel, null, Options);
            }
            catch (Exception)
            {

            }
            
            // Null, empty or the cancel text means no selection. An action captioned "Abbrechen"
            // could therefore never be chosen.
            if (string.IsNullOrEmpty(Option) || (Option.Equals(strCancel)))
            {
                return null;
            }

            // Die Bezeichnung wird wieder in die Action umgesetzt
            for (int c = 0; c < Actions.Count; c++)
            {
                // The first action with a matching caption wins.
                if (Option.Equals(Actions[c].m_Bezeichnung))
                {
                    return Actions[c];
                }
            }
            return null;
        }

        // Bittet den User aus einer Liste von Aktionen eine Option auszuwählen.
        // Gibt es nur eine Option wird diese also auversruf einfach oeturnt.
        public static async Task<CAction> SelectAction(List<CAction> Actions, ObbeNex.Pages.PageBaseWithProgress page, string Title = "Option")
        {
            // Gibt es nur eine Option brauche ich nicht fragen.
            if (Actions == null) { return null; }
           
            // A single action is returned without asking the user.
            if (Actions.Count == 1)
            {
                return Actions[0];
            }

            return await SelectActionAlsoIfOne(Actions, page, Title);
        }
    }
}
