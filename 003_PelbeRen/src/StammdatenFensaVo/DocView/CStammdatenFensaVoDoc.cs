/*
 * Stores the basic master data as a local document and keeps one lazily opened static copy for
 * reading. m_Cache opens that copy on first access; UpdateCache replaces it with a freshly opened
 * one. GetLohnMinute_Gesamt derives its result from the cached values.
 */
using PelbeRen.StammdatenFensaVo.Base;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;

namespace PelbeRen.StammdatenFensaVo.DocView
{
    public class CStammdatenFensaVoDoc : CSimpleOnlyDataDocument
    {
        public CStammdatenFensaVoXml m_Data = new CStammdatenFensaVoXml();
        private static CStammdatenFensaVoDoc? _Cache;

        public static CStammdatenFensaVoDoc m_Cache
        {
            get
            {
                if (_Cache == null)
                {
                    _Cache = new CStammdatenFensaVoDoc();
                    _Cache.OnOpenDocumentNow();
                }
                return _Cache;
            }
        }

        public static void UpdateCache()
        {
            _Cache = new CStammdatenFensaVoDoc();
            _Cache.OnOpenDocumentNow();
        }

        public static double GetLohnMinute_Gesamt()
        {
            // Sums the four cached values and divides by 60. For example, 30 + 20 + 10 + 60 = 120
            // gives 2.0; with all four at their 0.0 default the result is 0.0.
            double gctBasicHourPriceInCt = (m_Cache.m_Data.m_XmlLohnminuteGewinn.Value
                + m_Cache.m_Data.m_XmlLohnminuteBetriebskosten.Value
                + m_Cache.m_Data.m_XmlLohnminuteLohngebundeneKosten.Value
                + m_Cache.m_Data.m_XmlLohnminuteLohnkosten.Value) / 60.0;

            return gctBasicHourPriceInCt;
        }

        public CStammdatenFensaVoDoc() :
            base("XINI", "System", "StDat")
        {
        }

        public override string GetProjektTitle()
        {
            return "Basis-Stammdaten";
        }

        protected override void UpdateComponentsForLoadOrSave(bool bSave, int Version)
        {
            AddXmlElement(m_Data);
        }

        public override bool HabeZugangsrecht()
        {
            return true;
        }
    }
}
