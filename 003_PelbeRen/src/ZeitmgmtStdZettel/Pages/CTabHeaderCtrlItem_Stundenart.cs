/*
 * Single-select tab for the hour type of a time-sheet entry. The constructor fills the list from
 * the CStundenartMitZWGArray.Current entries for which HabeEingabe holds. An entry whose
 * date-range check fails is left out of the list and is instead reported as a warning shown below
 * it. The selection feeds IstZWG, GetSelectedStundenart and BraucheBaustelle, and HasData repeats
 * the range check for the chosen item before the dialog accepts it. The checked date is the start
 * date of the parent's m_TabZeiten, read both at construction and in HasData.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.Maui.Controls;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettel.DocView;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
	/// <summary>
	/// List entry wrapping one hour type together with its ZWG flag.
	/// </summary>
	public class CStundenartSelItem : CListViewItemForSelection
	{
		CStundenartMitZWG m_Item;
		public override string GetText()
		{
			return m_Item.GetText();
		}

		public CStundenartSelItem(CStundenartMitZWG _Item, CLabelCurrentSelections _LabelCurrentSelections) : base(_LabelCurrentSelections)
		{
			m_Item = _Item;
		}

		public bool IstZWG()
		{
			return m_Item.m_IstNeuZWG;
		}
		public int GetStundenArt()
		{
			return m_Item.m_StundenArt;
		}
	}

	public class CTabHeaderCtrlItem_Stundenart : CTabHeaderCtrlItem_ListViewForSelection<CStundenartSelItem>, ITabbedDialogBaseTab
	{
		List<string> m_Warnungen = new List<string>();
		CStdZettelView_EditBase m_Parent;
	   
		public CTabHeaderCtrlItem_Stundenart(CStdZettelView_EditBase _Parent) : base(_Parent, "Stundenart", null)
		{
			m_Parent = _Parent;
			m_bModeMultiSelection = false;
			m_Data = new List<CStundenartSelItem>();
			foreach (var XMLItem in CStundenartMitZWGArray.Current)
			{
				if (XMLItem.HabeEingabe())
				{
					CStundenartSelItem Item = new CStundenartSelItem(XMLItem, m_LabelCurrentSelections);
					// The start date comes from m_Parent.m_TabZeiten, so that tab must be set up
					// before this one is constructed.
					var Zeitraum = CheckZeitraum(Item.IstZWG(), Item.GetStundenArt());
					if (Zeitraum != null)
					{
						// A warning line is the item text followed by the date info returned by
						// the check.
						m_Warnungen.Add(Item.GetText() + " " + Zeitraum.Value.sDatumInfo);
						continue;
					}
					m_Data.Add(Item);
				}
			}
			m_LoadingSuccess = CSuccessResult.OK();
		}

		public CTabHeaderCtrlItem GetTab()
		{
			return this;
		}

		public bool NeedData()
		{
			return true;
		}
	
		protected override void InitContent(CStackLayout Content)
		{
			base.InitContent(Content);
			if (m_Warnungen.Count > 0)
			{
				// The warnings follow a thin blue separator, with a "Hinweis" header and one
				// warning per line.
				Content.Add(new View[] {new CBoxView() {Color = MFColors.m_MFBlau, HeightRequest = 2}});
				StringBuilder S = new StringBuilder("Hinweis");
				foreach (String Zeile in m_Warnungen)
				{
					S.AppendFormat("\n{0}", Zeile);
				}
				Content.Add(new View[] {CCommon.CreateTextLabel(S.ToString())});
			}
		}

		public void InitFrom(XmlElementStdZettelItem InitalItem)
		{
			SetInitialeSelection(new string[] {InitalItem.GetStundenArtTextLang()});
		}

		/// <summary>
		/// Returns false unless exactly one item is selected.
		/// </summary>
		public bool IstZWG()
		{
			List<CStundenartSelItem> Result = this.GetSelectedItems();
			if (Result.Count != 1)
			{
				return false;
			}
			return Result[0].IstZWG();
		}
		public int GetSelectedStundenart()
		{
			// With no selection this returns 0, which BraucheBaustelle treats the same as
			// geleistet.
			List<CStundenartSelItem> Result = this.GetSelectedItems();
			if (Result.Count != 1)
			{
				return 0;
			}
			return Result[0].GetStundenArt();
		}

		/// <summary>
		/// BG zur Zeitbuchung benötigen aktuell geleistet, ALB und KUR
		/// benötigen KEINE BG für ZWG und nicht geleistet
		/// </summary>
		public bool BraucheBaustelle()
		{
			// A ZWG selection never needs a site, whatever its hour type.
			if (IstZWG())
			{
				return false;
			}
			int iSA = GetSelectedStundenart();
			if (iSA == 0) //geleistet
				return true;
			if (iSA == 6) //ALB
				return true;
			if (iSA == 5) //KUR
				return true;
			return false;
		}

		public override bool NeedsDataProcessingInBackground()
		{
			return false;
		}

		protected override CSuccessResult LoadDataInBK(List<CStundenartSelItem> Result)
		{
			return CSuccessResult.OK();
		}
		
		public override bool IsVisible()
		{
			// The tab is hidden when exactly one choice remains; with zero or several choices it
			// is shown.
			if (m_Data.Count == 1)
			{
				// Nicht anzeigen, weil nix zur Auswahl steht
				return false;
			}

			return true;
		}
 
		/// <summary>
		/// Prüft, ob das Datum im ZWG-, S-KUG- oder AFG-Zeitraum liegt 
		/// </summary>
		private (string sMeldung, string sDatumInfo)? CheckZeitraum(bool bIstZWG, int StundenArt)
		{
			// The ZWG check runs first, so its message wins even when the AFG or S-KUG check would
			// also fail. Hour types other than 4 and 5 need no further range. sDatumInfo is filled
			// by ref from the master data.
			T_Datum dtTag = m_Parent.m_TabZeiten.m_StartDatum;
			string sDatumInfo = "";
			// prüfen der Datumszugehörigkeit
			if (bIstZWG)
			{ 
				if(!CSeriennummernHelper.Current.m_StammdatenZeitDoc.IstImZWGZeitraum(dtTag, ref sDatumInfo))
					return ("Das Datum liegt außerhalb des konfigurierten ZWG-Zeitraums.", sDatumInfo);
			}

			switch (StundenArt)
			{
				case 4:
					if (!CSeriennummernHelper.Current.m_StammdatenZeitDoc.IstImAFGZeitraum(dtTag, ref sDatumInfo))
						return ("Das Datum liegt außerhalb des konfigurierten AFG-Zeitraums.", sDatumInfo);
					break;
				case 5:
					if (!CSeriennummernHelper.Current.m_StammdatenZeitDoc.IstImSKUGZeitraum(dtTag, ref sDatumInfo))
						return ("Das Datum liegt außerhalb des konfigurierten S-KUG-Zeitraums.", sDatumInfo);
					break;
			}
			return null;
		}


		public override CDialogSuccessResult HasData()
		{
			// The base selection check must pass before the range check runs; a failure returns
			// the range message as the dialog error.
			CDialogSuccessResult dlgResult = base.HasData();
			if (!CDialogSuccessResult.Success(dlgResult))
			{
				return dlgResult;
			}
			var Zeitraum = CheckZeitraum(IstZWG(), GetSelectedStundenart());
			if (Zeitraum != null)
			{
				return CDialogSuccessResult.Fehler(Zeitraum.Value.sMeldung);
			}
			return CDialogSuccessResult.OK(true, "");
		}
	}
}
