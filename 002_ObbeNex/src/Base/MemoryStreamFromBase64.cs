/*
 * Decodes Base64 text into a new in-memory stream, appending '=' until the length is a multiple of
 * four; invalid text makes Convert.FromBase64String throw.
 */
namespace ObbeNex.Base
{
    using System;
    using System.IO;
    using System.Text;

    /// <summary>Base64-Text (auch ohne Padding) in einen MemoryStream umwandeln</summary>
    public static class MemoryStreamFromBase64
    {
        public static MemoryStream Create(string Base64)
        {
            int Rest = Base64.Length % 4;
            StringBuilder Padded = new StringBuilder();
            Padded.Append(Base64);
            if (Rest > 0)
            {
                // Example: a length of 10 gives Rest 2, so "==" is appended for a length of 12.
                for (int i = 0; i < 4 - Rest; i++)
                {
                    Padded.Append('=');
                }
            }
            return new MemoryStream(Convert.FromBase64String(Padded.ToString()));
        }
    }
}
