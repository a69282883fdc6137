/*
 * Edit tab that holds the internal participants of an appointment and checks the current user's
 * access rights against the selection. The constructor marks the tab as needing data. InitFrom
 * fills the initial selection from the appointment's user names, OnUpdateData passes the
 * appointment's user list to InitFromSel, and HasData decides whether the current selection is
 * allowed.
 */
#pragma warning disable IDE1006, RCS1090, CS1591
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using WebServerBase.Zugriffsrechte;
namespace PelbeRen.Termine.Pages
{
    internal class CTabHeaderCtrlItem_TerminInternBeteiligt : CTabHeaderCtrlItem_MitAngBase, ITabEditTerminItem
    {
        public CTabHeaderCtrlItem_TerminInternBeteiligt(PageBaseWithProgress _Parent)
            : base(_Parent, "Interne")
        {
            m_bNeedData = true;
        }

        /// <summary>
        /// Compares each selected item's text with the current user's name using exact,
        /// case-sensitive string equality. An empty list returns false.
        /// </summary>
        private bool BinIchSelektiert(List<CNutzerSeltem> Sel)
        {
            string NutzerName = CZugangsrecht.Current.ZugangsInformation_BearbeiterInfos.m_Nutzer;
            foreach (CNutzerSeltem Item in Sel)
            {
                if (Item.GetText().Equals(NutzerName))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// An empty selection is accepted only with the right for appointments without assignment;
        /// in that case it returns OK before the "me" check runs. Without the right for other
        /// users' appointments, a non-empty selection must contain the current user.
        /// </summary>
        public override CDialogSuccessResult HasData()
        {
            List<PelbeRen.ZeitmgmtBase.Pages.CNutzerSeltem> Sel = GetSelectedItems();
            if (CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeTermineOhneZuordnung)
            {
                if (Sel.Count == 0)
                    return CDialogSuccessResult.OK(true);
            }
            else
            {
                if (Sel.Count == 0)
                    return CDialogSuccessResult.Fehler("Zugangsrecht nur für Termine mit mindestens einem intern Beteiligten");
            }

            if (!CZugangsrecht.Current.ZugangsInformation_Termine.m_HabeTermineAndererNutzer)
            {
                if (!BinIchSelektiert(Sel))
                    return CDialogSuccessResult.Fehler("Zugangsrecht nur für Termine wenn \"ich\" beteiligt");
            }
            return CDialogSuccessResult.OK(true);
        }

        /// <summary>
        /// Collects the name of every user in the appointment's XML user array and hands the list
        /// to the base class as the starting selection.
        /// </summary>
        public void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
        {
            List<string> NutzerTextList = new List<string>();
            foreach (var NZ in InitalItem.m_XmlNutzerArray.GetList())
                NutzerTextList.Add(NZ.GetName());

            SetInitialeSelection(NutzerTextList);
        }

        /// <summary>
        /// Always reports OK, so any access checks for the selection have to happen in HasData.
        /// </summary>
        public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
        {
            InitFromSel(Item.m_XmlNutzerArray.GetList());
            return CSuccessResult.OK();
        }
    }
}
