/*
 * Paints the absence month grid. After the base table is drawn, each cell whose date has absences
 * gets a small filled triangle in its top-right corner. Cells outside the grid, empty cells, dates
 * without absences and cells with no width are skipped. The marker color is chosen to contrast
 * with the cell background.
 */
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Base;
using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.Tabelle;
using Microsoft.Maui.Graphics;
using SkiaSharp;
using SkiaSharp.Views.Maui;
using WebServerBase.Zugriffsrechte;

namespace PelbeRen.Abwesenheiten.Base
{
	internal class CMonthGridAbwesenheiten : CMonthGridBaseCtrlBase
	{
		private CAbwesenheitenMonthGridCtrl m_ParentCtrl;

		/// <summary>
		/// A single paint object is reused for all markers; only its color changes per cell.
		/// </summary>
		private SKPaint paintAbwesenheit = new SKPaint
		{
			Style = SKPaintStyle.Fill
		};

		public CMonthGridAbwesenheiten(PageBaseWithProgress _ParentPage, CAbwesenheitenMonthGridCtrl _ParentCtrl, T_Datum _Datum)
			: base(_ParentPage, _ParentCtrl, _Datum)
		{
			m_ParentCtrl = _ParentCtrl;
		}

		protected override void DrawTabelle(SKCanvas canvas)
		{
			// The base drawing runs first so the markers are painted on top of the cells.
			base.DrawTabelle(canvas);

			int Anzahl = m_Tabelle.GetCountLines();

			int AnzahlSpalten = m_Tabelle.Count;
			for (int Zeile = 0; Zeile < Anzahl; Zeile++)
			{
				for (int Spalte = 0; Spalte < AnzahlSpalten; Spalte++)
				{
					if (!GetDateFromGrid(Zeile, Spalte, out T_Datum Datum, out bool bLeer) || bLeer)
					{
						continue;
					}
					if (!m_ParentCtrl.HabeAbwesenheiten(Datum))
					{
						continue;
					}


					CTabelleItem Item = m_Tabelle.GetItem(Zeile, Spalte);
					if (Item == null || Item.m_CellWidth <= 0)
					{
						continue;
					}

					// Cells whose background is already the brand blue get a light gray marker,
					// and all other cells a blue one, so the marker stays visible.
					paintAbwesenheit.Color = ((Item.m_BGColor == MFColors.m_MFBlau) ? Colors.LightGray : MFColors.m_MFBlau).ToSKColor();

					SKRect Rechteck = GetCellRect(Zeile, Spalte, Item);

					// Shrinks the cell rectangle to its top-right fifth in each direction: a 50×40
					// cell yields a 10×8 corner box.
					Rechteck.Left = Rechteck.Right - Rechteck.Width / 5;
					Rechteck.Bottom = Rechteck.Top + Rechteck.Height / 5;

					SKPath path = new SKPath();
					// The path runs from top-left to top-right to bottom-right and back, forming a
					// right triangle with its right angle at the cell's top-right corner.
					path.MoveTo(Rechteck.Left, Rechteck.Top);
					path.LineTo(Rechteck.Right, Rechteck.Top);
					path.LineTo(Rechteck.Right, Rechteck.Bottom);
					path.LineTo(Rechteck.Left, Rechteck.Top);

					canvas.DrawPath(path, paintAbwesenheit);


				}
			}

		}
	}
}
