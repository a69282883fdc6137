/*
 * Dialog building blocks for MAUI pages: text-editor dialogs, an hour/minute time dialog that
 * switches between wheel pickers and numeric entries, a manager that stacks dialogs in a framed
 * overlay, an awaitable action-sheet replacement, a shared document lock, and a point list stored
 * as hex text. CDialogVerwaltung keeps a stack of CDialogBaseCtrl. ShowDialog pushes onto it, and
 * CloseDialog pops and either re-shows the dialog below or returns the page to its data view. Its
 * title-bar OK and Cancel buttons ask the top dialog before closing it. CToggleInput and the time
 * dialogs share the static flag m_ZeiteingabeAlsEditFeld.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using ObbeNex.Controls;
using ObbeNex.Pages;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;
using SkiaSharp;

namespace ObbeNex.Base
{
	/// <summary>
	/// Multiline text dialog built on CDialogBaseTextEditor, which supplies the title, the content
	/// stack and the new-value callback.
	/// </summary>
	public class CDialogTextEditor : CDialogBaseTextEditor
	{
		protected Microsoft.Maui.Controls.Editor m_Editor;
		public CDialogTextEditor(string _Text, string _Title, T_OnNewStringValue _OnNewStringValue) : base(_Title, _OnNewStringValue)
		{
			m_Editor = CCommon.CreateEditor(_Text);
			// Puts the caret after the last character, so the user continues typing at the end of
			// the existing text rather than before it.
			m_Editor.CursorPosition = _Text.Length;
			m_ContentStackLayout.Add(m_Editor);
		}
		/// <summary>
		/// Exposes the multiline editor's current text to the base text-editor dialog.
		/// </summary>
		protected override string GetText()
		{
			return m_Editor.Text;
		}
		protected override Microsoft.Maui.Controls.View GetFocusView()
		{
			return m_Editor;
		}
	}

	/// <summary>
	/// Multiline text dialog that can add a "Vorschläge" button handing the editor and two
	/// suggestion lists to a caller-supplied callback.
	/// </summary>
	public class CDialogTextEditorMitVorschlaegen : CDialogTextEditor
	{
		/// <summary>
		/// The callback receives the live editor, so it can write a chosen suggestion straight into
		/// the dialog's text.
		/// </summary>
		public delegate void T_OnShowVorschlaege(Microsoft.Maui.Controls.Editor Editor, List<string> Vorschlaege_Bezeichnungen, List<string> Vorschlaege_TextFallsAbweichend);

		List<string> m_Vorschlaege_Bezeichnungen;
		List<string> m_Vorschlaege_TextFallsAbweichend;
		protected T_OnShowVorschlaege m_OnShowVorschlaege;
		public CDialogTextEditorMitVorschlaegen(string _Text, string _Title, T_OnNewStringValue _OnNewStringValue, T_OnShowVorschlaege _OnShowVorschlaege,
			List<string> _Vorschlaege_Bezeichnungen, List<string> _Vorschlaege_TextFallsAbweichend) : base(_Text, _Title, _OnNewStringValue)
		{
			m_OnShowVorschlaege = _OnShowVorschlaege;
			m_Vorschlaege_Bezeichnungen = _Vorschlaege_Bezeichnungen;
			m_Vorschlaege_TextFallsAbweichend = _Vorschlaege_TextFallsAbweichend;
			// The button is added only when both lists are non-null, non-empty and of equal length
			// and a callback exists. The equal-length check keeps them parallel, so entry i of one
			// list pairs with entry i of the other. For example, 3 labels and 2 texts produce no
			// button.
			if(m_Vorschlaege_Bezeichnungen != null && m_Vorschlaege_Bezeichnungen.Count > 0 &&
				m_Vorschlaege_TextFallsAbweichend != null && m_Vorschlaege_TextFallsAbweichend.Count > 0 &&
				m_Vorschlaege_Bezeichnungen.Count == m_Vorschlaege_TextFallsAbweichend.Count &&
				m_OnShowVorschlaege != null
				)
			{
				var NewButton = CCommon.CreateButton("Vorschläge", () =>
				{
					m_OnShowVorschlaege(m_Editor, m_Vorschlaege_Bezeichnungen, m_Vorschlaege_TextFallsAbweichend);
				});
				NewButton.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.End;
				m_ContentStackLayout.Add(NewButton);
			}
		}
		protected override string GetText()
		{
			return m_Editor.Text;
		}
		void OnUseVorschlag()
		{

		}
	}

	/// <summary>
	/// Single-line variant that uses an Entry instead of an Editor. Unlike the multiline dialog, it
	/// leaves the caret where the Entry places it.
	/// </summary>
	public class CDialogSingleLineTextEditor : CDialogBaseTextEditor
	{
		protected Microsoft.Maui.Controls.Entry m_Editor;
		public CDialogSingleLineTextEditor(string _Text, string _Title, T_OnNewStringValue _OnNewStringValue) : base(_Title, _OnNewStringValue)
		{
			m_Editor = CCommon.CreateEntry(_Text);
			m_ContentStackLayout.Add(m_Editor);
		}
		protected override string GetText()
		{
			return m_Editor.Text;
		}
		protected override Microsoft.Maui.Controls.View GetFocusView()
		{
			return m_Editor;
		}
	}

	/// <summary>
	/// Keyboard/wheel icon that flips the program-wide time-input mode and notifies its owner
	/// through OnToggledInput.
	/// </summary>
	public class CToggleInput
	{
		/// <summary>
		/// One static converter is shared by all instances to turn image names into image sources.
		/// </summary>
		private static ObbeNex.ValueConverter.GetImageSourceFromName Converter = new ObbeNex.ValueConverter.GetImageSourceFromName();
		CShortcutImage m_MainView;
		public Action OnToggledInput;
		public CToggleInput()
		{
			// The initial image is replaced right away by UpdateImage, which picks the icon from
			// the current flag.
			m_MainView = CCommon.CreateShortcutImage("tastatur.png", OnToggleInput);
			m_MainView.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.End;
			m_MainView.BackgroundColor = MFColors.m_ColorWindowBackground;

			UpdateImage();
		}
		void OnToggleInput()
		{
			// The flag is static configuration, so toggling here changes the input mode for every
			// time dialog, not only this one.
			CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld = !CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld;
			UpdateImage();
			OnToggledInput?.Invoke();
		}
		private void UpdateImage()
		{
			// The icon shows the mode you would switch to: in edit-field mode it shows the wheel,
			// otherwise the keyboard.
			m_MainView.Source = Converter.GetImageSource(CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld ? "scrollrad.png" : "tastatur.png");
		}
		public View GetMainView()
		{
			return m_MainView;
		}
	}

	/// <summary>
	/// Time dialog offering two parallel inputs, wheel pickers and numeric Entry fields, both built
	/// up front. Only the layout matching m_ZeiteingabeAlsEditFeld is visible. Each change keeps
	/// the hidden input in step with the visible one.
	/// </summary>
	public class CDialogTimePicker : CDialogBaseCtrlWithPicker
	{
		private CToggleInput m_ToggleInput;
		ObbeNex.Pages.PageBaseWithProgress m_ParentPage;
		private CStackLayout m_WheelInput;
		private CStackLayout m_EntryInput;
		private CWheelPicker m_HourPicker;
		private CWheelPicker m_MinutePicker;
		private Microsoft.Maui.Controls.Entry m_HourInput;
		private Microsoft.Maui.Controls.Entry m_MinuteInput;

		public event EventHandler<T_Zeit> OnSelEndOKTime;
		public event EventHandler<T_Zeit> OnChangedTime;
		/// <summary>
		/// Both layouts and the toggle icon are added to the dialog. OnChangedVisibility then hides
		/// whichever layout does not match the current mode.
		/// </summary>
		public CDialogTimePicker(PageBaseWithProgress _ParentPage, T_Zeit Zeit, string _Title = "Zeit wählen") : base(_Title, false)
		{
			m_ParentPage = _ParentPage;
			m_ToggleInput = new CToggleInput();
			m_ToggleInput.OnToggledInput += OnToggledInput;

			m_WheelInput = new CStackLayout
			{
				HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
				Orientation = Microsoft.Maui.Controls.StackOrientation.Horizontal,
				Spacing = 0,
			};
			m_EntryInput = new CStackLayout
			{
				HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
				Orientation = Microsoft.Maui.Controls.StackOrientation.Horizontal,
			};

			// The pickers start at the given hour and minute, and each index change triggers the
			// shared synchronisation in OnChangedTimeValue.
			m_HourPicker = CreateWheelPicker(Zeit.Stunde, new CWheelPickerData_Hour());
			m_HourPicker.OnChangedIndex += OnChangedPickerIndex;
			m_MinutePicker = CreateWheelPicker(Zeit.Minute, new CWheelPickerData_Minute());
			m_MinutePicker.OnChangedIndex += OnChangedPickerIndex;

			// Hours are shown unpadded and minutes with two digits, e.g. 7:05 shows as "7" and
			// "05".
			m_HourInput = CreateZeitEntry("{0}", Zeit.Stunde);
			m_MinuteInput = CreateZeitEntry("{0:00}", Zeit.Minute);

			BuildInput(m_EntryInput, m_HourInput, m_MinuteInput);
			BuildInput(m_WheelInput, m_HourPicker, m_MinutePicker);

			Add(m_EntryInput.GetMainView());
			Add(m_WheelInput.GetMainView());
			Add(m_ToggleInput.GetMainView());

			OnChangedVisibility();
		}

		/// <summary>
		/// Lays out hour input, hour suffix, minute input and minute suffix in one row.
		/// GetEndungStunde and GetEndungMinute are virtual, so subclasses change only the suffix
		/// text.
		/// </summary>
		private void BuildInput(CStackLayout Parent, Microsoft.Maui.Controls.View HourInput, Microsoft.Maui.Controls.View MinuteInput)
		{
			Parent.m_bEnableMultipleGridLengthStar = true;
			Parent.Add(HourInput);
			Parent.Add(CreateTextLabel(GetEndungStunde()));
			Parent.Add(MinuteInput);
			Parent.Add(CreateTextLabel(GetEndungMinute()));
		}
		private CLabel CreateTextLabel(string Text)
		{
			var NewLabel = CCommon.CreateTextLabel(Text);
			NewLabel.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.Center;
			return NewLabel;
		}
		/// <summary>
		/// Numeric Entry for one time component. Every text change feeds OnChangedTimeValue, and
		/// gaining focus schedules selection of the whole text.
		/// </summary>
		private Microsoft.Maui.Controls.Entry CreateZeitEntry(string Format, int Zeit)
		{
			var Result = CCommon.CreateEntry("");
			Result.HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
			Result.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center;
			Result.Keyboard = Microsoft.Maui.Keyboard.Numeric;
			Result.Text = string.Format(Format, Zeit);
			Result.TextChanged += OnTextChanged;
			Result.Focused += (object o, Microsoft.Maui.Controls.FocusEventArgs e) =>
			{
				// Zum nächsten MainThread-Event warten, bist der Focus auch sicher gesetzt ist
				Microsoft.Maui.Controls.Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
				{
					// Placing the cursor at the start and selecting the text means typing replaces
					// the old value.
					Result.CursorPosition = 0;
					Result.SelectionLength = Result.Text.Length;
					// Returning false stops the timer, so the selection step runs exactly once per
					// focus event.
					return false;
				});
				return;
			};
			return Result;
		}

		/// <summary>
		/// The two layouts are always set to opposite visibility from the same flag.
		/// </summary>
		private void OnChangedVisibility()
		{
			m_WheelInput.IsVisible = !CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld;
			m_EntryInput.IsVisible = CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld;
		}
		void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			OnChangedTimeValue();
		}
		void OnChangedPickerIndex(object sender, int e)
		{
			OnChangedTimeValue();
		}
		/// <summary>
		/// Reads the visible input and, when it parses, copies the value into the hidden one and
		/// raises OnChangedTime. An invalid entry such as hour "25" is ignored here, so the hidden
		/// input and listeners keep the last valid time.
		/// </summary>
		void OnChangedTimeValue()
		{
			if (CSuccessResult.Success(GetInputZeit(out var NewZeit)))
			{
				// In edit-field mode the entries are the source and the wheels are updated. In
				// wheel mode it is the reverse.
				if (CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld)
				{
					m_HourPicker.SetNewIndex(NewZeit.Stunde);
					m_MinutePicker.SetNewIndex(NewZeit.Minute);
				}
				else
				{
					m_HourInput.Text = string.Format("{0}", NewZeit.Stunde);
					m_MinuteInput.Text = string.Format("{0:00}", NewZeit.Minute);
				}

				OnChangedTime?.Invoke(this, NewZeit);
			}
		}


		/// <summary>
		/// Suffix after the hour input. Because it is virtual and called during base construction,
		/// a subclass override is already used while the base constructor builds the rows.
		/// </summary>
		protected virtual string GetEndungStunde()
		{
			return "Uhr";
		}
		protected virtual string GetEndungMinute()
		{
			return "";
		}

		/// <summary>
		/// Adds a centred, coloured label to the dialog; an empty or null text adds nothing.
		/// </summary>
		void AddLabel(string Text)
		{
			if (string.IsNullOrEmpty(Text))
			{
				return;
			}
			var Endglobau = CCommon.CreateTextLabel(Text);
			Endglobau.VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand;
			Endglobau.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;
			Endglobau.TextColor = MFColors.m_MFBlau;
			Add(Endglobau);
		}
		/// <summary>
		/// Parses both entries, hours in 0..23 and minutes in 0..59, and returns the first failing
		/// range check. The out values are then not meaningful.
		/// </summary>
		CSuccessResult GetEntryInputValue(out int Stunde, out int Minute)
		{
			Stunde = Minute = 0;
			var cRes = CCommon.GetMinMaxValue_Int(m_HourInput.Text, 0, 23, out Stunde, "Stunde");
			if(!CSuccessResult.Success(cRes))
			{
				return cRes;
			}
			cRes = CCommon.GetMinMaxValue_Int(m_MinuteInput.Text, 0, 59, out Minute, "Minute");
			if (!CSuccessResult.Success(cRes))
			{
				return cRes;
			}
			return CSuccessResult.OK();
		}
		/// <summary>
		/// Builds the time from whichever input is active, with seconds fixed at 0. NewZeit stays
		/// null only when entry parsing fails.
		/// </summary>
		CSuccessResult GetInputZeit(out T_Zeit NewZeit)
		{
			NewZeit = null;
			if (CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld)
			{
				var cRes = GetEntryInputValue(out var Stunde, out var Minute);
				if (!CSuccessResult.Success(cRes))
				{
					return cRes;
				}
				NewZeit = new T_Zeit(Stunde, Minute, 0);
				return CSuccessResult.OK();
			}
			// Wheel indices are used directly as hour and minute values. T_Zeit.IsValid decides
			// whether the selection is acceptable.
			NewZeit = new T_Zeit(m_HourPicker.m_nCurIndex, m_MinutePicker.m_nCurIndex, 0);
			if (!NewZeit.IsValid())
			{
				return CSuccessResult.Fehler("Bitte Zeit wählen");
			}
			return CSuccessResult.OK();
		}

		/// <summary>
		/// OK handler: refuses to close while the input is invalid, returning the error. Otherwise
		/// it publishes the final time through OnSelEndOKTime.
		/// </summary>
		public override Task<CSuccessResult> CanCloseDialogWithOK()
		{
			var cRes = GetInputZeit(out var NewZeit);
			if(!CSuccessResult.Success(cRes))
			{
				return Task.FromResult(cRes);
			}
			OnSelEndOKTime?.Invoke(this, NewZeit);
			return Task.FromResult(CSuccessResult.OK());
		}
		/// <summary>
		/// After a mode switch, the newly visible layout is shown and, in edit-field mode, the hour
		/// entry gets focus.
		/// </summary>
		void OnToggledInput()
		{
			OnChangedVisibility();
			UpdateFocus();
		}

		void UpdateFocus()
		{
			if (CProgrammKonfigurationBase.m_ZeiteingabeAlsEditFeld)
			{
				// Zum nächsten MainThread-Event warten, bist die Steuerelemente alle Visible = true sind
				Microsoft.Maui.Controls.Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
				{
					// The timer callback may run off the UI thread, so focusing is marshalled back
					// to the main thread.
					Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
					{
						m_HourInput.Focus();
						return;
					});
					return false;
				});
			}
		}
		/// <summary>
		/// Focusing on show lets the user type the hour immediately in edit-field mode.
		/// </summary>
		public override void OnShow()
		{
			base.OnShow();
			UpdateFocus();
		}
	}

	/// <summary>
	/// Wie CDialogTimePicker, gibt es jedoch von einem TimeSpan aus
	/// </summary>
	public class CDialogTimeCSpanPicker : CDialogTimePicker
	{
		/// <summary>
		/// These events hide the base events, so only subscribers holding a
		/// CDialogTimeCSpanPicker-typed reference receive T_ZeitCSpanne values. A reference typed
		/// as CDialogTimePicker still sees the T_Zeit events.
		/// </summary>
		new public event EventHandler<T_ZeitCSpanne> OnSelEndOKTime;
		new public event EventHandler<T_ZeitCSpanne> OnChangedTime;
		/// <summary>
		/// The span is converted to a T_Zeit for the base dialog, and both base events are
		/// forwarded back as T_ZeitCSpanne with the same hour, minute and second.
		/// </summary>
		public CDialogTimeCSpanPicker(PageBaseWithProgress _ParentPage, T_ZeitCSpanne Zeit, string _Title = "Zeit wählen") :
			base(_ParentPage, new T_Zeit(Zeit.Stunden, Zeit.Minuten, Zeit.Sekunden), _Title)
		{
			base.OnSelEndOKTime += (object o, T_Zeit e) =>
			{
				OnSelEndOKTime?.Invoke(o, new T_ZeitCSpanne(e.Stunde,e.Minute,e.Sekunde));
			};
			base.OnChangedTime += (object o, T_Zeit e) =>
			{
				OnChangedTime?.Invoke(o, new T_ZeitCSpanne(e.Stunde, e.Minute, e.Sekunde));
			};
		}
		/// <summary>
		/// Duration suffixes replace the clock-time suffixes "Uhr" and an empty minute label.
		/// </summary>
		protected override string GetEndungStunde()
		{
			return "Std";
		}
		protected override string GetEndungMinute()
		{
			return "Min";
		}
	}

	/// <summary>
	/// Manages a stack of dialogs shown one at a time inside a framed overlay with a shared title
	/// bar. The top of the stack is the dialog on screen.
	/// </summary>
	public class CDialogVerwaltung
	{
		protected CNewGrid m_DialogParentContainer;
		CStackLayout m_DialogChildContainer;
		protected CNewGrid m_TitleBar;
		protected CLabel m_TitleLabel;
		CShortcutImage m_CancelButton;
		CShortcutImage m_OKButton;
		protected Border m_MainFrame;
		delegate Task<CSuccessResult> T_CanCloseFct();
		PageBaseWithProgress m_Parent;
		/// <summary>
		/// Dialogs below the top are kept so closing the top one can bring back the previous
		/// dialog.
		/// </summary>
		Stack<CDialogBaseCtrl> m_DialogStack = new Stack<CDialogBaseCtrl>();
		public CDialogVerwaltung(PageBaseWithProgress _Parent)
		{
			var ColTransparent = Colors.Transparent;
			m_Parent = _Parent;

			m_CancelButton = CCommon.CreateShortcutImage("links.png");
			// The title-bar buttons always act on the dialog at the top of the stack via
			// EndDialog_Cancel and EndDialog_OK.
			m_CancelButton.Command = new Microsoft.Maui.Controls.Command((Object Item)=>
			{
				EndDialog_Cancel();
			});
			m_OKButton = CCommon.CreateShortcutImage("ok.png");
			m_OKButton.Command = new Microsoft.Maui.Controls.Command((Object Item) =>
			{
				EndDialog_OK();
			});
			m_TitleLabel = CCommon.CreateLabel("");
			m_TitleLabel.BackgroundColor = MFColors.m_MenuBk;
			m_TitleLabel.TextColor = MFColors.m_MenuBtnText;
			m_TitleLabel.HorizontalTextAlignment = Microsoft.Maui.TextAlignment.Center;
			m_TitleLabel.VerticalTextAlignment = Microsoft.Maui.TextAlignment.Center;

			m_TitleBar = new CNewGrid();
			m_TitleBar.BackgroundColor = MFColors.m_MenuBk;
			// Cancel and OK take only their own width, and the title fills the remaining space.
			m_TitleBar.AddColumnDefinition(GridLength.Auto); // Cancel
			m_TitleBar.AddColumnDefinition(GridLength.Star); // Title
			m_TitleBar.AddColumnDefinition(GridLength.Auto); // OK
			m_TitleBar.AddRowDefinition(GridLength.Auto); // Row 0
			AddChildrenToTitleBar();

			m_DialogChildContainer = new CStackLayout
			{
				Orientation = Microsoft.Maui.Controls.StackOrientation.Vertical,
				BackgroundColor = ColTransparent,
			};

			m_MainFrame = new Border
			{
				Content = m_DialogChildContainer.GetMainView(),
				VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
				BackgroundColor = ColTransparent,
				Stroke = MFColors.m_MFBlau,
				StrokeShape = new Microsoft.Maui.Controls.Shapes.RoundRectangle
				{
					CornerRadius = 5,
				},
				Margin = 8,
				Padding = 3,
			};

			// Two star columns and rows, 1:6 wide and 6:1 tall, place the frame in the upper-right
			// cell. For example, on a 700x700 area the frame gets 600x600, and blank transparent
			// labels fill a 100-wide left strip and a 100-high bottom strip.
			m_DialogParentContainer = new CNewGrid()
			{
				BackgroundColor = ColTransparent,
				VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
			};
			// Row 0 = Spaltung oben 1er-Rand / 6er-Rand
			m_DialogParentContainer.AddColumnDefinition(new GridLength(1, GridUnitType.Star));
			m_DialogParentContainer.AddColumnDefinition(new GridLength(6, GridUnitType.Star));
			m_DialogParentContainer.AddRowDefinition(new GridLength(6, GridUnitType.Star));

			// Row 1 = Spaltung unten 6er-Rand / 1er-Rand
			m_DialogParentContainer.AddRowDefinition(new GridLength(1, GridUnitType.Star));

			m_DialogParentContainer.Add(new CLabel { Text = " ", BackgroundColor = ColTransparent }, 0, 0);
			m_DialogParentContainer.Add(m_MainFrame, 1, 0);
			m_DialogParentContainer.Add(new CLabel { Text = " ", BackgroundColor = ColTransparent }, 0, 1);
			m_DialogParentContainer.Add(new CLabel { Text = " ", BackgroundColor = ColTransparent }, 1, 1);
		}
		void AddChildrenToTitleBar()
		{
			m_TitleBar.Add(m_CancelButton, 0, 0);
			m_TitleBar.Add(m_TitleLabel, 1, 0);
			m_TitleBar.Add(m_OKButton, 2, 0);
		}
		/// <summary>
		/// Falls Dialog angezeigt wird, wird Cancel aufgerufen und geprüft, ob man zunächst die Datenseite anzeigen soll.
		/// true: man kann wechseln
		/// false: man darf nicht ausblenden
		/// </summary>
		/// <returns></returns>
		public async Task<bool> PrepareGotoDataPage()
		{
			// With no overlay visible there is nothing to close, so switching is allowed.
			if(!IsVisible)
			{
				return true;
			}
			if(m_DialogStack.Count > 0)
			{
				await EndDialog_Cancel();
			}
			// Only one dialog is cancelled. With two stacked dialogs the count stays 1 after
			// cancelling and the result is false.
			return m_DialogStack.Count == 0;
		}
		public Task CloseDialog(bool bImmediate = true)
		{
			// bImmediate = true bedeutet, dass die Datenansicht sofort angezeigt wird
			// bImmediate = false bedeutet, dass nach der Animation angehalten wird. das muss man jedoch nur nutzen, wenn gerade kein anderer Dialog geöffnet wird
			if (m_DialogStack.Count == 0)
			{
				return Task.FromResult(true);
			}
			// The popped dialog gets OnClose before anything else is shown.
			var DlgCur = m_DialogStack.Pop();
			if (DlgCur != null)
			{
				DlgCur.OnClose();
			}
			// An empty stack means the overlay is finished, so the parent page returns to its data
			// view.
			if(m_DialogStack.Count == 0)
			{
				if(bImmediate)
				{
					m_Parent.ShowDataImmediate();
					return Task.FromResult(true);
				}
				else
				{
					return m_Parent.ShowData();
				}
			}
			else
			{
				// The dialog below is popped and then pushed again by ShowDialog, so the stack
				// ends up the same size minus the closed dialog.
				var dlgParent = m_DialogStack.Pop();
				return ShowDialog(dlgParent);
			}
		}
		/// <summary>
		/// Awaits the dialog's close check. On failure it shows the error only when a non-blank
		/// message exists, and a silent refusal just keeps the dialog open.
		/// </summary>
		async Task<bool> CanClose(Task<CSuccessResult> CanCloseTask)
		{
			var Result = await CanCloseTask;
			if(CSuccessResult.Success(Result))
			{
				return true;
			}
			if (!string.IsNullOrWhiteSpace(Result.Fehlermeldung))
			{
				await CSuccessResult.ShowFehlermeldung(Result, m_Parent);
			}
			return false;
		}
		/// <summary>
		/// Peek assumes a dialog is on the stack; the dialog's CanCancelDialog may veto closing.
		/// </summary>
		public async Task EndDialog_Cancel()
		{
			if(! await CanClose(m_DialogStack.Peek().CanCancelDialog()))
			{
				return;
			}
			CloseDialog(true);
		}
		/// <summary>
		/// Same flow as cancel but asks CanCloseDialogWithOK, which is where dialogs validate and
		/// publish their result.
		/// </summary>
		public async void EndDialog_OK()
		{
			if (!await CanClose(m_DialogStack.Peek().CanCloseDialogWithOK()))
			{
				return;
			}
			CloseDialog(true);
		}
		public void UpdateOKCancelButtons()
		{
			UpdateOKCancelButtons(m_DialogStack.Peek());
		}
		/// <summary>
		/// Sets visibility and records in bChanged whether anything actually changed.
		/// </summary>
		static void UpdateButton(CShortcutImage img,bool bIsVisible, ref bool bChanged)
		{
			if(img.IsVisible != bIsVisible)
			{
				bChanged = true;
				img.IsVisible = bIsVisible;
			}
		}
		// Blendet die Buttons aus, falls der aktuelle Dialog die Funktion bei Cancel oder bei OK nicht hat
		public void UpdateOKCancelButtons(CDialogBaseCtrl dlg)
		{
			// A null dialog leaves the buttons as they are.
			if(dlg == null)
			{
				return;
			}
			bool bChangedSomething = false;
			UpdateButton(m_CancelButton, dlg.HasCancelButton(), ref bChangedSomething);
			UpdateButton(m_OKButton, dlg.HasOKButton(), ref bChangedSomething);
			// The title bar is rebuilt only when a button's visibility really changed, so repeated
			// calls for the same dialog leave the layout untouched.
			if (bChangedSomething)
			{
				m_TitleBar.Clear();
				AddChildrenToTitleBar();
			}
		}
		/// <summary>
		/// Attaches the dialog to this manager and replaces the frame's content with the shared
		/// title bar plus the dialog's own view.
		/// </summary>
		void SetContentNow(CDialogBaseCtrl dlg)
		{
			dlg.m_DialogVerwaltung = this;
			m_TitleLabel.Text = dlg.m_Title;
			UpdateOKCancelButtons(dlg);

			m_DialogChildContainer.Clear();
			m_DialogChildContainer.Add(m_TitleBar);
			m_DialogChildContainer.Add(dlg.GetMainView());
		}
		public async Task ShowDialog(CDialogBaseCtrl dlg)
		{
			// The previous top dialog is notified but stays on the stack so it can be shown again
			// later.
			if(m_DialogStack.Count > 0)
			{
				var dlgAlt = m_DialogStack.Peek();
				if(dlgAlt != null)
				{
					dlgAlt.OnClose();
				}
			}
			m_DialogStack.Push(dlg);
			// If the overlay is already on screen the frame fades out, swaps content and fades
			// back in. Otherwise the content is set first and the parent page is asked to show the
			// overlay.
			if (IsVisible)
			{
				await PageBaseWithProgress.FadeOut(m_MainFrame);
				SetContentNow(dlg);

				await PageBaseWithProgress.FadeIn(m_MainFrame);
			}
			else
			{
				SetContentNow(dlg);
				await m_Parent.ShowDialogCtrl();
			}
			// OnShow runs last, after the dialog's view is in place, so it can focus controls.
			dlg.OnShow();
		}
		/// <summary>
		/// Visibility of the whole overlay container; a missing view counts as hidden and ignores
		/// writes.
		/// </summary>
		public bool IsVisible 
		{ 
			get
			{
				if(GetMainView() == null)
				{
					return false;
				}
				return GetMainView().IsVisible;
			}
			set 
			{
				if(GetMainView() != null)
				{
					GetMainView().IsVisible = value;
				}
			}
		}
		public View GetMainView()
		{
			return m_DialogParentContainer;
		}
		/// <summary>
		/// Drops all stacked dialogs without calling OnClose on any of them.
		/// </summary>
		public void ClearDialogStack()
		{
			m_DialogStack.Clear();
		}
	}
	/// <summary>
	/// Action-sheet replacement built as a stacked dialog. Callers await DisplayActionSheet, which
	/// completes with the chosen button text or the cancel text.
	/// </summary>
	public class CDisplayActionSheetReplacementDialog: CDialogBaseCtrl
	{
		string m_Cancel;
		internal string Result = "";
		/// <summary>
		/// Signalled once a choice is made, releasing the waiting task in DisplayActionSheet.
		/// </summary>
		internal System.Threading.AutoResetEvent m_Event = new System.Threading.AutoResetEvent(false);
		PageBaseWithProgress Parent;
		/// <summary>
		/// Optional extra views are placed above one menu button per entry of _Buttons.
		/// </summary>
		CDisplayActionSheetReplacementDialog(PageBaseWithProgress _Parent, List<View> Zusatz, string _Title, string _Cancel, params string[] _Buttons) : base(_Title,true)
		{
			Parent = _Parent;
			m_Cancel = _Cancel;
			if(Zusatz != null)
			{
				foreach (var item in Zusatz)
				{
					Add(item);
				}
			}
			foreach(var item in _Buttons)
			{
				AddButton(item);
			}
		}
		void AddButton(string str)
		{
			Add(PageBaseWithProgress.CreateMenuButton(str, () =>
			{
				// The dialog is closed before the result is published, so the awaiting caller
				// resumes after the close has been requested.
				Parent.CloseDialog();
				Done(str);
			}));
		}
		/// <summary>
		/// Stores the result before signalling, so the waiter always reads the chosen value.
		/// </summary>
		void Done(string _Result)
		{
			Result = _Result;
			m_Event.Set();
		}
		/// <summary>
		/// Cancelling always succeeds and reports the cancel text as the result.
		/// </summary>
		public override Task<CSuccessResult> CanCancelDialog()
		{
			Done(m_Cancel);
			return Task.FromResult(CSuccessResult.OK());
		}
		/// <summary>
		/// Without cancel text there is no Cancel button. The user must then pick one of the listed
		/// buttons.
		/// </summary>
		public override bool HasCancelButton()
		{
			return !string.IsNullOrEmpty(m_Cancel);
		}
		public override bool HasOKButton()
		{
			return false;
		}
		/// <summary>
		/// Convenience overload that adds no extra views.
		/// </summary>
		public static Task<string> DisplayActionSheet(PageBaseWithProgress Parent, string title, string cancel, string destruction, params string[] buttons)
		{
			var Add = new List<View>();
			return DisplayActionSheet(Parent, Add, title, cancel, destruction, buttons);
		}
		public static async Task<string> DisplayActionSheet(PageBaseWithProgress Parent, List<View> Zusatz, string title, string cancel, string destruction, params string[] buttons)
		{
			CDisplayActionSheetReplacementDialog Dlg = new CDisplayActionSheetReplacementDialog(Parent, Zusatz, title, cancel, buttons);
			// Showing happens on the main thread, while the returned task waits for the event on a
			// thread-pool thread so the UI thread is not blocked.
			Microsoft.Maui.Controls.Device.BeginInvokeOnMainThread(() =>
			{
				Parent.ShowDialog(Dlg);
			});
			await Task.Run(() =>
			{
				Dlg.m_Event.WaitOne();
			});
			return Dlg.Result;
		}
	}

	/// <summary>
	/// Single shared lock object (Current) whose constants name the document kinds that can be
	/// locked. The base receives the message text shown when a document is locked.
	/// </summary>
	public class CDocumentLock : CLockVerwaltungBase
	{
		CDocumentLock() : base("gesperrt da gerade geöffnet bzw. beim Synchronisieren."+"\n"+ 
			"Bitte etwas später erneut versuchen.")
		{ }
		public const string FotoDokuLock = "Foto-Dokumentation";
		public const string InterneMailLock = "interne Mail";
		public const string StdZettelLock = "Stundenzettel";
		public const string TerminLock = "Termin";
		public const string ErinnerungenAktualisierungLock = "Erinnerungen";
		public static CDocumentLock Current = new CDocumentLock();
	}

	/// <summary>
	/// XML value holding a list of points, stored as space-separated hexadecimal X and Y pairs.
	/// </summary>
	public class CDrawingObjectPathPoints : ObbeNex.XMLHelper.XmlElementDataValue
	{
		/// <summary>
		/// In normalised mode, coordinates in 0..1 are scaled by this factor so four decimal places
		/// survive the integer encoding.
		/// </summary>
		const uint ZusatzfaktorSkalierung = 10000;
		public List<SKPoint> m_Points = new List<SKPoint>();
		internal bool m_bRealeKoordinaten;
		public CDrawingObjectPathPoints(bool _bRealeKoordinaten, string _Name) : base(_Name)
		{
			m_bRealeKoordinaten = _bRealeKoordinaten;
		}

		/// <summary>
		/// Appends one coordinate, separated from earlier ones by a single space.
		/// </summary>
		void AddCoordValue(StringBuilder sb, float Val) // das sind nicht Bildpixel sondern Drawingpixel
		{
			if (sb.Length > 0)
			{
				sb.Append(' ');
			}
			if(m_bRealeKoordinaten)
			{
				// Real coordinates are rounded to whole units, e.g. 12.6 becomes 13 and is written
				// as "D".
				Int32 nVal = (Int32)(0.5 + Val);
				sb.AppendFormat("{0:X}", nVal);  // hexadezimaler string

				return;
			}
			// Normalised example: 0.25 becomes 2500.5, which truncates to 2500 and is written as
			// "9C4".
			UInt32 uVal = (UInt32)(0.5 + ZusatzfaktorSkalierung * Val);
			sb.AppendFormat("{0:X}", uVal);  // hexadezimaler string
		}
		/// <summary>
		/// Parses one hex coordinate. Text that cannot be parsed yields 0 instead of an error.
		/// </summary>
		float GetCoordValue(string s)
		{
			try
			{
				if(m_bRealeKoordinaten)
				{
					return Convert.ToInt32(s,16);
				}
				// Normalised values are capped at the scale factor, so decoding never exceeds 1.0.
				// For example, "9C4" decodes back to 0.25.
				UInt32 u = Math.Min(Convert.ToUInt32(s, 16), ZusatzfaktorSkalierung);
				return (1.0f * u) / ZusatzfaktorSkalierung;
			}
			catch (Exception )
			{
				
			}
			return 0;
		}
		/// <summary>
		/// Writes X then Y for each point, e.g. two normalised points (0.25,0.5) and (1,0) become
		/// "9C4 1388 2710 0".
		/// </summary>
		protected override string GetValueAsString()
		{
			StringBuilder sb = new StringBuilder();
			foreach (SKPoint Pt in m_Points)
			{
				AddCoordValue(sb, Pt.X);
				AddCoordValue(sb, Pt.Y);
			}
			return sb.ToString();
		}
		/// <summary>
		/// Replaces the current points with those parsed from Val.
		/// </summary>
		protected override CSuccessResult SetValueFromString(int MainVersion, string Val)
		{
			string[] words = Val.Split(' ');
			m_Points.Clear();
			// Words are read in pairs, so a trailing unpaired word is ignored and an empty string
			// yields no points.
			for(int i=0;i<words.Length/2;i++)
			{
				SKPoint Pt = new SKPoint();
				Pt.X = GetCoordValue(words[2 * i]);
				Pt.Y = GetCoordValue(words[2 * i + 1]);
				m_Points.Add(Pt);
			}
			return CSuccessResult.OK();
		}
	}
}
