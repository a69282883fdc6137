// Phone stand-in (stubs/Host): the phone's screen as text: the current page walked generically, with numbers for what can be tapped or typed into.
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

namespace Host
{
	/// <summary>One element on the screen: its kind and text, and what a tap or typing does to it.</summary>
	public class CKnoten
	{
		public object m_Element;
		public string m_Art;
		public string m_Text;
		public CKnoten m_Eltern;
		public List<CKnoten> m_Kinder = new List<CKnoten>();
		public int m_Nr;
		public Action m_Tippen;
		/// <summary>A gesture that needs two taps (e.g. a double tap that switches the trace on).</summary>
		public Action m_DoppelTippen;
		public Action<string> m_Eingeben;
		/// <summary>A list or list row: shown with its rows/children indented.</summary>
		public bool m_Liste;

		public bool Bedienbar => m_Tippen != null || m_Eingeben != null || m_DoppelTippen != null;

		public CKnoten Hinzu(CKnoten Kind)
		{
			if (Kind != null)
			{
				Kind.m_Eltern = this;
				m_Kinder.Add(Kind);
			}
			return Kind;
		}

		/// <summary>The element's own text, or the joined texts below it.</summary>
		public string GesamtText()
		{
			if (!string.IsNullOrWhiteSpace(m_Text))
				return m_Text;
			return string.Join(" | ", m_Kinder.Select(k => k.GesamtText()).Where(t => !string.IsNullOrWhiteSpace(t)));
		}

		public IEnumerable<CKnoten> Alle()
		{
			yield return this;
			foreach (CKnoten K in m_Kinder)
				foreach (CKnoten N in K.Alle())
					yield return N;
		}
	}

	/// <summary>
	/// Draws the current page of the app process as text (title, toolbar, menu, elements, lists,
	/// dialogs, toasts) and keeps the elements of the last drawing for the commands.
	/// </summary>
	public static class CSeitenansicht
	{
		public static List<CKnoten> m_LetzteKnoten = new List<CKnoten>();
		public static bool m_MenuOffen;
		static readonly ConditionalWeakTable<ItemsView, List<(object Item, View Ansicht)>> m_Zeilen = new ConditionalWeakTable<ItemsView, List<(object, View)>>();

		/// <summary>The page the user sees: modal on top, then Shell/Navigation/Flyout/Tabbed pages down to the shown one.</summary>
		public static Page AktuelleSeite(Window Fenster)
		{
			Page P = Fenster.Navigation.ModalStack.LastOrDefault() ?? Fenster.Page;
			return Innerste(P);
		}

		static Page Innerste(Page P)
		{
			switch (P)
			{
				case Shell S: return S.CurrentPage == null ? S : Innerste(S.CurrentPage);
				case NavigationPage N: return N.CurrentPage == null ? N : Innerste(N.CurrentPage);
				case FlyoutPage F: return F.IsPresented ? F.Flyout : Innerste(F.Detail);
				case TabbedPage T: return T.CurrentPage == null ? T : Innerste(T.CurrentPage);
				default: return P;
			}
		}

		/// <summary>Every page the window holds (for handlers): window page, modal pages, stacks, flyout/detail, tabs.</summary>
		public static IEnumerable<Page> AlleSeiten(Window Fenster)
		{
			var Liste = new List<Page>();
			void Sammle(Page P)
			{
				if (P == null || Liste.Contains(P))
					return;
				Liste.Add(P);
				switch (P)
				{
					case Shell S:
						Sammle(S.CurrentPage);
						foreach (Page N in S.Navigation.NavigationStack) Sammle(N);
						break;
					case NavigationPage N:
						foreach (Page K in N.Navigation.NavigationStack) Sammle(K);
						break;
					case FlyoutPage F: Sammle(F.Flyout); Sammle(F.Detail); break;
					case TabbedPage T: foreach (Page K in T.Children) Sammle(K); break;
				}
			}
			Sammle(Fenster.Page);
			foreach (Page M in Fenster.Navigation.ModalStack)
				Sammle(M);
			return Liste;
		}

		/// <summary>The screen's size in device-independent pixels (a phone held upright).</summary>
		public static readonly Size m_Bildschirm = new Size(411, 823);

		static readonly MethodInfo m_KindAnordnen = typeof(Microsoft.Maui.Controls.Compatibility.Layout).GetMethod("LayoutChildren", BindingFlags.Instance | BindingFlags.NonPublic);

		/// <summary>
		/// A layout pass as the platform runs it: the page gets the screen's size, each layout measures
		/// and arranges its children (views with no native control behind them measure as empty), so
		/// drawn views and editors get their size. Returns whether a size changed.
		/// </summary>
		public static bool Anordnen(Page Seite)
		{
			if (Seite == null)
				return false;
			var Vorher = new List<(IView, Rect)>();
			void Ordnen(IView V)
			{
				Vorher.Add((V, V.Frame));
				if (V is ICrossPlatformLayout L)
				{
					L.CrossPlatformMeasure(V.Frame.Width, V.Frame.Height);
					L.CrossPlatformArrange(new Rect(Point.Zero, V.Frame.Size));
				}
				// The compatibility layouts place their children only once every view below has a native view.
				if (V is Microsoft.Maui.Controls.Compatibility.Layout KL && KL.Width > 0 && KL.Height > 0)
					m_KindAnordnen.Invoke(KL, new object[] { KL.Padding.Left, KL.Padding.Top, Math.Max(0, KL.Width - KL.Padding.HorizontalThickness), Math.Max(0, KL.Height - KL.Padding.VerticalThickness) });
				foreach (IView Kind in ((IVisualTreeElement)V).GetVisualChildren().OfType<IView>().ToList())
					Ordnen(Kind);
			}
			((IView)Seite).Measure(m_Bildschirm.Width, m_Bildschirm.Height);
			((IView)Seite).Arrange(new Rect(Point.Zero, m_Bildschirm));
			Ordnen(Seite);
			return Vorher.Any(v => v.Item1.Frame != v.Item2);
		}

		public static string Zeichnen(CAppProzess Prozess)
		{
			var SB = new StringBuilder();
			Window Fenster = Prozess.m_Fenster;
			Page Seite = AktuelleSeite(Fenster);
			var Wurzel = new CKnoten { m_Art = "page" };

			int Zurueck = Fenster.Navigation.ModalStack.Count + Math.Max(0, (Seite?.Navigation.NavigationStack.Count ?? 1) - 1);
			SB.AppendLine($"=== {Prozess.m_App.m_Name} | {Seite?.Title} ({Seite?.GetType().Name}){(Zurueck > 0 ? " | back: " + Zurueck : "")} ===");

			// Shell tabs of the current item, page toolbar (primary items; secondary ones are in the menu).
			var Leiste = new CKnoten { m_Art = "bar" };
			if (Fenster.Page is Shell Sh && Fenster.Navigation.ModalStack.Count == 0)
			{
				var Abschnitte = Sh.CurrentItem?.Items.Where(i => i.IsVisible).ToList() ?? new List<ShellSection>();
				if (Abschnitte.Count > 1)
					foreach (ShellSection A in Abschnitte)
					{
						ShellSection Ziel = A;
						Leiste.Hinzu(new CKnoten { m_Element = A, m_Art = A == Sh.CurrentItem.CurrentItem ? "tab*" : "tab", m_Text = A.Title, m_Tippen = () => Sh.CurrentItem.CurrentItem = Ziel });
					}
			}
			if (Seite is TabbedPage == false && Seite?.Parent is TabbedPage Tp)
				foreach (Page K in Tp.Children)
				{
					Page Ziel = K;
					Leiste.Hinzu(new CKnoten { m_Element = K, m_Art = K == Tp.CurrentPage ? "tab*" : "tab", m_Text = K.Title, m_Tippen = () => Tp.CurrentPage = Ziel });
				}
			if (Seite != null)
				foreach (ToolbarItem T in Seite.ToolbarItems.Where(t => t.Order != ToolbarItemOrder.Secondary))
					Leiste.Hinzu(MenuEintrag(T, "toolbar"));
			Wurzel.Hinzu(Leiste);

			// The menu: secondary toolbar items and the Shell flyout, shown after "menu".
			var Menu = new CKnoten { m_Art = "menu" };
			if (m_MenuOffen)
			{
				if (Seite != null)
					foreach (ToolbarItem T in Seite.ToolbarItems.Where(t => t.Order == ToolbarItemOrder.Secondary))
						Menu.Hinzu(MenuEintrag(T, "menu item"));
				if (Fenster.Page is Shell S2)
					foreach (var Gruppe in ((IShellController)S2).GenerateFlyoutGrouping())
						foreach (Element E in Gruppe)
						{
							Element Ziel = E;
							string Text = (E as BaseShellItem)?.Title ?? (E as MenuItem)?.Text ?? E.ToString();
							Menu.Hinzu(new CKnoten { m_Element = E, m_Art = "flyout item", m_Text = Text, m_Tippen = () => { ((IShellController)S2).OnFlyoutItemSelected(Ziel); } });
						}
				Wurzel.Hinzu(Menu);
			}

			var Inhalt = Wurzel.Hinzu(new CKnoten { m_Art = "content" });
			if (Seite is ContentPage CP && CP.Content != null)
				Inhalt.Hinzu(Element(CP.Content));
			else if (Seite != null)
				foreach (IVisualTreeElement K in ((IVisualTreeElement)Seite).GetVisualChildren())
					if (K is Element E)
						Inhalt.Hinzu(Element(E));

			// Numbers for everything that can be tapped or typed into.
			m_LetzteKnoten = Wurzel.Alle().ToList();
			int Nr = 0;
			foreach (CKnoten K in m_LetzteKnoten)
				if (K.Bedienbar)
					K.m_Nr = ++Nr;

			if (Leiste.m_Kinder.Count > 0)
				SB.AppendLine(string.Join("  ", Leiste.m_Kinder.Select(k => $"#{k.m_Nr} [{k.m_Art}: {k.m_Text}]")));
			if (m_MenuOffen)
			{
				SB.AppendLine("--- menu ---");
				foreach (CKnoten K in Menu.m_Kinder)
					SB.AppendLine($"  #{K.m_Nr} {K.m_Art}: {K.m_Text}");
				if (Menu.m_Kinder.Count == 0)
					SB.AppendLine("  (empty)");
				SB.AppendLine("------------");
			}
			foreach (CKnoten K in Inhalt.m_Kinder)
				Ausgeben(K, 0, SB);

			foreach (CDialog D in CDialoge.m_Offen)
			{
				SB.AppendLine($"--- {D.m_Art}: {D.m_Titel} ---");
				if (!string.IsNullOrEmpty(D.m_Text))
					SB.AppendLine("  " + D.m_Text.Replace("\n", "\n  "));
				SB.AppendLine("  " + string.Join("  ", D.m_Knoepfe.Select((k, i) => $"#{i + 1} [{k}]")) + "   (answer ...)");
			}
			foreach (string S in CHostAusgabe.Abholen())
				SB.AppendLine("   " + S);
			return SB.ToString().TrimEnd('\n', '\r');
		}

		static CKnoten MenuEintrag(MenuItem T, string Art)
		{
			return new CKnoten
			{
				m_Element = T,
				m_Art = T.IsEnabled ? Art : Art + " (disabled)",
				m_Text = string.IsNullOrEmpty(T.Text) ? Bildname(T.IconImageSource) : T.Text,
				m_Tippen = () => ((IMenuItemController)T).Activate()
			};
		}

		static void Ausgeben(CKnoten K, int Tiefe, StringBuilder SB)
		{
			string Einzug = new string(' ', Tiefe * 2);
			if (K.Bedienbar || K.m_Liste && K.m_Art == "row")
			{
				string Nr = K.m_Nr > 0 ? $"#{K.m_Nr} " : "";
				SB.AppendLine($"{Einzug}{Nr}{K.m_Art}: {K.GesamtText()}");
				// Controls inside (a button in a row) follow indented; the row's own labels are already in its text.
				foreach (CKnoten Innen in BedienbareDarunter(K))
					Ausgeben(Innen, Tiefe + 1, SB);
			}
			else if (K.m_Liste)
			{
				SB.AppendLine($"{Einzug}{K.m_Art}{(string.IsNullOrEmpty(K.m_Text) ? "" : " " + K.m_Text)} ({K.m_Kinder.Count(k => k.m_Art == "row")} rows):");
				foreach (CKnoten Kind in K.m_Kinder)
					Ausgeben(Kind, Tiefe + 1, SB);
			}
			else
			{
				if (K.m_Art != null && !string.IsNullOrWhiteSpace(K.m_Text))
					SB.AppendLine($"{Einzug}{(K.m_Art == "label" ? "" : K.m_Art + ": ")}{K.m_Text}");
				foreach (CKnoten Kind in K.m_Kinder)
					Ausgeben(Kind, Tiefe, SB);
			}
		}

		static IEnumerable<CKnoten> BedienbareDarunter(CKnoten K)
		{
			foreach (CKnoten Kind in K.m_Kinder)
			{
				if (Kind.Bedienbar || Kind.m_Liste)
					yield return Kind;
				else
					foreach (CKnoten N in BedienbareDarunter(Kind))
						yield return N;
			}
		}

		/// <summary>One element and what is below it; null for what is not visible.</summary>
		static CKnoten Element(Element E)
		{
			if (E is VisualElement VE && !VE.IsVisible)
				return null;
			var K = new CKnoten { m_Element = E };
			bool Aktiv = E is not VisualElement V2 || V2.IsEnabled;
			string Aus = Aktiv ? "" : " (disabled)";
			switch (E)
			{
				case Label L:
					K.m_Art = "label";
					K.m_Text = L.FormattedText != null ? string.Concat(L.FormattedText.Spans.Select(s => s.Text)) : L.Text;
					break;
				case Button B:
					K.m_Art = "button" + Aus;
					K.m_Text = string.IsNullOrEmpty(B.Text) ? Bildname(B.ImageSource) : B.Text;
					// Only Clicked (and the button's command) is raised here; a finger on a device
					// also raises Pressed and then Released before Clicked.
					if (Aktiv) K.m_Tippen = () => ((IButtonController)B).SendClicked();
					break;
				case ImageButton IB:
					K.m_Art = "image button" + Aus;
					K.m_Text = SemanticProperties.GetDescription(IB) ?? Bildname(IB.Source);
					// As with Button, only the click is sent, without the Pressed and Released a
					// real touch raises first.
					if (Aktiv) K.m_Tippen = IB.SendClicked;
					break;
				case Image I:
					K.m_Art = "image";
					K.m_Text = SemanticProperties.GetDescription(I) ?? Bildname(I.Source);
					break;
				case SearchBar SBar:
					K.m_Art = "search" + Aus;
					K.m_Text = $"[{SBar.Placeholder}] = \"{SBar.Text}\"";
					if (Aktiv) K.m_Eingeben = t => Tippen(SBar, () => SBar.Text = t);
					break;
				case InputView IV:
					K.m_Art = (IV is Editor ? "editor" : IV is Entry En && En.IsPassword ? "password" : "entry") + Aus;
					K.m_Text = $"[{IV.Placeholder}] = \"{(IV is Entry E2 && E2.IsPassword && !string.IsNullOrEmpty(IV.Text) ? "***" : IV.Text)}\"";
					if (Aktiv && !IV.IsReadOnly) K.m_Eingeben = t => Tippen(IV, () => IV.Text = t);
					break;
				case Picker P:
					K.m_Art = "picker" + Aus;
					K.m_Text = $"[{P.Title}] = \"{(P.SelectedIndex >= 0 && P.SelectedIndex < P.GetItemsAsArray().Length ? P.GetItemsAsArray()[P.SelectedIndex] : "")}\"";
					if (Aktiv)
					{
						K.m_Tippen = () => PickerDialog(P);
						K.m_Eingeben = t => { int Index = Array.FindIndex(P.GetItemsAsArray(), s => string.Equals(s, t, StringComparison.OrdinalIgnoreCase)); if (Index < 0) throw new ArgumentException("no such choice: " + t); P.SelectedIndex = Index; };
					}
					break;
				case DatePicker DP:
					K.m_Art = "date" + Aus;
					K.m_Text = DP.Date?.ToString("dd.MM.yyyy");
					if (Aktiv) K.m_Eingeben = t => DP.Date = DateTime.Parse(t, System.Globalization.CultureInfo.GetCultureInfo("de-DE"));
					break;
				case TimePicker TP:
					K.m_Art = "time" + Aus;
					K.m_Text = TP.Time?.ToString(@"hh\:mm");
					if (Aktiv) K.m_Eingeben = t => TP.Time = TimeSpan.Parse(t);
					break;
				case CheckBox CB:
					K.m_Art = "checkbox" + Aus;
					K.m_Text = CB.IsChecked ? "[x]" : "[ ]";
					if (Aktiv) K.m_Tippen = () => CB.IsChecked = !CB.IsChecked;
					break;
				case Switch SW:
					K.m_Art = "switch" + Aus;
					K.m_Text = SW.IsToggled ? "on" : "off";
					if (Aktiv) K.m_Tippen = () => SW.IsToggled = !SW.IsToggled;
					break;
				case RadioButton RB:
					K.m_Art = "radio" + Aus;
					K.m_Text = (RB.IsChecked ? "(o) " : "( ) ") + (RB.Content as string ?? RB.Value?.ToString());
					if (Aktiv) K.m_Tippen = () => RB.IsChecked = true;
					break;
				case Slider SL:
					K.m_Art = "slider" + Aus;
					K.m_Text = SL.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
					if (Aktiv) K.m_Eingeben = t => SL.Value = double.Parse(t, System.Globalization.CultureInfo.InvariantCulture);
					break;
				case Stepper ST:
					K.m_Art = "stepper" + Aus;
					K.m_Text = ST.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
					if (Aktiv) K.m_Eingeben = t => ST.Value = double.Parse(t, System.Globalization.CultureInfo.InvariantCulture);
					break;
				case ActivityIndicator AI:
					K.m_Art = "busy";
					K.m_Text = AI.IsRunning ? "..." : null;
					break;
				case ProgressBar PB:
					K.m_Art = "progress";
					K.m_Text = ((int)(PB.Progress * 100)) + "%";
					break;
				case WebView WV:
					K.m_Art = "web";
					K.m_Text = WV.Source is UrlWebViewSource U ? U.Url : WV.Source is HtmlWebViewSource H ? Kurz(System.Text.RegularExpressions.Regex.Replace(H.Html ?? "", "<[^>]+>", " "), 300) : null;
					break;
				case SkiaSharp.Views.Maui.Controls.SKCanvasView CV:
					K.m_Art = "canvas" + Aus;
					K.m_Text = CV.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(CV) as string ?? CV.GetType().Name;
					if (Aktiv && CV.EnableTouchEvents)
						K.m_Tippen = () => Beruehren(CV);
					break;
				case SwipeView SV:
					// The row's content, then the actions a swipe reveals, each as a tap.
					K.Hinzu(Element(SV.Content));
					foreach (Microsoft.Maui.ISwipeItem Aktion in SV.LeftItems.Concat(SV.RightItems).Concat(SV.TopItems).Concat(SV.BottomItems).OfType<Microsoft.Maui.ISwipeItem>().ToList())
					{
						string Text = Aktion is SwipeItemView SIV ? Element(SIV)?.GesamtText() : (Aktion as MenuItem)?.Text ?? Bildname((Aktion as MenuItem)?.IconImageSource);
						K.Hinzu(new CKnoten { m_Element = Aktion, m_Art = "swipe", m_Text = Text, m_Tippen = Aktiv ? Aktion.OnInvoked : null });
					}
					break;
				case ListView LV:
					KopfFuss(LV.Header, K);
					ListViewZeilen(LV, K);
					KopfFuss(LV.Footer, K);
					return K;
				case TableView TV:
					TableViewZeilen(TV, K);
					return K;
				case ItemsView IVw:
					KopfFuss((IVw as StructuredItemsView)?.Header, K);
					ItemsViewZeilen(IVw, K);
					KopfFuss((IVw as StructuredItemsView)?.Footer, K);
					return K;
				default:
					foreach (IVisualTreeElement Kind in ((IVisualTreeElement)E).GetVisualChildren())
						if (Kind is Element KE)
							K.Hinzu(Element(KE));
					if (K.m_Kinder.Count == 0 && E is View && Gesten(E as View) != null)
					{
						// A drawn control (canvas) or custom view without children: its class and any text property.
						K.m_Art = E.GetType().Name;
						K.m_Text = E.GetType().GetProperty("Text", BindingFlags.Public | BindingFlags.Instance)?.GetValue(E) as string ?? E.GetType().Name;
					}
					break;
			}
			if (E is View Vw && K.m_Tippen == null && Aktiv)
				K.m_Tippen = Gesten(Vw);
			if (E is View Vd && Aktiv)
				K.m_DoppelTippen = Gesten(Vd, 2);
			if (K.m_Tippen != null && K.m_Art == null)
				K.m_Art = "tap";
			if (K.m_DoppelTippen != null && K.m_Art == null)
				K.m_Art = "double tap";
			return K;
		}

		/// <summary>A list's header or footer: a view, or text.</summary>
		static void KopfFuss(object Inhalt, CKnoten K)
		{
			if (Inhalt is View V)
				K.Hinzu(Element(V));
			else if (Inhalt != null)
				K.Hinzu(new CKnoten { m_Art = "label", m_Text = Inhalt.ToString() });
		}

		/// <summary>
		/// A finger on a drawn view: pressed at the first point (the middle when none is given), moved
		/// through the others in small steps, released at the last.
		/// </summary>
		public static void Beruehren(SkiaSharp.Views.Maui.Controls.SKCanvasView CV, params SkiaSharp.SKPoint[] Punkte)
		{
			float Breite = CV.CanvasSize.Width > 0 ? CV.CanvasSize.Width : (float)Math.Max(CV.WidthRequest, 0);
			float Hoehe = CV.CanvasSize.Height > 0 ? CV.CanvasSize.Height : (float)Math.Max(CV.HeightRequest, 0);
			if (Punkte.Length == 0)
				Punkte = new[] { new SkiaSharp.SKPoint(Breite / 2, Hoehe / 2) };
			SkiaSharp.SKPoint P = Punkte[0];
			CV.SendTouch(new SkiaSharp.Views.Maui.SKTouchEventArgs(1, SkiaSharp.Views.Maui.SKTouchAction.Pressed, P, true));
			foreach (SkiaSharp.SKPoint Ziel in Punkte.Skip(1))
			{
				SkiaSharp.SKPoint Start = P;
				for (int Schritt = 1; Schritt <= 10; Schritt++)
				{
					// Each segment is split into exactly ten Moved events at evenly spaced points,
					// e.g. from (0,0) to (100,50) at (10,5), (20,10) and so on up to (100,50); a
					// real touchscreen reports moves at its own sampling rate instead.
					P = new SkiaSharp.SKPoint(Start.X + (Ziel.X - Start.X) * Schritt / 10, Start.Y + (Ziel.Y - Start.Y) * Schritt / 10);
					CV.SendTouch(new SkiaSharp.Views.Maui.SKTouchEventArgs(1, SkiaSharp.Views.Maui.SKTouchAction.Moved, P, true));
				}
			}
			CV.SendTouch(new SkiaSharp.Views.Maui.SKTouchEventArgs(1, SkiaSharp.Views.Maui.SKTouchAction.Released, P, false));
		}

		/// <summary>Typing focuses the field, sets the text and leaves it, as the keyboard does.</summary>
		static void Tippen(VisualElement Feld, Action Setzen)
		{
			((IView)Feld).IsFocused = true;
			Setzen();
			((IView)Feld).IsFocused = false;
		}

		/// <summary>A tap on the view's tap gesture (one tap, or Anzahl taps), or null when it has none.</summary>
		static Action Gesten(View V, int Anzahl = 1)
		{
			if (V == null)
				return null;
			var Taps = V.GestureRecognizers.OfType<TapGestureRecognizer>().Where(t => Math.Max(t.NumberOfTapsRequired, 1) == Anzahl).ToList();
			if (Taps.Count == 0)
				return null;
			return () =>
			{
				foreach (TapGestureRecognizer T in Taps)
					typeof(TapGestureRecognizer).GetMethod("SendTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
						.Invoke(T, new object[] { V, null });
			};
		}

		static void PickerDialog(Picker P)
		{
			var D = new CDialog { m_Art = "picker", m_Titel = P.Title, m_Knoepfe = P.GetItemsAsArray().ToList() };
			D.m_Antworten = a => { if (a != null) P.SelectedIndex = D.m_Knoepfe.IndexOf(a); };
			CDialoge.Oeffnen(D);
		}

		static void ListViewZeilen(ListView LV, CKnoten K)
		{
			K.m_Art = "list";
			K.m_Liste = true;
			var Vorlagen = (ITemplatedItemsList<Cell>)((ITemplatedItemsView<Cell>)LV).TemplatedItems;
			if (LV.IsGroupingEnabled)
			{
				for (int G = 0; G < Vorlagen.Count; G++)
				{
					ITemplatedItemsList<Cell> Gruppe = Vorlagen.GetGroup(G);
					if (Gruppe.HeaderContent != null)
						K.Hinzu(ZellenKnoten(Gruppe.HeaderContent, "group", null));
					for (int I = 0; I < Gruppe.Count; I++)
					{
						int GI = G, II = I;
						Cell Z = Gruppe[I];
						K.Hinzu(ZellenKnoten(Z, "row", () => LV.NotifyRowTapped(GI, II, Z)));
					}
				}
			}
			else
				for (int I = 0; I < Vorlagen.Count; I++)
				{
					int II = I;
					Cell Z = Vorlagen[I];
					K.Hinzu(ZellenKnoten(Z, "row", () => LV.NotifyRowTapped(II, Z)));
				}
		}

		static void TableViewZeilen(TableView TV, CKnoten K)
		{
			K.m_Art = "table";
			K.m_Liste = true;
			foreach (TableSection S in TV.Root)
			{
				K.Hinzu(new CKnoten { m_Art = "section", m_Text = S.Title });
				foreach (Cell Z in S)
				{
					Cell Zelle = Z;
					K.Hinzu(ZellenKnoten(Z, "row", () => typeof(Cell).GetMethod("OnTapped", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(Zelle, null)));
				}
			}
		}

		static CKnoten ZellenKnoten(Cell Z, string Art, Action Tippen)
		{
			var K = new CKnoten { m_Element = Z, m_Art = Art, m_Liste = true, m_Tippen = Z.IsEnabled ? Tippen : null };
			switch (Z)
			{
				case TextCell T: K.m_Text = string.IsNullOrEmpty(T.Detail) ? T.Text : T.Text + " | " + T.Detail; break;
				case SwitchCell S:
					K.m_Text = S.Text + ": " + (S.On ? "on" : "off");
					K.m_Tippen = () => S.On = !S.On;
					break;
				case EntryCell E:
					K.m_Text = $"{E.Label} [{E.Placeholder}] = \"{E.Text}\"";
					K.m_Eingeben = t => E.Text = t;
					break;
				case ViewCell V:
					var Innen = V.View == null ? null : Element(V.View);
					if (Innen != null)
					{
						if (Innen.m_Tippen != null && K.m_Tippen == null)
							K.m_Tippen = Innen.m_Tippen;
						foreach (CKnoten Kind in Innen.m_Kinder.ToList())
							K.Hinzu(Kind);
						if (Innen.m_Kinder.Count == 0)
							K.m_Text = Innen.m_Text;
					}
					break;
			}
			foreach (MenuItem M in Z.ContextActions)
				K.Hinzu(MenuEintrag(M, "hold"));
			if (K.m_Art == "group")
				K.m_Liste = false;
			return K;
		}

		/// <summary>CollectionView/CarouselView rows: each item's view from the template, kept while the item stays.</summary>
		static void ItemsViewZeilen(ItemsView IV, CKnoten K)
		{
			K.m_Art = IV is CarouselView ? "carousel" : "list";
			K.m_Liste = true;
			var Liste = m_Zeilen.GetOrCreateValue(IV);
			var Neu = new List<(object, View)>();
			IEnumerable Quelle = IV.ItemsSource;
			bool Gruppiert = IV is GroupableItemsView GV && GV.IsGrouped;
			int Index = 0;
			// Every item of ItemsSource gets a view here, built from the template, unlike a
			// CollectionView on a device, which creates views only for the rows that scroll into
			// sight. An item keeps its earlier view only while the same item sits at the same
			// position, so inserting an item near the top rebuilds the views of every item below
			// it.
			if (Quelle != null)
				foreach (object Item in Quelle)
				{
					if (Gruppiert)
					{
						View Kopf = ZeilenAnsicht(IV, Item, Liste, Neu, ((GroupableItemsView)IV).GroupHeaderTemplate, ref Index);
						var KK = Element(Kopf);
						if (KK != null) { KK.m_Art = "group"; KK.m_Text = KK.GesamtText(); KK.m_Kinder.Clear(); K.Hinzu(KK); }
						if (Item is IEnumerable Gruppe)
							foreach (object Unter in Gruppe)
								K.Hinzu(ItemsZeile(IV, Unter, ZeilenAnsicht(IV, Unter, Liste, Neu, IV.ItemTemplate, ref Index)));
					}
					else
						K.Hinzu(ItemsZeile(IV, Item, ZeilenAnsicht(IV, Item, Liste, Neu, IV.ItemTemplate, ref Index)));
				}
			Liste.Clear();
			Liste.AddRange(Neu);
			if (Quelle != null && !Quelle.GetEnumerator().MoveNext() && IV.EmptyView != null)
				K.Hinzu(IV.EmptyView is View EV ? Element(EV) : new CKnoten { m_Art = "label", m_Text = IV.EmptyView.ToString() });
		}

		static View ZeilenAnsicht(ItemsView IV, object Item, List<(object Item, View Ansicht)> Alt, List<(object, View)> Neu, DataTemplate Vorlage, ref int Index)
		{
			View Ansicht = null;
			if (Index < Alt.Count && Equals(Alt[Index].Item, Item))
				Ansicht = Alt[Index].Ansicht;
			Index++;
			if (Ansicht == null)
			{
				if (Vorlage is DataTemplateSelector Auswahl)
					Vorlage = Auswahl.SelectTemplate(Item, IV);
				object Inhalt = Vorlage?.CreateContent();
				Ansicht = Inhalt as View ?? (Inhalt as ViewCell)?.View ?? new Label { Text = Item?.ToString() };
				Ansicht.BindingContext = Item;
				IV.AddLogicalChild(Ansicht);
			}
			Neu.Add((Item, Ansicht));
			return Ansicht;
		}

		static CKnoten ItemsZeile(ItemsView IV, object Item, View Ansicht)
		{
			CKnoten Innen = Element(Ansicht);
			var K = new CKnoten { m_Element = Ansicht, m_Art = "row", m_Liste = true };
			if (Innen == null)
				return null;
			// A finger on the row lands on the first view in it that takes taps (the row's content).
			K.m_Tippen = Innen.m_Tippen ?? Innen.Alle().Select(k => Gesten(k.m_Element as View)).FirstOrDefault(g => g != null);
			// A carousel row is swiped into the middle, as the wheel pickers read it.
			if (K.m_Tippen == null && IV is CarouselView KV)
				K.m_Tippen = () => KV.CurrentItem = Item;
			if (K.m_Tippen == null && IV is SelectableItemsView SV && SV.SelectionMode != SelectionMode.None)
				K.m_Tippen = () =>
				{
					if (SV.SelectionMode == SelectionMode.Single)
						SV.SelectedItem = Item;
					else if (!SV.SelectedItems.Remove(Item))
						SV.SelectedItems.Add(Item);
				};
			if (Innen.m_Kinder.Count == 0)
				K.m_Text = Innen.m_Text;
			foreach (CKnoten Kind in Innen.m_Kinder.ToList())
				K.Hinzu(Kind);
			return K;
		}

		static string Bildname(ImageSource Quelle)
		{
			switch (Quelle)
			{
				case FileImageSource F: return "image " + F.File;
				case UriImageSource U: return "image " + U.Uri;
				case FontImageSource FI: return "icon " + FI.Glyph;
				case StreamImageSource SI when Ressourcenname(SI) is string R: return "image " + R;
				case null: return null;
				default: return "image";
			}
		}

		/// <summary>The resource of ImageSource.FromResource (kept by its stream function), e.g. "menu.png"; null for other streams.</summary>
		static string Ressourcenname(StreamImageSource Quelle)
		{
			// FromResource -> FromStream(() => assembly.GetManifestResourceStream(resource)) -> token => Task.Run(stream): two closures deep.
			string Name = null;
			object Ziel = Quelle.Stream?.Target;
			for (int Tiefe = 0; Tiefe < 3 && Ziel != null && Name == null; Tiefe++)
			{
				FieldInfo[] Felder = Ziel.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				Name = Felder.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(Ziel) as string).FirstOrDefault(n => !string.IsNullOrEmpty(n));
				Ziel = Felder.Select(f => f.GetValue(Ziel)).OfType<Delegate>().FirstOrDefault()?.Target;
			}
			if (Name == null)
				return null;
			int Bilder = Name.LastIndexOf(".Images.", StringComparison.Ordinal);
			return Bilder >= 0 ? Name.Substring(Bilder + 8) : Name;
		}

		static string Kurz(string Text, int Max)
		{
			Text = System.Text.RegularExpressions.Regex.Replace(Text, @"\s+", " ").Trim();
			return Text.Length <= Max ? Text : Text.Substring(0, Max) + "...";
		}
	}
}
