/*
 * Page whose content frames come entirely from the current not-yet-synchronized info, which fills
 * the list with this page as parent.
 */
using System.Collections.Generic;

using PelbeRen.Base;

using ObbeNex.DocView;

namespace PelbeRen.Pages
{
    #region PageInfoUeberNochNichtSynchronisiert

    public class PageInfoUeberNochNichtSynchronisiert : CContentView
    {
        protected override void GetFrameContentList(List<CFrameContent> content)
        {
            CInfoUeberNochNichtSynchronisiert.Current.GetFrameContentList(this, content);
        }
    }

    #endregion
}
