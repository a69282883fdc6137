namespace ObbeNex.Base
{
    /// <summary>
    /// Joins and splits one line of separated values, using backslash escaping inside quotes.
    /// </summary>
    public class CSVHelper
    {
        /// <summary>
        ///     Converts a single item to its text for <see cref="ConvertToString{T}" />.
        /// </summary>
        /// <typeparam name="T">The type passed to <see cref="ConvertToString{T}" />.</typeparam>
        /// <param name="item">The item that the CSV text will be sourced from.</param>
        /// <returns>The text of the item.</returns>
        public delegate string T_ConvertToStringFct<T>(T item);
        /// <summary>
        /// The character separating the values. The default value is a comma.
        /// </summary>
        public char m_Separator = ',';

        /// <summary>
        /// The quote character surrounding individual values.<br />
        /// This affects how values containing the separator character are formatted.
        /// </summary>
        public char m_Quote = '"';

        string m_strQuote { get { return new string(m_Quote,1); } }

        string m_WithBackspaceQuote { get { return "\\"+ m_strQuote; } }

        /// <summary>
        ///     Converts a list of items into a CSV string.
        /// </summary>
        public string ConvertToString<T>(IList<T> Val, T_ConvertToStringFct<T> ConvFct)
        {
            System.Text.StringBuilder Result = new System.Text.StringBuilder();
            for( int i = 0; i < Val.Count; i++ )
            {
                if( i > 0 )
                    Result.Append( m_Separator );

                T item = Val[i];
                string val = ConvFct(item);
                // Only values containing the separator, quote or a backslash are quoted, so the
                // parser reads each backslash back as an escaped backslash.
                if( val.IndexOfAny(new char[] { m_Separator, m_Quote, '\\' }) >= 0 )
                {
                    System.Text.StringBuilder NewVal = new System.Text.StringBuilder(val);
                    // Backslashes have to be doubled before quotes are escaped, or the backslash
                    // added for a quote would be doubled too.
                    NewVal.Replace("\\", "\\\\");
                    NewVal.Replace(m_strQuote, m_WithBackspaceQuote);
                    Result.Append( m_Quote );
                    Result.Append( NewVal );
                    Result.Append( m_Quote );
                }
                else
                    Result.Append( val );
            }
            return Result.ToString();
        }

        /// <summary>
        ///     Converts a single CSV value from its text to the item type.
        /// </summary>
        /// <typeparam name="T">The type converting to.</typeparam>
        /// <param name="strVal">The string from the CSV that will be used to convert to the type.</param>
        /// <param name="Val">The converted item.</param>
        /// <returns><b>true</b> if the conversion succeeded successfully, otherwise <b>false</b>.</returns>
        public delegate bool T_ConvertFromStringFct<T>(string strVal, out T Val);

        /// <summary>
        /// Returns false on a trailing lone backslash or when ConvFct fails; items converted up to
        /// that point stay in Val.
        /// </summary>
        public bool ConvertFromString<T>(string strVal, out IList<T> Val, T_ConvertFromStringFct<T> ConvFct)
        {
            System.Text.StringBuilder strMitBackslash = new System.Text.StringBuilder();
            bool bInQuote = false;
            bool Result = true;
            Val = new List<T>();
            for( int i = 0; i < strVal.Length; i++ )
            {
                char c = strVal[i];
                // A backslash escapes the next character even outside quotes, including separators
                // and quotes.
                if( c == '\\')
                {
                    if( i+1 >= strVal.Length )
                    {
                        Result = false;
                        break;
                    }
                    strMitBackslash.Append(strVal[i + 1]);
                    i++;
                    continue;
                }
                if( c == m_Separator && !bInQuote)
                {
                    // Ende des aktuellen Items; strItem umwandeln und zur 
                    // Liste hinzufuegen
                    if( ! ConvFct( strMitBackslash.ToString(), out T Item))
                    {
                        Result = false;
                        break;
                    }
                    Val.Add(Item);
                    strMitBackslash.Clear();
                    continue;
                }
                // Quote characters only toggle quoting and are dropped, so "a,b" yields one item
                // a,b.
                if( c == m_Quote)
                {
                    bInQuote = !bInQuote;
                    continue;
                }
                strMitBackslash.Append(c);
            }
            if( Result )
            {
                // An das Ende hinzufuegen
                if( strMitBackslash.Length > 0 )
                {
                    T Item;
                    if( !ConvFct( strMitBackslash.ToString(), out Item))
                    {
                        Result = false;
                    }
                    else
                    {
                        Val.Add(Item);
                    }
                    strMitBackslash.Clear();
                }
            }
            return Result;
        }
        public CSVHelper()
        {
        }
    }
}
