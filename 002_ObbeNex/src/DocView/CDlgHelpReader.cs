/*
 * Reads a help text resource named by a namespace plus a file name, and splits the first line of
 * the text off as m_Title.
 */
namespace ObbeNex.DocView
{
    public abstract class CDlgHelpReader : CBaseResourceStringReader
    {
        //===============================================================================
        protected string m_FileName;
        public string m_Title;

        //===============================================================================
        public CDlgHelpReader(string _FileName)
        {
            m_FileName = _FileName;
        }

        //===============================================================================
        protected abstract string GetResourceNamespace();

        //===============================================================================
        public override string GetResourceName()
        {
            // Example: namespace "App.Help" and m_FileName "intro.html" give
            // "App.Help.intro.html".
            return GetResourceNamespace() + "." + m_FileName;
        }

        //===============================================================================
        protected override Base.CSuccessResult Read(Stream stream)
        {
            var result = base.Read(stream);
            if (Base.CSuccessResult.Success(result))
            {
                // Without a newline, m_Title stays unchanged and the whole text is kept as the
                // body.
                int i = _Text.IndexOf('\n');
                if (i >= 0)
                {
                    // TrimEnd also drops a trailing '\r' left over from a CRLF line ending.
                    m_Title = _Text.Substring(0, i).TrimEnd();
                    // Remove(0, i) keeps the text from the newline on; Trim then strips that
                    // newline and the whitespace around the body.
                    _Text = _Text.Remove(0, i).Trim();
                }
            }
            return result;
        }

    }
}
