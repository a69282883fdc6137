/*
 * Display settings tab with a text-size slider plus preset buttons, and a dark-mode frame. The tab
 * edits working copies of two static configuration values. OnUpdateData writes them back and
 * queues the program configuration for saving. The slider frame maps the size range 50..200 onto
 * slider positions 0..100. Each preset button sets the slider, and the slider's change handler
 * updates the parent's copy and the sample text.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;

namespace ObbeNex.Pages;

public class CTabHeaderCtrlItem_KonfigurationAnzeige : CTabPageKonfigurationBase
{
  private CFrameContent_MitTextgroesseSlider m_FrameContent_MitSlider;
  private CFrameContent_Darkmode m_FrameContent_DarkMode;

  /// <summary>
  /// Working copies are taken when the tab is constructed; edits stay here until OnUpdateData
  /// copies them back.
  /// </summary>
  internal int m_ProzentFaktorAnzeigeGroesse = CProgrammKonfigurationBase.m_ProzentFaktorAnzeigeGroesse;
  internal T_BackgroundForegroundDesignMode m_BackgroundForegroundDesignMode = CProgrammKonfigurationBase.m_BackgroundForegroundDesignMode;

  public CTabHeaderCtrlItem_KonfigurationAnzeige( PageKonfigurationBase _ParentContentPage )
    : base(_ParentContentPage, "Anzeige", null)
  {
  }

  protected override void GetFrameContentList( List<CFrameContent> content )
  {
    // Text size may range from 50 % to 200 %.
    m_FrameContent_MitSlider = new CFrameContent_MitTextgroesseSlider(this, m_ProzentFaktorAnzeigeGroesse, 50, 200, "Textdarstellung");
    m_FrameContent_DarkMode = new CFrameContent_Darkmode(this);
    content.Add(m_FrameContent_MitSlider);
    content.Add(m_FrameContent_DarkMode);
  }

  public override CSuccessResult OnUpdateData()
  {
    CProgrammKonfigurationBase.m_ProzentFaktorAnzeigeGroesse = m_ProzentFaktorAnzeigeGroesse;
    CProgrammKonfigurationBase.m_BackgroundForegroundDesignMode = m_BackgroundForegroundDesignMode;
    // Only queues the configuration object; saving it is left to the parent page.
    m_Parent.AddForSave( CProgrammKonfigurationBase.Current );
    return CSuccessResult.OK();
  }

  /// <summary>
  /// Preset button whose caption shows the factor and name, rendered in a font that base size 16
  /// scaled by that factor yields.
  /// </summary>
  private class CTextSizeButton : CStartButton
  {
    private int m_FontFaktor;

    public CTextSizeButton( CTextanzeigeFesteGroesse Item, T_StartAction _StartAction )
      : base(string.Format("{0}% {1}", Item.m_Faktor, Item.m_Text), _StartAction)
    {
      m_FontFaktor = Item.m_Faktor;
    }

    protected override int GetFontSize()
    {
      return CProgrammKonfigurationBase.GetAnzeigeGroesse(16, m_FontFaktor);
    }

    public override View CreateMainView( View OtherMainContent )
    {
      View view = base.CreateMainView(OtherMainContent);
      m_Label.VerticalTextAlignment = TextAlignment.Center;
      m_Label.VerticalOptions = LayoutOptions.CenterAndExpand;
      return view;
    }
  }

  private class CFrameContent_MitTextgroesseSlider : CFrameContent
  {
    private int m_Current;
    private int m_Minimum;
    private int m_Maximum;
    private CTabHeaderCtrlItem_KonfigurationAnzeige m_Parent;
    private List<CTextanzeigeFesteGroesse> m_FesteGroessen;
    private CLabel m_LabelSliderValue;
    private CLabel m_LabelSampleText;
    private Slider slider;

    public CFrameContent_MitTextgroesseSlider( CTabHeaderCtrlItem_KonfigurationAnzeige _Parent, int _Current, int _Minimum, int _Maximum, string _FrameTitle = "" )
      : base(_Parent.m_ParentContentPage, _FrameTitle)
    {
      m_Parent = _Parent;
      m_Current = _Current;
      m_Minimum = _Minimum;
      m_Maximum = _Maximum;
      // All presets lie inside 50..200, so they map to slider positions 0, 16.67, 33.33, 50 and
      // 66.67.
      m_FesteGroessen = new List<CTextanzeigeFesteGroesse>();
      m_FesteGroessen.Add(new CTextanzeigeFesteGroesse(50, "klein"));
      m_FesteGroessen.Add(new CTextanzeigeFesteGroesse(75, "kleiner"));
      m_FesteGroessen.Add(new CTextanzeigeFesteGroesse(100, "normal"));
      m_FesteGroessen.Add(new CTextanzeigeFesteGroesse(125, "größer"));
      m_FesteGroessen.Add(new CTextanzeigeFesteGroesse(150, "groß"));
    }

    protected override View CreateContent()
    {
      m_LabelSampleText = CCommon.CreateTextLabel("Textbeispiel");
      m_LabelSampleText.HorizontalOptions = LayoutOptions.CenterAndExpand;
      m_LabelSampleText.HorizontalTextAlignment = TextAlignment.Center;
      m_LabelSliderValue = CCommon.CreateTextLabel("100%");
      m_LabelSliderValue.HorizontalOptions = LayoutOptions.End;
      slider = new Slider() { 
        HorizontalOptions = LayoutOptions.FillAndExpand, 
        ThumbColor = MFColors.m_MFBlau, 
        MinimumTrackColor = MFColors.m_MFBlau, 
        MaximumTrackColor = MFColors.m_ColorForeground, 
        Minimum = 0.0, Maximum = 100.0, 
        VerticalOptions = LayoutOptions.CenterAndExpand 
      };
      slider.ValueChanged += new EventHandler<ValueChangedEventArgs>(OnSliderValueChanged);
      // The handler is already attached, so this initial value also sets the percent label and the
      // sample font.
      slider.Value = CalcValueForSlider(m_Current);
      CStackLayout cstackLayout = new CStackLayout()
      {
        Orientation = StackOrientation.Horizontal,
        HorizontalOptions = LayoutOptions.FillAndExpand
      };
      cstackLayout.Add(slider, m_LabelSliderValue);
      CStackLayout cstackLayout2 = new CStackLayout()
      {
        Orientation = StackOrientation.Vertical
      };
      cstackLayout2.Add(cstackLayout.GetMainView(), m_LabelSampleText);
      foreach (CTextanzeigeFesteGroesse item in m_FesteGroessen)
      {
        // Each lambda captures its own foreach item, so a click moves the slider to that button's
        // factor; the resulting ValueChanged updates the parent just as dragging does.
        CTextSizeButton ctextSizeButton = new CTextSizeButton(item, delegate
         {
          this.slider.Value = this.CalcValueForSlider(item.m_Faktor);
        });
        cstackLayout2.Add(ctextSizeButton.GetMainView());
      }
      return cstackLayout2.GetMainView();
    }

    private double CalcValueForSlider( int val )
    {
      // Linear from (m_Minimum, 0) to (m_Maximum, 100), clamped; factor 125 gives (125 - 50) / 150
      // * 100 = 50.
      double y = CLineareInterpolation.Calc(val, m_Minimum, 0.0, m_Maximum, 100.0);
      if (y < 0.0)
        return 0.0;
      return y > 100.0 ? 100.0 : y;
    }

    private int CalcValueForResult( double val )
    {
      // Reverse mapping with rounding by adding 0.5; slider 50 gives 125.
      int num = (int) (0.5 + CLineareInterpolation.Calc(val, 0.0, m_Minimum, 100.0, m_Maximum));
      if (num < m_Minimum)
        return m_Minimum;
      return num > m_Maximum ? m_Maximum : num;
    }

    private void OnSliderValueChanged( object sender, ValueChangedEventArgs e )
    {
      int anzeigeGroesse = CalcValueForResult(e.NewValue);
      if (anzeigeGroesse != m_Parent.m_ProzentFaktorAnzeigeGroesse)
      {
        m_Parent.m_ProzentFaktorAnzeigeGroesse = anzeigeGroesse;
        m_Parent.SetModified();
      }
      m_LabelSliderValue.Text = string.Format(" {0}%", m_Parent.m_ProzentFaktorAnzeigeGroesse);
      // Previews the chosen size on the sample text with the same base size 16 used by the preset
      // buttons.
      m_LabelSampleText.FontSize = CProgrammKonfigurationBase.GetAnzeigeGroesse(16, m_Parent.m_ProzentFaktorAnzeigeGroesse);
    }

    public int m_CurrentSelectedValue()
    {
      // Reads the slider directly, so it works only after CreateContent has created it.
      return this.CalcValueForResult(this.slider.Value);
    }
  }
}
