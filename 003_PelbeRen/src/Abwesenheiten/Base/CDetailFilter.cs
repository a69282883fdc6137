/*
 * Collects the absence records that pass every criterion in a filter list and provides a tap
 * gesture that presents them. Subclasses add criteria in their constructors: person first, then
 * optionally type and/or year, chained through the constructor hierarchy. Records are fed one at a
 * time through AddData. A tap shows an alert naming the filter when nothing matched, and otherwise
 * opens a details page for this filter.
 */
using PelbeRen.Abwesenheiten.Pages;
using PelbeRen.Abwesenheiten.XMLElement;
using ObbeNex.Pages;
using System.Collections.Generic;

namespace PelbeRen.Abwesenheiten.Base
{
	public abstract class CDetailFilter
	{
		/// <summary>
		/// Matched records. Only AddData fills this list, and the tap handler tests it for
		/// emptiness.
		/// </summary>
		public List<XmlElementAbwesenheit> m_Daten = new List<XmlElementAbwesenheit>();
		protected List<CDetailFilterItem> m_Filter = new List<CDetailFilterItem>();

		public Microsoft.Maui.Controls.TapGestureRecognizer gesture;

		public CDetailFilter(PageBaseWithProgress Parent)
		{
			gesture = new Microsoft.Maui.Controls.TapGestureRecognizer();
			// The command reads m_Daten when tapped, not at construction, so records added after
			// construction are included.
			gesture.Command = new Microsoft.Maui.Controls.Command(() =>
			{
				if (m_Daten.Count == 0)
				{
					// Filter texts are joined with line breaks here, so each criterion appears on
					// its own line of the alert.
					Parent.DisplayAlert("Information", "Keine Planung für\n" + GetFilterAlsText("\n"), "Ok");
					return;
				}
				Parent.StartNewPage(new UeberblickAbwesenheitenDetailsPage(this));
			});
		}

		public void AddData(XmlElementAbwesenheit Item)
		{
			if (MatchItem(Item))
			{
				m_Daten.Add(Item);
			}
		}

		private bool MatchItem(XmlElementAbwesenheit Item)
		{
			// An empty criteria list matches every record, and the first failing criterion ends
			// the check.
			foreach (CDetailFilterItem FilterItem in m_Filter)
			{
				if (!FilterItem.MatchItem(Item))
				{
					return false;
				}
			}
			return true;
		}

		protected void AddFilterAlsText(List<string> FilterTexte)
		{
			foreach (CDetailFilterItem FilterItem in m_Filter)
			{
				FilterTexte.Add(FilterItem.GetFilterAlsText());
			}
		}

		/// <summary>
		/// Puts the separator before a text only when the accumulated result is non-empty. ["A",
		/// "Typ: B"] with " " gives "A Typ: B". An empty first text suppresses the separator before
		/// the second.
		/// </summary>
		public string GetFilterAlsText(string Trenner = " ")
		{
			List<string> FilterTexte = new List<string>();
			AddFilterAlsText(FilterTexte);
			string Filter = "";
			foreach (string Text in FilterTexte)
			{
				if (!string.IsNullOrEmpty(Filter))
				{
					Filter += Trenner;
				}
				Filter += Text;
			}
			return Filter;
		}
	}

	internal class CDetailFilter_Person : CDetailFilter
	{
		public CDetailFilter_Person(PageBaseWithProgress Parent, string _Person) : base(Parent)
		{
			m_Filter.Add(new CDetailFilterItem_Person(_Person));
		}
	}

	internal class CDetailFilter_PersonJahr : CDetailFilter_Person
	{
		public CDetailFilter_PersonJahr(PageBaseWithProgress Parent, string _Person, int _Jahr) : base(Parent, _Person)
		{
			m_Filter.Add(new CDetailFilterItem_Jahr(_Jahr));
		}
	}

	internal class CDetailFilter_PersonTyp : CDetailFilter_Person
	{
		public CDetailFilter_PersonTyp(PageBaseWithProgress Parent, string _Person, int _Typ) : base(Parent, _Person)
		{
			m_Filter.Add(new CDetailFilterItem_Typ(_Typ));
		}
	}

	/// <summary>
	/// The constructor chain adds person, then type, then year, so criteria are checked in that
	/// order.
	/// </summary>
	internal class CDetailFilter_PersonTypJahr : CDetailFilter_PersonTyp
	{
		public CDetailFilter_PersonTypJahr(PageBaseWithProgress Parent, string _Person, int _Typ, int _Jahr) : base(Parent, _Person, _Typ)
		{
			m_Filter.Add(new CDetailFilterItem_Jahr(_Jahr));
		}
	}

}
