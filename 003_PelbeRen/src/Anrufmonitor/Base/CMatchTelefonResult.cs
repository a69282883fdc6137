/*
 * Pairs a matched customer and an optional contact with the match quality, and formats both as one
 * label.
 */
namespace PelbeRen.Anrufmonitor.Base
{
    public class CMatchTelefonResult
    {
        public PelbeRen.Kunden.XMLElement.XmlElementKunde Kunde;
        public PelbeRen.Kunden.XMLElement.XmlElementAnsprechpartner AP;
        public CTelefonNummerComperator.T_MatchResult MatchResult;

        public CMatchTelefonResult(PelbeRen.Kunden.XMLElement.XmlElementKunde _Kunde, PelbeRen.Kunden.XMLElement.XmlElementAnsprechpartner _AP, CTelefonNummerComperator.T_MatchResult _MatchResult)
        {
            Kunde = _Kunde;
            AP = _AP;
            MatchResult = _MatchResult;
        }
        /// <summary>
        /// A null customer shows as "?unbk?", and a contact adds its name in parentheses, e.g.
        /// customer "A" with contact "B" gives "A (B)".
        /// </summary>
        public string GetBezeichnung()
        {
            string ResultPre = (Kunde != null) ? Kunde.GetName() : "?unbk?";
            if (AP == null)
            {
                return ResultPre;
            }
            return ResultPre + " (" + AP.GetName() + ")";

        }
    }
}
