/*
 * Shows per-person absence totals for last year, this year and next year. LadeDaten_CanBlock reads
 * every month document of those three years and drops always-free records and, with the "only
 * mine" flag set, records the user is not part of. It sums day values per person and type, then
 * builds one table per person. It also registers a CDetailFilter per cell in m_TapItemData and
 * feeds every kept record to every filter. AddContent draws each table as a grid with separator
 * lines and attaches each filter's gesture to its label. The Ich/Alle buttons set the shared flag
 * and reload.
 */
using PelbeRen.Abwesenheiten.Base;
using PelbeRen.Abwesenheiten.DocView;
using PelbeRen.Abwesenheiten.XMLElement;
using ObbeNex;
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using ObbeNex.Tabelle;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using System.Collections.Generic;

namespace PelbeRen.Abwesenheiten.Pages
{
	/// <summary>
	/// Summed day values of one absence type for the three years around the current year.
	/// </summary>
	class CAbwesenheitUeberblickData
	{
		public double m_LetztesJahr = 0;
		public double m_DiesesJahr = 0;
		public double m_NaehchstesJahr = 0;
	}
	class CAbwesenheitUeberblickDataJePerson
	{
		/// <summary>
		/// Keyed by absence type index; filled during loading and read when the table columns are
		/// built.
		/// </summary>
		public Dictionary<int, CAbwesenheitUeberblickData> m_Data = new Dictionary<int, CAbwesenheitUeberblickData>();
		public CTabelle m_Tabelle = new CTabelle();

		/// <summary>
		/// Bold cells, such as type names added with AddBoldColText, get the menu background; other
		/// cells and positions without an item get the window background.
		/// </summary>
		public Color GetRowColBkColor(int Row, int Col)
		{
			CTabelleItem Item = m_Tabelle.GetItem(Row, Col);
			if (Item != null && Item.m_bBold) return MFColors.m_MenuBk;
			return MFColors.m_ColorWindowBackground;
		}

		public CLabel CreateRowColDataLabel(int Row, int Col,
			Dictionary<CTabelleItem, CDetailFilter> TapItemData)
		{
			CTabelleItem Item = m_Tabelle.GetItem(Row, Col);
			// A position with no item still gets an empty label, so every grid cell is filled.
			if (Item == null) Item = new CTabelleItem("");
			CLabel Label = CCommon.CreateTextLabel(Item.m_Text);

			Label.LineBreakMode = LineBreakMode.NoWrap;
			Label.VerticalOptions = LayoutOptions.FillAndExpand;
			Label.HorizontalOptions = LayoutOptions.FillAndExpand;
			Label.VerticalTextAlignment = TextAlignment.Center;
			Label.BackgroundColor = GetRowColBkColor(Row, Col);


			if (Item.m_bBold)
			{
				Label.TextColor = MFColors.m_MenuBtnText;
				Label.FontAttributes = FontAttributes.Bold;
				Label.HorizontalTextAlignment = TextAlignment.Center;
			}
			else
			{
				Label.HorizontalTextAlignment = TextAlignment.End;
			}

			CDetailFilter DetailFilter;
			// A label becomes tappable only if its item has a registered filter that carries a
			// gesture.
			if (TapItemData.TryGetValue(Item, out DetailFilter) && DetailFilter != null && DetailFilter.gesture != null)
			{
				Label.GestureRecognizers.Add(DetailFilter.gesture);
			}
			return Label;
		}
	}
	class UeberblickAbwesenheitenPage : PageBaseWithProgress
	{
		private CShortcutImage m_BtnIchFilter;
		private CShortcutImage m_BtnAlleFilter;
		private CAbwesenheitenDoc m_AbwesenheitenDoc;
		/// <summary>
		/// Reset to OK at the start of each load; a failed month overwrites it, so only the last
		/// failure is kept, and AddContent checks it first.
		/// </summary>
		CSuccessResult m_FehlermeldungLaden = CSuccessResult.OK();
		/// <summary>
		/// Cell-to-filter map used for taps and for distributing records; assigning again for the
		/// same item replaces the filter.
		/// </summary>
		private Dictionary<CTabelleItem, CDetailFilter> m_TapItemData = new
			Dictionary<CTabelleItem, CDetailFilter>();
		/// <summary>
		/// Sorted by the person text, so the tables appear in key order.
		/// </summary>
		private SortedDictionary<string, CAbwesenheitUeberblickDataJePerson> m_DataJePerson =
			new SortedDictionary<string, CAbwesenheitUeberblickDataJePerson>();


		public UeberblickAbwesenheitenPage(
				CAbwesenheitenDoc _AbwesenheitenDoc
				) : base()
		{
			m_bHasShortcutPageSchliessen = true;
			m_ToolbarOben.m_bHasMenuOption = true;

			m_AbwesenheitenDoc = _AbwesenheitenDoc;
		}

		private void SetShowDetailsFilter(CTabelleItem Item, CDetailFilter DetailFilter)
		{
			m_TapItemData[Item] = DetailFilter;
		}

		/// <summary>
		/// Called right after a column is created, when it is expected to hold exactly one row; any
		/// other count asserts and registers nothing.
		/// </summary>
		private void SetShowDetailsFilter_FirstItem(CTabellenSpalte Spalte, CDetailFilter DetailFilter)
		{
			if (Spalte.m_Zeilen.Count != 1)
			{
				CObject.ASSERT(false);
				return;
			}
			SetShowDetailsFilter(Spalte.m_Zeilen[0], DetailFilter);
		}

		override protected void LadeDaten_CanBlock()
		{
			// Captured once so every year bucket and column title refers to the same year.
			T_Datum heute = T_Datum.Now;
			List<XmlElementAbwesenheit> AlleDaten = new List<XmlElementAbwesenheit>();

			m_DataJePerson = new SortedDictionary<string, CAbwesenheitUeberblickDataJePerson>();
			m_FehlermeldungLaden = CSuccessResult.OK();

			// Example: in 2024 this covers 2023 to 2025, 12 months each, so 36 month documents are
			// checked.
			for (int Jahr = heute.Jahr - 1; Jahr <= heute.Jahr + 1; Jahr++)
		    {
				for (int Monat = 1; Monat <= 12; Monat++)
				{
					CAbwesenheitenMonatDoc Absenzen = new CAbwesenheitenMonatDoc(new PelbeRen.Termine.Base.CMonatJahr(Jahr, Monat));
					// Months without a file are skipped silently; a failed load records its result
					// but the loop continues with the next month.
					if (Absenzen.FileExists())
					{
						CSuccessResult LadeResult = Absenzen.OnOpenDocumentNow();
						if (CSuccessResult.Success(LadeResult))
						{
							foreach (XmlElementAbwesenheit data in Absenzen.m_XmlData.GetList())
							{
								// Auf keine Fälle was am XMLElement ändern, es kann unter Umstationen wiederverwendet 
								// werden (z.B. wichtig für echtes Multithreading)

								if (m_AbwesenheitenDoc.IstImmerFrei(data))
								{
									continue;	// ignorieren
								}

								// The "only mine" flag is static, so switching it also affects
								// other readers of StammdatenIchFilterAbwesenheiten.
								if (StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten)
								{
									if (!data.IchBinBeteiligt())
									{
										// Filter IchFilter
										continue;	// ignorieren
									}
								}
								
								// Only records that passed both filters reach the totals and the
								// detail filters.
								AlleDaten.Add(data);

								CAbwesenheitUeberblickDataJePerson AbwesnheitUeberblickJePeron;
								// The personal text is the grouping key, so records with identical
								// text are summed together.
								string Person = data.GetPersonalAlsText();
								if (! m_DataJePerson.TryGetValue(Person, out AbwesnheitUeberblickJePeron))
								{
									AbwesnheitUeberblickJePeron = new CAbwesenheitUeberblickDataJePerson();
									m_DataJePerson.Add(Person, AbwesnheitUeberblickJePeron);
								}

								CAbwesenheitUeberblickData AbwesenheitUeberblick;
								if (! AbwesnheitUeberblickJePeron.m_Data.TryGetValue(data.m_XmlTyp.Value, out AbwesenheitUeberblick))
								{
									AbwesenheitUeberblick = new CAbwesenheitUeberblickData();
									AbwesnheitUeberblickJePeron.m_Data.Add(data.m_XmlTyp.Value, AbwesenheitUeberblick);
								}
								// Example: two records this year with day values 0.5 and 1 give
								// m_DiesesJahr = 1.5.
								if (Jahr == heute.Jahr - 1)
								{
									AbwesenheitUeberblick.m_LetztesJahr += data.m_XmlTag.Value;
								}
								else if (Jahr == heute.Jahr)
								{
									AbwesenheitUeberblick.m_DiesesJahr += data.m_XmlTag.Value;
								}
								else if (Jahr == heute.Jahr + 1)
								{
									AbwesenheitUeberblick.m_NaehchstesJahr += data.m_XmlTag.Value;
								}
							}
						}
						else
						{
							m_FehlermeldungLaden = LadeResult;
						}
					}
				}
		    }
			
			// Each person's table gets a name column and three year columns titled with the year
			// numbers.
			foreach (KeyValuePair<string, CAbwesenheitUeberblickDataJePerson> DataJePerson in m_DataJePerson)
			{
				var item = DataJePerson.Value;

				CTabellenSpalte Spalte1 = new CTabellenSpalte(DataJePerson.Key, T_TableTextAusrichtung.Links);
				item.m_Tabelle.Add(Spalte1);
				CTabellenSpalte SpalteLetztesJahr = new CTabellenSpalte(string.Format("{0}", heute.Jahr - 1), T_TableTextAusrichtung.Rechts);
				item.m_Tabelle.Add(SpalteLetztesJahr);
				CTabellenSpalte SpalteDiesesJahr = new CTabellenSpalte(string.Format("{0}", heute.Jahr), T_TableTextAusrichtung.Rechts);
				item.m_Tabelle.Add(SpalteDiesesJahr);
				CTabellenSpalte SpalteNaechsteJahr = new CTabellenSpalte(string.Format("{0}", heute.Jahr + 1), T_TableTextAusrichtung.Rechts);
				item.m_Tabelle.Add(SpalteNaechsteJahr);

				// Tapping a header shows all of the person's records or the person's records for
				// that year.
				SetShowDetailsFilter_FirstItem(Spalte1, new CDetailFilter_Person(this, DataJePerson.Key));
				SetShowDetailsFilter_FirstItem(SpalteLetztesJahr, new CDetailFilter_PersonJahr(this, DataJePerson.Key, heute.Jahr - 1));
				SetShowDetailsFilter_FirstItem(SpalteDiesesJahr, new CDetailFilter_PersonJahr(this, DataJePerson.Key, heute.Jahr));
				SetShowDetailsFilter_FirstItem(SpalteNaechsteJahr, new CDetailFilter_PersonJahr(this, DataJePerson.Key, heute.Jahr + 1));

				// Types are walked by index from 0 to URLAUBSTYP_COUNT - 1, so rows follow type
				// order and types without records are left out. Each present type adds one row to
				// all four columns, keeping them the same length.
				for (int i = 0; i < CAbwesenheitTyp.URLAUBSTYP_COUNT; i++)
				{
					CAbwesenheitUeberblickData Data;
					if (item.m_Data.TryGetValue(i, out Data))
					{
						CTabelleItem ItemTyp = Spalte1.AddBoldColText(CAbwesenheitTyp.m_Current.GetText(i));
						SetShowDetailsFilter(ItemTyp, new CDetailFilter_PersonTyp(this, DataJePerson.Key, i));

						// Two decimals are always shown, e.g. 1.5 becomes "1.50" using the current
						// culture's separator.
						ItemTyp = SpalteLetztesJahr.AddColText(string.Format("{0:0.00}", Data.m_LetztesJahr));
						SetShowDetailsFilter(ItemTyp, new CDetailFilter_PersonTypJahr(this, DataJePerson.Key, i, heute.Jahr - 1));

						ItemTyp = SpalteDiesesJahr.AddColText(string.Format("{0:0.00}", Data.m_DiesesJahr));
						SetShowDetailsFilter(ItemTyp, new CDetailFilter_PersonTypJahr(this, DataJePerson.Key, i, heute.Jahr));

						ItemTyp = SpalteNaechsteJahr.AddColText(string.Format("{0:0.00}", Data.m_NaehchstesJahr));
						SetShowDetailsFilter(ItemTyp, new CDetailFilter_PersonTypJahr(this, DataJePerson.Key, i, heute.Jahr + 1));
					}

				}
			}
			// Every kept record is passed to every registered filter, so the work grows with
			// records times cells.
			foreach (XmlElementAbwesenheit Absenz in AlleDaten)
			{
				foreach (KeyValuePair<CTabelleItem, CDetailFilter> TapItem in m_TapItemData)
				{
					TapItem.Value.AddData(Absenz);
				}
			}
		 }

		override protected void AddContent(bool bIsHoriz, CStackLayout MainParent)
		{
			CStackLayout ContentStack = new CStackLayout()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = StackOrientation.Vertical
			};

			// A load error replaces the whole overview with its message, even if some months
			// loaded.
			if (! CSuccessResult.Success(m_FehlermeldungLaden))
			{
				ContentStack.Add(CCommon.CreateTextLabel(CSuccessResult.GetFehlermeldung(m_FehlermeldungLaden)));
				MainParent.Add(ContentStack.GetMainView());
				return;
			}

			if (m_DataJePerson.Count == 0)
			{
				ContentStack.Add(CCommon.CreateTextLabel("Keine vorliegenden Daten"));
				MainParent.Add(ContentStack.GetMainView());
				return;
			}

			foreach (KeyValuePair<string, CAbwesenheitUeberblickDataJePerson> DataJePerson in m_DataJePerson)
			{
				var item = DataJePerson.Value;

				ContentStack.Add(CCommon.CreateTextLabel(""));    // ein-bisschl-luft, sonst sieht es zu dicht aus

				CGrid Grid = new CGrid()
				{ ColumnSpacing = 0, RowSpacing = 0 };

				ContentStack.Add(Grid);

				int MaxRow = item.m_Tabelle.GetCountLines();
				int MaxCol = item.m_Tabelle.Count;

				Color TableLinieColor = Colors.LightGray;

				// Even grid rows and columns hold the 1-unit separator lines and odd ones hold
				// cells. Example: 3 table rows need 7 grid rows, and cell row r sits at grid row
				// 2r+1.
				for (int i = 0; i < 2 * MaxRow + 1; i++)
				{
					// Line rows size to content; cell rows get a fixed height of twice the default
					// font size.
					Grid.RowDefinitions.Add(new RowDefinition() { Height = (i % 2 == 0) ? GridLength.Auto : 
						2*CCommon.DefaultCtrlFontSize });
				}
				for (int i = 0; i < 2 * MaxCol + 1; i++)
				{
					Grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = GridLength.Auto });
				}

				for (int Row = 0; Row < MaxRow; Row++)
				{
					for (int Col = 0; Col < MaxCol; Col++)
					{
						// Each cell is a 4-wide box, the label and another 4-wide box, all in the
						// cell's background colour, so the padding takes the cell colour.
						CStackLayout Parent = new CStackLayout()
						{
							Orientation = StackOrientation.Horizontal,
							Padding = 0,
							Spacing = 0
						};

						Parent.Add(new View[]
						{
							new CBoxView()
							{
								BackgroundColor = item.GetRowColBkColor(Row, Col),
								WidthRequest = 4
							},
							item.CreateRowColDataLabel(Row, Col, m_TapItemData),
							new CBoxView()
							{
								BackgroundColor = item.GetRowColBkColor(Row, Col),
								WidthRequest = 4
							},
						});
						Grid.Add(Parent.GetMainView(), 2 * Col + 1, 2 * Row + 1);
					}
				}

				// hor. Trennlinien
				for (int y = 0; y <= MaxRow; y++)
				{
					CBoxView Line = new CBoxView()
					{
						BackgroundColor = TableLinieColor,
						HeightRequest = 1
					};
					// Horizontal lines sit in even rows and span all 2*MaxCol+1 columns.
					Grid.Add(Line, 0, 2 * y);
					CGrid.SetColumnSpan(Line, 2 * MaxCol + 1);

				}
				// vert. Trennlinien
				for (int x = 0; x <= MaxCol; x++)
				{
					CBoxView Line = new CBoxView()
					{
						BackgroundColor = TableLinieColor,
						WidthRequest = 1
					};
					// Vertical lines sit in even columns and span all 2*MaxRow+1 rows.
					Grid.Add(Line, 2 * x, 0);
					CGrid.SetRowSpan(Line, 2 * MaxRow + 1);

				}
			}

			// Scrolls in both directions, so tables larger than the page stay reachable.
			MainParent.Add(new CScrollView()
			{
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				Orientation = ScrollOrientation.Both,
				Content = ContentStack.GetMainView()
			});
		}
		protected override void AddShortcutMenueEintraege()
		{
			base.AddShortcutMenueEintraege();

			// The two buttons exist only when this returns true, and UpdateIchAlleFilter
			// dereferences both, so it must run only after they are created.
			if (StammdatenIchFilterAbwesenheiten.HabeIchFilter_Abwesenheiten())
			{
				m_BtnIchFilter = AddShortcutImageButton(
					"ich.png", delegate ()
					{
						OnIchFilter(true);
					});
				m_BtnAlleFilter = AddShortcutImageButton(
					"alle.png", delegate ()
					{
						OnIchFilter(false);
					});
				UpdateIchAlleFilter();
			}
		}

		private void UpdateIchAlleFilter()
		{
			m_BtnIchFilter.ShowSelected(StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten);
			m_BtnAlleFilter.ShowSelected(! StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten);
		}

		private void OnIchFilter(bool bIchFilter)
		{
			// Sets the shared flag, refreshes the button highlight, then calls Reload so the
			// totals are built again with the new filter.
			StammdatenIchFilterAbwesenheiten.m_bNurMeineAbwesenheiten = bIchFilter;
			UpdateIchAlleFilter();
			Reload();
		}

		public override string GetPageSubTitle()
		{
			return "Überblick";
		}
	}
}
