
/*
 * Describes a date range with a display text and builds the usual presets relative to today: day,
 * week, month, quarter and year, each past, current and next, plus two wide ranges for free entry
 * and for everything. Each preset starts from T_Datum.Now, adjusts the day, month and year fields,
 * and handles month and year rollover itself. Enthaelt tests a date against the range with both
 * ends inclusive, except that a range flagged m_IstGesamt contains every date.
 */
using Debug = System.Diagnostics.Debug;
namespace ObbeNex.Base
{
    public class CZeitbereich
    {
        public T_Datum m_Von;
        public T_Datum m_Bis;
        public string m_Text = "";
        /// <summary>
        /// Set only by FreieEingabe; Enthaelt still checks the bounds for such ranges.
        /// </summary>
        public bool m_IstFreieEingabe = false;
        /// <summary>
        /// Set only by Gesamt; it makes Enthaelt return true without comparing any dates.
        /// </summary>
        public bool m_IstGesamt = false;

        public CZeitbereich(string _Text, T_Datum _von, T_Datum _bis)
        {
            m_Von = _von;
            m_Bis = _bis;
            m_Text = _Text;
        }


        public static CZeitbereich Gestern()
        {
            T_Datum von = T_Datum.Now;
            von.Decr();
            // bis is built from von after Decr, so both ends hold the same day.
            T_Datum bis = new T_Datum(von);
            return new CZeitbereich("gestern", von, bis);
        }

        public static CZeitbereich Heute()
        {
            T_Datum von = T_Datum.Now;
            T_Datum bis = new T_Datum(von);
            return new CZeitbereich("heute", von, bis);
        }

        public static CZeitbereich Morgen()
        {
            T_Datum von = T_Datum.Now;
            von.Incr();
            T_Datum bis = new T_Datum(von);
            return new CZeitbereich("morgen", von, bis);
        }

        public static CZeitbereich LetzteWoche()
        {
            T_Datum von = T_Datum.Now;
            von.DecrementUntilMonday();
            // Sub(7) moves the start one week before the one DecrementUntilMonday found, and bis
            // ends Add(6) later, giving a seven-day span.
            von.Sub(7);
            T_Datum bis = new T_Datum(von);
            bis.Add(6);
            return new CZeitbereich("letzte Woche", von, bis);
        }
        public static CZeitbereich DieseWoche()
        {
            T_Datum von = T_Datum.Now;
            von.DecrementUntilMonday();
            T_Datum bis = new T_Datum(von);
            bis.Add(6);
            return new CZeitbereich("diese Woche", von, bis);
        }

        public static CZeitbereich NaaechsteWoche()
        {
            T_Datum von = T_Datum.Now;
            von.DecrementUntilMonday();
            // Add(7) moves the start one week past the one DecrementUntilMonday found.
            von.Add(7);
            T_Datum bis = new T_Datum(von);
            bis.Add(6);
            return new CZeitbereich("nächste Woche", von, bis);
        }

        public static CZeitbereich LetzterMonat()
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            von.Monat--;
            // January minus one gives month 0, which wraps to December of the previous year.
            if (von.Monat == 0)
            {
                von.Monat = 12;
                von.Jahr--;
            }
            T_Datum bis = new T_Datum(von);
            // The end day is the length of the month as reported by GetAnzahlTageMonat, so the
            // range runs from day 1 to the month's last day.
            bis.Tag = von.GetAnzahlTageMonat();
            return new CZeitbereich("letzter Monat", von, bis);
        }
        public static CZeitbereich DieserMonat()
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            T_Datum bis = new T_Datum(von);
            bis.Tag = von.GetAnzahlTageMonat();
            return new CZeitbereich("dieser Monat", von, bis);
        }
        public static CZeitbereich NaechsterMonat()
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            von.Monat++;
            // December plus one gives month 13, which wraps to January of the next year.
            if (von.Monat == 13)
            {
                von.Monat = 1;
                von.Jahr++;
            }
            T_Datum bis = new T_Datum(von);
            bis.Tag = von.GetAnzahlTageMonat();
            return new CZeitbereich("nächster Monat", von, bis);
        }

        private static CZeitbereich GetCurrentQuartal_H(string Text)
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            // Integer division maps the month to a quarter index 0 to 3, and the next line turns
            // it into the quarter's first month: May gives (5-1)/3 = 1, then 1*3+1 = 4, so April;
            // the end is two months later, June, on its last day.
            von.Monat = ((von.Monat - 1) / 3);
            von.Monat = von.Monat * 3 + 1;
            T_Datum bis = new T_Datum(von);
            bis.Monat += 2;
            bis.Tag = bis.GetAnzahlTageMonat();
            return new CZeitbereich(Text, von, bis);
        }

        public static CZeitbereich LetztesQuartal()
        {
            CZeitbereich zeitbereich = GetCurrentQuartal_H("letztes Quartal");
            // Shifts both months back one quarter; from the second quarter, April to June becomes
            // January to March and the end day is recomputed for March.
            zeitbereich.m_Von.Monat = zeitbereich.m_Von.Monat - 3;
            zeitbereich.m_Bis.Monat = zeitbereich.m_Bis.Monat - 3;
            // In the first quarter the start month drops to -2, so the range is set to October 1
            // through December 31 of the previous year.
            if (zeitbereich.m_Von.Monat <= 0)
            {
                zeitbereich.m_Von.Monat = 10;
                zeitbereich.m_Von.Jahr--;
                zeitbereich.m_Bis.Tag = 31;
                zeitbereich.m_Bis.Monat = 12;
                zeitbereich.m_Bis.Jahr = zeitbereich.m_Von.Jahr;
            }
            else
            {
                zeitbereich.m_Bis.Tag = zeitbereich.m_Bis.GetAnzahlTageMonat();
            }
            return zeitbereich;
        }

        public static CZeitbereich DiesesQuartal()
        {
            CZeitbereich zeitbereich = GetCurrentQuartal_H("dieses Quartal");
            return zeitbereich;
        }

        public static CZeitbereich NaechsterQuartal()
        {
            CZeitbereich zeitbereich = GetCurrentQuartal_H("nächstes Quartal");
            zeitbereich.m_Von.Monat = zeitbereich.m_Von.Monat + 3;
            zeitbereich.m_Bis.Monat = zeitbereich.m_Bis.Monat + 3;
            // In the fourth quarter the start month reaches 13, so the range becomes January 1
            // through March 31 of the next year; otherwise the end day is recomputed, e.g. from
            // the third quarter the September 30 end moves to December and becomes 31.
            if (zeitbereich.m_Von.Monat > 12)
            {
                zeitbereich.m_Von.Monat = 1;
                zeitbereich.m_Von.Jahr++;
                zeitbereich.m_Bis.Tag = 31;
                zeitbereich.m_Bis.Monat = 3;
                zeitbereich.m_Bis.Jahr = zeitbereich.m_Von.Jahr;
            }
            else
            {
                zeitbereich.m_Bis.Tag = zeitbereich.m_Bis.GetAnzahlTageMonat();
            }
            return zeitbereich;
        }

        public static CZeitbereich LetztesJahr()
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            von.Monat = 1;
            // The three year presets differ only in this decrement or increment; each spans
            // January 1 to December 31.
            von.Jahr--;
            T_Datum bis = new T_Datum(von);
            bis.Tag = 31;
            bis.Monat = 12;
            return new CZeitbereich("letztes Jahr", von, bis);
        }
        public static CZeitbereich DiesesJahr()
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            von.Monat = 1;
            T_Datum bis = new T_Datum(von);
            bis.Tag = 31;
            bis.Monat = 12;
            return new CZeitbereich("dieses Jahr", von, bis);
        }
        public static CZeitbereich NaechstesJahr()
        {
            T_Datum von = T_Datum.Now;
            von.Tag = 1;
            von.Monat = 1;
            von.Jahr++;
            T_Datum bis = new T_Datum(von);
            bis.Tag = 31;
            bis.Monat = 12;
            return new CZeitbereich("nächstes Jahr", von, bis);
        }

        public static CZeitbereich FreieEingabe()
        {
            // Covers a fixed start date up to the last day of next year as a starting range for
            // free entry; unlike Gesamt, Enthaelt still checks these bounds.
            CZeitbereich zeit = new CZeitbereich("Zeitbereich", new T_Datum(1, 1, 2000), new T_Datum(31, 12, T_Datum.Now.Jahr + 1));
            zeit.m_IstFreieEingabe = true;
            return zeit;
        }
        public static CZeitbereich Gesamt()
        {
            CZeitbereich zeit = new CZeitbereich("Alles", new T_Datum(1, 1, 2000), new T_Datum(31, 12, T_Datum.Now.Jahr + 1));
            zeit.m_IstGesamt = true;
            return zeit;
        }

        public bool Enthaelt(T_Datum Datum)
        {
            if (m_IstGesamt)
            {
                return true;
            }

            // A date equal to either bound yields 0 from Compare and therefore counts as inside.
            if (Datum.Compare(m_Von) < 0)
                return false;
            if (Datum.Compare(m_Bis) > 0)
                return false;
            return true;
        }
    }
}
