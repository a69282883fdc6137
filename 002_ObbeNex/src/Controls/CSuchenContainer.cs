using ObbeNex.Base;

namespace ObbeNex.Controls
{
	/// <summary>
	/// Search box above a list. Typing starts the search after a short pause; Enter and
	/// StarteSucheBeiBedarf start it at once, but only when the term differs from the one the last
	/// search used. SetSuchbegriff always searches.
	/// </summary>
	public class CSuchenContainer
	{
		public delegate Task T_StarteSuche();

		private const int m_VerzoegerungMs = 500;

		private T_StarteSuche m_StarteSuche;
		private CStackLayout m_Main;
		private CMyEntry m_Entry;
		/// <summary>
		/// Term of the last search started; the unfiltered list counts as a search for "".
		/// </summary>
		private string m_LetzterSuchbegriff = "";
		private bool m_bIgnoriereTextChanged;
		private int m_LfdNrEingabe;

		public bool IsVisible
		{
			get { return m_Main.IsVisible; }
			set { m_Main.IsVisible = value; }
		}

		public CSuchenContainer(T_StarteSuche _StarteSuche, string _InitialerFilter)
		{
			m_StarteSuche = _StarteSuche;

			m_Entry = CCommon.CreateEntry(_InitialerFilter ?? "");
			m_Entry.Placeholder = "Suchen";
			m_Entry.HorizontalOptions = LayoutOptions.FillAndExpand;
			m_Entry.TextChanged += OnTextChanged;
			m_Entry.Completed += (object sender, EventArgs e) =>
			{
				StarteSucheBeiBedarf();
			};

			m_Main = new CStackLayout()
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.FillAndExpand,
			};
			m_Main.Add(m_Entry);
		}

		public View GetMainView()
		{
			return m_Main.GetMainView();
		}

		public string GetSuchbegriff()
		{
			return m_Entry.Text ?? "";
		}

		/// <summary>
		/// Shows Suchbegriff in the box and searches for it at once, even if it is the last term:
		/// the list may have been reset to all entries in between.
		/// </summary>
		public void SetSuchbegriff(string Suchbegriff)
		{
			m_bIgnoriereTextChanged = true;
			m_Entry.Text = Suchbegriff ?? "";
			m_bIgnoriereTextChanged = false;
			m_LetzterSuchbegriff = null;
			StarteSucheBeiBedarf();
		}

		/// <summary>
		/// Starts the search unless the last one already used the current term; a search still
		/// waiting for the typing pause is started now.
		/// </summary>
		public void StarteSucheBeiBedarf()
		{
			m_LfdNrEingabe++;
			string Suchbegriff = GetSuchbegriff();
			if (Suchbegriff == m_LetzterSuchbegriff)
			{
				return;
			}
			m_LetzterSuchbegriff = Suchbegriff;
			_ = m_StarteSuche?.Invoke();
		}

		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			if (m_bIgnoriereTextChanged)
			{
				return;
			}
			// Only the last change within the pause starts a search.
			int LfdNr = ++m_LfdNrEingabe;
			Device.StartTimer(TimeSpan.FromMilliseconds(m_VerzoegerungMs), () =>
			{
				if (LfdNr == m_LfdNrEingabe)
				{
					StarteSucheBeiBedarf();
				}
				return false;
			});
		}
	}
}
