/*
 * Left returns at most the first |maxLength| characters; null or empty input comes back unchanged,
 * e.g. "Hallo".Left(-3) gives "Hal".
 */
namespace ObbeNex.Base
{
    public static class StringExtensions
    {
        public static string Left(this string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;

            maxLength = Math.Abs(maxLength);

            return (value.Length <= maxLength
                   ? value
                   : value.Substring(0, maxLength)
                   );
        }
    }
}
