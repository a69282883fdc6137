/*
 * Configuration page built from tabs, with OK and cancel handled through PageOkCancelHelper.
 * AddTabs asks the subclass for its configuration tabs, shows them in that order and selects the
 * first one. A tab calls SetModified when its inputs change, which marks both the tab and the
 * helper. On confirm, OnUpdateData lets each modified tab write its data and stops at the first
 * failure. Only after that does it save every CAppProperties object registered through AddForSave.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.Data;

namespace ObbeNex.Pages
{
  public abstract class CTabPageKonfigurationBase : CTabHeaderCtrlItem_FrameContentList
  {
    public PageKonfigurationBase m_Parent;

    /// <summary>
    /// Set by SetModified; OnUpdateData only asks tabs with this flag to update.
    /// </summary>
    internal bool m_bModified;

    protected CTabPageKonfigurationBase(PageKonfigurationBase _Parent, String _Title, String _IconID)
      : base(_Parent, _Title, _IconID)
    {
      this.m_Parent = _Parent;
    }

    public abstract CSuccessResult OnUpdateData();

    public void SetModified()
    {
      m_bModified = true;
      m_Parent.m_OkCancelHelper.SetModified(true);
    }
  }

  public abstract class PageKonfigurationBase : CBaseTabbedView
  {
    internal PageOkCancelHelper m_OkCancelHelper;
    private CTabHeaderCtrlItem_KonfigurationAnzeige? m_TabKonfigurationAnzeige;
    private CTabHeaderCtrlItem_KonfigurationFotoDoku? m_TabKonfigurationFotoDoku;

    /// <summary>
    /// Properties saved after all modified tabs succeed; AddForSave keeps each instance only once.
    /// </summary>
    private List<CAppProperties> m_PropertiesForSave = new List<CAppProperties>();

    protected abstract void AddKonfigurationTabs(List<CTabPageKonfigurationBase> Array);

    public PageKonfigurationBase()
    {
      m_OkCancelHelper = new PageOkCancelHelper(this, OnUpdateData);
    }

    protected async Task<CSuccessResult> OnUpdateData()
    {
      foreach (CTabPageKonfigurationBase tab in m_TabArray)
      {
        if (tab.m_bModified)
        {
		  var result = tab.OnUpdateData();
          // The early return skips the save loop, so none of the registered properties is saved
          // when a tab rejects its data.
          if (!CSuccessResult.Success(result))
          {
            return result;
          }
        }
      }

      foreach (CAppProperties property in m_PropertiesForSave)
      {
        await property.SaveAsync();
      }

      return CSuccessResult.OK();
    }

    protected void AddTab_Anzeige(List<CTabPageKonfigurationBase> Array)
    {
      // The tab object is created once and reused when AddTabs runs again.
      if (m_TabKonfigurationAnzeige == null)
      {
        m_TabKonfigurationAnzeige = new CTabHeaderCtrlItem_KonfigurationAnzeige(this);
      }
      Array.Add(m_TabKonfigurationAnzeige);
    }

    protected void AddTab_FotoDoku(List<CTabPageKonfigurationBase> Array)
    {
      if (m_TabKonfigurationFotoDoku == null)
      {
        m_TabKonfigurationFotoDoku = new CTabHeaderCtrlItem_KonfigurationFotoDoku(this);
      }
      Array.Add(m_TabKonfigurationFotoDoku);
    }

    private List<CTabPageKonfigurationBase> m_TabArray = new List<CTabPageKonfigurationBase>();

    protected override CTabHeaderCtrlItem? AddTabs(List<CTabHeaderCtrlItem> Array)
    {
      // Cleared first so that a repeated AddTabs call does not duplicate tabs in the list that
      // OnUpdateData walks.
      m_TabArray.Clear();
      AddKonfigurationTabs(m_TabArray);
      foreach (CTabHeaderCtrlItem tab in m_TabArray)
      {
        Array.Add(tab);
      }
      if (Array.Count == 0) { return null; }
      return Array[0];
    }

    public override string GetPageSubTitle()
    {
      return "Konfiguration";
    }

    public void AddForSave(CAppProperties Property)
    {
      if (m_PropertiesForSave.IndexOf(Property) < 0)
      {
        m_PropertiesForSave.Add(Property);
      }
    }
  }
}
