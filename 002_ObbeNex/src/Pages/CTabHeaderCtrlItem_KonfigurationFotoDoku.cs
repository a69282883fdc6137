/*
 * Photo-documentation settings tab working on copies of the local photo options. It shows a mode
 * frame and a resize frame, and the resize frame is visible only in BeiBedarfVerkleinern mode.
 * OnUpdateData checks that the maximum width/height lies within 100..10000 before it writes all
 * copies back and queues the options for saving.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Data;

namespace ObbeNex.Pages;

public class CTabHeaderCtrlItem_KonfigurationFotoDoku : CTabPageKonfigurationBase
{
  private CFrameContent_FotoDokuOption_Resize m_FrameContent_FotoDokuOption_Resize;

  internal T_FotoDokuOption_Mode m_Mode = CFotoDokuOptions.Current.m_Local.m_Mode;
  internal int m_JPGQuality = CFotoDokuOptions.Current.m_Local.m_JPGQuality;
  internal int m_MaxBreiteHoehe = CFotoDokuOptions.Current.m_Local.m_MaxBreiteHoehe;


  public CTabHeaderCtrlItem_KonfigurationFotoDoku( PageKonfigurationBase _ParentContentPage )
    : base(_ParentContentPage, "FotoDoku", null)
  {
  }

  protected override void GetFrameContentList( List<CFrameContent> content )
  {
    content.Add(new CFrameContent_FotoDokuOption_Mode(this));
    content.Add(m_FrameContent_FotoDokuOption_Resize = new CFrameContent_FotoDokuOption_Resize(this, ""));
    // Must run after the resize frame has been created, because it sets visibility on that frame's
    // main view.
    ShowHideFrames();
  }

  private void ShowHideFrames()
  {
    m_FrameContent_FotoDokuOption_Resize.GetMainView().IsVisible = m_Mode == T_FotoDokuOption_Mode.BeiBedarfVerkleinern;
  }

  internal void OnModeChanged( T_FotoDokuOption_Mode e )
  {
    // Re-selecting the current mode neither marks the tab modified nor redraws it.
    if (m_Mode == e)
      return;
    m_Mode = e;
    ShowHideFrames();
    SetModified();
  }

  public override CSuccessResult OnUpdateData()
  {
    // Reads the entry whatever the mode is, so invalid text blocks saving even while the resize
    // frame is hidden; on failure nothing is written to the options.
    CSuccessResult resultEntryMaxHoehe = CCommon.GetMinMaxValue_Int(m_FrameContent_FotoDokuOption_Resize.m_EntryMaxBreiteHoehe.Text, 100, 10000, out m_MaxBreiteHoehe, "max. Breite/Höhe");
    if (!CSuccessResult.Success(resultEntryMaxHoehe))
      return resultEntryMaxHoehe;
    CFotoDokuOptions.Current.m_Local.m_Mode = m_Mode;
    CFotoDokuOptions.Current.m_Local.m_JPGQuality = m_JPGQuality;
    CFotoDokuOptions.Current.m_Local.m_MaxBreiteHoehe = m_MaxBreiteHoehe;
    m_Parent.AddForSave( CFotoDokuOptions.Current);
    return CSuccessResult.OK();
  }
}
