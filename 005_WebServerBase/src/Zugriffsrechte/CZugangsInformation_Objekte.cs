/*
 * Project-style rubric under the key "Objekte", which gives property keys such as
 * "ObjekteNotizen".
 */
using ObbeNex.Base;
using ObbeNex.Data;
using ObbeNex.XMLHelper;

namespace WebServerBase.Zugriffsrechte;

public class CZugangsInformation_Objekte : CZugangsInformation_PrjBase
{
    public CZugangsInformation_Objekte(CZugangsrechtBase _Main) : base(_Main, ZugangsInformation_Rubrik_Objekte)
    {
    }
}
