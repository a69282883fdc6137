/*
 * Selection tabs for writing an internal mail. The recipient tab reuses the shared MitAngBase tab
 * and adds only its title and the error text shown when nothing is chosen. CExtBeteiligter wraps a
 * customer as a selectable row labelled with its name. The external-participants tab loads every
 * customer from the default customer document in the background and turns each one into such a
 * row.
 */
using PelbeRen.InterneMail.Base;
using PelbeRen.InterneMail.DocView;
using PelbeRen.InterneMail.XMLElement;
using PelbeRen.Kunden.DocView;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Foto;
using ObbeNex.GalleryAccess;
using ObbeNex.Pages;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;

namespace PelbeRen.InterneMail.Pages
{
    public class CTabHeaderCtrlItem_Empfaenger : PelbeRen.ZeitmgmtBase.Pages.CTabHeaderCtrlItem_MitAngBase
    {

        public CTabHeaderCtrlItem_Empfaenger(PageBaseWithProgress _Parent)
            : base(_Parent, "Empfänger")
        {
        }

        public override string GetEmptyDataFehlertext()
        {
            return "Bitte wählen Sie den Empfänger aus.";
        }

    }

    public class CExtBeteiligter : CListViewItemForSelection
    {
        public PelbeRen.Kunden.XMLElement.XmlElementKunde m_Item;

        public override string GetText()
        {
            return m_Item.m_XmlName.Value;
        }

        public CExtBeteiligter(PelbeRen.Kunden.XMLElement.XmlElementKunde _Item, CLabelCurrentSelections _LabelCurrentSelections)
            : base(_LabelCurrentSelections)
        {
            m_Item = _Item;
        }
    }

    public class CTabHeaderCtrlItem_ExtBeteiligte : CTabHeaderCtrlItem_ListViewForSelection<CExtBeteiligter>, ITabbedDialogBaseTab
    {

        public CTabHeaderCtrlItem_ExtBeteiligte(PageBaseWithProgress _Parent)
            : base(_Parent, "Externe", null)
        {
        }

        public CTabHeaderCtrlItem GetTab()
        {
            return this;
        }

        public CDialogSuccessResult HasData()
        {
            // Always reports success, so an empty selection here never blocks the dialog.
            return CDialogSuccessResult.OK(true, "");
        }

        public bool NeedData()
        {
            return false;
        }

        protected override CSuccessResult LoadDataInBK(List<CExtBeteiligter> Result)
        {
            CKundenDoc doc = new CKundenDoc();
            var task = doc.OpenDefaultFileNow();
            // Blocks the background loading thread until the customer document has been opened.
            task.Wait();
            // On failure no rows are added, and the failing result is returned to the caller.
            if (CSuccessResult.Success(task.Result))
            {
                foreach (var item in doc.m_Daten.m_XmlData.GetList())
                {
                    Result.Add(new CExtBeteiligter(item, m_LabelCurrentSelections));
                }
            }

            return task.Result;
        }
    }
}
