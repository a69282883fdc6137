/*
 * Holds plain text and number fields with empty and zero defaults and contains no logic.
 */
namespace PelbeRen.Dokument.Base
{
    public class CElementBedarfItem
    {
        public string Bez1 = "";
        public string Bez2 = "";
        public string Einheit = "";
        public double Menge = 0;
        public double EP = 0;

    }
}
