/*
 * Shows the sketch of one photo documentation item on a PageShowImages page, using a zoomable
 * sketch image control that starts with copies of the item's stored marking paths. No image stream
 * is supplied. Save and modified handling go through a PageOkCancelHelper, which calls
 * OnUpdateData.
 */
using ObbeNex.AcrIOReplacement;
using ObbeNex.Base;
using ObbeNex.Pages;
using PlattformSpecific.NotificationImpl;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using static Microsoft.Maui.ApplicationModel.Permissions;

namespace ObbeNex.AlmeNo;

public class PageFotoDokuSkizzeViewer : PageShowImages
{
	public XmlElement_ReSyncVonPC_FotoDoku_SingleItem m_Item;
	private PageOkCancelHelper m_OkCancelHelper;

	public const int DefaultPageWidth = 1190;
	public const int DefaultPageHeight = 1684;

	public PageFotoDokuSkizzeViewer(XmlElement_ReSyncVonPC_FotoDoku_SingleItem _Item, bool _bSupportMove = false) : base(null)
	{
		m_OkCancelHelper = new PageOkCancelHelper(this, OnUpdateData);
		m_Item = _Item;
		m_Image = new ImageWithZoom_Skizze(this, _bSupportMove);
		// Each stored path goes into a new object via CopyFrom before it is added, so the viewer's
		// path list holds its own objects rather than the item's.
		foreach (CDrawingObjectPath Path in _Item.m_XmlMarkierungen.GetList())
		{
			CDrawingObjectPath NewPath = new CDrawingObjectPath();
            NewPath.CopyFrom(Path);
			m_Image.completedPaths.Add(NewPath);
        }
	}

    public override System.IO.Stream? GetImage()
	{
		return null;
	}

    /// <summary>
    /// The OK/Cancel helper calls this back. The default does nothing and reports success, and
    /// derived pages may override it.
    /// </summary>
    protected virtual Task<CSuccessResult> OnUpdateData()
	{
		return Task.FromResult(CSuccessResult.OK());
	}

    public override void SetModified(bool bModified = true)
	{
		m_OkCancelHelper.SetModified(bModified);
	}
}
