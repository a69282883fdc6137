/*
 * Declares a download starter taking a parent page and a subdirectory list, plus a query whether a
 * download exists.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using Microsoft.Maui.Layouts;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace ObbeNex.Pages
{
    public interface ICreateDownloadPage
    {
        void StarteDownload(PageBaseWithProgress Parent, List<string> CurSubDir);
        bool HasDownload();
    }
}
