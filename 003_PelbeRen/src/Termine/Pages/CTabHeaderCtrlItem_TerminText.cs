/*
 * Binds the appointment's Anlass text to a text editing tab. InitFrom puts it into the editor
 * through SetNachricht, and OnUpdateData writes the editor text back to the appointment and always
 * reports OK.
 */
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Pages;
using PelbeRen.InterneMail.Pages;
namespace PelbeRen.Termine.Pages
{
    internal class CTabHeaderCtrlItem_TerminText : CTabHeaderCtrlItem_Text, ITabEditTerminItem
    {
        public CTabHeaderCtrlItem_TerminText(PageBaseWithProgress Parent) : base(Parent, false, "")
        {
        }
        public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
        {
            SetNachricht(InitalItem.m_XmlAnlass.Value);
        }

        public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
        {
            Item.m_XmlAnlass.Value = GetText();
            return CSuccessResult.OK();
        }
    }
}
