/*
 * Generic list tab over a caller-supplied list of timestamped master-data items that can be
 * searched. Each time the list view gets a new item source, the items are walked in order. An
 * item's heading is shown only when its heading text differs from the heading of the item before
 * it. UpdateListView swaps in a new list and rebuilds the view from it.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.XMLHelper;

namespace ObbeNex.Pages;

public abstract class CTabHeaderCtrlItem_ListeMitZeitstempel<T> : CTabHeaderCtrlItem_ListViewMitSuche<T> where T : XmlElementStammdatenMitZeitstempel, IMatchSuchbegriff
{
  protected List<T> m_Data;
  protected PageBaseWithProgress m_Parent;

  public CTabHeaderCtrlItem_ListeMitZeitstempel( PageBaseWithProgress _Parent, List<T> _Data )
    : base("Daten", "daten.png")
  {
    m_Data = _Data;
    m_Parent = _Parent;
  }

  protected override IList<T> GetBaseDataArray()
  {
    return m_Data;
  }

  protected override CSuccessResult HabeDatenGeladen()
  {
    return CSuccessResult.OK();
  }

  protected override void OnListViewItemsSourceChange( object sender, IList<T> Data )
  {
    base.OnListViewItemsSourceChange(sender, Data);
    if (Data == null)
      return;
    // Uneven rows are needed because rows with a visible heading are taller than rows without one.
    this.m_ListView.HasUnevenRows = true;
    string str = (string) null;
    // Consecutive equal headings are collapsed; headings A, A, B, A give visible, hidden, visible,
    // visible.
    foreach (T data in (IEnumerable<T>) Data)
    {
      string ueberschriftText = data.m_UeberschriftText;
      if (str != null && str.CompareTo(ueberschriftText) == 0)
      {
        data._IstUeberschriftSichtbar = false;
      }
      else
      {
        str = ueberschriftText;
        data._IstUeberschriftSichtbar = true;
      }
    }
  }

  public void UpdateListView( List<T> _Data )
  {
    // The base rebuild fetches its items through GetBaseDataArray, so the field must be replaced
    // first.
    this.m_Data = _Data;
    base.UpdateListView();
  }
}
