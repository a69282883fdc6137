/*
 * Menu dialog without an OK button. Its PostAddMenuItems removes each text label that is directly
 * followed by another text label.
 */
using ObbeNex.Controls;
namespace ObbeNex.Base;

public class CDialogMenuCtrl : CDialogBaseCtrl
{
	public CDialogMenuCtrl(string _Title = "Menü" ) : base(_Title, true)
	{
	}

	static bool IstEchtesTextLabel(IView vw)
	{
		if(vw is LabelButton)
			return false;

		return vw is CLabel;
	}

	public void PostAddMenuItems()
	{
		// Walks backward so that removals don't shift items not yet visited. For example, [label,
		// label, button] becomes [label, button].
		for(int n= m_ContentStackLayout.Count-2; n>=0;n--)
		{
			IView vw = m_ContentStackLayout[n];
			IView vw2 = m_ContentStackLayout[n + 1];
			if(IstEchtesTextLabel(vw) && IstEchtesTextLabel(vw2))
			{
				m_ContentStackLayout.RemoveAt(n);
			}
		}
	}

    public override bool HasOKButton()
    {
        return false;
    }
}
