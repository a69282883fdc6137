/*
 * Holds a mutable calendar date as public day, month and year fields, where 0/0/0 means an empty
 * date. It parses "dd.mm.jjjj" or "jjjjmmdd" text and formats back to both, plus a two-digit-year
 * form. Day arithmetic steps through month lengths taken from its own leap-year rule. Weekdays
 * come from an arithmetic formula with Sunday as 0, and week numbers come from the current
 * culture's calendar. The fields are not checked on assignment; only InitFromDateString calls
 * IsValid.
 */
namespace ObbeNex.Base
{
    public class T_Datum
    {
        /// <summary>
        /// Public and unchecked; 0/0/0 is the empty state that GetXMLString and the string
        /// initializers handle.
        /// </summary>
        public int Tag;
        public int Monat;
        public int Jahr;

        public T_Datum()
        {
            Tag = Monat = Jahr = 0;
        }
        public T_Datum(int _Tag, int _Monat, int _Jahr)
        {
            Tag = _Tag;
            Monat = _Monat;
            Jahr = _Jahr;
        }
        public T_Datum(T_Datum Other)
        {
            InitFrom(Other);
        }
        public T_Datum(DateTime Other)
        {
            InitFrom(Other);
        }


        /// <summary>
        /// The DateTime constructor throws ArgumentOutOfRangeException for the empty 0/0/0 state or
        /// for any impossible date.
        /// </summary>
        public DateTime GetAsDateTime()
        {
            return new DateTime(Jahr, Monat, Tag);
        }
        public string GetXMLString()
        {
            // The empty date gives ""; otherwise, for example, 5 March 2024 gives "20240305".
            if (Jahr == 0 && Monat == 0 && Tag == 0)
                return "";
            return String.Format("{0:0000}{1:00}{2:00}", Jahr, Monat, Tag);
        }
        public override string ToString()
        {
            return String.Format("{0:00}.{1:00}.{2:0000}", Tag, Monat, Jahr);
        }
        public string ToStringShortYear()
        {
            // Jahr%100 keeps the last two digits, so 5.3.2024 gives "05.03.24".
            return String.Format("{0:00}.{1:00}.{2:00}", Tag, Monat, Jahr%100);
        }

        /// <summary>
        /// Tries "dd.mm.jjjj" first and "jjjjmmdd" second; an empty string succeeds in the first
        /// attempt and clears the date.
        /// </summary>
        public CSuccessResult InitFromString(string Val)
        {
            if(CSuccessResult.Success(InitFromDateString(Val)))
                return CSuccessResult.OK();
            if(CSuccessResult.Success(InitFromXMLString(Val)))
                return CSuccessResult.OK();

            return CSuccessResult.Fehler("Datum {0} ist nicht dd.mm.jjjj oder jjjjmmdd", Val);
        }
        public CSuccessResult InitFromDateString(string Val)
        {
            if(Val.Length == 0)
            {
                Jahr = Monat = Tag = 0;
                return CSuccessResult.OK();
            }
            Boolean bOk=false;
            // Only ten characters with three dot-separated parts are parsed, e.g. "05.03.2024";
            // because of the && chain, parsing stops at the first part that fails.
            if(Val.Length==10)
            {
                String []Liste=Val.Split('.');
                if(Liste.Length==3)
                {
                    bOk=true;
                    bOk=bOk&&int.TryParse(Liste[0], out Tag);
                    bOk=bOk&&int.TryParse(Liste[1], out Monat);
                    bOk=bOk&&int.TryParse(Liste[2], out Jahr);
                }
            }
            // IsValid rejects months outside 1..12 and days beyond that month's length, e.g.
            // "30.02.2024".
            if(bOk==false || IsValid()==false)
                return CSuccessResult.Fehler("Datum {0} ist nicht dd.mm.jjjj", Val);

            return CSuccessResult.OK();
        }


        public CSuccessResult InitFromXMLString(string Val)
        {
            if (Val.Length == 0)
            {
                Jahr = Monat = Tag = 0;
                return CSuccessResult.OK();
            }
            // Exactly eight characters are read as 4, 2 and 2 digits, e.g. "20240305"; Pos is
            // passed by reference so each part follows the one before, and the first failing
            // result is returned.
            if(Val.Length!=8)
                return CSuccessResult.Fehler("Datum {0} hat nicht 8 Ziffern", Val);

            int Pos=0;
            CSuccessResult Res = CCommon.GetPart(Val, ref Pos, 4, out Jahr);
            if (CSuccessResult.Success(Res))
            {
                Res = CCommon.GetPart(Val, ref Pos, 2, out Monat);
                if (CSuccessResult.Success(Res))
                {
                    Res = CCommon.GetPart(Val, ref Pos, 2, out Tag);
                    if (CSuccessResult.Success(Res))
                    {
                        return CSuccessResult.OK();
                    }
                }
            }
            return Res;
        }
        public Boolean IsValid()
        {
            // The year itself is not range-checked; it only decides the length of February.
            if (Monat <= 0 || Monat > 12)
                return false;
            if (Tag <= 0 || Tag > GetAnzahlTageMonat(Monat, Jahr))
                return false;
            return true;
        }
        public void SetCurrent()
        {
            InitFrom(DateTime.Now);
        }
        public void InitFrom(DateTime Value)
        {
            Jahr = Value.Year;
            Monat = Value.Month;
            Tag = Value.Day;
        }
        public void InitFrom(T_Datum Value)
        {
            Jahr = Value.Jahr;
            Monat = Value.Monat;
            Tag = Value.Tag;
        }

        public static T_Datum Now
        {
            get
            {
                T_Datum Res=new T_Datum();
                Res.SetCurrent();
                return Res;
            }
        }

        /// <summary>
        /// Adds the lengths of the full months before Monat to Tag, e.g. 1 March 2024 gives 31+29+1
        /// = 61.
        /// </summary>
        static public int GetTagImJahr(int Tag, int Monat, int Jahr)
        {
            int Zaehler;
            int Summe = 0;

            for (Zaehler = 1; Zaehler < Monat; Zaehler++)
                Summe += GetAnzahlTageMonat(Zaehler, Jahr);
            return Summe + Tag;
        }

        public int GetAnzahlTageMonat()
        {
            return GetAnzahlTageMonat(Monat, Jahr);
        }

        /// <summary>
        /// Months outside 1..12 give 0.
        /// </summary>
        static public int GetAnzahlTageMonat(int Monat, int Jahr)
        {
            switch (Monat)
            {
                case 1: return 31;
                case 2: if (IstSchaltjahr(Jahr) == false) return 28; else return 29;
                case 3: return 31;
                case 4: return 30;
                case 5: return 31;
                case 6: return 30;
                case 7: return 31;
                case 8: return 31;
                case 9: return 30;
                case 10: return 31;
                case 11: return 30;
                case 12: return 31;
            }
            return 0;
        }
        static public bool IstSchaltjahr(int Jahr)
        {
            // Gregorian rule: 2024 and 2000 are leap years, 1900 is not.
            return (Jahr % 4 == 0) && ((Jahr % 100 != 0) || (Jahr % 400 == 0));
        }

        // der wievielte Tag im Jahr des Tages: e.g. Jahr=2014
        public void InitFromTagImJahr(int AnzahlTage, int CurJahr)
        {
            // Subtracts month lengths until the remainder fits, e.g. 61 in 2024: 61-31 = 30, 30 >
            // 29 gives 1, so 1 March. A value above the year's length clears the date to 0/0/0,
            // and 0 or less ends in January with a non-positive Tag.
            int AnzahlTageCurMonat;
            int curMonat;
            for (curMonat = 1; curMonat <= 12; curMonat++)
            {
                AnzahlTageCurMonat = GetAnzahlTageMonat(curMonat, CurJahr);

                if (AnzahlTage > AnzahlTageCurMonat)
                    AnzahlTage -= AnzahlTageCurMonat;
                else
                {
                    Tag = AnzahlTage;
                    Monat = curMonat;
                    Jahr = CurJahr;
                    return;
                }
            }
            Tag = 0;
            Monat = 0;
            Jahr = 0;
        }

        public void Incr()
        {
            // Past the month's last day it moves to day 1 of the next month, and after December to
            // January of the next year.
            Tag++;
            if (Tag > GetAnzahlTageMonat(Monat, Jahr))
            {
                Tag = 1;
                Monat++;
            }

            if (Monat > 12)
            {
                Monat = 1;
                Jahr++;
            }
        }
        public void Decr()
        {
            // Below day 1 it moves to the previous month (December of the previous year after
            // January) and takes that month's last day.
            Tag--;
            if (Tag <= 0)
            {
                Monat--;
                if (Monat <= 0)
                {
                    Monat = 12;
                    Jahr--;
                }
                Tag = GetAnzahlTageMonat(Monat, Jahr);
            }
        }

        public void Add(int Increment)
        {
            if (Increment > 0)
            {
                // Stays inside the current month with a single addition; otherwise it steps one
                // day at a time, e.g. 28.2.2023 plus 1 gives 1.3.2023.
                if (Tag + Increment <= GetAnzahlTageMonat())
                    Tag += Increment;
                else
                {
                    for (; Increment > 0; Increment--)
                        Incr();
                }
            }
            else
                if (Increment < 0)
            {
                if (Tag + Increment >= 1)
                    Tag += Increment;
                else
                {
                    for (; Increment < 0; Increment++)
                        Decr();
                }
            }
        }

        public int GetKalenderwoche()
        {
            // Monday to Wednesday are moved three days ahead. The week is then taken from the
            // current culture's calendar with first-four-day weeks starting on Monday.
            System.Globalization.Calendar cal = System.Globalization.CultureInfo.CurrentCulture.Calendar;
            DateTime DatumZeit = GetAsDateTime();
            DayOfWeek day = System.Globalization.CultureInfo.InvariantCulture.Calendar.GetDayOfWeek(DatumZeit);
            if ((int)day >= (int)DayOfWeek.Monday && (int)day <= (int)DayOfWeek.Wednesday)
            {
                DatumZeit = DatumZeit.AddDays(3);
            }
            return cal.GetWeekOfYear(DatumZeit, System.Globalization.CalendarWeekRule.FirstFourDayWeek, DayOfWeek.Monday);
        }

        public void CopyFrom(T_Datum Other)
        {
            Tag = Other.Tag;
            Monat = Other.Monat;
            Jahr = Other.Jahr;
        }

        public int Compare(T_Datum Other)
        {
            // Year, then month, then day; the first non-zero comparison decides.
            int Vergleich = CCompare.Compare(Jahr, Other.Jahr);
            if (Vergleich != 0)
                return Vergleich;

            Vergleich = CCompare.Compare(Monat, Other.Monat);
            if (Vergleich != 0)
                return Vergleich;

            Vergleich = CCompare.Compare(Tag, Other.Tag);
            if (Vergleich != 0)
                return Vergleich;
            return 0;
        }

        public void Sub(int Increment)
        {
            Add(-Increment);
        }

        public int GetWochenTag()
        {
            return GetWochenTag(Tag, Monat, Jahr);
        }

        // Also Sonntag=0, Montag=1 ... Samstag=6
        static public int GetWochenTag(int Tag, int Monat, int Jahr)
        {
            // Months are counted from March, so March is 1 and January and February become 11 and
            // 12 of the previous year. Example, 5 March 2024: (5 + 12/5 + 24 + 24/4 + 20/4 + 5*20)
            // % 7 = 142 % 7 = 2, a Tuesday.
            if (Monat > 2)
                Monat = Monat - 2;
            else
            {
                Monat += 10;
                Jahr--;
            }
            int IntTmp = Jahr % 100;
            int Jh = Jahr / 100;
            int WochenTag = (Tag + ((13 * Monat - 1) / 5) + IntTmp + (IntTmp / 4) + (Jh / 4) + 5 * Jh) % 7;
            return (int)WochenTag;
        }
        public void DecrementUntilMonday()
        {
            // A date that is already a Monday is left unchanged.
            while (this.GetWochenTag() != 1)
                Decr();
        }
        public void IncrementUntilSunday()
        {
            // A date that is already a Sunday is left unchanged.
            while (GetWochenTag() != 0)
                Incr();
        }
        public string GetMonatAlsKurztext()
        {
            return GetMonatAlsKurztext(Monat);
        }
        static public string GetMonatAlsKurztext(int Monat)
        {
            switch (Monat)
            {
                case 1: return "JAN";
                case 2: return "FEB";
                case 3: return "MÄR";
                case 4: return "APR";
                case 5: return "MAI";
                case 6: return "JUN";
                case 7: return "JUL";
                case 8: return "AUG";
                case 9: return "SEP";
                case 10: return "OKT";
                case 11: return "NOV";
                case 12: return "DEZ";
            }
            // Months outside 1..12 give "???:" followed by the number.
            return "???:" + Monat.ToString();
        }
        public string GetMonatAlsLangtext()
        {
            return GetMonatAlsLangtext(Monat);
        }
        static public string GetMonatAlsLangtext(int Monat)
        {
            switch (Monat)
            {
                case 1: return "JANUAR";
                case 2: return "FEBRUAR";
                case 3: return "MÄRZ";
                case 4: return "APRIL";
                case 5: return "MAI";
                case 6: return "JUNI";
                case 7: return "JULI";
                case 8: return "AUGUST";
                case 9: return "SEPTEMBER";
                case 10: return "OKTOBER";
                case 11: return "NOVEMBER";
                case 12: return "DEZEMBER";
            }
            return "???:" + Monat.ToString();
        }

        public string GetWochentagKurztext()
        {
            return GetWochentagKurztext(GetWochenTag());
        }

        static public string GetWochentagKurztext(int Wochentag)
        {
            switch (Wochentag)
            {
                case 0: return "So";
                case 1: return "Mo";
                case 2: return "Di";
                case 3: return "Mi";
                case 4: return "Do";
                case 5: return "Fr";
                case 6: return "Sa";
            }
            // Values outside 0..6 give "??".
            return "??";
        }
        public bool IstWochentag()
        {
            int Wochentag = GetWochenTag();
            // 1 to 5 are Monday through Friday in the numbering of GetWochenTag.
            return Wochentag >= 1 && Wochentag <= 5;
        }
        public bool IstSamstag()
        {
            return GetWochenTag() == 6;
        }
        public bool IstSonntag()
        {
            return GetWochenTag() == 0;
        }
        public bool IstWochenende()
        {
            int Wochentag = GetWochenTag();
            return Wochentag == 0 || Wochentag == 6;
        }
    }
}
