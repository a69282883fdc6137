/*
 * Runs a continuous photo series. When the page appears it schedules a capture 250 ms later. Each
 * photo that comes back is collected and the next capture is scheduled, so the loop continues
 * until the photo app returns no path. At that point the page marks itself as ended and closes
 * itself. The collected paths are handed to the ISerienaufnahme owner only when the page is about
 * to close, and the two labels show the running count.
 */
using ObbeNex.Base;
using ObbeNex.Controls;
using ObbeNex.DocView;
using ObbeNex.GalleryAccess;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using System;
using System.Collections.Generic;
using static System.Net.Mime.MediaTypeNames;

namespace ObbeNex.Foto
{
	class PageSerienaufnahme : CBaseView
	{
		/// <summary>
		/// Receives the collected photos in CanClosePage.
		/// </summary>
		ISerienaufnahme m_Serienaufnahme = null;

		/// <summary>
		/// Photos taken so far, in capture order; its Count drives the counter label.
		/// </summary>
		List<CRelPath> m_RelPathArray = new List<CRelPath>();

		VerticalStackLayout m_StackLayout = null;

		CLabel m_LabelText = null;
		CLabel m_LabelCount = null;

		/// <summary>
		/// Set once the photo app returns no photo, which switches the heading to the finished
		/// text.
		/// </summary>
		bool m_bCancelCalled = false;
		bool m_bFirstFoto = true;
		/// <summary>
		/// Count at the last label refresh, used to pulse the counter only when the count has
		/// changed.
		/// </summary>
		int LastPictCount = 0;

		internal PageSerienaufnahme(ISerienaufnahme _Serienaufnahme)
		{
			m_Serienaufnahme = _Serienaufnahme;

			m_LabelText = CCommon.CreateTextLabel("");
			m_LabelText.HorizontalTextAlignment = TextAlignment.Center;

			m_LabelCount = CCommon.CreateTextLabel("");
			m_LabelCount.HorizontalTextAlignment = TextAlignment.Center;

			m_StackLayout = new VerticalStackLayout { VerticalOptions = LayoutOptions.CenterAndExpand };
			m_StackLayout.Children.Add(m_LabelText);
			m_StackLayout.Children.Add(m_LabelCount);

			// Fills the labels before the page first appears.
			UpdateLabelText();
        }

        protected override void OnAppearing()
		{
			base.OnAppearing();
			UpdateLabelText();

			// Starts the capture loop, which then sustains itself through OnFotoTaken.
			TakeNextFotoLater();
		}

		private void TakeNextFotoLater()
        {
			int DelayMilliseconds = 250;
			Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(DelayMilliseconds), () => TakeNextFoto());
			m_bFirstFoto = false;
		}

		private void UpdateLabelText()
        {
			// Runs on the UI thread through the Dispatcher, so it can also be called from the
			// continuation of a capture task.
			Dispatcher.Dispatch(() => {
				string Head = (m_bCancelCalled ? "Serienaufnahme beendet." : "Serienaufnahme gestartet.\nBeenden durch Abbruch in der Foto-App.");
                m_LabelText.Text = $"{Head}\n\nAnzahl Fotos:";
				m_LabelCount.Text = m_RelPathArray.Count.ToString();
				if (LastPictCount != m_RelPathArray.Count)
				{
					LastPictCount = m_RelPathArray.Count;
					m_LabelCount.AnchorX = 0.5;
					m_LabelCount.AnchorY = 0.5;
					// Scales the counter up to three times its size for 250 ms, then back to
					// normal size for 250 ms; for example, going from 2 to 3 photos triggers one
					// pulse.
					m_LabelCount.ScaleTo(3.0, 250).ContinueWith((t) => { return m_LabelCount.ScaleTo(1.0, 250); });
                }
            });
		}

		public override string GetPageTitle()
		{
			return "Serienaufnahme";
		}

        protected override async System.Threading.Tasks.Task<bool> CanClosePage()
        {
			if (m_RelPathArray.Count > 0)
				await m_Serienaufnahme.AddImagesFromFiles(m_RelPathArray);
			return true;
        }

        protected override void AddContent(bool bIsHoriz, CStackLayout Parent)
		{
			Parent.Add(m_StackLayout);
		}

		private void TakeNextFoto()
		{
			// Saves the photo under the folder name that PageSelectFromOldMFFotos also scans.
			CFotoHelper.OnTakeFoto(PageSelectFromOldMFFotos.m_PathFotos_FotoDoku).ContinueWith((t) => OnFotoTaken(t.Result));
		}

		private void OnFotoTaken(CRelPath RelPath)
		{
			// A null path means the user cancelled in the photo app, which ends the series.
			if (RelPath != null)
			{
                m_RelPathArray.Add(RelPath);
                TakeNextFotoLater();
            }
			else
			{
				m_bCancelCalled = true;
				Dispatcher.DispatchDelayed(TimeSpan.FromMilliseconds(250), () =>
				{
					OnPageSchliessen();
				});
			}
			UpdateLabelText();
		}
	}

}
