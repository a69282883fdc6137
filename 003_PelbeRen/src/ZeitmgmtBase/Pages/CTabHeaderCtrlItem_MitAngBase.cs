/*
 * Selection tab that lists employed users. LoadDataInBK opens the user document, waits for it on
 * the background thread and adds a CNutzerSeltem for each user employed today;
 * m_bFuerZeiterfassung and ShowMitAngInAuswahl narrow that choice. The two InitFromSel overloads
 * turn the chosen entries into ID lists or user records.
 */
using PelbeRen.Nutzer.XMLElement;
using PelbeRen.ZeitmgmtBase.DocView;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PelbeRen.ZeitmgmtBase.Pages
{
    public class CNutzerSeltem : CListViewItemForSelection
    {
        public XMLElementNutzer m_Item;

        public override string GetText() { return m_Item.m_XmlName.Value; }

        public CNutzerSeltem(XMLElementNutzer _Item, CLabelCurrentSelections _LabelCurrentSelections)
            : base(_LabelCurrentSelections)
        {
            m_Item = _Item;
        }
    }

    public abstract class CTabHeaderCtrlItem_MitAngBase : CTabHeaderCtrlItem_ListViewForSelection<CNutzerSeltem>
		, ITabbedDialogBaseTab
	{
		protected bool m_bFuerZeiterfassung = false;
		protected bool m_bNeedData = true;

		public CTabHeaderCtrlItem_MitAngBase(PageBaseWithProgress _Parent, string _Title)
			: base(_Parent, _Title, null)
		{
		}

		public CTabHeaderCtrlItem GetTab()
		{
			return this;
		}

		public virtual bool NeedData()
		{
			return m_bNeedData;
		}

		/// <summary>
		/// By default every name is accepted; subclasses can override this to hide some.
		/// </summary>
		protected virtual bool ShowMitAngInAuswahl(string Name)
		{
			return true;
		}

		protected override CSuccessResult LoadDataInBK(List<CNutzerSeltem> Result)
		{
			CNutzerDoc Daten = new CNutzerDoc();
			Task<CSuccessResult> Task = Daten.OnOpenDocument();
			Task.Wait();
			// On failure Result stays untouched, and the failing result is still returned to the
			// caller.
			if (CSuccessResult.Success(Task.Result))
			{
                T_Datum Now = T_Datum.Now;
				foreach (XMLElementNutzer XMLNutzer in Daten.m_Daten.GetList())
				{
					if (XMLNutzer.IstAngestellt(Now, m_bFuerZeiterfassung) && ShowMitAngInAuswahl(XMLNutzer.m_XmlName.Value))
					{
						Result.Add(new CNutzerSeltem(XMLNutzer, m_LabelCurrentSelections));
					}
				}
			}
			return Task.Result;
		}


		static void InitFromNutzer(CNutzerSeltem Item, List<int> MitarbeiterIDArray, List<int> AngestelltenIDArray)
		{
			// Users flagged as Angestellter go to AngestelltenIDArray, and all others go to
			// MitarbeiterIDArray.
			if (Item.m_Item.m_XmlIstAngestellter.Value)
			{
				AngestelltenIDArray.Add(Item.m_Item.m_XmlID.Value);
			}
			else
			{
				MitarbeiterIDArray.Add(Item.m_Item.m_XmlID.Value);
			}
		}

		/// <summary>
		/// Appends to the given lists without clearing them, so callers must pass empty lists to
		/// get a clean result.
		/// </summary>
		public void InitFromSel(List<int> MitarbeiterIDArray, List<int> AngestelltenIDArray)
		{
			foreach (CNutzerSeltem Item in GetSelectedItems())
			{
				InitFromNutzer(Item, MitarbeiterIDArray, AngestelltenIDArray);
			}
		}

		public void InitFromSel(List<XMLElementNutzer> Array)
		{
			foreach (CNutzerSeltem Item in GetSelectedItems())
			{
				Array.Add(Item.m_Item);
			}
		}
	}
}
