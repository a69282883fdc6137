/*
 * Configuration page whose only tab is the display tab added by AddTab_Anzeige.
 */
using System;
using System.Collections.Generic;
using ObbeNex.Pages;

namespace MFAnrufliste.Pages
{
    internal class PageAnruflisteKonfiguration
        : PageKonfigurationBase
    {
        protected override void AddKonfigurationTabs(List<CTabPageKonfigurationBase> Array)
        {
            AddTab_Anzeige(Array);
        }
    }
}
