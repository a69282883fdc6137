/*
 * Runs a multi-step wizard as one page: subclasses fill m_Schritte in their constructors, and
 * m_CurrentSchritt indexes the step on screen. The toolbar arrows and the Android back button all
 * go through OnButtonClicked. It asks the current step whether it may leave, calls OnPreLeaved,
 * then moves past invisible steps. Running off the front cancels and closes the page. Running off
 * the end calls OnDoneAssistent_CanBlock on a worker thread, then either restarts (endless mode)
 * or closes via OnCloseAssistent and shows a toast. Otherwise ShowCurrentSchritt rebuilds the
 * shared content container for the new step and updates title and step counter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific;
using Microsoft.Maui.Graphics;
using ObbeNex.Controls;
using ObbeNex.Base;
using ObbeNex.Pages;

using ObbeNex.DocView;



namespace ObbeNex.AssistentBase
{
	public class CAssistentMainPage : PageBaseWithProgress
	{
		public delegate void T_ShowSuccessToast(CSuccessResult Result);


        protected string m_LabelSchritt_MainText = "";
        protected string m_LabelSchritt_SubText = "";
		protected CStackLayout m_SchrittContent;

		protected CShortcutImage m_ButtonLast;

		protected CShortcutImage m_ButtonNext;

		/// <summary>
		/// Starts at 0, so AddContent first shows m_Schritte[0] without checking its visibility;
		/// during navigation it briefly becomes -1 or Count.
		/// </summary>
		public int m_CurrentSchritt;

		/// <summary>
		/// Null until ShowCurrentSchritt first runs, which is why BehandleOrientationChange checks
		/// it; OnButtonClicked assumes it is set.
		/// </summary>
		public CAssistentSchritt m_CurrentAssistentSchritt;

		public List<CAssistentSchritt> m_Schritte = new List<CAssistentSchritt>();

		/// <summary>
		/// When set, a successful finish resets every step via OnRestartEndlessMode and returns to
		/// the first visible step instead of closing.
		/// </summary>
		public bool m_bEndlessMode;

		/// <summary>
		/// If assigned, it is called with the finish result in place of the virtual
		/// ShowSuccessToast.
		/// </summary>
		public T_ShowSuccessToast m_ShowSuccessToast;

		public CAssistentMainPage()
		{
			m_bHasToolbarOben = true;
			m_ButtonLast = CCommon.CreateShortcutImage("links.png", (Command)null);
			m_ButtonLast.Command = new Command(() =>
			{
				OnButtonClicked(-1);
			});
			m_ButtonNext = CCommon.CreateShortcutImage("rechts.png", (Command)null);
			m_ButtonNext.Command = new Command(() =>
			{
				OnButtonClicked(1);
			});
			m_ToolbarOben.AddShortcut(m_ButtonLast);
			m_ToolbarOben.AddRightShortcut(m_ButtonNext);

			m_SchrittContent = new CStackLayout()
			{
				Orientation = StackOrientation.Vertical,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};
		}

		/// <summary>
		/// True when Schritt lies before, at or directly after the current step: with
		/// m_CurrentSchritt 2, index 3 gives 2 &gt;= 2 (true), index 4 gives false.
		/// </summary>
		public bool IstVergangenheitOderNextCurrentPage(CAssistentSchritt Schritt)
		{
			var Pos = m_Schritte.IndexOf(Schritt);
			return m_CurrentSchritt >= Pos - 1;
		}


		/// <summary>
		/// Forward moves (Incr &gt; 0) ask CanLeave, all others OnLeaveBackward. A non-null failure
		/// with an empty message blocks without OnCannotLeave, leaving feedback to the step; any
		/// other failure goes to OnCannotLeave with CSuccessResult.GetFehlermeldung.
		/// </summary>
		public virtual async Task<bool> CanLeave(int Incr)
		{
			CSuccessResult Result;
			if (Incr > 0) {
				Result = await m_CurrentAssistentSchritt.CanLeave();
			}
			else
			{
				Result = await m_CurrentAssistentSchritt.OnLeaveBackward();
			}
			if (CSuccessResult.Success(Result)) {
				return true;
			}
			else if (Result != null && string.IsNullOrEmpty(Result.Fehlermeldung)) {
				return false;
			}
			else {
                await m_CurrentAssistentSchritt.OnCannotLeave(CSuccessResult.GetFehlermeldung(Result));
				return false;
			}
		}

		protected virtual void OnAssistentCancelled()
		{
		}

		/// <summary>
		/// Moves by Incr until a visible step is reached or the index leaves the range.
		/// MightEnterAsNext runs before IsVisible so a step can decide its visibility by direction.
		/// Example: three steps, current 0, step 1 hidden, Incr 1 gives 1 (hidden), then 2 (stop).
		/// </summary>
		void StepToNextVisible(int Incr)
		{
			while (true) {
                m_CurrentSchritt += Incr;
                if (m_CurrentSchritt < 0 ||
                    m_CurrentSchritt >= m_Schritte.Count
                    ) {
                    break;
                }
                var Schritt = m_Schritte[m_CurrentSchritt];
				Schritt.MightEnterAsNext(Incr);
				if (Schritt.IsVisible()) {
					break;
				}
			}
		}


		public async void OnButtonClicked(int Incr)
		{
			int LastCurrentSchritt = m_CurrentSchritt;
			if (Incr < 0 && m_CurrentSchritt < 0) {
				return;
			}
			if (Incr > 0 && m_CurrentSchritt >= m_Schritte.Count) {
				return;
			}
			if (!await CanLeave(Incr)) {
				return;
			}

			m_CurrentAssistentSchritt.OnPreLeaved();

			StepToNextVisible(Incr);

			if (m_CurrentSchritt < 0)
			{
				OnAssistentCancelled();
                CObject.TraceDebug("Assistent Closing");
                await CloseNow();
            }
            else if (m_CurrentSchritt >= m_Schritte.Count) {
				// Restores the last shown step, since StepToNextVisible left the index at Count,
				// so a failed finish re-displays it unchanged.
				m_CurrentSchritt = LastCurrentSchritt;
				ShowProgress();
				CSuccessResult Result = null;
				// The finish hook may block (subclasses wait on tasks inside it), so it runs on
				// the thread pool while progress is shown.
				await Task.Run(() => {
					Result = OnDoneAssistent_CanBlock();
				});

				if (!CSuccessResult.Success(Result)) {
					await CSuccessResult.ShowFehlermeldung(Result, this);
					ShowData();
					return;
				}
				else {
					if (m_bEndlessMode) {
						m_CurrentSchritt = -1;

						foreach (var Schritt in m_Schritte) {
							Schritt.OnRestartEndlessMode();
						}
						StepToNextVisible(1);

						ShowCurrentSchritt(IstHorizontaleAusrichtung());
						ShowData();
						return;
					}
					else {
                        CObject.TraceDebug("bevore OnCloseAssistent");
                        

						await OnCloseAssistent();

                        CObject.TraceDebug("after OnCloseAssistent");

                        if (m_ShowSuccessToast != null) {
							m_ShowSuccessToast(Result);
						}
						else
						{
							ShowSuccessToast(Result);
						}
						
						CObject.TraceDebug("Assistent Done");
					}
				}
			}
			else
			{
				ShowCurrentSchritt(IstHorizontaleAusrichtung());
			}
		}

		

		protected virtual void ShowSuccessToast(CSuccessResult Result)
		{
			CSuccessResult.ShowSuccessToast(Result, this);
		}

		protected virtual async Task OnCloseAssistent()
		{
			await CloseNow();
		}

		protected virtual CSuccessResult OnDoneAssistent_CanBlock()
		{
			return CSuccessResult.OK();
		}


		protected override bool BehandleOrientationChange()
		{
			if (m_CurrentAssistentSchritt == null) {
				return false;
			}
			return m_CurrentAssistentSchritt.BehandleOrientationChange();
		}
		

		protected virtual void AddAssistentContent(bool bIsHoriz)
		{
			m_CurrentAssistentSchritt.AddContent(bIsHoriz, m_SchrittContent);
		}


		async void ShowCurrentSchritt(bool bIsHoriz)
		{
			m_CurrentAssistentSchritt = m_Schritte[m_CurrentSchritt];
			// Captured before OnFirstEnterPage, whose base version clears the flag; the saved
			// value later chooses UpdateCurrentSchrittData over OnReEnter.
			var bFirstEnterPage = m_CurrentAssistentSchritt.m_bFirstEnterPage;
			if (bFirstEnterPage) {

				await DoFirstEnterPageBkProcessing();
				m_CurrentAssistentSchritt.OnFirstEnterPage();
			}

            m_ButtonLast.SetShortcutImage(m_CurrentSchritt > 0 ? "links.png" : "links.png");

            // Counts visible steps for the subtitle: steps [visible, hidden, visible] with current
            // index 2 give AnzAktivSchritte 2 and one before it, so "2/2".
            int AnzAktivSchritte = 0;
            int AnzAktivSchritteVorCurrSchritt = 0;
            for (var i = 0; i < m_Schritte.Count(); i++)
            {
				if (m_Schritte[i].IsVisible())
				{
                    AnzAktivSchritte++;
					if (i < m_CurrentSchritt) {
						AnzAktivSchritteVorCurrSchritt++;
					}
                }
            }
			m_LabelSchritt_MainText = m_CurrentAssistentSchritt.GetKurzbezeichnung();
			// Checks the total step count, not the visible count, so a single-step wizard keeps an
			// empty subtitle.
			if (m_Schritte.Count > 1) {
				m_LabelSchritt_SubText = $"{(AnzAktivSchritteVorCurrSchritt + 1)}/{AnzAktivSchritte}";
			}

			// The container is shared by all steps, so the previous step's views are removed
			// first.
			m_SchrittContent.Clear();

			AddAssistentContent(bIsHoriz);

			var vwFocus = m_CurrentAssistentSchritt.GetFocusViewOnAppearing();
			if (vwFocus != null) {
				// Returning false makes the timer fire once, focusing the view 250 ms after the
				// content was added.
				Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
				{
					vwFocus.Focus();
					return false;
				});
			}
			if (bFirstEnterPage) {
				await UpdateCurrentSchrittData();
			}
			else
			{
				m_CurrentAssistentSchritt.OnReEnter();
			}

			UpdateTitle();
		}

		public virtual async Task DoFirstEnterPageBkProcessing()
		{
			if (m_CurrentAssistentSchritt.NeedsFirstEnterPageBkProcessing()) {
				ShowProgress();
				await Task.Run(() =>
				{
					m_CurrentAssistentSchritt.FirstEnterPageBkProcessing();
				});
				ShowData();
			}
		}

		/// <summary>
		/// InitDataBk runs on a worker thread only when the step asks for it; UpdateUI and ShowData
		/// then run after the await.
		/// </summary>
		public async Task UpdateCurrentSchrittData()
		{
			if (m_CurrentAssistentSchritt.NeedsDataProcessingInBackground()) {
				ShowProgress();
				await Task.Run(() =>
				{
					m_CurrentAssistentSchritt.InitDataBk();
				});
			}
			m_CurrentAssistentSchritt.UpdateUI();
			ShowData();
		}


		protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
		{
			Parent.Add(m_SchrittContent.GetMainView());
			ShowCurrentSchritt(bIsHoriz);
		}

		protected override void OnAndroidBackButtonPressed()
		{
			OnButtonClicked(-1);
		}

		public override string GetPageTitle()
		{
			return m_LabelSchritt_MainText;
		}

		public override string GetPageSubTitle()
		{
			return m_LabelSchritt_SubText;
		}
    }
}
