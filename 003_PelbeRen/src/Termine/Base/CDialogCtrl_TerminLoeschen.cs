/*
 * Shows the delete choices for one appointment of a PageTerminContent and sends the pick back to
 * that page's OnDeleteNow. A repeating appointment gets two delete buttons, a single one gets one,
 * and a cancel button is always last; each button first closes the dialog through the parent page
 * and then runs its action.
 */
using System;
using PelbeRen.Termine.Pages;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;

namespace PelbeRen.Termine.Base
{
	public class CDialogCtrl_TerminLoeschen : CDialogBaseCtrl
	{
		PageTerminContent m_Parent;
		XMLElement.XmlElementTermin m_Content;

		public CDialogCtrl_TerminLoeschen(PageTerminContent _Parent, XMLElement.XmlElementTermin _Content) : base("Löschen", true)
		{
			m_Parent = _Parent;
			m_Content = _Content;

			GetMainContent();
			if (m_Content.m_XmlTerminWiederholen.Value == true)
			{
				AddButton("nur diesen Termin löschen", OnDeleteThis);
				AddButton("auch alle Wiederholungen löschen", OnDeleteAll);
			}
			else
			{
				AddButton("Termin löschen", OnDeleteThis);
			}
			AddButton("Nicht löschen", null);
		}

		public override bool HasOKButton()
		{
			return false;
		}

		/// <summary>
		/// The cast throws if the parent page is not a PageBaseWithProgress; a null Action, as for
		/// the cancel button, only closes the dialog.
		/// </summary>
		private void AddButton(string Text, T_StartAction Action)
		{
			PageBaseWithProgress pageX = (PageBaseWithProgress)m_Parent;
			GetMainContent().Add(new CStartButton(Text, () =>
			  {
				  pageX.CloseDialog(false);
				  Action?.Invoke();
			  }).GetMainView());
		}

		private void OnDeleteAll()
		{
			m_Parent.OnDeleteNow(m_Content);
		}

		private void OnDeleteThis()
		{
			// Unlike OnDeleteAll, this clears the repeat flag on the shared element before
			// OnDeleteNow sees it.
			m_Content.m_XmlTerminWiederholen.Value = false;
			m_Parent.OnDeleteNow(m_Content);
		}

	}
}
