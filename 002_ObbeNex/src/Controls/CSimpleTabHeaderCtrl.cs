/*
 * Tab header whose items each carry an Action, which OnShow runs after a null check, and each item
 * passes null as the second base argument. The control copies the item list into a list of the
 * base item type for CTabHeaderCtrl.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ObbeNex.Controls
{
    public class CSimpleTabHeaderCtrlItem :
        CTabHeaderCtrlItem
    {
        Action m_Action;
        public CSimpleTabHeaderCtrlItem(string _Name,
                                        Action _action) : base(_Name, null)
        {
            m_Action = _action;
        }
        public override void OnShow()
        {
            m_Action?.Invoke();
        }
    }
    public class CSimpleTabHeaderCtrl : CTabHeaderCtrl
    {
        public CSimpleTabHeaderCtrl(List<CSimpleTabHeaderCtrlItem> _TabArray,
                              CSimpleTabHeaderCtrlItem _CurTab,
                              ObbeNex.Pages.PageBaseWithProgress _Parent,
                              T_ShowTabAs _ShowTab = T_ShowTabAs.Text) :
            base(_TabArray.Cast<CTabHeaderCtrlItem>().ToList(), _CurTab, _Parent, _ShowTab)
        { }
    }
}
