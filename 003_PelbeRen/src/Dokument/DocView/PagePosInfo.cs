/*
 * Shows requirement and working-time information for one paragraph of a document. The constructor
 * resolves the positions belonging to the paragraph and a title once. AddStartViews offers buttons
 * that open the material, external-service and machine requirement pages for those positions. If
 * the access rights allow it, it also adds site and workshop time estimates computed from the
 * positions' quantities and minutes.
 */
using Microsoft.Maui;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Posten.XMLElement;
using ObbeNex.Base;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    public class PagePosInfo : PageWithStartButtons
    {
        XmlElementAbsaetze m_XmlAbsaetze;
        XmlElementAbsatzItem m_XmlAbsatz;
        string m_Title;
        List<XmlElementAbsatzItem> m_Positionen;
        public PagePosInfo(XmlElementAbsaetze _xmlAbsaetze, XmlElementAbsatzItem _xmlAbsatz)
        {
            m_ToolbarOben.m_bHasMenuOption = true;
            m_bHasShortcutPageSchliessen = true;

            m_XmlAbsaetze = _xmlAbsaetze;
            m_XmlAbsatz = _xmlAbsatz;

            // The title is filled through the out parameter and passed to each requirement page as
            // its subtitle.
            m_Positionen = m_XmlAbsaetze.GetAllePositionenZuPositon(m_XmlAbsatz, out m_Title);

        }

        public static bool ZeigeZeitbedarf()
        {
            return CZugangsrecht.Current.ZugangsInformation_Dokument.m_HabeZeitbedarf;
        }

        protected override void AddStartViews()
        {
            AddStartTextBold(m_Title);

            AddStartButton("Materialbedarf", () => StartNewPage(new PageMaterialBedarf(m_Positionen, m_Title)));
            AddStartButton("Fremdleisterbedarf", () => StartNewPage(new PageFremdleisterBedarf(m_Positionen, m_Title)));
            AddStartButton("Maschinenbedarf", () => StartNewPage(new PageMaschinenBedarf(m_Positionen, m_Title)));

            double XmlTimeAllBau = 0;
            double XmlTimeAllWerk = 0;
            foreach (var Pos in m_Positionen)
            {
                double Menge = Pos.m_XmlPosition.m_XmlMenge.Value;

                // Positions without calculation count with quantity 0, except when the paragraph
                // has type value 102, where the quantity is kept.
                if (m_XmlAbsatz.m_XmlTyp.Value != 102)
                {
                    if (Pos.m_XmlPosition.IstOhneBerechnung())
                    {
                        Menge = 0;
                    }
                }


                XmlTimeAllBau += (Menge * Pos.m_XmlPosition.m_XmlBauMinuten.Value);
                XmlTimeAllWerk += (Menge * Pos.m_XmlPosition.m_XmlWerkMinuten.Value);
            }

            double XmlTimePosBau = 0;
            double XmlTimePosWerk = 0;
            string XmlTimePosEinheit = "";

            // For type 102, the per-unit minutes and unit of the paragraph's own position are
            // shown as well.
            var EinzelPosition = m_XmlAbsatz.m_XmlTyp.Value == 102;
            if (EinzelPosition)
            {
                XmlTimePosEinheit = m_XmlAbsatz.m_XmlPosition.m_XmlEinheit.Value;
                XmlTimePosBau = m_XmlAbsatz.m_XmlPosition.m_XmlBauMinuten.Value;
                XmlTimePosWerk = m_XmlAbsatz.m_XmlPosition.m_XmlWerkMinuten.Value;
            }
            if (ZeigeZeitbedarf())
            {
                EinfuegenZeitbedarf(EinzelPosition, "Baustelle", XmlTimeAllBau, XmlTimePosBau, XmlTimePosEinheit,
                   m_XmlAbsaetze.m_XmlKolonneBau.Value, m_XmlAbsaetze.m_XmlArbeitszeitBau.Value);

                EinfuegenZeitbedarf(EinzelPosition, "Werkstatt", XmlTimeAllWerk, XmlTimePosWerk, XmlTimePosEinheit,
                  m_XmlAbsaetze.m_XmlKolonneWerk.Value, m_XmlAbsaetze.m_XmlArbeitszeitWerk.Value);
            }
        }



        /// <summary>
        /// Falls back to a crew of 1 when the crew size is not positive, and to 8 hours per day
        /// when the daily hours are 0.01 or less. Example: 4800 minutes give 80 hours; with 2
        /// people that is 40 hours, at 8 hours per day 5 days, and at 5 days per week 1 week.
        /// </summary>
        void EinfuegenZeitbedarf(bool bFuerEinzelPosition, string Titel, double GesamtZeitMinuten, double EinzelMinuten, string PosEinheit, int Kolonnengroesse, double ArbeitszeitJeTag)
        {

            if (Kolonnengroesse <= 0)
                Kolonnengroesse = 1;
            if (ArbeitszeitJeTag <= 0.01)
                ArbeitszeitJeTag = 8;

            double totalhours = GesamtZeitMinuten / 60;
            double kolhours = totalhours / Kolonnengroesse;
            double kolDays = kolhours / ArbeitszeitJeTag;
            double kolweek = kolDays / 5;



            AddStartAbstand();
            var s = $"Zeitbedarf {Titel}";
            if (!bFuerEinzelPosition)
                s += $" mit {Kolonnengroesse.ToString()} Mann";
            AddStartTextBold(s);
            // A single position shows per-unit minutes, total hours and crew hours; otherwise the
            // output shows crew hours, days and weeks.
            if (bFuerEinzelPosition)
            {
                AddStartTextNormal($"{EinzelMinuten.FormatLocale(2)} min / {PosEinheit}     Gesamt {totalhours.FormatLocale(2)} Stunden\nmit {Kolonnengroesse} Mann {kolhours.FormatLocale(2)} Stunden");

            }
            else
            {
                AddStartTextNormal($"{(kolhours).FormatLocale(2)} Stunden oder {kolDays.FormatLocale(2)} Tage oder {kolweek.FormatLocale(2)} Wochen");

            }



        }
    }
}
