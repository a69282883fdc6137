/*
 * Formats a nullable DateTime as a 14-digit string: a four-digit year, then month, day, hour,
 * minute and second with two digits each. Null gives fourteen zeros.
 */
namespace ObbeNex.Base;

public class CFileZeitstempelHelper
{
    public static string GetAsString(DateTime? date)
    {
        Int32 iYear, iMonth, iDay, iHour, iMinute, iSecond;
        iYear  = date.HasValue ? date.Value.Year   : 0;
        iMonth = date.HasValue ? date.Value.Month  : 0;
        iDay   = date.HasValue ? date.Value.Day    : 0;
        iHour  = date.HasValue ? date.Value.Hour   : 0;
        iMinute= date.HasValue ? date.Value.Minute : 0;
        iSecond= date.HasValue ? date.Value.Second : 0;
            
        // Zero padding keeps the width fixed at 14 characters, so the strings sort in time order
        // when compared as text.
        String S1 = String.Format("{0:0000}{1:00}{2:00}", iYear, iMonth, iDay);
        String S2 = String.Format("{0:00}{1:00}{2:00}", iHour, iMinute, iSecond);
        return S1 + S2;
    }
}
