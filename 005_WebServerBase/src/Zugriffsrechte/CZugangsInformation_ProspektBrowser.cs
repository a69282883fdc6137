/*
 * ProspektBrowser rubric with only the inherited main-access flag and no further settings.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_ProspektBrowser : CZugangsInformation
{
    public CZugangsInformation_ProspektBrowser(CZugangsrechtBase _Main)
        : base(_Main, ZugangsInformation_Rubrik_ProspektBrowser)
    {
    }
}
