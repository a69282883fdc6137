/*
 * Builds an on-screen numeric keypad of twelve buttons in a grid and uses it to edit a decimal
 * number held as text. CTastaturGridCtrlBaseData creates the grid and the input label on first
 * request and routes every button click to OnKeyDown with the button's text. CTastaturGridCtrlBase
 * implements OnKeyDown: it appends digits or the comma, deletes the last character or toggles the
 * sign in m_ValueText, then raises OnNotifyKeyDown and refreshes the label and button colours.
 * CanPressKey decides both whether a key changes the text and whether its button is drawn blue or
 * grey, so the decimal limit governs input and appearance alike.
 */
namespace ObbeNex.Controls;

using ObbeNex.Base;
public abstract class CTastaturGridCtrlBaseData
{
    protected const string KeyKomma = ",";
    protected const string KeyDelete = "C";
    protected const string KeyToggleVorzeichen = "+/-";

    protected CLabel? m_InputLabelCtrl;
    protected CGrid? m_Grid;

    /// <summary>
    /// Must be set before the first GetMainView or GetCurrentInputLabelCtrl call, because it is
    /// read only while the grid is built.
    /// </summary>
    public bool m_bTastaturUnten;
    protected abstract int AnzahlNachkommastellen();

    protected abstract void OnKeyDown(string taste);

    protected abstract void EnableDisableTastatur();
    protected virtual void CreateControls()
    {
        m_InputLabelCtrl = CCommon.CreateLabel("");
        m_Grid = new CGrid
        {
            HorizontalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
            VerticalOptions = Microsoft.Maui.Controls.LayoutOptions.FillAndExpand,
            Padding = 3,
            RowSpacing = 3,
            ColumnSpacing = 3
        };
        // 3x4 Grid for Keypad
        string[] keypadLabels = { "1", "2", "3", "4", "5", "6", "7", "8", "9", KeyKomma, "0", KeyDelete };
        int RowOffset = 0;
        Microsoft.Maui.GridLength TastenGridLenghth = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star);
        // Keyboard-at-bottom layout: a star-sized spacer row holding a tiny empty label takes the
        // free space above, keys get a fixed height of three default font sizes, and every key row
        // shifts down by one.
        if (m_bTastaturUnten)
        {
            RowOffset = 1;
            TastenGridLenghth = new Microsoft.Maui.GridLength(3 * CCommon.DefaultCtrlFontSize);
            CLabel NewLabel = CCommon.CreateTextLabel("");
            NewLabel.FontSize = 4;
            m_Grid.RowDefinitions.Add(new Microsoft.Maui.Controls.RowDefinition { Height = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });
            m_Grid.Add(NewLabel, 0, 0);
        }
        for (int i = 0; i < 3; i++)
        {
            m_Grid.ColumnDefinitions.Add(new Microsoft.Maui.Controls.ColumnDefinition { Width = new Microsoft.Maui.GridLength(1, Microsoft.Maui.GridUnitType.Star) });
        }
        for (int i = 0; i < 4; i++)
        {
            m_Grid.RowDefinitions.Add(new Microsoft.Maui.Controls.RowDefinition { Height = TastenGridLenghth });
        }
        for (int row = 0; row < 4; row++)
        {
            for (int col = 0; col < 3; col++)
            {
                // Row-major lookup; for example, row 3 yields ",", "0" and "C".
                string label = keypadLabels[row * 3 + col];
                Microsoft.Maui.Controls.Button m_Taste = CCommon.CreateButton(label, null);
                m_Taste.Clicked += (object? sender, EventArgs e) =>
                {
                    // Reads the button's text at click time.
                    OnKeyDown(m_Taste.Text);
                };
                m_Grid.Add(m_Taste, col, row + RowOffset);
            }
        }
        // m_Grid is already assigned here, so an override that calls GetMainView does not rebuild
        // the controls.
        EnableDisableTastatur();
    }

    /// <summary>
    /// Wired like the grid keys but not added to the grid, so the caller places it and
    /// EnableDisableTastatur does not colour it.
    /// </summary>
    public Microsoft.Maui.Controls.Button CreateZusatzButton(string Text)
    {
        Microsoft.Maui.Controls.Button m_Taste = CCommon.CreateButton(Text, null);
        m_Taste.Clicked += (object? sender, EventArgs e) =>
        {
            OnKeyDown(m_Taste.Text);
        };
        return m_Taste;
    }
    public Microsoft.Maui.Controls.Button CreateButtonToggleVorzeichen()
    {
        return CreateZusatzButton(KeyToggleVorzeichen);
    }

    public virtual CGrid GetMainView()
    {
        if (m_Grid == null)
        {
            CreateControls();
        }
        return m_Grid;
    }

    public virtual CLabel GetCurrentInputLabelCtrl()
    {
        if (m_InputLabelCtrl == null)
        {
            CreateControls();
        }
        return m_InputLabelCtrl;
    }
}

public abstract class CTastaturGridCtrlBase : CTastaturGridCtrlBaseData
{
    public string m_ValueText;
    public CTastaturGridCtrlBase()
    {
    }
    protected abstract string GetValueText();
    protected abstract string GetLabelValueText();
    protected abstract string GetLabelText();

    public virtual string UpdateLabelText_GetText()
    {
        return String.Format("{0}={1}", GetLabelText(), GetLabelValueText());
    }
    public virtual void UpdateLabelText()
    {
        GetCurrentInputLabelCtrl().Text = UpdateLabelText_GetText();
        EnableDisableTastatur();
    }


    public event EventHandler<string>? OnNotifyKeyDown;

    /// <summary>
    /// Example with two decimals: "12,5" gives NkIndex 2 and NkLen 4-2-1=1, so a digit is allowed;
    /// "12,55" gives NkLen 2, so the digit is refused. With zero decimals the comma is always
    /// refused.
    /// </summary>
    protected virtual bool CanPressKey(string OldText, string Key, int AnzahlNK)
    {
        if (Key.Equals(KeyDelete))
        {
            return OldText.Length > 0;
        }
        int NkIndex = CCommon.stristr(OldText, KeyKomma);
        if (Key.Equals(KeyKomma))
        {
            if (AnzahlNK == 0)
            {
                return false;
            }
            return NkIndex < 0;
        }
        else
        {
            if (NkIndex > 0)
            {
                int NkLen = OldText.Length - NkIndex - 1;
                if (NkLen >= AnzahlNK)
                {
                    return false;
                }
            }
        }
        return true;
    }
    /// <summary>
    /// Delete and the sign toggle bypass CanPressKey. The event fires and the label refreshes even
    /// when a key was refused.
    /// </summary>
    protected override void OnKeyDown(string taste)
    {
        if (!ButtonsEnabled())
        {
            return;
        }
        if (taste.Equals(KeyToggleVorzeichen))
        {
            // Empty text becomes "-", a leading minus is removed, and otherwise a minus is
            // prepended.
            if (m_ValueText.Length == 0)
            {
                m_ValueText = "-";
            }
            else if (m_ValueText[0] == '-')
            {
                m_ValueText = m_ValueText.Remove(0, 1);
            }
            else
            {
                m_ValueText = '-' + m_ValueText;
            }
        }
        else if (taste.Equals(KeyDelete))
        {
            if (m_ValueText.Length > 0)
            {
                m_ValueText = m_ValueText.Remove(m_ValueText.Length - 1);
            }
        }
        else if (CanPressKey(m_ValueText, taste, AnzahlNachkommastellen()))
        {
            m_ValueText += taste;
        }
        OnNotifyKeyDown?.Invoke(this, taste);
        UpdateLabelText();
    }
    /// <summary>
    /// Only changes colours; buttons stay clickable, and OnKeyDown repeats the same checks to
    /// ignore refused keys.
    /// </summary>
    protected override void EnableDisableTastatur()
    {
        foreach (Microsoft.Maui.Controls.View Child in GetMainView().Children)
        {
            if (Child is Microsoft.Maui.Controls.Button)
            {
                Microsoft.Maui.Controls.Button Taste = Child as Microsoft.Maui.Controls.Button;
                bool Enabled = ButtonsEnabled() && CanPressKey(m_ValueText, Taste.Text, AnzahlNachkommastellen());
                Taste.BackgroundColor = Enabled ? MFColors.m_MFBlau : Colors.Gray;
            }
        }
    }
    protected virtual bool ButtonsEnabled()
    {
        return true;
    }
}
