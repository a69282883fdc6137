/*
 * Maps an attachment file name to a document type through its extension, and starts the wizard
 * pages that download the file and then open or share it. GetDocumentTyp is the shared lookup.
 * GetDocumentTypMitMessage also shows a warning, and both Download methods return quietly after
 * it. GetFileObject and ExecuteFile are used by the wizard task and page once the download has
 * run.
 */
namespace PelbeRen.Dokument.Base
{
    public static class CDokumentAnhangDateienverwaltung
    {
        public static CDocumentTyp GetDocumentTyp(string Filename)
        {
            CDocumentTypArray Array = CDocumentTypArray.GetArrayCompleteOhneTrenner();
            CDocumentTyp DocumentTyp = null;
            // A null or empty name gives null without any lookup.
            if (!string.IsNullOrEmpty(Filename))
            {
                // The extension is upper-cased, so "lv" and "Lv" give the same key. The lookup
                // uses the complete list, so KNT, PRJ, MFW and MFO also match.
                var sExt = ObbeNex.Base.CFileHelper.GetExtension(Filename).ToUpper();

                DocumentTyp = Array.GetDocumentTyp(sExt);
            }
            return DocumentTyp;
        }

        public static async Task<CDocumentTyp> GetDocumentTypMitMessage(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename)
        {
            var DocumentTyp = GetDocumentTyp(Filename);
            if (DocumentTyp == null)
            {
                // The warning shows the extension as written, not upper-cased.
                await Parent.DisplayAlert("Achtung",
                    ObbeNex.Base.CFileHelper.GetExtension(Filename) + "-Dateien werden nicht unterstützt", "OK");
            }
            return DocumentTyp;
        }

        public static async Task DownloadAndExecuteFile(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename)
        {
            var DocumentTyp = await GetDocumentTypMitMessage(Parent, Filename);
            if (DocumentTyp == null)
            {
                return;
            }

            await Parent.StartNewPage(new CAssistentMainPage_Aktualisierung_DownloadAndExecuteDokument(DocumentTyp, Filename));
        }

        public static async Task DownloadAndShareFile(ObbeNex.Pages.PageBaseWithProgress Parent, string Filename)
        {
            var DocumentTyp = await GetDocumentTypMitMessage(Parent, Filename);
            if (DocumentTyp == null)
            {
                return;
            }

            await Parent.StartNewPage(new CAssistentMainPage_Aktualisierung_DownloadAndShareDokument(DocumentTyp, Filename));
        }

        public static ObbeNex.AcrIOReplacement.MFFSFile GetFileObject(string Filename)
        {
            var DocumentTyp = GetDocumentTyp(Filename);
            if (DocumentTyp == null)
            {
                return null;
            }

            // A new document object is created only to resolve the file. The name searched for is
            // Filename without its extension, a dot, and the document's project-file extension, so
            // the extension always comes from the document type.
            var Dokument = DocumentTyp.CreateDoc();

            return Dokument.GetFile(ObbeNex.Base.CFileHelper.GetFilenameWithoutExtension(Filename) + "." + Dokument.GetProjektFilesExtension());
        }

        public static async Task ExecuteFile(ObbeNex.Pages.PageBaseWithProgress Parent, CDocumentTyp DocumentTyp, ObbeNex.AcrIOReplacement.MFFSFile LokalFile)
        {
            // A null type returns without doing anything, so the calling page still removes itself
            // afterwards.
            if (DocumentTyp == null)
            {
                return;
            }

            await DocumentTyp.CreateDoc().OpenDocument(Parent, LokalFile);
        }

    }
}
