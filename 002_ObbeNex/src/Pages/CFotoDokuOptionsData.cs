/*
 * Holds the photo-documentation options and the controls that edit them. A mode picks either
 * original size or reduced data size. Each option set is stored as three integer application
 * properties: mode, JPEG quality and maximum width/height. A radio-button frame reports the chosen
 * mode to the configuration tab. A resize frame maps the quality range 25..100 onto a 0..100
 * slider and offers an entry for the maximum width/height. The options object is created and
 * loaded on first access and holds a local set and a web-server set, told apart by key prefix.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.Data;
using ObbeNex.DocView;

namespace ObbeNex.Pages;

public class CFotoDokuOption_ModeItem
{
  public string m_Name;
  public T_FotoDokuOption_Mode m_Typ;

  public CFotoDokuOption_ModeItem( T_FotoDokuOption_Mode _Typ )
  {
    // Enum values that GetAsText does not handle are shown as "unbekannt".
    m_Name = GetAsText(_Typ);
    m_Typ = _Typ;
  }

  public override string ToString()
  {
    return m_Name;
  }

  public static string GetAsText( T_FotoDokuOption_Mode Typ )
  {
    switch (Typ)
    {
      case T_FotoDokuOption_Mode.Originalgroesse:
        return "Originalgröße";
      case T_FotoDokuOption_Mode.BeiBedarfVerkleinern:
        return "Datengröße reduzieren";
      default:
        return "unbekannt";
    }
  }

  public static List<CFotoDokuOption_ModeItem> GetListe()
  {
    List<CFotoDokuOption_ModeItem> modeItemList = new List<CFotoDokuOption_ModeItem>();
    // Steps the enum with ++ from the first to the last handled value, so the list holds every
    // underlying value in that range in numeric order, and nothing outside it.
    for (T_FotoDokuOption_Mode _Typ = T_FotoDokuOption_Mode.Originalgroesse; _Typ <= T_FotoDokuOption_Mode.BeiBedarfVerkleinern; ++_Typ)
      modeItemList.Add(new CFotoDokuOption_ModeItem(_Typ));
    return modeItemList;
  }
}

/// <summary>
/// Radio-button frame whose initial selection is the parent tab's working m_Mode.
/// </summary>
public class CDialogFrame_FotoDokuOption_Mode : CDialogFrame_Radiobuttons<T_FotoDokuOption_Mode, CFotoDokuOption_ModeItem>
{
  private CTabHeaderCtrlItem_KonfigurationFotoDoku m_Parent;

  public CDialogFrame_FotoDokuOption_Mode( CTabHeaderCtrlItem_KonfigurationFotoDoku _Parent )
    : base(_Parent.m_Mode, "")
  {
    m_Parent = _Parent;
    // Passes each selection to the parent tab, which ignores unchanged values and otherwise shows
    // or hides the resize frame and marks the tab modified.
    TypChanged += new EventHandler<T_FotoDokuOption_Mode>(OnModeChanged);
  }

  private void OnModeChanged( object sender, T_FotoDokuOption_Mode e )
  {
    m_Parent.OnModeChanged(e);
  }

  protected override List<CFotoDokuOption_ModeItem> GetData()
  {
    return CFotoDokuOption_ModeItem.GetListe();
  }

  protected override T_FotoDokuOption_Mode GetType( CFotoDokuOption_ModeItem Item )
  {
    return Item.m_Typ;
  }

  protected override bool IsEqual( T_FotoDokuOption_Mode e1, T_FotoDokuOption_Mode e2 )
  {
    return e1 == e2;
  }
}

public class CFrameContent_FotoDokuOption_Mode : CFrameContent
{
  private CDialogFrame_FotoDokuOption_Mode m_Auswahl;
  private CTabHeaderCtrlItem_KonfigurationFotoDoku m_Parent;

  public CFrameContent_FotoDokuOption_Mode( CTabHeaderCtrlItem_KonfigurationFotoDoku _Parent )
    : base(_Parent.m_ParentContentPage, "Fotos")
  {
    m_Parent = _Parent;
    // The radio frame is built here, but its view is only created when CreateContent runs.
    m_Auswahl = new CDialogFrame_FotoDokuOption_Mode(_Parent);
  }

  protected override View CreateContent()
  {
    return m_Auswahl.CreateMainContainer().GetMainView();
  }
}

internal class CFrameContent_FotoDokuOption_Resize : CFrameContent
{
  private CTabHeaderCtrlItem_KonfigurationFotoDoku m_Parent;
  private List<CTextanzeigeFesteGroesse> m_FesteGroessen;
  /// <summary>
  /// Valid JPEG quality range; slider position 0 stands for m_Minimum and 100 for m_Maximum.
  /// </summary>
  private int m_Minimum = 25;
  private int m_Maximum = 100;
  private CLabel m_LabelSliderValue;
  private Slider slider;
  /// <summary>
  /// Internal because the parent tab reads its Text in OnUpdateData; it stays null until
  /// CreateContent has run.
  /// </summary>
  internal CMyEntry m_EntryMaxBreiteHoehe;

  public CFrameContent_FotoDokuOption_Resize( CTabHeaderCtrlItem_KonfigurationFotoDoku _Parent, string _FrameTitle = "" )
    : base(_Parent.m_ParentContentPage, _FrameTitle)
  {
    m_Parent = _Parent;
  }

  protected override View CreateContent()
  {
    m_LabelSliderValue = CCommon.CreateTextLabel("100%");
    slider = new Slider() { HorizontalOptions = LayoutOptions.FillAndExpand, ThumbColor = MFColors.m_MFBlau, MinimumTrackColor = MFColors.m_MFBlau, MaximumTrackColor = MFColors.m_ColorForeground, Minimum = 0.0, Maximum = 100.0, VerticalOptions = LayoutOptions.CenterAndExpand };
    // The handler is attached before Value is set, so setting the initial value already runs
    // OnSliderValueChanged, which updates the percent label and clamps a stored quality outside
    // 25..100.
    slider.ValueChanged += new EventHandler<ValueChangedEventArgs>(OnSliderValueChanged);
    slider.Value = this.CalcValueForSlider(this.m_Parent.m_JPGQuality);
    m_EntryMaxBreiteHoehe = CCommon.CreateEntry(string.Format("{0}", m_Parent.m_MaxBreiteHoehe));
    CMyEntry cmyEntry = m_EntryMaxBreiteHoehe;
    // Any edit only marks the tab modified; the text is parsed and range-checked later, in the
    // parent's OnUpdateData.
    cmyEntry.TextChanged += 
      ( object o, TextChangedEventArgs e) => 
        {
          m_Parent.SetModified();
        };
    CGrid cgrid = new CGrid()
    {
      HorizontalOptions = LayoutOptions.FillAndExpand,
      VerticalOptions = LayoutOptions.FillAndExpand
    };
    cgrid.RowDefinitions.Add(new RowDefinition()
    {
      Height = new GridLength(1.0, GridUnitType.Star)
    });
    // Two auto-sized columns around a star column that takes the remaining width.
    cgrid.ColumnDefinitions.Add(new ColumnDefinition()
    {
      Width = new GridLength(1.0, GridUnitType.Auto)
    });
    cgrid.ColumnDefinitions.Add(new ColumnDefinition()
    {
      Width = new GridLength(1.0, GridUnitType.Star)
    });
    cgrid.ColumnDefinitions.Add(new ColumnDefinition()
    {
      Width = new GridLength(1.0, GridUnitType.Auto)
    });
    int column = 0;
    int row = 0;
    cgrid.Add(CCommon.CreateTextLabel("Qualität"), row++, column);
    cgrid.Add( slider, row++, column);
    cgrid.Add( m_LabelSliderValue, row++, column);
    ++column;
    row = 0;
    cgrid.Add( CCommon.CreateTextLabel("max. Breite/Höhe"), row++, column);
    cgrid.Add( m_EntryMaxBreiteHoehe, row++, column);
    cgrid.Add( CCommon.CreateTextLabel("Pixel"), row++, column);
    return (View) cgrid;
  }

  /// <summary>
  /// Maps a quality onto the slider, taking the points as (25, 0) and (100, 100), then clamps to
  /// 0..100; quality 80 gives about 73.33.
  /// </summary>
  private double CalcValueForSlider( int val )
  {
    double y = CLineareInterpolation.Calc(val, this.m_Minimum, 0.0, this.m_Maximum, 100.0);
    if (y < 0.0)
      return 0.0;
    return y > 100.0 ? 100.0 : y;
  }

  /// <summary>
  /// Reverse mapping, rounded by adding 0.5 before truncating and clamped to 25..100; slider 73.33
  /// gives 80, slider 50 gives 62.5 + 0.5, truncated to 63.
  /// </summary>
  private int CalcValueForResult( double val )
  {
    int num = (int) (0.5 + CLineareInterpolation.Calc(val, 0.0, (double) this.m_Minimum, 100.0, (double) this.m_Maximum));
    if (num < this.m_Minimum)
      return this.m_Minimum;
    return num > this.m_Maximum ? this.m_Maximum : num;
  }

  private void OnSliderValueChanged( object sender, ValueChangedEventArgs e )
  {
    int calcValueForResult = this.CalcValueForResult(e.NewValue);
    // Writes back and marks modified only on a real change, so the initial value set in
    // CreateContent does not mark the tab modified for a quality that maps back to itself.
    if (calcValueForResult != this.m_Parent.m_JPGQuality)
    {
      this.m_Parent.m_JPGQuality = calcValueForResult;
      this.m_Parent.SetModified();
    }
    this.m_LabelSliderValue.Text = string.Format(" {0}%", calcValueForResult);
  }
}

/// <summary>
/// One set of photo options stored as integer properties whose keys carry strZusatzKey as a prefix,
/// so several sets can live in one property store; the defaults are mode 0, size 1500 and quality
/// 80.
/// </summary>
public class CFotoDokuOptionsData
{
  private CAppPropertyInteger m_PropMode;
  private CAppPropertyInteger m_PropMaxBreiteHoehe;
  private CAppPropertyInteger m_PropJPGQuality;

  public T_FotoDokuOption_Mode m_Mode
  {
    get
    {
      // Plain cast with no range check; a stored integer that matches no enum member becomes an
      // unnamed enum value.
      return (T_FotoDokuOption_Mode) m_PropMode.m_Value;
    }
    set
    {
      m_PropMode.m_Value = (int)value;
    }
  }

  public int m_JPGQuality
  {
    get
    {
      return this.m_PropJPGQuality.m_Value;
    }
    set
    {
      this.m_PropJPGQuality.m_Value = value;
    }
  }

  public int m_MaxBreiteHoehe
  {
    get
    {
      return this.m_PropMaxBreiteHoehe.m_Value;
    }
    set
    {
      this.m_PropMaxBreiteHoehe.m_Value = value;
    }
  }

  public CFotoDokuOptionsData( CAppProperties Parent, string strZusatzKey )
  {
    m_PropMode = new CAppPropertyInteger(Parent, strZusatzKey + "Mode", 0);
    m_PropMaxBreiteHoehe = new CAppPropertyInteger(Parent, strZusatzKey + "Hoehe", 1500);
    m_PropJPGQuality = new CAppPropertyInteger(Parent, strZusatzKey + "Quality", 80);
  }

  public void CopyFrom( CFotoDokuOptionsData Other )
  {
    this.m_Mode = Other.m_Mode;
    this.m_JPGQuality = Other.m_JPGQuality;
    this.m_MaxBreiteHoehe = Other.m_MaxBreiteHoehe;
  }

  /// <summary>
  /// Quality and size are compared only in BeiBedarfVerkleinern mode; two Originalgroesse sets with
  /// qualities 80 and 60 count as equal.
  /// </summary>
  public bool IsEqual( CFotoDokuOptionsData Other )
  {
    if (this.m_Mode != Other.m_Mode)
      return false;
    if (this.m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern)
    {
      if (this.m_JPGQuality != Other.m_JPGQuality)
        return false;
      if (this.m_MaxBreiteHoehe != Other.m_MaxBreiteHoehe)
        return false;
    }
    return true;
  }
}

public class CFotoDokuOptions : CAppProperties
{
  /// <summary>
  /// Lazy&lt;T&gt; builds the instance on the first read of Current and returns that one instance
  /// on every read after that.
  /// </summary>
  private static Lazy<CFotoDokuOptions> _Current = new Lazy<CFotoDokuOptions>(CreateCurrent);
  public CFotoDokuOptionsData m_Local;
  public CFotoDokuOptionsData m_LastWebServer;

  public static CFotoDokuOptions Current
  {
    get
    {
      return _Current.Value;
    }
  }

  private static CFotoDokuOptions CreateCurrent()
  {
    CFotoDokuOptions fotoDokuOptions = new CFotoDokuOptions();
    // Loads the stored values at creation, so callers of Current never see unloaded defaults.
    fotoDokuOptions.LoadNow();
    return fotoDokuOptions;
  }

  private CFotoDokuOptions() : base("FotoDokuOptions")
  {
    m_Local = new CFotoDokuOptionsData(this, "");
    // Web-server keys are "WebServer_Mode", "WebServer_Hoehe" and "WebServer_Quality", next to the
    // unprefixed local keys in the same "FotoDokuOptions" store.
    m_LastWebServer = new CFotoDokuOptionsData(this, "WebServer_");
  }
}
