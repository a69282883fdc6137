/*
 * InterneMail rubric with only the inherited main-access flag and no further settings.
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_InterneMail : CZugangsInformation
{
    public CZugangsInformation_InterneMail(CZugangsrechtBase _Main)
        : base(_Main, ZugangsInformation_Rubrik_InterneMail)
    {
    }
}
