using ObbeNex.Base;

namespace ObbeNex.Controls
{
	/// <summary>
	/// Tab whose content is an MFListView&lt;T&gt;. The list view is made in the constructor, so
	/// it exists before the tab is shown; the content around it (InitContent, PreAddListView, the
	/// list and a label for an empty list) is built on the first visit. UpdateUI and UpdateListView
	/// fill the list through SetItemSource.
	/// </summary>
	public abstract class CTabHeaderCtrlItem_ListView<T> : CTabHeaderCtrlItem
	{
		public MFListView<T> m_ListView;
		private CLabel m_LblLeereListe;

		public CTabHeaderCtrlItem_ListView(string _Title, string _IconID) : base(_Title, _IconID)
		{
			m_ListView = CreateListView();
			m_ListView.VerticalOptions = LayoutOptions.FillAndExpand;
			m_ListView.ItemSelected += (object sender, SelectedItemChangedEventArgs e) =>
			{
				if (e.SelectedItem is T Item)
				{
					OnItemSelected(Item);
				}
			};
			m_ListView.m_OnItemsSourceChange += (object sender, IList<T> Data) =>
			{
				OnListViewItemsSourceChange(sender, Data);
			};
			m_ListView.m_OnItemsSourceChanged += (object sender, IList<T> Data) =>
			{
				UpdateLeereListe(Data);
			};
		}

		protected abstract DataTemplate CreateDataTemplate();

		/// <summary>
		/// Fills m_ListView, e.g. through ItemsSource or SetGesamtArray.
		/// </summary>
		protected abstract void SetItemSource();

		protected virtual MFListView<T> CreateListView()
		{
			return new MFListView<T>();
		}

		/// <summary>
		/// Views above everything else of the tab.
		/// </summary>
		protected virtual void InitContent(CStackLayout Content)
		{
		}

		/// <summary>
		/// Views directly above the list.
		/// </summary>
		protected virtual void PreAddListView(CStackLayout Content)
		{
		}

		protected virtual void OnItemSelected(T Item)
		{
		}

		/// <summary>
		/// Called with every new list before the list view shows it.
		/// </summary>
		protected virtual void OnListViewItemsSourceChange(object sender, IList<T> Data)
		{
		}

		/// <summary>
		/// Text shown instead of an empty list; null or empty shows nothing.
		/// </summary>
		protected virtual string GetTextEmptyList()
		{
			return null;
		}

		public override void OnFirstEnterPage()
		{
			base.OnFirstEnterPage();

			m_ListView.ItemTemplate = CreateDataTemplate;

			CStackLayout Content = new CStackLayout()
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.FillAndExpand,
			};
			InitContent(Content);
			PreAddListView(Content);
			m_LblLeereListe = CCommon.CreateTextLabel("");
			m_LblLeereListe.IsVisible = false;
			Content.Add(m_LblLeereListe);
			m_ListView.AddTo(Content);
			m_Content = Content.GetMainView();
		}

		public override void UpdateUI()
		{
			base.UpdateUI();
			SetItemSource();
		}

		public override void OnReload()
		{
			base.OnReload();
			UpdateListView();
		}

		public override void OnRestartAssistentEndlessMode()
		{
			base.OnRestartAssistentEndlessMode();
			m_ListView.SelectedItem = null;
		}

		/// <summary>
		/// Shows the data again; before the first visit there is nothing to show yet, and the first
		/// visit fills the list anyway.
		/// </summary>
		public void UpdateListView()
		{
			if (m_bFirstEnterPage)
			{
				return;
			}
			SetItemSource();
		}

		public T GetSelectedItem()
		{
			if (m_ListView.SelectedItem is T Item)
			{
				return Item;
			}
			return default(T);
		}

		public void SetSelectedItem(object NewSel)
		{
			m_ListView.SelectedItem = NewSel;
		}

		private void UpdateLeereListe(IList<T> Data)
		{
			if (m_LblLeereListe == null)
			{
				return;
			}
			string Text = GetTextEmptyList();
			bool bLeer = Data == null || Data.Count == 0;
			m_LblLeereListe.IsVisible = bLeer && !string.IsNullOrEmpty(Text);
			if (m_LblLeereListe.IsVisible)
			{
				m_LblLeereListe.Text = Text;
			}
		}
	}
}
