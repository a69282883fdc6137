
/*
 * Builds DateTime values from the program's T_Datum and T_Zeit types, either combining a date with
 * a time or replacing the date or time part of an existing timestamp. Milliseconds are dropped,
 * the result's Kind is Unspecified, and components out of range make the DateTime constructor
 * throw.
 */
namespace ObbeNex.Base
{
    public static class CZeitstempelHelper
    {
        public static DateTime SetDatum(DateTime Zeitstempel, T_Datum Other)
        {
            return new DateTime(Other.Jahr, Other.Monat, Other.Tag, Zeitstempel.Hour, Zeitstempel.Minute, Zeitstempel.Second);
        }

        public static DateTime SetTime(DateTime Zeitstempel, int hourOfDay, int minute, int second)
        {
            return new DateTime(Zeitstempel.Year, Zeitstempel.Month, Zeitstempel.Day, hourOfDay, minute, second);
        }
        public static DateTime SetTime(DateTime Zeitstempel, T_Zeit Zeit)
        {
            return SetTime(Zeitstempel, Zeit.Stunde, Zeit.Minute, Zeit.Sekunde);
        }

        public static DateTime GetFromDateTime(T_Datum other, T_Zeit zeit)
        {
            return new DateTime(other.Jahr, other.Monat, other.Tag, zeit.Stunde, zeit.Minute, zeit.Sekunde);
        }

    }
}
