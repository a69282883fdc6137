/*
 * Pairs a frame content object with a category string, both set once in the constructor and read
 * through public fields.
 */
using ObbeNex.DocView;

namespace WebServerBase.Datenaktualisierung
{
    public class CDatenaktualisierungConfig_FrameContent
    {
        public CFrameContent m_FrameContent;
        public string m_Kategorie;

        public CDatenaktualisierungConfig_FrameContent(CFrameContent _FrameContent, string _Kategorie)
        {
            m_FrameContent = _FrameContent;
            m_Kategorie = _Kategorie;
        }
    }
}
