using ObbeNex.Data;
using ObbeNex.DocView;
using ObbeNex.Pages;

namespace ObbeNex.Base
{
	/// <summary>
	/// Stored record (xini section "Datenstand") of when each data area was last refreshed. Every
	/// app subclass registers its areas with AddDatenstandInfo in its constructor and then loads.
	/// The refresh classes report through SetNow; SaveModifiedAsync writes the record only when
	/// something was reported since the last save.
	/// </summary>
	public abstract class CInfoUeberDatenstandBase : CAppProperties
	{
		public List<CDatenstandInfo> m_DatenstandInfoArray = new List<CDatenstandInfo>();

		/// <summary>
		/// When the last connection test ended and through which address (or "keine Verbindung").
		/// </summary>
		private CAppPropertyDateTime m_AllgemeineVerbindungZeitstempel;
		private CAppPropertyString m_AllgemeineVerbindungUeber;

		private bool m_bModified;

		protected CInfoUeberDatenstandBase() : base("Datenstand")
		{
			m_AllgemeineVerbindungZeitstempel = new CAppPropertyDateTime(this, "AV_Z");
			m_AllgemeineVerbindungUeber = new CAppPropertyString(this, "AV_U", "");
		}

		/// <summary>
		/// Registers one data area; its stored keys are derived from MainKey.
		/// </summary>
		protected CDatenstandInfo AddDatenstandInfo(string _Title, string _MainKey, T_HasZugriffsRechtFct _bHasZugriffsRechtFct)
		{
			CDatenstandInfo Info = new CDatenstandInfo(_Title, this, _MainKey, _bHasZugriffsRechtFct);
			m_DatenstandInfoArray.Add(Info);
			return Info;
		}

		/// <summary>
		/// One frame for the last connection test, then one per area the user has access to.
		/// </summary>
		public virtual void GetFrameContentList(PageBaseWithProgress Parent, List<CFrameContent> content)
		{
			lock (this)
			{
				if (m_AllgemeineVerbindungZeitstempel.m_Value.IsValid())
				{
					content.Add(new CFrameContent_SimpleText(Parent, "Verbindung",
						m_AllgemeineVerbindungZeitstempel.GetContentString() + "\n" + m_AllgemeineVerbindungUeber.m_Value));
				}
			}
			foreach (CDatenstandInfo Info in m_DatenstandInfoArray)
			{
				if (Info.m_bHasZugriffsRecht)
				{
					content.Add(new CFrameContent_SimpleText(Parent, Info.m_Title, Info.GetInfo()));
				}
			}
		}

		/// <summary>
		/// Records the result of a refresh for its area and lets the app update its widgets. A
		/// null Info (an area that does not exist in this configuration) is ignored.
		/// </summary>
		public static void SetNow(CDatenstandInfo Info, CSuccessResult Result, IDatenaktualisierungBase Datenaktualisierung)
		{
			if (Info == null)
			{
				return;
			}
			Info.SetNow(Result);
			CInfoUeberDatenstandBase Parent = Info.m_Parent;
			if (Parent != null)
			{
				Parent.SetModified();
				Parent.UpdateWidgets(Datenaktualisierung);
			}
		}

		/// <summary>
		/// Records that a connection test ended now, with the address used or "keine Verbindung".
		/// </summary>
		public static void SetNowAllgemeineVerbindung(CInfoUeberDatenstandBase Info, string VerbindungUeber)
		{
			if (Info == null)
			{
				return;
			}
			lock (Info)
			{
				Info.m_AllgemeineVerbindungZeitstempel.SetNow();
				Info.m_AllgemeineVerbindungUeber.m_Value = VerbindungUeber ?? "";
			}
			Info.SetModified();
		}

		/// <summary>
		/// Saves the record if anything was reported since the last save.
		/// </summary>
		public static Task SaveModifiedAsync(CInfoUeberDatenstandBase Info)
		{
			if (Info == null || !Info.ResetModified())
			{
				return Task.CompletedTask;
			}
			return Info.SaveAsync();
		}

		/// <summary>
		/// The newest successful refresh over all areas, or null if none succeeded yet.
		/// </summary>
		public static DateTime? GetLastSuccessfulConnectionTime(CInfoUeberDatenstandBase Info)
		{
			if (Info == null)
			{
				return null;
			}
			DateTime? Result = null;
			foreach (CDatenstandInfo DatenstandInfo in Info.m_DatenstandInfoArray)
			{
				if (DatenstandInfo.IsValid_LastSuccessfulTry())
				{
					DateTime? Zeit = DatenstandInfo.m_LastSuccessfulTryZeitstempel.m_DateTime;
					if (Zeit != null && (Result == null || Zeit.Value > Result.Value))
					{
						Result = Zeit;
					}
				}
			}
			return Result;
		}

		/// <summary>
		/// Called after every reported refresh; apps with home-screen widgets refresh them here.
		/// </summary>
		protected virtual void UpdateWidgets(IDatenaktualisierungBase Datenaktualisierung)
		{
		}

		private void SetModified()
		{
			lock (this)
			{
				m_bModified = true;
			}
		}

		/// <summary>
		/// Returns whether the record was modified and clears the flag.
		/// </summary>
		private bool ResetModified()
		{
			lock (this)
			{
				bool bModified = m_bModified;
				m_bModified = false;
				return bModified;
			}
		}
	}
}
