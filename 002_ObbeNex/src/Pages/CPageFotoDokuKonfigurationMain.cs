using ObbeNex.Konfiguration;
using ObbeNex.BelleVia.ELSANIA.Konfiguration.XMLHelper;
using ObbeNex.TabBase;
using System;
using System.Collections.Generic;

using Microsoft.Maui.Controls;
using ObbeNex.Pages.ELSANIADialogs;

namespace ObbeNex.Pages
{
    /// <summary>
    /// Settings page that holds only the photo documentation tab.
    /// </summary>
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
