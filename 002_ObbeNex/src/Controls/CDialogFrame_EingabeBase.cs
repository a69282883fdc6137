/*
 * Input frames built on CDialogFrame: a free-text entry, numeric rows that show their value
 * read-only and open an input dialog when tapped, and an enum-backed radio-button frame. Each
 * class builds its controls in the constructor and returns them to the base through CreateContent.
 * Numeric frames keep their value in a field, show it in a label through UpdateEntryText, and open
 * a CDialogDecimalInputDirect whose OnNewValue writes the value back; DDX checks the shown text
 * against a min/max range. The radio frame maps between enum values and list items through the
 * abstract GetType and IsEqual, and raises TypChanged when the selection changes.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Pages;
using System;
using System.Collections.Generic;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;


namespace ObbeNex.Controls
{

  /// <summary>
  /// A label and an Entry in one stack; FrameOrientation places the label beside the entry or above
  /// it.
  /// </summary>
  public class CDialogFrame_EingabeBase : CDialogFrame
  {
    protected CStackLayout Main;

    protected CLabel m_Lbl;
    protected Entry m_Entry;
    public CDialogFrame_EingabeBase(string CLabel, string _FrameTitle = "", StackOrientation FrameOrientation = StackOrientation.Horizontal) : base(_FrameTitle)
    {
      m_Lbl = CCommon.CreateTextLabel(CLabel);
      m_Entry = CCommon.CreateEntry();
      m_Entry.TextChanged += OnTextChangedListener;


      Main = new CStackLayout();
      Main.Orientation = FrameOrientation;
      Main.VerticalOptions = LayoutOptions.Start;
      Main.HorizontalOptions = LayoutOptions.FillAndExpand;
      // In a vertical layout the label stretches across the full width.
      if (!(Main.Orientation.Equals(StackOrientation.Horizontal)))
      {
        m_Lbl.HorizontalOptions = LayoutOptions.FillAndExpand;
      }
      Main.Add(m_Lbl, m_Entry);
    }
    /// <summary>
    /// Empty hook, subscribed in the constructor, that subclasses override to react to each text
    /// change.
    /// </summary>
    protected virtual void OnTextChangedListener(object sender, TextChangedEventArgs e)
    {

    }
    protected override Microsoft.Maui.Controls.View CreateContent()
    {
      return Main.GetMainView();
    }
  }

  /// <summary>
  /// Shows the value in a label with a 2-high blue underline instead of an editable entry; tapping
  /// anywhere on the row asks the parent page to show a new dialog from
  /// CreateDialogDecimalInputDirect.
  /// </summary>
  public abstract class CDialogFrame_EingabeDecimalBase : CDialogFrame
  {
    private CStackLayout Main;

  protected CLabel m_Lbl;
    protected CLabel m_LblEntry;
    private ObbeNex.Pages.PageBaseWithProgress m_MainParent;
    protected bool m_bHasDecimalpoint = true;
  protected string m_strLabel = "";
  protected string m_strEinheit = "";
  /// <summary>
  /// The text currently shown; reads return empty before the label exists, and writes made before
  /// then are dropped.
  /// </summary>
  protected string PlainText {
      get {
        if (m_LblEntry == null)
        {
          return "";
        }
        return m_LblEntry.Text;
      }
      set {
        if (m_LblEntry != null)
        {
          m_LblEntry.Text = value;
        }
      }
    }
    public CDialogFrame_EingabeDecimalBase(ObbeNex.Pages.PageBaseWithProgress _MainParent, bool _bHasDecimalpoint, string CLabel, string Einheit, string _FrameTitle = "") : base(_FrameTitle)
    {
      m_MainParent = _MainParent;
      m_strLabel = CLabel;
      m_strEinheit = Einheit;

      string LblText = m_strLabel;
    // For example, label "Höhe" with unit "cm" gives "Höhe [cm]"; an empty unit adds no brackets.
    if (!string.IsNullOrEmpty(Einheit))
    {
      LblText += " [" + Einheit + "]";
    }

      m_bHasDecimalpoint = _bHasDecimalpoint;
      m_Lbl = CCommon.CreateTextLabel(LblText);
      m_LblEntry = CCommon.CreateTextLabel("");
      CStackLayout Container = new CStackLayout();
      Container.Orientation = StackOrientation.Vertical;
      Container.HorizontalOptions = LayoutOptions.FillAndExpand;
      Container.Add(m_LblEntry, new CBoxView() { Color = MFColors.m_MFBlau, HeightRequest = 2 });
      Main = new CStackLayout();
      Main.Orientation = StackOrientation.Horizontal;
      Main.VerticalOptions = LayoutOptions.Start;
      Main.HorizontalOptions = LayoutOptions.FillAndExpand;
      Main.Add(m_Lbl, Container.GetMainView());

      CCommon.AddTapGesture(Main.GetMainView(), () =>
      {
        m_MainParent.ShowDialog(CreateDialogDecimalInputDirect());
      }, null);
    }
    protected override Microsoft.Maui.Controls.View CreateContent()
    {
      return Main.GetMainView();
    }
    protected abstract CDialogDecimalInputDirect CreateDialogDecimalInputDirect();
    public void UpdateEntryText()
    {
      PlainText = GetCurrentValueAsString();
    }
    protected abstract string GetCurrentValueAsString();
  }
  public class CDialogFrame_EingabeDouble : CDialogFrame_EingabeDecimalBase
  {
    /// <summary>
    /// A value equal to m_ValueLeereEingabe (0 by default) shows as an empty field, and an empty
    /// field reads back as that value, while m_HabeLeereEingabe is true.
    /// </summary>
    private double _Value;
    private double m_ValueLeereEingabe;
    private bool m_HabeLeereEingabe = true;

    public int m_AnzahlNachkommastellen;
    public CDialogFrame_EingabeDouble(ObbeNex.Pages.PageBaseWithProgress _MainParent, string CLabel, string  _Einheit, string _FrameTitle = "", int _AnzahlNachkommastellen = 2) : base(_MainParent, true, CLabel, _Einheit, _FrameTitle)
    {
      // Runs before the digit count is assigned; the initial value 0 shows as empty, so no
      // formatting is needed yet.
      UpdateEntryText();
      m_AnzahlNachkommastellen = _AnzahlNachkommastellen;

    }
    /// <summary>
    /// Every assignment refreshes the displayed text.
    /// </summary>
    public double m_Value { get { return _Value; } set { 
        _Value = value;
        UpdateEntryText();
      } }

    protected override string GetCurrentValueAsString()
    {
      // Values within 0.0001 of the empty-input value count as empty, so 0.00005 shows as an empty
      // field while 0.001 is formatted.
      if (m_HabeLeereEingabe && Math.Abs(m_Value - m_ValueLeereEingabe) <= 0.0001)
      {
        return "";
      }
      else
      {
        return CCommon.GetDoubleValue(m_Value, m_AnzahlNachkommastellen);
      }
    }
    /// <summary>
    /// Empty text gives the empty-input value, which must still pass the MinVal/MaxVal check;
    /// otherwise the text is parsed and range-checked. The out parameter writes _Value directly, so
    /// this path skips the display refresh in m_Value.
    /// </summary>
    public CSuccessResult DDX(double MinVal, double MaxVal)
    {
      if (m_HabeLeereEingabe && string.IsNullOrEmpty(PlainText))
      {
        _Value = m_ValueLeereEingabe;
        return CCommon.DDX_Double(_Value, MinVal, MaxVal, GetTitle());
      }
      else
      {
        return CCommon.GetMinMaxValue_Double(PlainText, MinVal, MaxVal, out _Value, GetTitle());
      }
    }
    protected override CDialogDecimalInputDirect CreateDialogDecimalInputDirect()
    {

      // The dialog starts with the text currently shown, so an empty-input value opens as an empty
      // field.
      CDialogDoubleInputDirect Dlg = new CDialogDoubleInputDirect(m_strLabel, GetCurrentValueAsString(), m_strEinheit, "Wert eingeben", false);
      Dlg.m_AnzahlNachkommastellen = m_AnzahlNachkommastellen;
      Dlg.OnNewValue += (o, e) =>
      {
        // Goes through m_Value so the label updates.
        m_Value = e;
      };
      return Dlg;
    }
  }
  public class CDialogFrame_EingabeInt : CDialogFrame_EingabeDecimalBase
  {
    private int _Value;
    private int m_ValueLeereEingabe;
    private bool m_HabeLeereEingabe = true;

    public CDialogFrame_EingabeInt(ObbeNex.Pages.PageBaseWithProgress _MainParent, string CLabel, string _Einheit, string _FrameTitle = "") : base(_MainParent, false, CLabel, _Einheit, _FrameTitle)
    {
      UpdateEntryText();

    }
    public int m_Value { get { return _Value; } set { 
        _Value = value;
        UpdateEntryText();
      } }

    protected override string GetCurrentValueAsString()
    {
      // Exact comparison, so only 0 (by default) shows as empty.
      if (m_HabeLeereEingabe && m_Value == m_ValueLeereEingabe)
      {
        return "";
      }
      else
      {
        return $"{m_Value}";
      }
    }
    /// <summary>
    /// Same flow as the double version: empty text becomes the empty-input value and is
    /// range-checked, and any other text is parsed into _Value without a display refresh.
    /// </summary>
    public CSuccessResult DDX(int MinVal, int MaxVal)
    {
      if (m_HabeLeereEingabe && string.IsNullOrEmpty(PlainText))
      {
        _Value = m_ValueLeereEingabe;
        return CCommon.DDX_Int(_Value, MinVal, MaxVal, GetTitle());
      }
      else
      {
        return CCommon.GetMinMaxValue_Int(PlainText, MinVal, MaxVal, out _Value, GetTitle());
      }
    }
    protected override CDialogDecimalInputDirect CreateDialogDecimalInputDirect()
    {

      CDialogIntegerInputDirect Dlg = new CDialogIntegerInputDirect(m_strLabel, GetCurrentValueAsString(), m_strEinheit, "Wert eingeben", false);
      Dlg.OnNewValue += (o, e) =>
      {
        m_Value = e;
      };
      return Dlg;
    }
  }

  public class CDialogFrame_EingabeString : CDialogFrame_EingabeBase
  {
    /// <summary>
    /// Reading copies the entry's current text into _Value, so the result includes text that DDX
    /// has not yet checked.
    /// </summary>
    public string m_Value { 
      get {
        if (m_Entry != null)
        {
          _Value = m_Entry.Text;
        }
        return _Value; 
      } 
      set {
        _Value = value;
        if (m_Entry != null)
        {
          m_Entry.Text = _Value;
        }
      } 
    }
  /// <summary>
  /// When false, DDX rejects an empty entry with a missing-value error.
  /// </summary>
  protected bool m_bHabeLeereEingabe;
    private string _Value = "";
    public CDialogFrame_EingabeString(string strLabel, string _FrameTitle = "", bool _bHabeLeereEingabe = true, StackOrientation FrameOrientation = StackOrientation.Horizontal) : base(strLabel, _FrameTitle, FrameOrientation)
    {
	    m_bHabeLeereEingabe = _bHabeLeereEingabe;
   }
    ObbeNex.Base.MFImageButton m_BtnShowPassword;
    bool m_bPwdMode;
    /// <summary>
    /// Enabling masks the text and adds the eye button only once; disabling removes the button so a
    /// later enable creates a new one.
    /// </summary>
    public void SetPasswordMode(bool bPwdMode)
    {
      m_Entry.IsPassword = bPwdMode;
      m_bPwdMode = bPwdMode;
      if (bPwdMode)
      {
        if (m_BtnShowPassword == null)
        {
          m_BtnShowPassword = new ObbeNex.Base.MFImageButton()
          {
            WidthRequest = CCommon.DefaultIconSize,
            HeightRequest = CCommon.DefaultIconSize,
            Source = GetImageSourceAuge(),
            Command = new Microsoft.Maui.Controls.Command(OnTogglePasswortMode),
            Aspect = Aspect.AspectFit,
          };
          Main.Add(m_BtnShowPassword);
        }
      }
      else
      {
        if (m_BtnShowPassword != null)
        {
          Main.Remove(m_BtnShowPassword);
          m_BtnShowPassword = null;
        }
      }
    }
    static ObbeNex.ValueConverter.GetImageSourceFromName Converter = new ObbeNex.ValueConverter.GetImageSourceFromName();

 
    /// <summary>
    /// Dark mode uses the white eye icons, otherwise the black ones.
    /// </summary>
    private Microsoft.Maui.Controls.ImageSource GetImageSourceAuge()
    {
      if (CBackgroundForegroundDesignModeItem.IstDarkmode())
      {
        return GetImageSourceAuge("auge_weiß_an.png", "auge_weiß_aus.png");
      }
      else
      {
        return GetImageSourceAuge("auge_schwarz_an.png", "auge_schwarz_aus.png");
      }
    }
    private Microsoft.Maui.Controls.ImageSource GetImageSourceAuge(string strAn, string strAus)
    {

      // The "an" image is shown while the text is masked and the "aus" image while it is visible.
      string ImageName = m_Entry.IsPassword ? strAn : strAus;
      return Converter.GetImageSource(ImageName);
    }

    /// <summary>
    /// Swaps masking and updates the icon to match; m_bPwdMode keeps the value from
    /// SetPasswordMode.
    /// </summary>
    private void OnTogglePasswortMode()
    {
      m_Entry.IsPassword = !m_Entry.IsPassword;
      m_BtnShowPassword.Source = GetImageSourceAuge();
    }

    /// <summary>
    /// Validation hook that accepts every value unless a subclass overrides it.
    /// </summary>
    public virtual CSuccessResult IsValid(string Val)
    {
      return CSuccessResult.OK();
    }

    /// <summary>
    /// First checks for a missing value (only when empty input is disallowed), then runs subclass
    /// validation, and copies the text into m_Value only if both pass.
    /// </summary>
    public virtual CSuccessResult DDX()
    {
      if (!m_bHabeLeereEingabe && string.IsNullOrEmpty(m_Entry.Text))
      {
        return CCommon.GetFehler_WertEingabeFehlt(GetTitle());
      }
      CSuccessResult Result = IsValid(m_Entry.Text);
      if (!CSuccessResult.Success(Result))
      {
        return Result;
      }
      m_Value = m_Entry.Text;
      return CSuccessResult.OK();
    }
  }

  /// <summary>
  /// Passes grouping decisions to the owning radio frame; items that are not TItem get no group.
  /// </summary>
  internal class RadioButtonGroup_DlgFrame<TEnum, TItem> : ObbeNex.Controls.RadioButton.MFRadioButtonGroup where TItem : class
  {
    private CDialogFrame_Radiobuttons<TEnum, TItem> m_Parent;
    internal RadioButtonGroup_DlgFrame(CDialogFrame_Radiobuttons<TEnum, TItem> _Parent)
    {
      m_Parent = _Parent;
    }
    protected override string GetGroup(object item)
    {
      if (item is TItem)
      {
        return m_Parent.GetGroup((item as TItem));
      }
      return null;
    }
    protected override Microsoft.Maui.Controls.View CreateGroup(string strText)
    {
      return m_Parent.CreateGroup(strText);
    }
  }

  public abstract class CDialogFrame_Radiobuttons<TEnum, TItem> : CDialogFrame where TItem : class
  {
    private ObbeNex.Controls.RadioButton.MFRadioButtonGroup _Radio;
    private TEnum _Typ;
    /// <summary>
    /// Created on first access. _Radio is assigned before GetRadioIndex runs, so that method's own
    /// read of m_Radio gets this instance and does not create a second one. ItemsSource must be set
    /// before the index lookup; a type with no matching item gives index -1.
    /// </summary>
    protected ObbeNex.Controls.RadioButton.MFRadioButtonGroup m_Radio
    {
      get
      {
        if (_Radio == null)
        {
          _Radio = new RadioButtonGroup_DlgFrame<TEnum, TItem>(this);
          _Radio.CheckedChanged += Radio_CheckedChanged;
          _Radio.ItemsSource = GetData();
          _Radio.SelectedIndex = GetRadioIndex(m_Typ);
        }
        return _Radio;
      }

    }
    public event EventHandler<TEnum> TypChanged;
    /// <summary>
    /// Setting an equal value does nothing. _Typ is stored before SelectedIndex changes, so a
    /// CheckedChanged raised by that change finds the value equal and stops; TypChanged then fires
    /// once, followed by UpdateControls.
    /// </summary>
    public TEnum m_Typ
    {
      get
      {
        return _Typ;
      }
      set
      {
        if (!IsEqual(_Typ, value))
        {
          _Typ = value;
          int Index = GetRadioIndex(value);
          if(m_Radio.SelectedIndex != Index)
          {
          m_Radio.SelectedIndex = Index;
        }
          TypChanged?.Invoke(this, value);
          UpdateControls();
        }
      }

    }
    /// <summary>
    /// The initial value is stored directly, so TypChanged does not fire for it.
    /// </summary>
    public CDialogFrame_Radiobuttons(TEnum _InitialTyp, string _FrameTitle = "") : base(_FrameTitle)
    {
      _Typ = _InitialTyp;
    }
  protected abstract TEnum GetType(TItem Item);
    protected abstract bool IsEqual(TEnum e1, TEnum e2);

    /// <summary>
    /// Linear search through the items using IsEqual; returns -1 when no item matches.
    /// </summary>
    private int GetRadioIndex(TEnum Typ)
    {
      int i = 0;
    foreach (TItem Item in m_Radio.ItemsSource)
      {
        if (IsEqual(Typ , GetType(Item)))
        {
          return i;
        }
        i++;
      }
      return -1;

    }
    private void Radio_CheckedChanged(object sender, int Index)
    {
      TItem Item = (TItem)m_Radio.ItemsSource[Index];
      m_Typ = GetType(Item);
    }

    protected override Microsoft.Maui.Controls.View CreateContent()
    {
      return m_Radio.GetMainView();
    }
    protected abstract List<TItem> GetData();
    protected virtual void UpdateControls()
    {

    }
    /// <summary>
    /// UpdateControls runs after the container exists, so overrides can adjust controls that have
    /// already been built.
    /// </summary>
    public override CStackLayout CreateMainContainer()
    {
      CStackLayout Result = base.CreateMainContainer();
      UpdateControls();
      return Result;
    }
    /// <summary>
    /// Default: no grouping; the group header defaults to a plain label.
    /// </summary>
    public virtual string GetGroup(TItem item)
    {
      return null;
    }
    public virtual Microsoft.Maui.Controls.View CreateGroup(string strText)
    {
      return CCommon.CreateLabel(strText);
    }
  }
}
