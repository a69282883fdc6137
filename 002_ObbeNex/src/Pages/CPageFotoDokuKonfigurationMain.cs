/*
 * Configuration page whose only tabs are the photo documentation ones, added through the base
 * page's helper.
 */
using System;
using System.Collections.Generic;

using Microsoft.Maui.Controls;

namespace ObbeNex.Pages
{
    public class CPageFotoDokuKonfigurationMain : PageKonfigurationBase
    {
        public CPageFotoDokuKonfigurationMain() : base()
        {
        }

        protected override void AddKonfigurationTabs(List<CTabPageKonfigurationBase> Array)
        {
            AddTab_FotoDoku(Array);
        }
    }
}
