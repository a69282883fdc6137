/*
 * Base class for one wizard step, holding hooks the main page calls in a fixed order. Stepping
 * calls MightEnterAsNext, then IsVisible. Showing runs first-entry background work,
 * OnFirstEnterPage, AddContent and GetFocusViewOnAppearing, then either InitDataBk plus UpdateUI
 * on first entry or OnReEnter later. Leaving calls CanLeave forward or OnLeaveBackward back,
 * OnCannotLeave on refusal, and OnPreLeaved once allowed. By default every hook accepts, shows the
 * step or does nothing.
 */
using Microsoft.Maui.Controls;
using ObbeNex.Controls;
using ObbeNex.Base;

using ObbeNex.DocView;
using System.Threading.Tasks;


namespace ObbeNex.AssistentBase
{
	public abstract class CAssistentSchritt
	{
		public string m_Schritt_Kurzbezeichnung { get; set; }

		public CAssistentMainPage m_Parent;

		/// <summary>
		/// Cleared only by OnFirstEnterPage; overrides must call the base, else every visit counts
		/// as a first entry.
		/// </summary>
		public bool m_bFirstEnterPage = true;

		public CAssistentSchritt(CAssistentMainPage _Parent, string _Kurzbezeichnung)
		{
			m_Schritt_Kurzbezeichnung = _Kurzbezeichnung;
			m_Parent = _Parent;
		}

		public virtual string GetKurzbezeichnung()
		{
			return m_Schritt_Kurzbezeichnung;
		}

		public virtual void OnFirstEnterPage()
		{
			m_bFirstEnterPage = false;
		}


		/// <summary>
		/// Indicates whether InitDataBk has to run in the background
		/// when the step is entered for the first time.
		/// </summary>
		/// <returns></returns>
		public virtual bool NeedsDataProcessingInBackground()
		{
			return false;
		}

		public virtual void InitDataBk()
		{
		}





		public virtual bool NeedsFirstEnterPageBkProcessing()
		{
			return false;
		}

		public virtual void FirstEnterPageBkProcessing()
		{
		}

		public abstract void AddContent(bool bIsHorizontal, CStackLayout Parent);


		public virtual void OnReEnter()
		{
		}

		public virtual void UpdateUI()
		{
		}

		public virtual void MightEnterAsNext(int Incr)
		{
		}

		public virtual bool IsVisible()
		{
			return true;
		}

		public virtual void OnPreLeaved()
		{
		}

		public virtual Task<CSuccessResult> CanLeave()
		{
			return Task.FromResult(CSuccessResult.OK());
		}


		public virtual Task<CSuccessResult> OnLeaveBackward()
		{
			return Task.FromResult(CSuccessResult.OK());
		}

		/// <summary>
		/// Advances as the next arrow would, including the CanLeave check.
		/// </summary>
		protected void GotoNextPage()
		{
			m_Parent.OnButtonClicked(1);
		}


		public virtual bool BehandleOrientationChange()
		{
			return false;
		}

		public CLabel GetUeberschriftLabel()
		{
			return m_Parent.GetUeberschriftLabel();
		}

		public virtual View GetFocusViewOnAppearing()
		{
			return null;
		}

		public virtual Task OnCannotLeave(string Fehlermeldung)
		{
			return m_Parent.DisplayAlert("Achtung", Fehlermeldung, "OK");
		}

		public virtual void OnRestartEndlessMode()
		{
		}
	}
}
