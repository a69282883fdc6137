/*
 * Builds titled dialog frames with an optional border, plus a radio-button frame for choosing the
 * light or dark design mode. CDialogFrame builds one Border around a stack of title label and
 * subclass content on the first GetMainView or CreateMainView call, and later calls return that
 * same view. CBackgroundForegroundDesignModeItem gives each design-mode enum value a display text
 * and works out whether dark mode is active from the program configuration and the OS theme.
 * CDialogFrame_DarkMode passes those items to the radio frame and writes each selection back to
 * its parent configuration tab, marking that tab modified.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Collections.Generic;

using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;


namespace ObbeNex.Controls
{
  public abstract class CDialogFrame
  {
    public CDialogFrame(string _FrameTitle = "")
    {
      m_FrameTitle = _FrameTitle;
    }
    private string m_FrameTitle;

    public CLabel m_TitleCtrl;
    /// <summary>
    /// When true, CreateMainView gives the border a rounded blue stroke, margin and padding; it
    /// only takes effect if set before the view is first built.
    /// </summary>
    protected bool m_bShowRahmen = true;
    /// <summary>
    /// Kept separately so a visibility set before the view exists is applied when CreateMainView
    /// builds it.
    /// </summary>
    private bool m_bIsVisible = true;
    /// <summary>
    /// Cached outer view; null until CreateMainView runs and not rebuilt afterwards.
    /// </summary>
    protected Microsoft.Maui.Controls.View m_MainFrm;

    protected abstract Microsoft.Maui.Controls.View CreateContent();

    public bool IsVisible {
      get { return m_bIsVisible; }
      set {
        m_bIsVisible = value;
        if (m_MainFrm != null)
        {
          m_MainFrm.IsVisible = value;
        }
      }
    }

    public virtual CLabel CreateUeberschrift()
    {
      return CCommon.CreateLabel(GetTitle());
    }
    /// <summary>
    /// Builds a new title label and new content on each call and stores the label in m_TitleCtrl;
    /// an empty title hides the label so only the content shows.
    /// </summary>
    public virtual CStackLayout CreateMainContainer()
    {
      m_TitleCtrl = CreateUeberschrift();
      if (string.IsNullOrEmpty(m_TitleCtrl.Text))
      {
        m_TitleCtrl.IsVisible = false;
      }
      CStackLayout Container = new CStackLayout();
      Microsoft.Maui.Controls.View ctrl = CreateContent();
      ctrl.Margin = PageBaseWithProgress.MainMargin;
      Container.Add(m_TitleCtrl, ctrl);
      return Container;
    }
    /// <summary>
    /// Returns the cached border if there is one, so changes to m_bShowRahmen or to the content
    /// after the first call do not show.
    /// </summary>
    public virtual Microsoft.Maui.Controls.View CreateMainView()
    {
      if (m_MainFrm == null)
      {
        Microsoft.Maui.Controls.Border border = new Microsoft.Maui.Controls.Border();
        m_MainFrm = border;
        m_MainFrm.IsVisible = m_bIsVisible;
        border.Content = CreateMainContainer().GetMainView();
        border.BackgroundColor = MFColors.m_ColorWindowBackground;
        if (m_bShowRahmen)
        {
          border.Stroke = MFColors.m_MFBlau;
          border.StrokeShape = new RoundRectangle
          {
            CornerRadius = 5
          };
          border.StrokeThickness = 1;
          border.Margin = 8;
          border.Padding = 3;
        }
      }
      return m_MainFrm;
    }
    public virtual Microsoft.Maui.Controls.View GetMainView()
    {
      if (m_MainFrm == null) {
        CreateMainView();
      }
      return m_MainFrm;
    }
    protected virtual string GetTitle()
    {
      return m_FrameTitle;
    }
  }

 public class CBackgroundForegroundDesignModeItem
  {
    public string m_Name;

    public T_BackgroundForegroundDesignMode m_Typ;
    public CBackgroundForegroundDesignModeItem(T_BackgroundForegroundDesignMode _Typ)
    {
      m_Name = GetAsText(_Typ);
      m_Typ = _Typ;
    }

    public override string ToString()
    {
      return m_Name;
    }

    /// <summary>
    /// WieOS follows the stored OS flag; any value outside the three known modes counts as light.
    /// </summary>
    public static bool IstDarkmode()
    {
      switch (CProgrammKonfigurationBase.m_BackgroundForegroundDesignMode)
      {
        default: return false;
        case T_BackgroundForegroundDesignMode.WieOS: return COSDesignHelper.m_bOSIsDark;
        case T_BackgroundForegroundDesignMode.ImmerHell: return false;
        case T_BackgroundForegroundDesignMode.ImmerDunkel: return true;
      }
    }

    /// <summary>
    /// Both an unspecified theme and any unknown theme are described as falling back to "Hell".
    /// </summary>
    public static string GetGeraeteeinstellungDarkModeAlsText()
    {
      switch (COSDesignHelper.GetSafeAppTheme())
      {
        default: return "Unbekanntes Geräte-Design-Thema. Es wird \"Hell\" verwendet.";
        case Microsoft.Maui.ApplicationModel.AppTheme.Unspecified: return "Keine Geräteunterstützung. Es wird \"Hell\" verwendet.";
        case Microsoft.Maui.ApplicationModel.AppTheme.Light: return "Gerät ist auf \"Hell\" eingestellt.";
        case Microsoft.Maui.ApplicationModel.AppTheme.Dark: return "Gerät ist auf \"Dunkel\" eingestellt.";
      }
    }

    public static string GetAsText(T_BackgroundForegroundDesignMode Typ)
    {
      switch (Typ)
      {
        default: return "unbekannt";
        // The WieOS entry adds the current device setting as a second line of text.
        case T_BackgroundForegroundDesignMode.WieOS: return "Wie Geräteeinstellung" + "\n" + GetGeraeteeinstellungDarkModeAlsText();
        case T_BackgroundForegroundDesignMode.ImmerHell: return "immer \"Hell\"";
        case T_BackgroundForegroundDesignMode.ImmerDunkel: return "immer \"Dunkel\"";
      }
    }
    /// <summary>
    /// Steps through the enum by numeric value from WieOS to ImmerDunkel, so every value in that
    /// range gets an item, in numeric order.
    /// </summary>
    public static List<CBackgroundForegroundDesignModeItem> GetListe()
    {
      List<CBackgroundForegroundDesignModeItem> lst = new List<CBackgroundForegroundDesignModeItem>();
      for (T_BackgroundForegroundDesignMode i = T_BackgroundForegroundDesignMode.WieOS; i <= T_BackgroundForegroundDesignMode.ImmerDunkel; i++)
      {
        lst.Add(new CBackgroundForegroundDesignModeItem(i));
      }
      return lst;
    }
  }


public class CDialogFrame_DarkMode : CDialogFrame_Radiobuttons<T_BackgroundForegroundDesignMode, CBackgroundForegroundDesignModeItem>
  {
  private ObbeNex.Pages.CTabHeaderCtrlItem_KonfigurationAnzeige m_Parent;
    /// <summary>
    /// Starts with the mode currently stored in the program configuration.
    /// </summary>
    public CDialogFrame_DarkMode(ObbeNex.Pages.CTabHeaderCtrlItem_KonfigurationAnzeige _Parent) : base(ObbeNex.Base.CProgrammKonfigurationBase.m_BackgroundForegroundDesignMode, "")
    {
      m_Parent = _Parent;
      this.TypChanged += OnTypChanged;
    }
    /// <summary>
    /// Only the parent tab's copy of the mode changes here; the configuration value itself is not
    /// written.
    /// </summary>
    private void OnTypChanged(object sender, T_BackgroundForegroundDesignMode e)
    {
      m_Parent.m_BackgroundForegroundDesignMode = e;
      m_Parent.SetModified();
    }
protected override List<CBackgroundForegroundDesignModeItem> GetData()
    {
      return CBackgroundForegroundDesignModeItem.GetListe();
    }
    protected override T_BackgroundForegroundDesignMode GetType(CBackgroundForegroundDesignModeItem Item)
    {
      return Item.m_Typ;
    }
  protected override bool IsEqual(T_BackgroundForegroundDesignMode e1, T_BackgroundForegroundDesignMode e2)
  {
    return e1 == e2;
  }
  }
}
