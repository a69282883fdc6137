/*
 * Draws one month as an 8×8 SkiaSharp table. Row 0 holds the month-and-year title and row 1 the
 * weekday headers. Rows 2–7 show six weeks starting at the Monday on or before the 1st, with
 * column 0 giving the week number. Every paint recomputes day texts and colors from m_CurrentDatum
 * and the selection range. Touch input separates taps from swipes: a tap on the title opens a
 * month/year dialog, and a tap on a day or week number sets the selection. A drag of more than
 * three cell widths slides the grid out, switches month and slides it back in.
 */
using ObbeNex.Pages;
using ObbeNex.Tabelle;
using SkiaSharp;
using SkiaSharp.Views.Maui;

namespace ObbeNex.Base
{
	public class CMonthGridBaseCtrlBase : CTableCanvas
	{
		public T_Datum m_CurrentDatum;
		public T_Datum m_SelectionStart;
		public T_Datum m_SelectionEnde;
		protected CTabelle m_Tabelle = new CTabelle();
		private PageBaseWithProgress m_ParentPage;
		private View m_TouchEffectsContainer;
		/// <summary>
		/// Called at the start of each UpdateMonthGridCtrl.
		/// </summary>
		public Action m_OnUpdateMonthGridCtrl;

		public delegate bool T_IstPartiellerFeiertag(T_Datum Datum);
		public T_IstPartiellerFeiertag m_IstPartiellerFeiertag;

		public delegate bool T_IstFeiertag(T_Datum Datum);
		public T_IstFeiertag m_IstFeiertag;

		public delegate void T_OnSelectGridFct(T_Datum curDatum, bool bIsKW);
		public T_OnSelectGridFct m_OnSelectGridFct;

		public CMonthGridBaseCtrlBase(PageBaseWithProgress _ParentPage,
			View _TouchEffectsContainer,
			T_Datum _Datum)
			: base(null, _ParentPage.GetUeberschriftLabel())
		{
			m_TouchEffectsContainer = _TouchEffectsContainer;

			AddTouchEffekt();

			m_bFillView = true;

			SetTabelle(m_Tabelle);

			m_ParentPage = _ParentPage;

			m_CurrentDatum = new T_Datum(_Datum);
			m_SelectionStart = m_SelectionEnde = m_CurrentDatum;

			// Eight columns (week number plus seven weekdays), each padded to eight empty rows.
			for (int i = 0; i < 8; i++)
			{
				CTabellenSpalte Spalte = new CTabellenSpalte("", "", T_TableTextAusrichtung.Mitte);
				m_Tabelle.Add(Spalte);
				while (Spalte.GetCountLines() < 8)
				{
					Spalte.AddColText("");
				}
			}

			for (int Col = 0; Col < 8; Col++)
			{
				for (int Row = 0; Row < 8; Row++)
				{
					// Title row, header row and week column get the selected colors; day cells are
					// recolored by UpdateDay on each paint.
					bool bSelected = (Row <= 1 || Col == 0);
					SetItemSelected(Row, Col, bSelected);
				}
			}

			string[] DayNames = new string[] { "KW", "Mo", "Di", "Mi", "Do", "Fr", "Sa", "So" };
			for (int i = 0; i < DayNames.Length; i++)
			{
				m_Tabelle.SetText(1, i, DayNames[i]);
			}

			UpdateMonthGridCtrl();
		}

		public bool HasTouchEffekt()
		{
			return EnableTouchEvents;
		}

		public void AddTouchEffekt()
		{
			if (!HasTouchEffekt())
			{
				Touch += OnTouchAction;
				EnableTouchEvents = true;
			}
		}

		public void RemoveTouchEffekt()
		{
			if (HasTouchEffekt())
			{
				Touch -= OnTouchAction;
				EnableTouchEvents = false;
			}
		}

		public void UpdateDaysTable()
		{
			for (int Row = 2; Row < 8; Row++)
			{
				for (int Col = 0; Col < 8; Col++)
				{
					if (GetDateFromGrid(Row, Col, out T_Datum Datum, out bool bIsKW))
					{
						UpdateDay(Row, Col, Datum, bIsKW);
					}
				}
			}
		}

		public void UpdateMonthGridCtrl()
		{
			if (m_OnUpdateMonthGridCtrl != null)
			{
				m_OnUpdateMonthGridCtrl();
			}

			m_Tabelle.SetText(0, 0, $"{m_CurrentDatum.GetMonatAlsLangtext()} {m_CurrentDatum.Jahr}", 8);

			InvalidateSurface();
		}

		protected override void SkiaCtrl_PaintSurface(object sender, SkiaSharp.Views.Maui.SKPaintSurfaceEventArgs args)
		{
			// Because day cells are rebuilt here, changes to the month or selection need only
			// InvalidateSurface.
			UpdateDaysTable();

			base.SkiaCtrl_PaintSurface(sender, args);
		}

		protected bool GetDateFromGrid(int Row, int Col, out T_Datum Result, out bool bIsKW)
		{
			bIsKW = Col == 0;

			// Result is anchored at the Monday on or before the 1st of the shown month; offsets
			// below count days from it.
			Result = new T_Datum(1, m_CurrentDatum.Monat, m_CurrentDatum.Jahr);
			Result.DecrementUntilMonday();

			// Title and header rows have no date; Result is still set, but false tells callers to
			// ignore it.
			if (Row < 2)
			{
				return false;
			}

			Row -= 2;

			// Example: row 3, column 3 gives (3−2)·7+3−1 = 9 days, the Wednesday of the second
			// week. Column 0 and column 1 both map to the row's Monday.
			int Tage = Row * 7 + Col;
			if (Col > 0) Tage--;

			Result.Add(Tage);

			return true;
		}

		void SetItemSelected(int Row, int Col, bool bSelected)
		{
			Microsoft.Maui.Graphics.Color ForeColor = (bSelected ? Microsoft.Maui.Graphics.Colors.White : MFColors.m_ColorForeground);
			Microsoft.Maui.Graphics.Color BackColor = (bSelected ? MFColors.m_MFBlau : MFColors.m_ColorWindowBackground);

			m_Tabelle.SetColor(Row, Col, ForeColor, BackColor, T_HatchStyle.STYLE_SOLID);
		}

		public bool IstPartiellerFeiertag(T_Datum Datum)
		{
			if (m_IstPartiellerFeiertag == null) {
				return false;
			}

			return m_IstPartiellerFeiertag.Invoke(Datum);
		}

		public bool IstFeiertag(T_Datum Datum)
		{
			if (m_IstFeiertag == null) {
				return false;
			}

			return m_IstFeiertag.Invoke(Datum);
		}

		bool IstSamstagOderPartiellerFeiertag(int WochenTag, T_Datum Datum)
		{
			// Weekday value 6, or a partial holiday reported by the owner's delegate.
			if (WochenTag == 6) return true;
			if (IstPartiellerFeiertag(Datum)) return true;
			return false;
		}

		bool IstSonntagOderFeiertag(int WochenTag, T_Datum Datum)
		{
			if (WochenTag == 0) return true;
			if (IstFeiertag(Datum)) return true;
			return false;
		}

		void UpdateDay(int Row, int Col, T_Datum Datum, bool bIsKW)
		{
			// The week column shows the week number of the row's Monday; values are padded to two
			// digits, so 5 becomes "05".
			int Tag = bIsKW ? Datum.GetKalenderwoche() : Datum.Tag;
			m_Tabelle.SetText(Row, Col, $"{Tag:00}");

			int WochenTag = Datum.GetWochenTag();

			bool bIsSamstagOderPartiellerFeiertag = IstSamstagOderPartiellerFeiertag(WochenTag, Datum);
			bool bIsSonntagOderFeiertag = IstSonntagOderFeiertag(WochenTag, Datum);

			// The range is inclusive at both ends; a single-day selection has start equal to end.
			bool bIstAktuellerTag = (Datum.Compare(m_SelectionStart) >= 0) && Datum.Compare(m_SelectionEnde) <= 0;

			bool bIstFaerbenblau = bIsKW || bIstAktuellerTag;

			if (bIsKW || bIstAktuellerTag)
			{
				SetItemSelected(Row, Col, true);
			}
			else
			{
				Microsoft.Maui.Graphics.Color BackColor = MFColors.m_ColorWindowBackground;
				Microsoft.Maui.Graphics.Color ForeColor;
				// Days from neighboring months are grey, even when they are weekends or holidays.
				if (Datum.Monat != m_CurrentDatum.Monat)
				{
					ForeColor = Microsoft.Maui.Graphics.Colors.LightGray;
				}
				else if (
					bIsSamstagOderPartiellerFeiertag ||
					bIsSonntagOderFeiertag)
				{
					ForeColor = MFColors.m_MFBlau;
				}
				else
				{
					ForeColor = MFColors.m_ColorForeground;
				}
				m_Tabelle.SetColor(Row, Col, ForeColor, BackColor, T_HatchStyle.STYLE_SOLID);
			}

			// Selected days, week numbers and Sunday or holiday days are bold; Saturday-type days
			// are only blue.
			bool bIstbold = (bIstFaerbenblau) || (bIsSonntagOderFeiertag);
			m_Tabelle.SetBold(Row, Col, bIstbold);
		}

		protected void OnSelectGrid(T_Datum curDatum, bool bIsKW)
		{
			m_SelectionStart = new T_Datum(curDatum);
			m_SelectionEnde = new T_Datum(curDatum);

			// A week-number tap widens the range with DecrementUntilMonday and
			// IncrementUntilSunday to cover that row's week.
			if (bIsKW)
			{
				m_SelectionStart.DecrementUntilMonday();
				m_SelectionEnde.IncrementUntilSunday();
			}

			// Tapping a grey day from a neighboring month switches the grid to that month.
			if (curDatum.Monat != m_CurrentDatum.Monat)
			{
				m_CurrentDatum = new T_Datum(curDatum);
			}

			UpdateMonthGridCtrl();

			m_OnSelectGridFct?.Invoke(curDatum, bIsKW);
		}

		public void ShowMonth(T_Datum GridDate)
		{
			m_CurrentDatum = new T_Datum(GridDate);
			UpdateMonthGridCtrl();
		}

		public void GoTo(T_Datum GridDate)
		{
			m_CurrentDatum = new T_Datum(GridDate);
			m_SelectionStart = m_SelectionEnde = m_CurrentDatum;

			UpdateMonthGridCtrl();
		}

		private void GoToMonthRel(int RelIncr)
		{
			T_Datum datum = new T_Datum(m_CurrentDatum);

			// Stepping back from day 1, or forward from the month's last day, always lands in the
			// adjacent month. For example, 31 January plus one step gives 1 February.
			if (RelIncr < 0)
			{
				datum.Tag = 1;
				datum.Decr();
			}
			else
			{
				datum.Tag = datum.GetAnzahlTageMonat();
				datum.Incr();
			}

			// GoTo also collapses the selection onto the new date.
			GoTo(datum);
		}

		private void OnSelMonatJahr()
		{
			var dlg = new CDialogMonthYearPicker(m_ParentPage, m_CurrentDatum, "Datum wählen");
			dlg.OnSelDate += (sender, e) => GoTo(e);
			m_ParentPage.ShowDialog(dlg);
		}

		private bool m_bMonthChanged = false;
		private bool m_bMonthTranslated = false;
		bool m_bIsButtonDown = false;
		private SKPoint? TouchAction_Pressed_Position = null;

		private double GetHorizontalPanDiff(SKTouchEventArgs args)
		{
			if (!TouchAction_Pressed_Position.HasValue)
			{
				return 0;
			}

			return args.Location.X - TouchAction_Pressed_Position.Value.X;
		}

		private double GetBaseCellWidthForPan()
		{
			if (m_Tabelle.Count == 0)
			{
				return 0;
			}

			CTabellenSpalte Spalte = m_Tabelle[m_Tabelle.Count - 1];

			// The bottom-right cell's width is the unit for swipe thresholds; if it is 0, any
			// horizontal movement passes both thresholds.
			return Spalte.m_Zeilen[Spalte.m_Zeilen.Count - 1].m_CellWidth;
		}

		private bool IsHorizontalPanActionForChangeMonth(SKTouchEventArgs args)
		{
			double cellwidth = GetBaseCellWidthForPan();
			// With a 40 px cell, a drag of more than 120 px changes month, and more than 20 px
			// only shifts the grid.
			return Math.Abs(GetHorizontalPanDiff(args)) > (3.0 * cellwidth);
		}

		private bool IsHorizontalPanActionForShowPan(SKTouchEventArgs args)
		{
			double cellwidth = GetBaseCellWidthForPan();
			return Math.Abs(GetHorizontalPanDiff(args)) > (cellwidth / 2);
		}

		private async Task AnimationLoopTranslationX(float FromTranslationX, float ToTranslationX)
		{
			// Runs 30 frames with at least 8 ms between them, on a worker thread; only the redraw
			// requests go to the main thread.
			await Task.Run(async () =>
			{
				int delay = 8;

				var diff = (ToTranslationX - FromTranslationX) / 30;

				for (int i = 0; i < 30; i++)
				{
					if (i == 0)
					{
						m_TranslateX = FromTranslationX;
					}
					else if (i == 29)
					{
						m_TranslateX = ToTranslationX;
					}
					else
					{
						// Middle frames step linearly; the first and last frames are pinned to the
						// exact endpoints.
						m_TranslateX = FromTranslationX + (i * diff);
					}

					await Task.Delay(delay);

					MainThread.BeginInvokeOnMainThread(
					() =>
					{
						InvalidateSurface();
					});
				}
			});
		}

		private async void OnTouchAction(object sender, SKTouchEventArgs args)
		{
			switch (args.ActionType)
			{
				case SKTouchAction.Pressed:
					m_bIsButtonDown = true;
					m_bMonthChanged = false;
					m_bMonthTranslated = false;
					TouchAction_Pressed_Position = args.Location;
					break;

				case SKTouchAction.Moved:
					// Once a month change has started, further moves are ignored until
					// ResetTouchAction.
					if (m_bIsButtonDown && !m_bMonthChanged
						)
					{
						if (IsHorizontalPanActionForChangeMonth(args))
						{
							m_bMonthChanged = true;

							// Dragging left (negative difference) moves to the next month;
							// dragging right moves to the previous one.
							int RelIncr = (GetHorizontalPanDiff(args) < 0) ? 1 : -1;

							// Slides the grid a full width in the drag direction, switches month,
							// then slides in from the opposite side back to 0. While these awaits
							// run, new events can arrive.
							await AnimationLoopTranslationX(m_TranslateX, -RelIncr * LastDrawWidth_Control);

							GoToMonthRel(RelIncr);

							await AnimationLoopTranslationX(RelIncr * LastDrawWidth_Control, 0);

							ResetTouchAction();
						}
						else if (IsHorizontalPanActionForShowPan(args))
						{
							// Horizontal pan gestures
							m_bMonthTranslated = true;
							m_TranslateX = (float)(GetHorizontalPanDiff(args));
							InvalidateSurface();
						}
					}
					break;

				case SKTouchAction.Exited:
				case SKTouchAction.Released:
					// Counts as a tap only when nothing moved the grid; the hit test uses the
					// press position, not the release point.
					if (m_bIsButtonDown
						&& (!m_bMonthChanged)
						&& (!m_bMonthTranslated)
						&& TouchAction_Pressed_Position.HasValue
						)
					{
						if (GetRowColFromPos(out int Row, out int Col, TouchAction_Pressed_Position.Value))
						{
							if (Row == 0)
							{
								OnSelMonatJahr();
							}
							else
							{
								// Taps on the weekday header row are ignored.
								if ((Row != 1) && GetDateFromGrid(Row, Col, out T_Datum curDatum, out bool bIsKW))
								{
									OnSelectGrid(curDatum, bIsKW);
								}
							}
						}
					}
					ResetTouchAction();
					InvalidateSurface();

					break;

				case SKTouchAction.Cancelled:
					ResetTouchAction();
					InvalidateSurface();
					break;
			}

			// Marking the event handled keeps the canvas sending the gesture's later Moved and
			// Released events.
			args.Handled = true;
		}

		private void ResetTouchAction()
		{
			m_TranslateX = 0;

			m_bIsButtonDown = false;
			m_bMonthChanged = false;
			m_bMonthTranslated = false;
			TouchAction_Pressed_Position = null;
		}

		bool GetRowColFromPos(out int Row, out int Col, SKPoint pt)
		{
			// Returns the first cell whose rectangle holds the point, or −1/−1 and false if none
			// does.
			for (Row = 0; Row < m_Tabelle.GetCountLines(); Row++)
			{
				for (Col = 0; Col < m_Tabelle.Count; Col++)
				{
					CTabelleItem Cell = m_Tabelle.GetItem(Row, Col);
					if (Cell.GetCellRect().Contains((float)pt.X, (float)pt.Y))
					{
						return true;
					}
				}
			}

			Col = Row = -1;
			return false;
		}

		internal void UpdateSelectionFrom(CDoSelDateData Other)
		{
			m_SelectionStart = new T_Datum(Other.m_SelectionStart);
			m_SelectionEnde = new T_Datum(Other.m_SelectionEnde);
			m_CurrentDatum = new T_Datum(Other.m_CurrentDatum);

			UpdateMonthGridCtrl();
		}

	}
}
