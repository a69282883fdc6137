/*
 * Represents a time of day (T_Zeit) and a duration (T_ZeitCSpanne) as separate hour, minute and
 * second fields, with a six-digit text form for XML, comparison and arithmetic. T_Zeit does its
 * arithmetic by placing itself on a fixed date as a DateTime and taking back only hour, minute and
 * second, so results wrap around midnight. Durations given as fractional hours are turned into
 * whole seconds, applied, and then rounded to whole minutes.
 */
using System;

namespace ObbeNex.Base
{
    public class T_Zeit
    {
        public int Stunde;
        public int Minute;
        public int Sekunde;
        /// <summary>
        /// Returns a new instance holding the hour, minute and second of the current local time.
        /// </summary>
        public static T_Zeit Now
        {
            get
            {
                T_Zeit Result = new T_Zeit();
                Result.SetCurrent();
                return Result;
            }
        }

        public T_Zeit()
        {
            Stunde = 0;
            Minute = 0;
            Sekunde = 0;
        }
        public T_Zeit(int _Stunde, int _Minute, int _Sekunde = 0)
        {
            Stunde = _Stunde;
            Minute = _Minute;
            Sekunde = _Sekunde;
        }
        public T_Zeit(T_Zeit Other)
        {
            Stunde = Other.Stunde;
            Minute = Other.Minute;
            Sekunde = Other.Sekunde;
        }
        public T_Zeit(DateTime Other)
        {
            InitFromDateTime(Other);
        }
        public void InitFromDateTime(DateTime Other)
        {
            Stunde = Other.Hour;
            Minute = Other.Minute;
            Sekunde = Other.Second;
        }
        /// <summary>
        /// Six digits HHMMSS, so 9:05:07 gives "090507". Midnight gives "", which InitFromXMLString
        /// reads back as zero, so the round trip holds.
        /// </summary>
        public string GetXMLString()
        {
            if (Stunde == 0 && Minute == 0 && Sekunde == 0)
                return "";
            return String.Format("{0:00}{1:00}{2:00}", Stunde, Minute, Sekunde);
        }
        /// <summary>
        /// Empty text means midnight, and any length other than 6 is an error. The three
        /// two-character parts are read with CCommon.GetPart, which advances Index; the first
        /// failing part's result is returned, and fields already read keep their new values.
        /// </summary>
        public CSuccessResult InitFromXMLString(string Val)
        {
            if (Val.Length == 0)
            {
                Stunde = Minute = Sekunde = 0;
                return CSuccessResult.OK();
            }
            if (Val.Length != 6)
                return CSuccessResult.Fehler("Zeit {0} hat nicht 6 Ziffern", Val);

            int Index = 0;
            CSuccessResult HelpResult = CCommon.GetPart(Val, ref Index,2,out Stunde);
            if (!CSuccessResult.Success(HelpResult))
                return HelpResult;

            HelpResult = CCommon.GetPart(Val, ref Index, 2, out Minute);
            if (!CSuccessResult.Success(HelpResult))
                return HelpResult;

            HelpResult = CCommon.GetPart(Val, ref Index, 2, out Sekunde);
            if (!CSuccessResult.Success(HelpResult))
                return HelpResult;
            return CSuccessResult.OK();
        }


        public void SetCurrent()
        {
            InitFrom(DateTime.Now);
        }
        public void InitFrom(DateTime Value)
        {
            Stunde = Value.Hour;
            Minute = Value.Minute;
            Sekunde = Value.Second;
        }
        /// <summary>
        /// Orders by hour, then minute, then second.
        /// </summary>
        public int Compare(T_Zeit Other)
        {
            int h = CCompare.Compare(Stunde,Other.Stunde);
            if (h != 0)
                return h;
            h = CCompare.Compare(Minute, Other.Minute);
            if (h != 0)
                return h;
            h = CCompare.Compare(Sekunde, Other.Sekunde);
            if (h != 0)
                return h;
            return 0;
        }
        /// <summary>
        /// Shows only hours and minutes; seconds are left out.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0:00}:{1:00}", Stunde,Minute);
        }
        /// <summary>
        /// Both times are put on the same fixed day, so the difference stays within one day and is
        /// negative when Other is later. Each part is truncated toward zero, so 08:00 minus 09:30
        /// is -5400 s, giving Stunden -1, Minuten -30, Sekunden 0. Fields outside DateTime's ranges
        /// make the constructor throw.
        /// </summary>
        public T_ZeitCSpanne Sub(T_Zeit Other)
        {
            DateTime HelpTime = new DateTime(2000,1,1,Stunde,Minute,Sekunde);
            DateTime HelpOther = new DateTime(2000, 1, 1, Other.Stunde, Other.Minute, Other.Sekunde);
            TimeSpan HelpSpan = HelpTime - HelpOther;
            double HelpSeconds = HelpSpan.TotalSeconds;
            T_ZeitCSpanne Result = new T_ZeitCSpanne();
            Result.Stunden = (int)(HelpSeconds / 3600);
            HelpSeconds -= Result.Stunden * 3600;
            Result.Minuten = (int)(HelpSeconds / 60);
            HelpSeconds -= Result.Minuten* 60;
            Result.Sekunden = (int)(HelpSeconds);
            return Result;
        }
        public bool IsValid()
        {
            if (Stunde < 0 || Stunde > 23)
                return false;
            if (Minute < 0 || Minute > 59)
                return false;
            if (Sekunde < 0 || Sekunde > 59)
                return false;
            return true;
        }

        /// <summary>
        /// Subtracts fractional hours: 1.25 becomes (int)(4500 + 0.5) = 4500 seconds, which Add_H
        /// subtracts. The result wraps past midnight, so 00:30 minus 1 gives 23:30, and it is then
        /// rounded to the minute.
        /// </summary>
        public void Sub(double ZeitCSpanne)
        {
            T_ZeitCSpanne cp = new T_ZeitCSpanne();
            cp.Sekunden = (int)(3600 * ZeitCSpanne + 0.5);
            Sub(cp);
            RundeSekundenAufGanzeMinuten();
        }
        /// <summary>
        /// Rounds half up to whole minutes with a carry into the hour. The hour is not wrapped, so
        /// 23:59:45 becomes 24:00:00, which IsValid rejects.
        /// </summary>
        public void RundeSekundenAufGanzeMinuten()
        {
            if (Sekunde < 30)
            {
                Sekunde = 0;
                return;
            }
            Sekunde = 0;
            Minute++;
            if (Minute > 59)
            {
                Minute = 0;
                Stunde++;
            }
        }

        private DateTime GetAsDateTime()
        {
            return new DateTime(2000, 1, 1, Stunde, Minute, Sekunde);
        }
        /// <summary>
        /// Faktor sets the direction, 1 to add and -1 to subtract. Because only hour, minute and
        /// second are taken back from the DateTime, any overflow past a day boundary is dropped,
        /// and Sekunden may exceed 59.
        /// </summary>
        public void Add_H(T_ZeitCSpanne ZeitCSpanne,int Faktor)
        {
            DateTime x = GetAsDateTime();
            x = x.AddHours(Faktor*ZeitCSpanne.Stunden);
            x = x.AddMinutes(Faktor * ZeitCSpanne.Minuten);
            DateTime y = x.AddSeconds(Faktor * ZeitCSpanne.Sekunden);
            InitFromDateTime(y);
        }
        public void Add(T_ZeitCSpanne ZeitCSpanne)
        {
            Add_H(ZeitCSpanne,1);
        }
        public void Sub(T_ZeitCSpanne ZeitCSpanne)
        {
            Add_H(ZeitCSpanne,-1);
        }
        /// <summary>
        /// Same conversion as Sub(double), with the time moved forward: 22:00 plus 3 gives 01:00.
        /// </summary>
        public void Add(double ZeitCSpanne)
        {
            T_ZeitCSpanne cp = new T_ZeitCSpanne();
            cp.Sekunden = (int)(3600 * ZeitCSpanne + 0.5);
            Add(cp);
            RundeSekundenAufGanzeMinuten();
        }

        public void CopyFrom(T_Zeit e)
        {
            Stunde = e.Stunde;
            Minute = e.Minute;
            Sekunde = e.Sekunde;
        }
    }


    /// <summary>
    /// A duration whose fields are not kept in range; Normiere folds the total seconds back into
    /// hours, minutes and seconds below 60.
    /// </summary>
    public class T_ZeitCSpanne
    {
        public int Stunden;
        public int Minuten;
        public int Sekunden;

        public T_ZeitCSpanne()
        {

        }
        /// <summary>
        /// Fractional hours rounded to seconds, then to minutes: 1.51 gives 5436 s, that is 1 h 30
        /// min 36 s, which rounds up to 1 h 31 min.
        /// </summary>
        public T_ZeitCSpanne(double Stunden)
        {
            InitFromGesamtSekunden((int)(0.5 + Stunden * 3600));
            RundeSekundenAufGanzeMinuten();
        }
        public T_ZeitCSpanne(int _Stunden, int _Minuten, int _Sekunden = 0)
        {
            Stunden = _Stunden;
            Minuten = _Minuten;
            Sekunden = _Sekunden;
        }
        /// <summary>
        /// Same HHMMSS form as T_Zeit; 100 hours or more gives more than six digits, which
        /// InitFromXMLString rejects.
        /// </summary>
        public string GetXMLString()
        {
            if (Stunden == 0 && Minuten == 0 && Sekunden == 0)
                return "";
            return String.Format("{0:00}{1:00}{2:00}", Stunden, Minuten, Sekunden);
        }
        public CSuccessResult InitFromXMLString(string Val)
        {
            if (Val.Length == 0)
            {
                Stunden = Minuten = Sekunden = 0;
                return CSuccessResult.OK();
            }
            if (Val.Length != 6)
                return CSuccessResult.Fehler("ZeitCSpanne {0} hat nicht 6 Ziffern", Val);

            int Index = 0;
            CSuccessResult HelpResult = CCommon.GetPart(Val, ref Index, 2, out Stunden);
            if (!CSuccessResult.Success(HelpResult))
                return HelpResult;

            HelpResult = CCommon.GetPart(Val, ref Index, 2, out Minuten);
            if (!CSuccessResult.Success(HelpResult))
                return HelpResult;

            HelpResult = CCommon.GetPart(Val, ref Index, 2, out Sekunden);
            if (!CSuccessResult.Success(HelpResult))
                return HelpResult;
            return CSuccessResult.OK();
        }


        public int Compare(T_ZeitCSpanne Other)
        {
            int h = CCompare.Compare(Stunden, Other.Stunden);
            if (h != 0)
                return h;
            h = CCompare.Compare(Minuten, Other.Minuten);
            if (h != 0)
                return h;
            h = CCompare.Compare(Sekunden, Other.Sekunden);
            if (h != 0)
                return h;
            return 0;
        }
        /// <summary>
        /// Normalises the fields first, so this changes the object: Minuten 90 shows as "1h 30m".
        /// </summary>
        public override string ToString()
        {
            Normiere();
            return String.Format("{0}h {1:00}m", Stunden, Minuten);
        }

        public int GetTotalSeconds()
        {
            return Stunden*3600 + Minuten * 60 + Sekunden;
        }
        private void InitFromGesamtSekunden(int _Sekunden)
        {
            Stunden = 0;
            Minuten = 0;
            Sekunden = _Sekunden;
            Normiere();
        }
        /// <summary>
        /// Splits the total with / and %, which keep the sign, so -90 s becomes Minuten -1 and
        /// Sekunden -30.
        /// </summary>
        private void Normiere()
        {
            int h = GetTotalSeconds();
            Sekunden = h % 60;
            h = h / 60;
            Minuten = h % 60;
            h = h / 60;
            Stunden = h;
        }
        /// <summary>
        /// Normalises, then rounds half up to whole minutes; unlike T_Zeit, the hours carry without
        /// limit.
        /// </summary>
        public void RundeSekundenAufGanzeMinuten()
        {
            Normiere();
            if (Sekunden < 30)
            {
                Sekunden = 0;
                return;
            }
            Sekunden = 0;
            Minuten++;
            if (Minuten > 59)
            {
                Minuten = 0;
                Stunden++;
            }
        }

        public void CopyFrom(T_ZeitCSpanne value)
        {
            Stunden = value.Stunden;
            Minuten = value.Minuten;
            Sekunden = value.Sekunden;
        }
    }
}
