/*
 * Empty document that backs an entry view and forwards its save request to the view's SaveItem
 * through m_Parent.
 */
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.DocView;
using System.Threading.Tasks;

namespace PelbeRen.FotoDoku.DocView
{
    public class CFotoDokuItemBaseDoc : CEmptyDocument
    {
        public CFotoDokuItemBaseView m_Parent;

        public CFotoDokuItemBaseDoc()
            :base()
        {
        }

        public override Task<CSuccessResult> OnSaveDocument()
        {
            // m_Parent must be set before saving; the entry view constructor does this.
            return m_Parent.SaveItem();
        }
    }
}
