/*
 * Edits the date range of a blocked-time entry through two date pickers and stores it as a
 * whole-day block. The pickers keep start no later than end by moving the other date when needed,
 * then refresh the parent page and report the change. InitFrom loads the dates from the
 * appointment, and OnUpdateData writes them back, marks the entry as blocked time and treats any
 * span longer than one day as a repetition.
 */
using PelbeRen.Kunden.XMLElement;
using PelbeRen.Termine.Base;
using PelbeRen.Termine.DocView;
using PelbeRen.Termine.XMLElement;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;

namespace PelbeRen.Termine.Pages
{
	internal class CTabHeaderCtrlItem_FreihaltenMain : CTabHeaderCtrlItem_TerminDatumBase, ITabEditTerminItem
	{
		/// <summary>
		/// Start date of an existing series, kept so OnUpdateData can restore it; stays null for a
		/// non-repeating entry.
		/// </summary>
		public T_Datum m_StartDatumWiederholung = null;

		/// <summary>
		/// Both dates start as today until InitFrom replaces them.
		/// </summary>
		public T_Datum m_StartDatum = T_Datum.Now;
		public T_Datum m_EndeDatum = T_Datum.Now;

		public CTabHeaderCtrlItem_FreihaltenMain(PageBaseWithProgress _Parent) : base(_Parent, "Zeitraum", null)
		{
			AddInput("Start", GetTextStartDatum, OnClickedStartDatum, null);
			AddInput("Ende", GetTextEndeDatum, OnClickedEndeDatum, null);
		}

		/// <summary>
		/// Returns the name of the first failing check, or null when the range is valid; for
		/// example a start on the 5th and an end on the 3rd gives "Start&gt;Ende".
		/// </summary>
		public override string CheckData()
		{
			if (!m_StartDatum.IsValid()) return "Start";
			if (!m_EndeDatum.IsValid()) return "Ende";
			if (m_StartDatum.Compare(m_EndeDatum) > 0) return "Start>Ende";
			return null;
		}

		private string GetTextStartDatum()
		{
			return $"{m_StartDatum}";
		}

		private string GetTextEndeDatum()
		{
			return $"{m_EndeDatum}";
		}

		private void OnClickedStartDatum()
		{
			CDialogDatePicker dlg = new CDialogDatePicker(m_Parent, m_StartDatum, "Datum wählen");
			dlg.OnChangedDate += (o, e) =>
			{
				m_StartDatum.CopyFrom(e);
				// Pulls the end date forward when the new start lies after it, so the range never
				// inverts.
				if (m_EndeDatum.Compare(m_StartDatum) < 0) m_EndeDatum.CopyFrom(m_StartDatum);
				m_Parent.ShowData();
				OnChanged();
			};
			m_Parent.ShowDialog(dlg);
		}
		private void OnClickedEndeDatum()
		{
			CDialogDatePicker dlg = new CDialogDatePicker(m_Parent, m_EndeDatum, "Datum wählen");
			dlg.OnChangedDate += (o, e) =>
			{
				m_EndeDatum.CopyFrom(e);
				// Likewise moves the start back when the new end precedes it.
				if (m_StartDatum.Compare(m_EndeDatum) > 0) m_StartDatum.CopyFrom(m_EndeDatum);
				m_Parent.ShowData();
				OnChanged();
			};
			m_Parent.ShowDialog(dlg);
		}

		public override void InitFrom(CTerminView_EditBase _Parent, XmlElementTermin InitalItem)
		{
			if (InitalItem.m_XmlTerminWiederholen.Value)
			{
				m_StartDatumWiederholung = InitalItem.m_XmlDatumStart.Value;
			}
			m_StartDatum = InitalItem.GetDatum();
			// A non-repeating entry has no separate end date, so the end is set equal to the
			// start.
			m_EndeDatum.CopyFrom(InitalItem.m_XmlTerminWiederholen.Value ? InitalItem.m_XmlDatumEnde.Value : m_StartDatum);

			// Called after the dates are set so the base refreshes the displayed labels with the
			// new values.
			base.InitFrom(_Parent, InitalItem);
		}

		public CSuccessResult OnUpdateData(CTerminView_EditBase _Parent, XmlElementTermin Item)
		{
			//Datum ist das StartDatum
			Item.m_XmlZeitstempel.Value = CZeitstempelHelper.GetFromDateTime(m_StartDatum, new T_Zeit(0, 0, 0));

			Item.m_XmlDatumEnde.Value.CopyFrom(m_EndeDatum);

			// The entry counts as repeating when its date differs from the end date; a range of
			// the 3rd to the 5th yields true, a single day yields false.
			bool bIsRepeating = Item.GetDatum().Compare(Item.m_XmlDatumEnde.Value) != 0;

			Item.m_XmlTerminWiederholen.Value = bIsRepeating;
			if (bIsRepeating)
			{
				// Repetition kind 0 is set for every multi-day block; the earlier series start, if
				// any, is restored so the series does not shift to the new start date.
				Item.m_ArtWiederholung.Value = 0;
				if (!(m_StartDatumWiederholung is null))
				{
					Item.m_XmlDatumStart.Value.CopyFrom(m_StartDatumWiederholung);
				}
			}

			Item.m_XmlKategorie.Value = XmlElementTermin.TERMINTYP_FREIHALTEN;

			// The end time 23:59:59 makes each day of the block cover the whole day.
			Item.m_XmlEnde.Value.Stunde = 23;
			Item.m_XmlEnde.Value.Minute = 59;
			Item.m_XmlEnde.Value.Sekunde = 59;

			return CSuccessResult.OK();
		}
	}
}
