/*
 * Sub page for the materials of one material variant of a Posten. Before the items,
 * PreAddArrayFrameContent shows the adjusted site and workshop times, only for variants other than
 * the first and only when the time right is granted. It then shows the variant's material cost and
 * the end price computed for this variant. After that, each material gets a frame with its
 * description, its price per unit, and its quantity with waste and cost.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;

using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.XMLHelper;
using PelbeRen.Posten.XMLElement;
using PelbeRen.StammdatenFensaVo.DocView;

namespace PelbeRen.Posten.Pages
{
    class PagePostenContent_MatArray : PagePostenContent_KalkSubArrayBase<XmlElementPosten_Material>
    {
        string m_Waehrung;

        readonly bool m_bHauptVariante;
        readonly XmlElementPosten_Materialvariante m_Materialvariante;
        readonly XmlElementPosten m_Posten;

        public PagePostenContent_MatArray(XmlElementPosten Posten, XmlElementPosten_Materialvariante Materialvariante, string _Waehrung) : base(Posten.GetName(), "Material " + Materialvariante.GetNameKurz(), Materialvariante.m_XmlMaterialArray.GetList())
        {
            m_Materialvariante = Materialvariante;
            m_Posten = Posten;
            m_Waehrung = _Waehrung;

            // The first variant in the Posten's list counts as the main one, and only the other
            // variants show the time-deviation block.
            m_bHauptVariante = m_Posten.m_XmlMaterialvariantenArray.GetList()[0] == m_Materialvariante;
        }

        /// <summary>
        /// Total minutes are the Posten site time plus the variant's site minutes, plus the Posten
        /// workshop time plus the variant's workshop minutes, for example 30 + 5 + 20 + (-10) = 45.
        /// </summary>
        double GetGesamtZeit()
        {
            return m_Posten.m_XmlZeitBau.Value + m_Materialvariante.m_XmlBauMinuten.Value + m_Posten.m_XmlZeitWerk.Value + m_Materialvariante.m_XmlWerkMinuten.Value;
        }

        /// <summary>
        /// Sums GetKosten over this variant's materials and gives 0 for an empty list.
        /// </summary>
        double GetKostenMaterial()
        {
            double Value = 0;
            foreach (var item in m_Array)
                Value += item.GetKosten();
            return Value;
        }

        bool KannEndpreisAnzeigen()
        {
            // A total time of at most 0.009 minutes makes labour cost negligible, so the price can
            // be shown without wage data; otherwise a positive wage per minute is required.
            if (GetGesamtZeit() <= 0.009)
                return true;
            
            return CStammdatenFensaVoDoc.GetLohnMinute_Gesamt() > 0;
        }

        /// <summary>
        /// Each cost is scaled by (100 + markup) / 100, then labour and the flat markups are added.
        /// For example, third-party 100 at 10% gives 110, machines 50 at 0% give 50, material 200
        /// at 20% gives 240, 45 minutes at 1.0 per minute give 45, and Aufschlag 5 plus an extra
        /// markup of 0 gives 5, for 450 in total.
        /// </summary>
        double GetPostenEndpreisDieseVariante()
        {
            double _GesamtZeit = GetGesamtZeit();
            double _LoneMinute = CStammdatenFensaVoDoc.GetLohnMinute_Gesamt();
            double _KostenMaterial = GetKostenMaterial();
            double _ZusatzAufschlag = m_Posten.GetZusatzAufschlag();

            return (
            m_Posten.m_XmlFremdKosten.Value * ((100.0 + m_Posten.m_XmlFremdGewinn.Value) / 100.0) +
            m_Posten.m_XmlMaschinenKosten.Value * ((100.0 + m_Posten.m_XmlMaschinenGewinn.Value) / 100.0) +
            _KostenMaterial * ((100.0 + m_Posten.m_XmlMatGewinn.Value) / 100.0) +
            _GesamtZeit * _LoneMinute +
            m_Posten.m_XmlAufschlag.Value + _ZusatzAufschlag);
        }

        /// <summary>
        /// Appends one line of the form "Title Normal ± |Abweichung| = sum min", with a newline
        /// before every line but the first. For example, 30 and -10 give "Baustelle 30.00 - 10.00 =
        /// 20.00 min", using the current culture's decimal separator.
        /// </summary>
        static void AddAbweichenderZeitbedarf(ref StringBuilder Text, string Title, double Normal, double Abweichung)
        {
            if (Text.Length > 0)
                Text.Append("\n");

            Text.Append(string.Format("{0} {1:0.00} {2} {3:0.00} = {4:0.00} min", Title, Normal, Abweichung < 0 ? '-' : '+', Math.Abs(Abweichung), Normal + Abweichung));
        }

        public static bool ZeigeZeitbedarf()
        {
            return WebServerBase.Zugriffsrechte.CZugangsrecht.Current.ZugangsInformation_Dokument.m_HabeZeitbedarf;
        }

        protected override void PreAddArrayFrameContent(List<CFrameContent> content)
        {
            if (!m_bHauptVariante && ZeigeZeitbedarf())
            {
                StringBuilder BauWerk = new();
                AddAbweichenderZeitbedarf(ref BauWerk, "Baustelle", m_Posten.m_XmlZeitBau.Value, m_Materialvariante.m_XmlBauMinuten.Value);
                AddAbweichenderZeitbedarf(ref BauWerk, "Werkstatt", m_Posten.m_XmlZeitWerk.Value, m_Materialvariante.m_XmlWerkMinuten.Value);
                // The total uses GetGesamtZeit, so it equals the sum of the two results above it.
                BauWerk.Append(string.Format("\nGesamt: {0:0.00} min", GetGesamtZeit()));
                content.Add(new CFrameContent_SimpleText(this, "Zeitbedarf", BauWerk.ToString()));
            }

            StringBuilder strPreis = new();
            strPreis.Append(string.Format("Kosten Material: {0:0.00} {1} ", GetKostenMaterial(), m_Waehrung));
            strPreis.Append("\nEndpreis: ");

            // Without usable wage data the end price is replaced by a note instead of a misleading
            // number.
            if (KannEndpreisAnzeigen())
                strPreis.Append(string.Format("{0:0.00} {1} ", GetPostenEndpreisDieseVariante(), m_Waehrung));
            else
                strPreis.Append("n.v. da kein Lohndaten");
            
            content.Add(new CFrameContent_SimpleText(this, "", strPreis.ToString()));
        }

        protected override void AddFrameContent(List<CFrameContent> content, XmlElementPosten_Material Item)
        {
            StringBuilder _Bez = new StringBuilder();
            // The two description lines are joined with a newline separator into the first,
            // untitled row.
            CCommon.AppendText(_Bez, Item.m_XmlBez1.Value, "\n");
            CCommon.AppendText(_Bez, Item.m_XmlBez2.Value, "\n");

            // The Bedarf row shows the quantity, the waste percentage and the item's own GetKosten
            // result.
            CFrameContent_ActionList SubContent = new(this,
                [
                    new CFrameContent_ActionListItem("", _Bez.ToString()),
                    new CFrameContent_ActionListItem("PreisEinh", string.Format("{0} {1} = {2} {3}", Item.m_XmlPreisEinh.Value.FormatLocale(), Item.m_XmlMassEinheit.Value, Item.m_XmlPreis.Value.FormatLocale(), m_Waehrung)),
                    new CFrameContent_ActionListItem("Bedarf", string.Format("{0} {1} + {2} % = {3} {4}", Item.m_XmlBedarf.Value.FormatLocale(), Item.m_XmlMassEinheit.Value, Item.m_XmlVerschnitt.Value.FormatLocale(), Item.GetKosten().FormatLocale(), m_Waehrung))
                ]);

            if (SubContent.HasContent())
                content.Add(SubContent);
        }
    }
}
