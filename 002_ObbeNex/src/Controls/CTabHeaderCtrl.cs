using ObbeNex.Base;
using ObbeNex.Pages;
using ObbeNex.ValueConverter;

namespace ObbeNex.Controls
{
	/// <summary>
	/// Tab strip with one header button per visible tab and, below it, the content of the current
	/// tab. The structure is built on the first GetMainView; the current tab is entered then, and
	/// again on every header tap or OnTabChanged.
	/// </summary>
	public class CTabHeaderCtrl
	{
		public List<CTabHeaderCtrlItem> m_TabArray;
		public CTabHeaderCtrlItem m_CurTab;
		public T_ShowTabAs m_ShowTab;
		protected PageBaseWithProgress m_Parent;

		private CStackLayout m_Main;
		private Grid m_Header;
		private ContentView m_ContentHost;

		/// <summary>
		/// Counts the entries, so an entry that finishes after a newer one leaves the content alone.
		/// </summary>
		private int m_LfdNrZeigeTab;

		public CTabHeaderCtrl(List<CTabHeaderCtrlItem> _TabArray, CTabHeaderCtrlItem _CurTab, PageBaseWithProgress _Parent, T_ShowTabAs _ShowTab = T_ShowTabAs.Text)
		{
			m_TabArray = _TabArray ?? new List<CTabHeaderCtrlItem>();
			m_Parent = _Parent;
			m_ShowTab = _ShowTab;
			// Without a start tab from the list the first visible tab is shown.
			m_CurTab = (_CurTab != null && m_TabArray.Contains(_CurTab)) ? _CurTab : GetErstenSichtbarenTab();
		}

		private CTabHeaderCtrlItem GetErstenSichtbarenTab()
		{
			foreach (CTabHeaderCtrlItem Tab in m_TabArray)
			{
				if (Tab.IsVisible())
				{
					return Tab;
				}
			}
			return m_TabArray.Count > 0 ? m_TabArray[0] : null;
		}

		public View GetMainView()
		{
			if (m_Main == null)
			{
				// Tabs that only run an action on selection (CSimpleTabHeaderCtrlItem) have no
				// content, so such a control is just its header row and does not take up space.
				bool bHatInhalt = m_TabArray.Exists(Tab => !(Tab is CSimpleTabHeaderCtrlItem));
				m_Main = new CStackLayout()
				{
					Orientation = StackOrientation.Vertical,
					VerticalOptions = bHatInhalt ? LayoutOptions.FillAndExpand : LayoutOptions.Start,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				m_Header = new Grid()
				{
					ColumnSpacing = 2,
					HorizontalOptions = LayoutOptions.FillAndExpand,
				};
				m_ContentHost = new ContentView()
				{
					VerticalOptions = LayoutOptions.FillAndExpand,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					IsVisible = bHatInhalt,
				};
				m_Main.Add(m_Header, GridLength.Auto);
				m_Main.Add(m_ContentHost, bHatInhalt ? GridLength.Star : GridLength.Auto);
				SetToCurrentBkColor();
				ZeigeTab(m_CurTab);
			}
			return m_Main.GetMainView();
		}

		/// <summary>
		/// Makes Tab the current tab and enters it; the current tab again is not entered twice.
		/// Before the first GetMainView only the current tab is set.
		/// </summary>
		public void OnTabChanged(CTabHeaderCtrlItem Tab)
		{
			if (Tab == null || Tab == m_CurTab)
			{
				return;
			}
			if (m_Main == null)
			{
				m_CurTab = Tab;
				return;
			}
			ZeigeTab(Tab);
		}

		/// <summary>
		/// Enters the current tab again, e.g. when a wizard step is shown again.
		/// </summary>
		public void ReEnterTab()
		{
			if (m_Main == null || m_CurTab == null)
			{
				return;
			}
			ZeigeTab(m_CurTab);
		}

		/// <summary>
		/// The page rebuilds its content: the current tab reloads and its view is added anew, so a
		/// replaced m_Content shows.
		/// </summary>
		public void OnReload()
		{
			if (m_Main == null)
			{
				return;
			}
			UpdateHeader();
			if (m_CurTab != null)
			{
				m_CurTab.OnReload();
				BaueTabInhalt(m_CurTab);
			}
		}

		public void InitFocus()
		{
			View vwFocus = m_CurTab?.GetFocusViewOnAppearing();
			if (vwFocus != null)
			{
				// The delay lets the content attach first; returning false runs the timer once.
				Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
				{
					vwFocus.Focus();
					return false;
				});
			}
		}

		public void SetToCurrentBkColor()
		{
			if (m_Main == null)
			{
				return;
			}
			m_Main.BackgroundColor = MFColors.m_ColorWindowBackground;
			m_ContentHost.BackgroundColor = MFColors.m_ColorWindowBackground;
			UpdateHeader();
		}

		/// <summary>
		/// Order: OnFirstEnterPage on the first visit, the data (InitDataBk on a worker thread
		/// while the page shows its progress view, then UpdateUI), the content, then OnShow. Later
		/// visits call OnReEnter instead, unless the tab asks for background work again.
		/// </summary>
		private async void ZeigeTab(CTabHeaderCtrlItem Tab)
		{
			int LfdNr = ++m_LfdNrZeigeTab;
			m_CurTab = Tab;
			UpdateHeader();
			if (Tab == null)
			{
				m_ContentHost.Content = null;
				return;
			}

			bool bFirstEnter = Tab.m_bFirstEnterPage;
			if (bFirstEnter)
			{
				Tab.OnFirstEnterPage();
				Tab.m_bFirstEnterPage = false;
				await LadeDaten(Tab, Tab.NeedsDataProcessingInBackground());
			}
			else if (Tab.NeedsDataProcessingInBackground_ReEnterTab())
			{
				await LadeDaten(Tab, true);
			}
			else
			{
				Tab.OnReEnter();
			}

			// Another tab was chosen while this one loaded.
			if (LfdNr != m_LfdNrZeigeTab)
			{
				return;
			}
			BaueTabInhalt(Tab);
			Tab.OnShow();
		}

		private async Task LadeDaten(CTabHeaderCtrlItem Tab, bool bImHintergrund)
		{
			if (bImHintergrund)
			{
				m_Parent?.ShowProgress();
				await Task.Run(() =>
				{
					Tab.InitDataBk();
				});
				Tab.UpdateUI();
				if (m_Parent != null)
				{
					await m_Parent.ShowData();
				}
			}
			else
			{
				Tab.UpdateUI();
			}
		}

		/// <summary>
		/// Builds the content area of Tab anew from its current view.
		/// </summary>
		private void BaueTabInhalt(CTabHeaderCtrlItem Tab)
		{
			CStackLayout TabInhalt = new CStackLayout()
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			if (m_Parent is AssistentBase.CAssistentMainPage)
			{
				Tab.PrepareAddContentToAssistent();
			}
			Tab.AddTabContent(TabInhalt);
			m_ContentHost.Content = TabInhalt.GetMainView();
		}

		/// <summary>
		/// One column per visible tab; the current one is highlighted. A single tab or
		/// T_ShowTabAs.None needs no header.
		/// </summary>
		private void UpdateHeader()
		{
			if (m_Header == null)
			{
				return;
			}
			m_Header.Children.Clear();
			m_Header.ColumnDefinitions.Clear();

			List<CTabHeaderCtrlItem> SichtbareTabs = new List<CTabHeaderCtrlItem>();
			foreach (CTabHeaderCtrlItem Tab in m_TabArray)
			{
				if (Tab.IsVisible())
				{
					SichtbareTabs.Add(Tab);
				}
			}
			m_Header.IsVisible = m_ShowTab != T_ShowTabAs.None && SichtbareTabs.Count > 1;
			if (!m_Header.IsVisible)
			{
				return;
			}

			for (int i = 0; i < SichtbareTabs.Count; i++)
			{
				m_Header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				m_Header.Add(CreateHeaderButton(SichtbareTabs[i]), i, 0);
			}
		}

		private View CreateHeaderButton(CTabHeaderCtrlItem Tab)
		{
			bool bAktiv = Tab == m_CurTab;
			bool bZeigeText;
			bool bZeigeIcon;
			switch (m_ShowTab)
			{
				case T_ShowTabAs.Text:
					bZeigeText = true;
					bZeigeIcon = false;
					break;
				case T_ShowTabAs.Icon:
					bZeigeText = false;
					bZeigeIcon = true;
					break;
				default:
					bZeigeText = true;
					bZeigeIcon = true;
					break;
			}
			// A tab without icon shows its title instead.
			if (string.IsNullOrEmpty(Tab.m_IconID))
			{
				bZeigeIcon = false;
				bZeigeText = true;
			}

			VerticalStackLayout Button = new VerticalStackLayout()
			{
				Padding = new Thickness(4),
				BackgroundColor = bAktiv ? MFColors.m_MFBlau : MFColors.m_ColorWindowBackground,
			};
			if (bZeigeIcon)
			{
				Button.Add(new Image()
				{
					Source = GetImageSourceFromName.Current.GetImageSource(Tab.m_IconID),
					HeightRequest = CCommon.DefaultListViewIconSize * 2,
					WidthRequest = CCommon.DefaultListViewIconSize * 2,
					HorizontalOptions = LayoutOptions.Center,
				});
			}
			if (bZeigeText)
			{
				CLabel Label = CCommon.CreateTextLabel(Tab.m_Title);
				Label.HorizontalTextAlignment = TextAlignment.Center;
				Label.HorizontalOptions = LayoutOptions.Fill;
				Label.BackgroundColor = Colors.Transparent;
				Label.TextColor = bAktiv ? MFColors.m_BtnText : MFColors.m_ColorForeground;
				if (bAktiv)
				{
					Label.FontAttributes = FontAttributes.Bold;
				}
				Button.Add(Label);
			}
			CCommon.AddTapGesture(Button, () => OnTabChanged(Tab));
			return Button;
		}
	}
}
