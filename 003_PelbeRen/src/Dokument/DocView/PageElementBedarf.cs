/*
 * Builds a text-line page that totals the material, external-service or machine requirements of a
 * list of positions. On load, InitElementBedarfArray clears the collected rows and calls the
 * subclass once per position. The subclass feeds each entry through AddElementBedarf, which scales
 * it by the position quantity and merges it with matching rows. The rows are then sorted and
 * rendered as text lines. The three concrete pages differ only in which per-position list they
 * read and how they map its fields.
 */
using Microsoft.Maui;
using PelbeRen.Dokument.Base;
using PelbeRen.Dokument.IndexDatenbank;
using PelbeRen.Dokument.XMLElement;
using PelbeRen.Posten.XMLElement;
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.DocView;
using ObbeNex.Pages;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Dokument.DocView
{
    public abstract class PageElementBedarf : CDokumentBaseTextZeilenView
    {
        /// <summary>
        /// Aggregated rows; rebuilt from scratch on every load.
        /// </summary>
        List<CElementBedarfItem> m_ElementBedarfArray = new();
        List<XmlElementAbsatzItem> m_Positionen;
        /// <summary>
        /// Whether prices are shown is read from XmlElementPosition.ZeigePreise when the page is
        /// created.
        /// </summary>
        public bool m_bHabeEPGP = XmlElementPosition.ZeigePreise();
        /// <summary>
        /// Set during aggregation when any position is without calculation; it then adds a warning
        /// line.
        /// </summary>
        bool m_bWarnungAlternativEtcOhneMenge;
        string m_Title;
        List<string> m_SubTitles = new();

        /// <summary>
        /// Shared by the public constructors. The base gets an empty document because the content
        /// comes only from the positions.
        /// </summary>
        PageElementBedarf(List<XmlElementAbsatzItem> _Positionen, string _Title) : base(new CEmptyDocument())
        {
            m_Positionen = _Positionen;
            m_Title = _Title;

        }
        public PageElementBedarf(List<XmlElementAbsatzItem> _Positionen, string _SubTitle, string _Title) : this(_Positionen, _Title)
        {
            m_SubTitles.Add(_SubTitle);

        }
        public PageElementBedarf(List<XmlElementAbsatzItem> _Positionen, List<string> _SubTitles, string _Title) : this(_Positionen, _Title)
        {
            m_SubTitles.AddRange(_SubTitles);

        }
        /// <summary>
        /// The base load runs first; InitElementBedarfArray then assigns a new m_TextZeilenArray.
        /// </summary>
        protected override void LadeDaten_CanBlock()
        {
            base.LadeDaten_CanBlock();

            InitElementBedarfArray();
        }

        /// <summary>
        /// Implemented per requirement kind; it calls AddElementBedarf for each entry of the
        /// position.
        /// </summary>
        protected abstract void InitElementBedarfArray(XmlElementPosition Position);

        CTextZeile GetTextZeileBold( string Textzeile)
        {
            return new ()
            {
                m_ZeilenTextLeft = Textzeile,
                m_bBold = true
            };

        }
        CTextZeile GetTextZeileNormal(string Textzeile)
        {
            return new(Textzeile, "");

        }
        /// <summary>
        /// Line order: bold title, subtitles, an optional empty-data line or warning line, then one
        /// or two lines per aggregated row. The warning flag is reset first because
        /// AddElementBedarf only ever sets it.
        /// </summary>
        void InitElementBedarfArray()
        {

            m_bWarnungAlternativEtcOhneMenge = false;

            m_TextZeilenArray = new ()
            {
                GetTextZeileBold(m_Title)
            };
            foreach ( var Sub in m_SubTitles)
            {
                m_TextZeilenArray.Add(GetTextZeileNormal(Sub));
            }

            m_ElementBedarfArray.Clear();

            foreach (var Absatz in m_Positionen)
            {
                InitElementBedarfArray(Absatz.m_XmlPosition);
            }

            // Sorts by Bez1 and then Bez2 only. Rows that differ only in unit or price compare
            // equal, and List.Sort does not keep their order.
            m_ElementBedarfArray.Sort(new CComperatorElementBedarf());

            if (m_ElementBedarfArray.Count == 0)
                m_TextZeilenArray.Add(GetTextZeileBold("keine Daten enthalten"));

            if (m_bWarnungAlternativEtcOhneMenge)
                m_TextZeilenArray.Add(GetTextZeileBold("ACHTUNG: Es sind Positionen ohne Berechnung (Bedarf, entfällt, alternativ, ...) enthalten. " +
                    "Diese gehen mit Menge=0 in die Zusammenfassung ein."));
            for (int i = 0; i < m_ElementBedarfArray.Count; i++)
            {
                var k = m_ElementBedarfArray[i];


                // Even rows get color 2 and odd rows color 1. With prices, both lines of a row
                // share one color, so rows stay distinguishable.
                var Color = i % 2 == 0 ? MFColors.m_ListViewItemColor2 : MFColors.m_ListViewItemColor1;
                var MengeTextSmall = $"{k.Menge.FormatLocale(2)} {k.Einheit}";
                var Bez = $"{CCommon.Concat("\n", k.Bez1, k.Bez2)}";
                if (string.IsNullOrWhiteSpace(Bez))
                    Bez = "<ohne Text>";
                // With prices, the first line shows quantity and unit on the left and unit price
                // and line total on the right; the description follows on its own line. For
                // example, quantity 3 at 2.50 shows 2.50 and 7.50, formatted with two decimals.
                if (m_bHabeEPGP)
                {
                    var EP = m_bHabeEPGP ? $"{k.EP.FormatLocale(2)} {(k.EP * k.Menge).FormatLocale(2)}" : "";
                    m_TextZeilenArray.Add(new CTextZeileMitBkColor(MengeTextSmall, EP, Color));
                    m_TextZeilenArray.Add(new CTextZeileMitBkColor(Bez, "", Color));
                }
                else
                {
                    m_TextZeilenArray.Add(new CTextZeileMitBkColor(Bez, MengeTextSmall, Color));
                }

            }
        }


        /// <summary>
        /// Adds one entry scaled by the position quantity; for example, Menge 2 with position
        /// quantity 5 becomes 10. A position without calculation contributes 0 but still creates or
        /// matches a row and sets the warning. Entries whose Bez1, Bez2 and unit match
        /// case-insensitively and whose prices differ by less than 0.009 are summed into one row,
        /// so 10 plus a later 12 gives 22; otherwise a new row is added.
        /// </summary>
        protected void AddElementBedarf(XmlElementPosition Position, string? Bez1, string? Bez2, double Menge, string? Einheit, double EP)
        {
            // Nulls become empty strings, so rows stored here hold no null in these fields for the
            // compares and the sort.
            if (Bez1 == null)
                Bez1 = "";
            if (Bez2 == null)
                Bez2 = "";
            if (Einheit == null)
                Einheit = "";

            Menge *= Position.m_XmlMenge.Value;

            if (Position.IstOhneBerechnung())
            {
                Menge = 0;
                m_bWarnungAlternativEtcOhneMenge = true;
            }

            foreach (var h in m_ElementBedarfArray)
            {
                if (h.Bez1.CompareNoCase(Bez1) == 0 && h.Bez2.CompareNoCase(Bez2) == 0
                    && h.Einheit.CompareNoCase(Einheit) == 0 && Math.Abs(EP - h.EP) < 0.009
                    )
                {
                    h.Menge += Menge;
                    return;
                }
            }

            var n = new CElementBedarfItem();

            m_ElementBedarfArray.Add(n);


            n.Bez1 = Bez1;
            n.Bez2 = Bez2;
            n.Einheit = Einheit;
            n.EP = EP;
            n.Menge = Menge;

        }


        /// <summary>
        /// Row with a fixed background color in place of the base alternation; word wrap lets
        /// two-part descriptions break over lines.
        /// </summary>
        internal class CTextZeileMitBkColor : CTextZeile
        {
            Color m_BkClr;
            public CTextZeileMitBkColor(string _ZeilenTextLeft, string _ZeilenTextRight, Color _BkClr) : base(_ZeilenTextLeft, _ZeilenTextRight)
            {
                m_BkClr = _BkClr;
                m_LineBreakMode = LineBreakMode.WordWrap;
            }

            protected override Color GetAlternatingBkColor()
            {
                return m_BkClr;
            }
        }

        class CComperatorElementBedarf : IComparer<CElementBedarfItem>
        {
            public int Compare(CElementBedarfItem x, CElementBedarfItem y)
            {
                int e;
                e = x.Bez1.CompareNoCase(y.Bez1); if (e != 0) return e;
                e = x.Bez2.CompareNoCase(y.Bez2); if (e != 0) return e;
                return 0;
            }
        }
    }

    /// <summary>
    /// External services: name and service become the two descriptions, and the amount becomes the
    /// unit price.
    /// </summary>
    public class PageFremdleisterBedarf : PageElementBedarf
    {
        public PageFremdleisterBedarf(List<XmlElementAbsatzItem> _Positionen, string _SubTitle) : base(_Positionen, _SubTitle, "Fremdleisterbedarf")
        {

        }
        public PageFremdleisterBedarf(List<XmlElementAbsatzItem> _Positionen, List<string> _SubTitles) : base(_Positionen, _SubTitles, "Fremdleisterbedarf")
        {

        }
        protected override void InitElementBedarfArray(XmlElementPosition Position)
        {

            foreach (var k in Position.m_XmlFremdleisterArray.GetList())
            {
                AddElementBedarf(Position, k.m_XmlName.Value, k.m_XmlLeistung.Value, k.m_XmlBedarf.Value, k.m_XmlEinheit.Value, k.m_XmlBetrag.Value);

            }
        }
    }

    /// <summary>
    /// Machines have a single description, so Bez2 is empty and rows merge on description, unit and
    /// price.
    /// </summary>
    public class PageMaschinenBedarf : PageElementBedarf
    {
        public PageMaschinenBedarf(List<XmlElementAbsatzItem> _Positionen, string _SubTitle) : base(_Positionen,_SubTitle, "Maschinenbedarf")
        {

        }
        public PageMaschinenBedarf(List<XmlElementAbsatzItem> _Positionen, List<string> _SubTitles) : base(_Positionen, _SubTitles,  "Maschinenbedarf")
        {

        }

        protected override void InitElementBedarfArray(XmlElementPosition Position)
        {

            foreach (var k in Position.m_XmlMaschinenArray.GetList())
            {

                AddElementBedarf(Position, k.m_XmlBezeichnung.Value, "", k.m_XmlBedarf.Value, k.m_XmlEinheit.Value, k.m_XmlBetrag.Value);

            }
        }
    }

    public class PageMaterialBedarf : PageElementBedarf
    {

        public PageMaterialBedarf(List<XmlElementAbsatzItem> _Positionen, string _SubTitle) : base(_Positionen, _SubTitle, "Materialbedarf")
        {

        }
        public PageMaterialBedarf(List<XmlElementAbsatzItem> _Positionen, List<string> _SubTitles) : base(_Positionen, _SubTitles, "Materialbedarf")
        {

        }

        protected override void InitElementBedarfArray(XmlElementPosition Position)
        {
            foreach (var k in Position.m_XmlMaterialArray.GetList())
            {
                // Adds the waste percentage: Bedarf 10 with Verschnitt 5 gives 10 + 5*10/100 =
                // 10.5.
                double Bedarf = k.m_XmlBedarf.Value + (k.m_XmlVerschnitt.Value * k.m_XmlBedarf.Value / 100);

                var Betrag = k.m_XmlPreis.Value;
                // The price is stated per price unit, and dividing gives a per-unit price; for
                // example, 50 per 100 gives 0.5. A price unit of 0 leaves the price unchanged.
                double Einheit = k.GetPreiseinheit();
                if (Einheit != 0)
                {
                    Betrag /= Einheit;
                }
                AddElementBedarf(Position, k.m_XmlBez1.Value, k.m_XmlBez2.Value, Bedarf, k.m_XmlMassEinheit.Value, Betrag);

            }
        }
    }
}
