/*
 * Text editor page opened from an image editor: on data update it copies the editor's text into
 * the parent's current text field, marks the parent modified and always reports success.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace PelbeRen.FotoDoku.Pages
{
    public class PageFotoDokuTextEditor_EditImageText : PageTextEditor
    {
        private PageFotoDokuImageEditor m_Parent;

        public PageFotoDokuTextEditor_EditImageText(PageFotoDokuImageEditor _Parent, string CurrentText) : base(CurrentText)
        {
            m_Parent = _Parent;
        }

        protected override Task<CSuccessResult> OnUpdateData()
        {
            m_Parent.m_CurrentText = m_Editor.GetText();
            m_Parent.SetModified(true);
            return Task.FromResult(CSuccessResult.OK(null));
        }
    }
}
