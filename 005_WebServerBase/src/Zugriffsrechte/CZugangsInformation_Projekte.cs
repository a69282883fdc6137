/*
 * Projekte rubric using the shared project-style tuples under the key "Projekte".
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_Projekte : CZugangsInformation_PrjBase
{
    public CZugangsInformation_Projekte(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Projekte)
    {
    }
}
