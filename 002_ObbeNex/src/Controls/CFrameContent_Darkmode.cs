/*
 * Configuration-page section titled "Design" that holds the dark-mode radio frame tied to the
 * given configuration tab.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace ObbeNex.Controls
{
  public class CFrameContent_Darkmode : CFrameContent
  {
    CDialogFrame_DarkMode m_Auswahl;
    CTabHeaderCtrlItem_KonfigurationAnzeige m_Parent;
    public CFrameContent_Darkmode(CTabHeaderCtrlItem_KonfigurationAnzeige _Parent) : base(_Parent.m_ParentContentPage, "Design")
    {
      m_Parent = _Parent;
      m_Auswahl = new CDialogFrame_DarkMode(_Parent);

    }
    protected override global::Microsoft.Maui.Controls.View CreateContent()
    {
      // Uses the frame's bare container rather than CreateMainView, so no border from CDialogFrame
      // is added.
      return m_Auswahl.CreateMainContainer().GetMainView();
    }
  }


}
