/*
 * Hosts a month-grid canvas control and forwards calls to it. The constructor builds the inner
 * control through an overridable factory and makes it the content. It then wires the inner
 * control's delegates to this class's virtual hooks, so subclasses decide how selection is handled
 * and which dates count as holidays; the base hooks report none. Current date and selection are
 * read straight from the inner control.
 */
using ObbeNex.Pages;

namespace ObbeNex.Base
{
	public class CMonthGridBaseCtrl : ContentView
	{
		CMonthGridBaseCtrlBase m_Ctrl;
		public Action m_OnUpdateMonthGridCtrl;

		public CMonthGridBaseCtrl(PageBaseWithProgress _Parent, T_Datum _Datum)
		{
			HorizontalOptions = LayoutOptions.FillAndExpand;
			VerticalOptions = LayoutOptions.FillAndExpand;
			Padding = 0;

			// Called from the constructor, so an override runs before any subclass constructor
			// body.
			m_Ctrl = CreateMonthGridBaseCtrlBase(_Parent, _Datum);
			Content = m_Ctrl;

			m_Ctrl.m_OnSelectGridFct += OnSelectGrid;
			m_Ctrl.m_IstPartiellerFeiertag += IstPartiellerFeiertag;
			m_Ctrl.m_IstFeiertag += IstFeiertag;

			// The inner constructor's own refresh runs before this subscription exists, so only
			// later refreshes reach m_OnUpdateMonthGridCtrl.
			m_Ctrl.m_OnUpdateMonthGridCtrl += OnUpdateMonthGridCtrl;
		}

		protected virtual CMonthGridBaseCtrlBase CreateMonthGridBaseCtrlBase(PageBaseWithProgress _Parent, T_Datum _Datum)
		{
			return new CMonthGridBaseCtrlBase(_Parent, this, _Datum);
		}

		public T_Datum m_CurrentDatum
		{
			get { return m_Ctrl.m_CurrentDatum; }
		}

		public T_Datum m_SelectionStart
		{
			get { return m_Ctrl.m_SelectionStart; }
		}

		public T_Datum m_SelectionEnde
		{
			get { return m_Ctrl.m_SelectionEnde; }
		}

		public void OnUpdateMonthGridCtrl()
		{
			if (m_OnUpdateMonthGridCtrl != null)
			{
				m_OnUpdateMonthGridCtrl();
			}
		}

		// wird auch vom Ctrl aufgerufen
		protected virtual void OnSelectGrid(T_Datum curDatum, bool bIsKW)
		{ }

		protected virtual bool IstPartiellerFeiertag(T_Datum Datum)
		{
			return false;
		}

		protected virtual bool IstFeiertag(T_Datum Datum)
		{
			return false;
		}

		public void GoTo(T_Datum GridDate)
		{
			m_Ctrl.GoTo(GridDate);
		}

		public void AddTouchEffekt()
		{
			m_Ctrl.AddTouchEffekt();
		}

		public void RemoveTouchEffekt()
		{
			m_Ctrl.RemoveTouchEffekt();
		}

		public void UpdateMonthGridCtrl()
		{
			m_Ctrl.UpdateMonthGridCtrl();
		}

		/// <summary>
		/// Packs the inner control into a CDoSelDateData. Another grid's UpdateSelectionFrom reads
		/// it to copy the selection and shown month.
		/// </summary>
		public CDoSelDateData GetDataForDoSelDate()
		{
			return new CDoSelDateData(m_Ctrl);
		}

		public void UpdateSelectionFrom(CDoSelDateData Data)
		{
			m_Ctrl.UpdateSelectionFrom(Data);
		}

		public void InvalidateSurface()
		{
			m_Ctrl.InvalidateSurface();
		}
	}

}
