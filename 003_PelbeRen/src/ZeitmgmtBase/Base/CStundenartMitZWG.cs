/*
 * Pairs an hour-type number with a ZWG flag. GetText delegates to
 * XmlElementZeitItemBase.GetStundenArtTextLang. HabeEingabe decides from the current access rights
 * whether entry of this combination is allowed. Type 0 without ZWG is always allowed. Type 0 with
 * ZWG and types 1 to 6 each depend on their own flag in ZugangsInformation_StdZettel. Any other
 * type number is allowed.
 */
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CStundenartMitZWG
    {
        public int m_StundenArt;
        public bool m_IstNeuZWG;

        public CStundenartMitZWG(int _StundenArt, bool _IstNeuZWG)
        {
            m_StundenArt = _StundenArt;
            m_IstNeuZWG = _IstNeuZWG;
        }

        public string GetText()
        {
            return XmlElementZeitItemBase.GetStundenArtTextLang(m_StundenArt, m_IstNeuZWG);
        }

        public bool HabeEingabe()
        {
            // The plain type 0 needs no extended right.
            if (m_StundenArt == 0 && !m_IstNeuZWG)
            {
                return true;
            }

            // The same type 0 with the ZWG flag requires the extended ZWG right.
            if (m_StundenArt ==0 && m_IstNeuZWG)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_ZWG;
            }

            // From here on the ZWG flag is ignored; only the type number selects the right.
            if (m_StundenArt == 1)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_Urlaub;
            }

            if (m_StundenArt == 2)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_Krank;
            }

            if (m_StundenArt ==3)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_Feiertag;
            }

            if (m_StundenArt == 4)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_UBGAFG;
            }

            if (m_StundenArt == 5)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_SKUG;
            }

            if (m_StundenArt == 6)
            {
                return CZugangsrecht.Current.ZugangsInformation_StdZettel.m_HabeErweiterteEingabe_EingabeStundenart_Praemie;
            }
            // Type numbers outside 0 to 6 fall through to permitted.
            return true;
        }
    }
}
