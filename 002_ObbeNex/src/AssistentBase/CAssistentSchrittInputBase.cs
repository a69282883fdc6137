/*
 * Labeled input element for wizard steps. CreateCtrl must run before AddCtrl because it creates
 * the label that AddCtrl adds. Subclasses call the base first so the label sits above their own
 * control, and CanLeave accepts by default.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Graphics;
using ObbeNex.Controls;
using System.Threading.Tasks;
using ObbeNex.Base;
using ObbeNex.DocView;

namespace ObbeNex.AssistentBase
{
	public class CAssistentSchrittInputBase
	{
		protected CAssistentMainPage m_Parent;

		protected string m_strLabel;

		public CLabel m_Lbl;


		public CAssistentSchrittInputBase(CAssistentMainPage _Parent, string _strLabel)
		{
			m_Parent = _Parent;
			m_strLabel = _strLabel;
		}

		public virtual void CreateCtrl()
		{
			m_Lbl = CCommon.CreateLabel(m_strLabel);
		}

		public virtual void AddCtrl(bool bIsHorizontal, CStackLayout Parent)
		{
			Parent.Add(m_Lbl);
		}

		public virtual Task<CSuccessResult> CanLeave()
		{
			return Task.FromResult(CSuccessResult.OK());
		}

	}
}
