/*
 * Builds time overview tables by summing net working time either per hour type with a ZWG flag or
 * per calendar day. Callers Reset an array, Add each time entry, then read it as a grid through
 * the row, column, value and bold methods. Row 0 is always the header, and the per-day table adds
 * a total row at the end. Each row item keeps its own total, entry count and earliest and latest
 * date. The per-hour-type table is prefilled from a shared list of hour types so that every type
 * appears.
 */
using System.Collections.Generic;
using ObbeNex.Base;
using PelbeRen.ZeitmgmtBase.XMLElement;

namespace PelbeRen.ZeitmgmtBase.Base
{
    public class CStundenartMitZWGArray : List<CStundenartMitZWG>
    {
        /// <summary>
        /// Yields 8 entries in this order: type 0 without ZWG, type 0 with ZWG, then types 1 to 6
        /// without ZWG.
        /// </summary>
        private CStundenartMitZWGArray()
        {
            for (int i = 0; i <= 6; i++)
            {
                this.Add(new CStundenartMitZWG(i, false));

                if (i == 0)
                {
                    this.Add(new CStundenartMitZWG(i, true));
                }
            }
        }

        /// <summary>
        /// A static instance built once when the type is initialised;
        /// CUeberblickArrayZeitJeStundenart.Reset reads it for its default rows.
        /// </summary>
        public static CStundenartMitZWGArray Current = new CStundenartMitZWGArray();
    }

    public abstract class CUeberblickArrayZeitBase
    {
        protected List<CZeitUeberblickItemBase> m_DataArray = new List<CZeitUeberblickItemBase>();
        /// <summary>
        /// Sum of every Nettozeit added since the last Reset, across all rows.
        /// </summary>
        protected double GesamtZeit;

        abstract protected CZeitUeberblickItemBase CreateItem(int Stundenart, bool IstNeuZWG, T_Datum Datum);

        abstract protected bool IsEqual(CZeitUeberblickItemBase _Item, int Stundenart, bool IstNeuZWG, T_Datum Datum);

        virtual public void Reset()
        {
            GesamtZeit = 0;
            m_DataArray.Clear();
        }

        /// <summary>
        /// A linear search that returns the first item the subclass's IsEqual accepts, or null.
        /// </summary>
        protected CZeitUeberblickItemBase Find(int Stundenart, bool IstNeuZWG, T_Datum Datum)
        {
            foreach (CZeitUeberblickItemBase Item in m_DataArray)
            {
                if (IsEqual(Item, Stundenart, IstNeuZWG, Datum))
                {
                    return Item;
                }
            }
            return null;
        }

        /// <summary>
        /// Finds or creates the row for the key and then adds the time to that row and to the grand
        /// total. Adding 2.5 h and then 1.5 h for the same key gives one row with 4.0 h and a count
        /// of 2.
        /// </summary>
        public void Add(int Stundenart, bool IstNeuZWG, double Nettozeit, T_Datum Datum)
        {
            CZeitUeberblickItemBase Item = Find(Stundenart, IstNeuZWG, Datum);
            if (Item == null)
            {
                Item = CreateItem(Stundenart, IstNeuZWG, Datum);
                m_DataArray.Add(Item);
            }
            Item.Add(Nettozeit, Datum);
            GesamtZeit += Nettozeit;
        }

        abstract public int GetColumnCount();
        abstract public int GetRowCount();
        abstract public string GetRowColValue(int Row, int Col);

        /// <summary>
        /// ist immer für die Headerzeilen und weitere Zeilen aktiv geplant
        /// </summary>
        abstract public Boolean ShowRowColBold(int Row, int Col);
    }

    /// <summary>
    /// A four-column table with type, total time, and first and last date for each hour type.
    /// </summary>
    public class CUeberblickArrayZeitJeStundenart : CUeberblickArrayZeitBase
    {
        protected override CZeitUeberblickItemBase CreateItem(int Stundenart, bool IstNeuZWG, T_Datum Datum)
        {
            return new CZeitUeberblickItemJeStundenart(Stundenart, IstNeuZWG);
        }

        protected override bool IsEqual(CZeitUeberblickItemBase _Item, int Stundenart, bool IstNeuZWG, T_Datum Datum)
        {
            CZeitUeberblickItemJeStundenart Item = (CZeitUeberblickItemJeStundenart)_Item;
            // The date is ignored, so all entries with the same type and ZWG flag go into one row.
            return (Item.m_StundenArt == Stundenart) && (Item.m_IstNeuZWG == IstNeuZWG);
        }

        public override int GetColumnCount()
        {
            return 1 + 3;
        }

        public override int GetRowCount()
        {
            // One header row plus one row for each item, with no total row.
            return m_DataArray.Count + 1;
        }

        string GetHeaderValue(int Col)
        {
            switch (Col)
            {
                // The cases written as 1 - 1 up to 4 - 1 are column indexes 0 to 3.
                case 1 - 1: return "Typ";
                case 2 - 1: return "Zeit";
                case 3 - 1: return "Von";
                case 4 - 1: return "Bis";
                default: return "??";
            }
        }

        string GetItemValue(CZeitUeberblickItemBase Item, int Col)
        {
            switch (Col)
            {
                case 1 - 1: return ((CZeitUeberblickItemJeStundenart)Item).GetTextStundenart();
                case 2 - 1: return Item.GetTextGesamtZeit();
                case 3 - 1: return Item.GetTextBereichVon();
                case 4 - 1: return Item.GetTextBereichBis();
                default: return "??";
            }
        }

        public override string GetRowColValue(int Row, int Col)
        {
            if (Row == 0)
            {
                return GetHeaderValue(Col);
            }

            // Turns the grid row into an index into m_DataArray; any row past the data returns
            // "??".
            Row--;
            if (Row < m_DataArray.Count)
            {
                return GetItemValue(m_DataArray[Row], Col);
            }
            return "??";
        }

        /// <summary>
        /// ist immer für die Headerzeilen und weitere Zeilen aktiv geplant
        /// </summary>
        public override Boolean ShowRowColBold(int Row, int Col)
        {
            if (Row == 0)
            {
                // überschrift soll immer fett sein
                return true;
            }
            Row--;

            if (Row >= m_DataArray.Count)
            {
                // zeilen außerhalb des Datenbereichs immer fett
                return true;
            }
            if (Col == 0)
            {
                // erste Spalte immer fett
                return true;
            }
            return false;
        }

        /// <summary>
        /// After the base clears, this adds one empty row for each of the 8 shared hour types.
        /// Every type is shown, with "n.v." where no time was added, and Add later finds these rows
        /// instead of creating new ones.
        /// </summary>
        public override void Reset()
        {
            base.Reset();

            foreach (CStundenartMitZWG Item in CStundenartMitZWGArray.Current)
            {
                this.m_DataArray.Add(new CZeitUeberblickItemJeStundenart(Item));
            }
        }
    }

    /// <summary>
    /// A two-column table with one row for each distinct date and a total row at the end.
    /// </summary>
    class CUeberblickArrayZeitJeTag : CUeberblickArrayZeitBase
    {
        protected override CZeitUeberblickItemBase CreateItem(int Stundenart, bool IstNeuZWG, T_Datum Datum)
        {
            // One row per date; the type and ZWG arguments are not used here.
            return new CZeitUeberblickItemJeTag(Datum);
        }

        protected override bool IsEqual(CZeitUeberblickItemBase _Item, int Stundenart, bool IstNeuZWG, T_Datum Datum)
        {
            CZeitUeberblickItemJeTag Item = (CZeitUeberblickItemJeTag)_Item;
            return Item.m_Datum.Compare(Datum) == 0;
        }

        public override int GetColumnCount()
        {
            return 1 + 1;
        }

        public override int GetRowCount()
        {
            // Header row, data rows, and one total row.
            return m_DataArray.Count + 1 + 1;
        }

        string GetHeaderValue(int Col)
        {
            switch (Col)
            {
                case 1 - 1: return "Datum";
                default: return "Zeit";
            }
        }

        string GetFooterValue(int Col)
        {
            switch (Col)
            {
                case 1 - 1: return "Gesamt";
                // The total row uses the array-wide GesamtZeit, not a sum over the rows.
                default: return CZeitUeberblickItemBase.GetTextGesamtZeit(GesamtZeit);
            }
        }

        string GetItemValue(CZeitUeberblickItemBase Item, int Col)
        {
            switch (Col)
            {
                case 1 - 1: return ((CZeitUeberblickItemJeTag)Item).GetTextDatum();
                default: return Item.GetTextGesamtZeit();
            }
        }

        public override string GetRowColValue(int Row, int Col)
        {
            if (Row == 0)
            {
                return GetHeaderValue(Col);
            }

            Row--;
            if (Row < m_DataArray.Count)
            {
                return GetItemValue(m_DataArray[Row], Col);
            }
            // The first row after the data is the total row; any row index beyond that also
            // returns total values.
            return GetFooterValue(Col);
        }

        /// <summary>
        /// ist immer für die Headerzeilen und weitere Zeilen aktiv geplant
        /// </summary>
        public override bool ShowRowColBold(int Row, int Col)
        {
            if (Row == 0)
            {
                // überschrift soll immer fett sein
                return true;
            }

            Row--;
            if (Row >= m_DataArray.Count)
            {
                // Summenzeile soll auch immer fett sein
                return true;
            }
            if (Col == 0)
            {
                // erste Spalte immer fett
                return true;
            }
            return false;
        }
    }

    public class CZeitUeberblickItemBase
    {
        private const string NichtVorhandenText = "n.v.";

        T_Datum BereichVon;
        T_Datum BereichBis;
        private double GesamtZeit;
        private int Count;

        /// <summary>
        /// Time and count always grow, but a null date leaves the range alone. Dates 05.03, 02.03
        /// and 09.03 give a range from 02.03 to 09.03.
        /// </summary>
        public void Add(double Zeit, T_Datum Datum)
        {
            GesamtZeit += Zeit;
            Count++;
            if (Datum != null)
            {
                if ((BereichVon == null) || (Datum.Compare(BereichVon) < 0))
                {
                    BereichVon = Datum;
                }
                if ((BereichBis == null) || (Datum.Compare(BereichBis) > 0))
                {
                    BereichBis = Datum;
                }
            }
        }

        string GetTextBereich(T_Datum Datum)
        {
            // An item with no entries, or with no dated entry, shows "n.v." for its range.
            if ((Count == 0) || (Datum == null))
            {
                return NichtVorhandenText;
            }

            return Datum.ToStringShortYear();
        }

        public string GetTextBereichVon()
        {
            return GetTextBereich(BereichVon);
        }

        public string GetTextBereichBis()
        {
            return GetTextBereich(BereichBis);
        }

        public string GetTextGesamtZeit()
        {
            if (Count == 0)
            {
                return NichtVorhandenText;
            }

            return GetTextGesamtZeit(GesamtZeit);
        }

        public static string GetTextGesamtZeit(double Zeit)
        {
            // Formats through CCommon.FormatLocale with the arguments 2 and true, then appends "
            // h".
            return string.Format("{0} h", ObbeNex.Base.CCommon.FormatLocale(Zeit, 2, true));
        }
    }

    public class CZeitUeberblickItemJeStundenart : CZeitUeberblickItemBase
    {
        public int m_StundenArt;
        public bool m_IstNeuZWG;

        public CZeitUeberblickItemJeStundenart(CStundenartMitZWG _Item) : this(_Item.m_StundenArt, _Item.m_IstNeuZWG)
        {
        }

        public CZeitUeberblickItemJeStundenart(int _StundenArt, bool _IstNeuZWG)
        {
            m_StundenArt = _StundenArt;
            m_IstNeuZWG = _IstNeuZWG;
        }

        public string GetTextStundenart()
        {
            return XmlElementZeitItemBase.GetStundenArtTextLang(m_StundenArt, m_IstNeuZWG);
        }
    }

    class CZeitUeberblickItemJeTag : CZeitUeberblickItemBase
    {
        public T_Datum m_Datum;

        public CZeitUeberblickItemJeTag(T_Datum _Datum)
        {
            m_Datum = _Datum;
        }

        public string GetTextDatum()
        {
            // Weekday short text, then day and month padded to two digits: day 3 of month 7 gives
            // the short weekday name followed by "03.07".
            return string.Format("{0} {1:00}.{2:00}", m_Datum.GetWochentagKurztext(), m_Datum.Tag, m_Datum.Monat);
        }
    }
}
