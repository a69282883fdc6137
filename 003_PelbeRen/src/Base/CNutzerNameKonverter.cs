/*
 * Removes a trailing " (M)" or " (A)" marker from a user name. At most one marker is removed, and
 * " (M)" is checked first. Text without either marker, or shorter than a marker, is returned
 * unchanged.
 */
namespace PelbeRen.Base
{
    public static class CNutzerNameKonverter
    {
        const string Kennzeichen_M = " (M)";
        const string Kennzeichen_A = " (A)";
        public static string Ohne_M_A_Kennzeichen(string Text)
        {
            string NewText;
            if (Ohne_Ende_Text(Text, out NewText, Kennzeichen_M))
                return NewText;
            if (Ohne_Ende_Text(Text, out NewText, Kennzeichen_A))
                return NewText;
            return Text;
        }

        private static bool Ohne_Ende_Text(string Text, out string NewText, string Kennzeichen)
        {
            NewText = Text;
            if (Text.Length < Kennzeichen.Length)
                return false;
            if (!Text.Substring(Text.Length - Kennzeichen.Length).Equals(Kennzeichen))
                return false;

            // For example, "Name (A)" loses its last four characters and becomes "Name".
            NewText = Text.Remove(Text.Length - Kennzeichen.Length);
            return true;
        }
    }
}
