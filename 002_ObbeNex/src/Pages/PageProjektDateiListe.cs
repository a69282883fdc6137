/*
 * A document file list titled Projektliste that creates documents of the generic type through its
 * parameterless constructor and shows "Keine Dateien gefunden" when the list is empty.
 */
using ObbeNex.DocView;

namespace ObbeNex.Pages
{
    public class PageProjektDateiListe<T_DocClass> : PageDocDateiListeBase<T_DocClass> where T_DocClass : CDocument, new()
    {
        protected override T_DocClass CreateDocument()
        {
            return new T_DocClass();
        }

        public override string GetPageSubTitle()
        {
            return "Projektliste";
        }

        protected override string GetTextEmptyList()
        {
            return "Keine Dateien gefunden";
        }
    }
}
