// Phone stand-in (stubs/Host): the user's typed commands inside the app in front (tap, type, menu, back, answer, ...).
namespace Host
{
	/// <summary>
	/// Runs one typed command on the app's UI thread against the elements of the last screen
	/// (CSeitenansicht). Elements are named by their number "#n" or by their text (exact first, then
	/// contained; a label inside a tappable frame or row taps that frame or row).
	/// </summary>
	public class CBefehle
	{
		public const string Hilfe =
@"app commands:
  show                       print the screen again
  tap TEXT | #n              tap a button, image button, tappable label/frame, list row, toolbar/menu/tab item, checkbox, picker
  doubletap TEXT | #n        tap twice (an element with a double-tap gesture)
  type FIELD = TEXT          type into a field (FIELD: #n, its placeholder, the label before it); pickers/dates/times/switches too
  type TEXT                  type into the first field on the page
  enter [FIELD]              press the keyboard's enter (Entry.Completed / search)
  menu                       open or close the menu (secondary toolbar items, Shell flyout, flyout page)
  back                       Android back (closes a dialog or the menu first)
  answer TEXT | #n           answer the open dialog (button text or number; text for prompts and file choices)
  touch #n X Y [X2 Y2 ...]   touch a drawn (canvas) view at pixel X,Y (a drag through more points)
  snapshot #n FILE.png       save what a drawn (canvas) view shows
  camera FILE                show a picture file to the camera (the barcode reader on the screen)
  wait [SECONDS]             let the app work (timers, downloads), then print the screen
  say TEXT                   speak TEXT into the microphone (the speech recogniser that listens hears it)
  work                       run the app's scheduled background work once, as WorkManager would";

		readonly CAppProzess m_Prozess;

		public CBefehle(CAppProzess Prozess)
		{
			m_Prozess = Prozess;
		}

		public void Ausfuehren(string Zeile)
		{
			if (Zeile.Length == 0)
				return;
			string[] Teile = Zeile.Split(' ', 2, StringSplitOptions.TrimEntries);
			string Befehl = Teile[0].ToLowerInvariant();
			string Rest = Teile.Length > 1 ? Teile[1] : "";

			if (m_Prozess.m_Fenster == null && Befehl != "work")
			{
				CKanal.Zeile($"({m_Prozess.m_App.m_Name} has no open activity; use: start {m_Prozess.m_App.m_Name})");
				return;
			}
			switch (Befehl)
			{
				case "show":
				case "s":
					break;
				case "tap":
				case "t":
					Tippen(Rest);
					break;
				case "doubletap":
					CKnoten D = Finde(Rest, k => k.m_DoppelTippen != null);
					if (D == null)
						Melden("nothing to double-tap: " + Rest);
					else
					{
						CKanal.Zeile($"(double tap {D.m_Art}: {D.GesamtText()})");
						D.m_DoppelTippen();
					}
					break;
				case "type":
					Eingeben(Rest);
					break;
				case "enter":
					Enter(Rest);
					break;
				case "menu":
					Menu();
					break;
				case "back":
				case "b":
					Zurueck();
					break;
				case "answer":
				case "a":
					Melden(CDialoge.Beantworten(Rest));
					break;
				case "touch":
				case "snapshot":
					Leinwand(Befehl, Rest);
					break;
				case "say":
					if (!Android.Runtime.AndroidMicrophone.Speak(Rest))
						Melden("no speech recogniser listens");
					break;
				case "camera":
					Kamera(Rest);
					break;
				case "wait":
					double Sekunden = double.TryParse(Rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double S) ? S : 2;
					m_Prozess.m_Ui.BisRuhig(TimeSpan.FromSeconds(Sekunden), TimeSpan.FromSeconds(Sekunden));
					break;
				case "work":
					// Each unique work entry runs only when this command is typed, not on
					// WorkManager's own schedule or constraints; its task gets ten seconds of UI
					// pumping, and work still unfinished then is reported as running.
					foreach (var W in AndroidX.Work.WorkManager.Instance.UniqueWork)
					{
						var T = Task.Run(() => AndroidX.Work.WorkManager.Instance.RunWork(PlattformSpecific.Android.CGlobalContextVerwaltung_Android.GetLastContext(), W.Value));
						m_Prozess.m_Ui.BisRuhig(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10));
						CKanal.Zeile($"(work {W.Key}: {(T.IsCompleted ? T.Result.ToString() : "running")})");
					}
					break;
				case "help":
					CKanal.Zeile(Hilfe);
					break;
				default:
					CKanal.Zeile("unknown command: " + Zeile + " (help)");
					break;
			}
		}

		static void Melden(string Fehler)
		{
			if (Fehler != null)
				CKanal.Zeile("!! " + Fehler);
		}

		/// <summary>Finds an element of the last screen by #n or text; with a filter for what it must be able to do.</summary>
		static CKnoten Finde(string Name, Func<CKnoten, bool> Kann)
		{
			var Alle = CSeitenansicht.m_LetzteKnoten;
			if (Name.StartsWith("#") && int.TryParse(Name.Substring(1), out int Nr))
				return Alle.FirstOrDefault(k => k.m_Nr == Nr && Kann(k));
			// Exact text before contained text; a plain label resolves to the nearest element above it that can.
			foreach (Func<string, bool> Passt in new Func<string, bool>[]
			{
				t => string.Equals(t?.Trim(), Name, StringComparison.OrdinalIgnoreCase),
				t => t != null && t.Contains(Name, StringComparison.OrdinalIgnoreCase)
			})
			{
				CKnoten Treffer = Alle.FirstOrDefault(k => Kann(k) && Passt(k.m_Text));
				if (Treffer != null)
					return Treffer;
				foreach (CKnoten K in Alle.Where(k => Passt(k.m_Text)))
					for (CKnoten Oben = K.m_Eltern; Oben != null; Oben = Oben.m_Eltern)
						if (Kann(Oben))
							return Oben;
				Treffer = Alle.FirstOrDefault(k => Kann(k) && Passt(k.GesamtText()));
				if (Treffer != null)
					return Treffer;
			}
			return null;
		}

		void Tippen(string Name)
		{
			CKnoten K = Finde(Name, k => k.m_Tippen != null);
			if (K == null)
			{
				Melden("nothing to tap: " + Name);
				return;
			}
			CSeitenansicht.m_MenuOffen = false;
			CKanal.Zeile($"(tap {K.m_Art}: {K.GesamtText()})");
			K.m_Tippen();
		}

		/// <summary>touch #n X Y / snapshot #n FILE on a drawn view.</summary>
		void Leinwand(string Befehl, string Rest)
		{
			string[] Teile = Rest.Split(' ', 2, StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
			CKnoten K = Teile.Length == 0 ? null : Finde(Teile[0], k => k.m_Element is SkiaSharp.Views.Maui.Controls.SKCanvasView);
			if (K == null || Teile.Length < 2)
			{
				Melden("usage: " + Befehl + (Befehl == "touch" ? " #n X Y [X2 Y2 ...]" : " #n FILE.png") + " (a canvas view)");
				return;
			}
			var CV = (SkiaSharp.Views.Maui.Controls.SKCanvasView)K.m_Element;
			if (Befehl == "touch")
			{
				float[] XY = Teile[1].Split(' ', StringSplitOptions.RemoveEmptyEntries).Select(t => float.Parse(t, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
				CSeitenansicht.Beruehren(CV, Enumerable.Range(0, XY.Length / 2).Select(i => new SkiaSharp.SKPoint(XY[2 * i], XY[2 * i + 1])).ToArray());
				return;
			}
			if (CV.Snapshot == null)
				CV.InvalidateSurface();
			if (CV.Snapshot == null)
			{
				Melden("the view has no size to draw");
				return;
			}
			using (SkiaSharp.SKData Png = CV.Snapshot.Encode(SkiaSharp.SKEncodedImageFormat.Png, 100))
			using (FileStream F = File.Create(Teile[1]))
				Png.SaveTo(F);
			CKanal.Zeile($"(saved {CV.Snapshot.Width}x{CV.Snapshot.Height} to {Path.GetFullPath(Teile[1])})");
		}

		/// <summary>camera FILE: the picture is held before the camera, one frame for the barcode reader view on the screen.</summary>
		void Kamera(string Datei)
		{
			var Kamera = CSeitenansicht.AktuelleSeite(m_Prozess.m_Fenster)?.GetVisualTreeDescendants().OfType<ZXing.Net.Maui.Controls.CameraBarcodeReaderView>().FirstOrDefault();
			if (Kamera == null)
			{
				Melden("no camera on the screen");
				return;
			}
			using SkiaSharp.SKBitmap Bild = File.Exists(Datei) ? SkiaSharp.SKBitmap.Decode(Datei) : null;
			if (Bild == null)
			{
				Melden("no picture: " + Datei);
				return;
			}
			// One still picture is decoded from the file and processed once, where the real reader
			// view analyses live camera frames continuously.
			CKanal.Zeile($"(camera: {Kamera.ProcessFrame(Bild).Length} code(s) read)");
		}

		void Eingeben(string Rest)
		{
			int Gleich = Rest.IndexOf('=');
			CKnoten K;
			string Text;
			if (Gleich < 0)
			{
				K = CSeitenansicht.m_LetzteKnoten.FirstOrDefault(k => k.m_Eingeben != null);
				Text = Rest;
			}
			else
			{
				string Feld = Rest.Substring(0, Gleich).Trim();
				Text = Rest.Substring(Gleich + 1).Trim();
				K = Feld.StartsWith("#") ? Finde(Feld, k => k.m_Eingeben != null) : FeldNachName(Feld);
			}
			if (K == null)
			{
				Melden("no such field: " + Rest);
				return;
			}
			K.m_Eingeben(Text);
		}

		/// <summary>A field by its placeholder/title, or by the label shown just before it.</summary>
		static CKnoten FeldNachName(string Name)
		{
			var Alle = CSeitenansicht.m_LetzteKnoten;
			CKnoten K = Alle.FirstOrDefault(k => k.m_Eingeben != null && k.m_Text != null && k.m_Text.StartsWith("[" + Name + "]", StringComparison.OrdinalIgnoreCase))
				?? Alle.FirstOrDefault(k => k.m_Eingeben != null && k.m_Text != null && k.m_Text.Contains(Name, StringComparison.OrdinalIgnoreCase));
			if (K != null)
				return K;
			for (int I = 0; I < Alle.Count; I++)
				if (Alle[I].m_Art == "label" && Alle[I].m_Text != null && Alle[I].m_Text.Trim().TrimEnd(':').Equals(Name, StringComparison.OrdinalIgnoreCase))
					return Alle.Skip(I + 1).FirstOrDefault(k => k.m_Eingeben != null);
			return null;
		}

		void Enter(string Name)
		{
			CKnoten K = string.IsNullOrEmpty(Name)
				? CSeitenansicht.m_LetzteKnoten.FirstOrDefault(k => k.m_Element is Entry || k.m_Element is SearchBar)
				: Name.StartsWith("#") ? Finde(Name, k => k.m_Eingeben != null) : FeldNachName(Name);
			switch (K?.m_Element)
			{
				case Entry E: E.SendCompleted(); break;
				case SearchBar S: S.OnSearchButtonPressed(); break;
				default: Melden("no entry field: " + Name); break;
			}
		}

		void Menu()
		{
			Window F = m_Prozess.m_Fenster;
			Page Wurzel = F.Navigation.ModalStack.LastOrDefault() ?? F.Page;
			if (Wurzel is FlyoutPage FP)
				FP.IsPresented = !FP.IsPresented;
			else
				CSeitenansicht.m_MenuOffen = !CSeitenansicht.m_MenuOffen;
		}

		/// <summary>Android back: dialog, then menu, then the window (modal, Shell/navigation stack, page's own handling); unhandled, the activity finishes.</summary>
		void Zurueck()
		{
			if (CDialoge.Oberster != null)
			{
				CDialoge.Beantworten(null);
				return;
			}
			if (CSeitenansicht.m_MenuOffen)
			{
				CSeitenansicht.m_MenuOffen = false;
				return;
			}
			Window F = m_Prozess.m_Fenster;
			if (F.Page is FlyoutPage FP && FP.IsPresented && F.Navigation.ModalStack.Count == 0)
			{
				FP.IsPresented = false;
				return;
			}
			if (!((IWindow)F).BackButtonClicked())
			{
				// Pages without their own back handling: pop what the platform's back would pop.
				if (F.Navigation.ModalStack.Count > 0)
					F.Navigation.PopModalAsync();
				else
				{
					INavigation Nav = Stapel(F.Page);
					if (Nav != null && Nav.NavigationStack.Count > 1)
						Nav.PopAsync();
					else
						m_Prozess.ActivityBeenden();
				}
			}
		}

		static INavigation Stapel(Page P)
		{
			switch (P)
			{
				case Shell S: return S.Navigation;
				case NavigationPage N: return N.Navigation;
				case FlyoutPage F: return Stapel(F.Detail);
				case TabbedPage T: return Stapel(T.CurrentPage);
				default: return null;
			}
		}
	}
}
