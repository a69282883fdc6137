/*
 * Wraps the MAUI Editor and can only be built through CreateObject. SetTextLater stores text and
 * re-arms a first-layout flag. The next OnSizeAllocated then starts a one-shot 250 ms timer that
 * applies the text. PrepareForAddContent empties the current text and restores it 250 ms later
 * with focus and cursor placement. Both timers read m_bSetCursorToBeginWhenFocused. When
 * m_bHideKeyboardWhenFocused is set, focusing briefly toggles IsEnabled.
 */
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace ObbeNex.Base;

public class CMyEditor : Editor
{
	/// <summary>
	/// Starts true so that the first layout pass after construction, or after SetTextLater, checks
	/// for pending text.
	/// </summary>
	bool bFirstCallToOnSizeAllocated = true;

	public bool m_bHideKeyboardWhenFocused;

	private CMyEditor()
	{
		FontSize = CCommon.DefaultCtrlFontSize;
		VerticalOptions = LayoutOptions.FillAndExpand;
		HorizontalOptions = LayoutOptions.FillAndExpand;
		AutoSize = EditorAutoSizeOption.Disabled;

		Focused += OnFocused;
	}

	void OnFocused(object sender, FocusEventArgs e)
	{
		if (m_bHideKeyboardWhenFocused && IsEnabled)
		{
			// Keyboard off
			IsEnabled = false;
			IsEnabled = true;
		}
	}

	private string m_Text_FromSetLater = null;
		public bool m_bSetCursorToBeginWhenFocused = true;

	public static CMyEditor CreateObject()
	{
		return new CMyEditor();
	}

	protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
	{
		var measured = base.OnMeasure(widthConstraint, heightConstraint);
		return measured;
	}

	public void SetTextLater(string Text, int CursorPosition = -1)
	{
		m_Text_FromSetLater = Text;
		bFirstCallToOnSizeAllocated = true;
	}

	public void PrepareForAddContent()
	{
		// Acts only when no deferred text is pending and the editor already holds text.
		if (string.IsNullOrEmpty(m_Text_FromSetLater)
			&& !string.IsNullOrEmpty(Text))
		{
			var txt = Text;
			Text = "";

			Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
			{
				Text = txt;
				Focus();
				if (m_bSetCursorToBeginWhenFocused)
				{
					CursorPosition = 0;
				}
				else
				{
					CursorPosition = Text.Length;
				}
				// Returning false stops the timer after one run.
				return false;
			});

		}
	}

	protected override void OnSizeAllocated(double width, double height)
	{
		base.OnSizeAllocated(width, height);

		if (bFirstCallToOnSizeAllocated)
		{
			bFirstCallToOnSizeAllocated = false;

			if (m_Text_FromSetLater != null)
			{
				Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
				{
					Text = m_Text_FromSetLater;
					// Cleared after use, so PrepareForAddContent no longer sees pending text.
					m_Text_FromSetLater = null;
					if (m_bSetCursorToBeginWhenFocused)
					{
						CursorPosition = 0;
					}
					return false;
				});
			}
		}
	}

}
