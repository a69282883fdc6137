/*
 * Runs the employee selection tab for time entries and stores a default employee selection.
 * CStandardMitAngAuswahl is a lazily created singleton that loads a string list from app
 * properties on first access. OnAlsStandard overwrites that list from the current selection and
 * saves it. The tab asks its owning edit view which names to offer, and whether to show the
 * save-as-default button.
 */
using System;
using System.Collections.Generic;
using PelbeRen.ZeitmgmtBase.Base;
using PelbeRen.ZeitmgmtBase.Pages;
using PelbeRen.ZeitmgmtStdZettel.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Data;
using ObbeNex.DataTemplates;
using ObbeNex.Pages;
using ObbeNex.XMLHelper;
using PlattformSpecific.NotificationImpl;

namespace PelbeRen.ZeitmgmtStdZettel.Pages
{
    internal class CStandardMitAngAuswahl
		: CAppProperties
	{
		/// <summary>
		/// Lazy creates and loads the settings object on first access to Current, and creates it
		/// only once.
		/// </summary>
		private static Lazy<CStandardMitAngAuswahl> _Current = new Lazy<CStandardMitAngAuswahl>(CreateCurrent);
		public static CStandardMitAngAuswahl Current { get { return _Current.Value; } }
		private static CStandardMitAngAuswahl CreateCurrent()
		{
			CStandardMitAngAuswahl item = new CStandardMitAngAuswahl();
			item.LoadNow();
			return item;
		}

		internal CAppPropertyStringList m_PropListe;

		private CStandardMitAngAuswahl()
			: base("DefMitAngSel")
		{
			m_PropListe = new CAppPropertyStringList(this, "L");
		}
	}

    public class CTabHeaderCtrlItem_Mitarbeiter
		: CTabHeaderCtrlItem_MitAngBase
	{
		/// <summary>
		/// Reads through to the stored list, so changes to it change the settings object that
		/// SaveNow persists.
		/// </summary>
		public static IList<string> m_DefaultAuswahl
		{
			get
			{
				return CStandardMitAngAuswahl.Current.m_PropListe.m_Value;
			}
		}
		protected DocView.CStdZettelView_EditBase m_StdZettelView_EditBase;

		public CTabHeaderCtrlItem_Mitarbeiter(DocView.CStdZettelView_EditBase _Parent)
			: base(_Parent, "Mitarbeiter")
		{
			// Flags the base tab as being used for time recording.
			m_bFuerZeiterfassung = true;
			m_StdZettelView_EditBase = _Parent;
		}

		public override string GetEmptyDataFehlertext()
		{
			return "Bitte Mitarbeiter wählen.";
		}

		protected override bool ShowMitAngInAuswahl(string Name)
		{
			return m_StdZettelView_EditBase.ShowMitAngInAuswahl(Name);
		}
		protected override void InitContent(CStackLayout Parent)
		{
			base.InitContent(Parent);

			if (m_StdZettelView_EditBase.HabeMitAngAuswahlAlsStandardFestlegen()) {
				Parent.Add(new CStartButton("Als Standard festlegen", OnAlsStandard).GetMainView(null!));
			}
		}
		void OnAlsStandard()
		{
			// The list is cleared before InitFromSel refills it. If the refilled list ends up
			// empty, the saved default is effectively reset, and the toast says "zurückgesetzt".
			m_DefaultAuswahl.Clear();
			InitFromSel(m_DefaultAuswahl);
			CStandardMitAngAuswahl.Current.SaveNow();
			CNotificator.DoShowToast(m_DefaultAuswahl.Count > 0 ? "gespeichert" : "zurückgesetzt");
		}

        public void InitFrom(XmlElementStdZettelItem InitalItem)
        {
			// Stored employee and staff IDs are turned into user names, because the initial
			// selection is matched by name.
			SetInitialeSelection(CSeriennummernHelper.Current.GetNutzerNamen(InitalItem.m_XmlMitarbeiterIDArray.GetList(),
				InitalItem.m_XmlAngestelltenIDArray.GetList()));
        }
	}
}
