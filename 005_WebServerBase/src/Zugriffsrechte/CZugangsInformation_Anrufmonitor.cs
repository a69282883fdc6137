/*
 * Anrufmonitor rubric holding only the inherited main-access flag, so its enabled overview is a
 * single space-terminated line.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_Anrufmonitor : CZugangsInformation
{
    public CZugangsInformation_Anrufmonitor(CZugangsrechtBase _Main)
        : base(_Main, ZugangsInformation_Rubrik_Anrufmonitor)
    {
    }
}
