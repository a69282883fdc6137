/*
 * Pairs a text with an integer size factor relative to the normal font, for display at a fixed
 * size.
 */
using Microsoft.Maui;

namespace ObbeNex.Pages
{
    public class CTextanzeigeFesteGroesse
    {
        public int m_Faktor;   //Faktor bezogen auf normale Schrift
        public string m_Text;

        public CTextanzeigeFesteGroesse(int _Faktor, string _Text)
        {
            m_Faktor = _Faktor;
            m_Text = _Text;
        }
    }
}
