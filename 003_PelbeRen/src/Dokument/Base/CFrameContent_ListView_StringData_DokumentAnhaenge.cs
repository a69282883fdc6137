/*
 * Shows a list entry for a document attachment by its file name alone, taken from the text that
 * the base item stores.
 */
using ObbeNex.DocView;

namespace PelbeRen.Dokument.Base
{
    public class CFrameContent_ListView_StringData_DokumentAnhaenge : CFrameContent_ListView_StringData
    {
        public CFrameContent_ListView_StringData_DokumentAnhaenge(string _Text)
            : base(_Text)
        {
        }

        protected override string GetText()
        {
            return ObbeNex.Base.CFileHelper.GetFilename(base.GetText());
        }

    }
}
