/*
 * Reminder data that passes its actions to the platform layer instead of opening pages itself. All
 * three access checks ask the platform whether these actions are supported. Each action sends a
 * command name, the reminder text and the joined document list to the platform call. On failure,
 * the returned error is shown on the parent page.
 */
using ObbeNex.Pages;
using PlattformSpecific;
using Microsoft.Maui.Controls;
using System.Text;
using ObbeNex.ValueConverter;

namespace PelbeRen.Base
{
    public class CErinnerungErstellenDaten_ViaPelbeRenBase : CErinnerungErstellenDaten
    {
        PageBaseWithProgress m_Parent;
        public CErinnerungErstellenDaten_ViaPelbeRenBase(PageBaseWithProgress _Parent)
        {
            m_Parent = _Parent;
        }
        protected override bool HabeZugriffTermin()
        {
            return CPlattformSpecific.DoSupportActionPelbeRen();
        }
        protected override bool HabeZugriffInterneMail()
        {
            return CPlattformSpecific.DoSupportActionPelbeRen();
        }
        protected override bool HabeZugriffInterneMailDocChat()
        {
            return CPlattformSpecific.DoSupportActionPelbeRen();
        }
        public override void OnNeuerTermin()
        {
            DoAction("Terminnotiz");
        }
        public override void OnInterneMail()
        {
            DoAction("iMail");
        }
        public override void OnInterneMailDocChat()
        {
            DoAction("iMailDocChat");
        }
        void DoAction(string Befehl)
        {
            string Fehler;
            StringBuilder sb = new StringBuilder();
            // Joins the documents with semicolons, so "a" and "b" become "a;b". An empty list
            // gives an empty string.
            foreach (string Text in m_Dokumente)
            {
                if (sb.Length > 0)
                    sb.Append(";");
                sb.Append(Text);
            }
            // The error text is used only when the platform call returns false.
            if (!CPlattformSpecific.DoActionPelbeRen(Befehl, GetText(), sb.ToString(), out Fehler))
            {
                m_Parent.DisplayAlert("Fehler", Fehler, "Ok");
            }
        }


    }
}
