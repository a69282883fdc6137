using System.Text;
using ObbeNex.HtmlHelper;

namespace ObbeNex.Base
{
    /// <summary>
    /// Extension forms of static helpers in CCommon, CCompare, CHtmlWriterHelper and
    /// CSuccessResult; each one only passes its receiver on as the first argument.
    /// </summary>
    public static class CExtensions
    {
        /// <summary>
        /// Without a count the value is shown with 2 decimals, e.g. 1234.5 gives "1.234,50".
        /// </summary>
        public static string FormatLocale(this double Value, int AnzahlNachkommastellen = 2, bool TausenderGruppierung = true)
        {
            return CCommon.FormatLocale(Value, AnzahlNachkommastellen, TausenderGruppierung);
        }

        public static int CompareNoCase(this string z1, string z2)
        {
            return CCompare.CompareNoCase(z1, z2);
        }

        public static string GetFirstOrOtherIfEmpty(this string A, string B)
        {
            return CCommon.GetFirstOrOtherIfEmpty(A, B);
        }

        public static void AppendText(this StringBuilder sb, string Text, string Trenner = "\n")
        {
            CCommon.AppendText(sb, Text, Trenner);
        }

        public static void TranslateToHtml(this StringBuilder sb, char ch)
        {
            CHtmlWriterHelper.TranslateToHtml(sb, ch);
        }

        public static void AddTapGesture(this View vw, Action execute, Func<bool> IsCurrentlyEnabled = null)
        {
            CCommon.AddTapGesture(vw, execute, IsCurrentlyEnabled);
        }

        /// <summary>
        /// A null result counts as failure, as in CSuccessResult.Success(Result).
        /// </summary>
        public static bool Success(this CSuccessResult? Result)
        {
            return CSuccessResult.Success(Result);
        }
    }
}
