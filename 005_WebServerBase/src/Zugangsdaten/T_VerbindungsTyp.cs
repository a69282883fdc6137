/*
 * Connection kinds; FirstItemType and LastItemType bound 1 to 3, leaving out Unbekannt.
 */
namespace WebServerBase.Zugangsdaten
{
    public enum T_VerbindungsTyp
    {
        Unbekannt = 0,
        WebServer = 1,
        MobilKonverter = 2,
        NurEmail = 3,

        FirstItemType = 1,
        LastItemType = 3
    }
}
