/*
 * Runs a chosen set of data updates directly, outside the general update assistant. Starten opens
 * an assistant page whose single step asks this object for its update list, whether to run a
 * connection test, and which updates to hide. Starten then waits until the page reports that it
 * has closed. Subclasses supply the updates and the data-state info, which the page saves when it
 * closes. GetCount builds the same list without showing a page, and counts how many updates are
 * limited to unmetered networks or switched off.
 */
using WebServerBase.Datenaktualisierung;
using ObbeNex.Base;
using ObbeNex.Pages;
using WebServerBase.Assistenten;
using ObbeNex.AssistentBase;
using FenveLio.Assistenten;

namespace FenveLio.Datenaktualisierung
{
    public abstract class CAktualisierungDirectBase : IAktualisierungDirect
    {
		#region abstract members
			protected abstract CInfoUeberDatenstandBase GetInfoUeberDatenstand();

			protected abstract void AddAktualisierungen(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Liste);
		#endregion // abstract members

		virtual public bool CanHideNowDirect(CDatenaktualisierungBase Aktualisierung)
		{
			return false;
		}
        protected virtual void OnCompleted()
        {
        }

        /// <summary>
        /// Awaiting Starten returns only after the page has closed and OnCompleted has run. The
        /// handler is attached before StartNewPage, so a close that happens while the page is still
        /// being started also completes the task.
        /// </summary>
        virtual public async Task Starten(PageBaseWithProgress Parent, bool _bResetAll,bool _bIgnoreMeteredOderAusgeschaltet = false)
        {
            var completionSource = new TaskCompletionSource<bool>();
            var Aktualisierung = new CAssistentMainPage_AktualisierungDirect(this,_bResetAll,_bIgnoreMeteredOderAusgeschaltet,GetTitle());
            // Declared as null first so the lambda can refer to itself when it unsubscribes.
            EventHandler? handler = null;

            handler = (s, e) =>
            {
                OnCompleted();
                Aktualisierung.CloseNowCompletedHandler -= handler;
                completionSource.SetResult(true);
            };

            Aktualisierung.CloseNowCompletedHandler += handler;

            await Parent.StartNewPage(Aktualisierung);

            await completionSource.Task;
        }

        virtual public bool MitVerbindungsTest()
		{
			return true;
		}

		/// <summary>
		/// True only when the stored access data use the web-server connection type.
		/// </summary>
		public bool KannAktualisieren()
		{
			return WebServerBase.Zugangsdaten.CZugangsdaten.IstVerbindungsTypWebServer;
		}
		#region TAufrufMode
		public class CAssistentSchritt_Datenaktualisierung_AktualisierungDirect : CAssistentSchritt_Datenaktualisierung_PelbeRenBase
		{
			private CAktualisierungDirectBase m_AktualisierungDirectParent;

			public CAssistentSchritt_Datenaktualisierung_AktualisierungDirect(CAssistentMainPage _Parent, 
				CAktualisierungDirectBase _AktualisierungDirect,string Title) : base(_Parent, Title)
			{
				m_AktualisierungDirectParent = _AktualisierungDirect;
			}
			/// <summary>
			/// The connection test is left out of the list when the owning object's
			/// MitVerbindungsTest returns false; the default returns true.
			/// </summary>
			protected override void AddVerbindungstest(List<CDatenaktualisierungBase> Array)
			{
				if (m_AktualisierungDirectParent.MitVerbindungsTest())
					base.AddVerbindungstest(Array);
			}
			public override bool MitZugangsrecht()
			{
				return false;
			}
			/// <summary>
			/// The owning object's decision comes first; the base rule is asked only when that
			/// decision says not to hide.
			/// </summary>
			public override bool CanHide(CDatenaktualisierungBase Aktualisierung)
			{
				if (m_AktualisierungDirectParent.CanHideNowDirect(Aktualisierung))
					return true;
				return base.CanHide(Aktualisierung);
			}
			protected override void AppendAktualisierungen(List<CDatenaktualisierungBase> Array)
			{
				m_AktualisierungDirectParent.AddAktualisierungen(this, Array);
			}

			protected override CInfoUeberDatenstandBase GetInfoUeberDatenstand()
            {
				return m_AktualisierungDirectParent.GetInfoUeberDatenstand();
            }
		}
		#endregion // TAufrufMode
		#region TDatenbankAssistentMainPage
		public class CAssistentMainPage_AktualisierungDirect : CAssistentMainPage_Aktualisierung
		{
			private CAssistentSchritt_Datenaktualisierung_AktualisierungDirect m_AssistentSchritt_Datenaktualisierung;
			private CAktualisierungDirectBase m_AktualisierungDirectParent;

			public CAssistentMainPage_AktualisierungDirect(CAktualisierungDirectBase _AktualisierungDirect,bool _bResetAll,bool _bIgnoreMeteredOderAusgeschaltet, string Title) : base(null,_bResetAll, _bIgnoreMeteredOderAusgeschaltet)
			{
				m_AktualisierungDirectParent = _AktualisierungDirect;
				m_AssistentSchritt_Datenaktualisierung = new CAssistentSchritt_Datenaktualisierung_AktualisierungDirect(this, m_AktualisierungDirectParent,Title);
				SetDatenaktualisierung(m_AssistentSchritt_Datenaktualisierung, _bResetAll, _bIgnoreMeteredOderAusgeschaltet);
			}
			/// <summary>
			/// The save is started but not awaited, so the page closes without waiting for it to
			/// finish.
			/// </summary>
			protected override Task CloseNow()
			{
				var InfoUeberDatenstand = m_AktualisierungDirectParent.GetInfoUeberDatenstand();
				if (InfoUeberDatenstand != null)
					_ = CInfoUeberDatenstandBase.SaveModifiedAsync(InfoUeberDatenstand);

				return base.CloseNow();
			}
		};
		#endregion // TDatenbankAssistentMainPage

		/// <summary>
		/// Builds the list on a throwaway step, using a new main page and an empty title; no update
		/// is started. Type Never counts as switched off, NotMetered counts as metered-limited, and
		/// any other type counts only in CountGesamt. For example, Never, NotMetered and one other
		/// type give 3, 1 and 1.
		/// </summary>
		public void GetCount(out int CountGesamt, out int CountMetered,out int CountGenerellAusgeschaltet)
		{
			CAssistentSchritt_Datenaktualisierung_AktualisierungDirect ThisAssistentSchritt_Datenaktualisierung = new CAssistentSchritt_Datenaktualisierung_AktualisierungDirect(new CAssistentMainPage(),this,"");
			List<CDatenaktualisierungBase> Liste = new List<CDatenaktualisierungBase>();

			AddAktualisierungen(ThisAssistentSchritt_Datenaktualisierung,Liste);

			CountGesamt = Liste.Count;
			CountMetered = 0;
			CountGenerellAusgeschaltet = 0;

			foreach(CDatenaktualisierungBase a in Liste)
			{
				T_DatenaktualisierungNetworkTyp NetworkTyp = a.GetDatenaktualisierungNetworkTyp();
				if (NetworkTyp == T_DatenaktualisierungNetworkTyp.Never)
					++CountGenerellAusgeschaltet;
				if (NetworkTyp == T_DatenaktualisierungNetworkTyp.NotMetered)
					++CountMetered;
			}
		}

		protected virtual string GetTitle()
		{
			return "Aktualisierung";
		}
	}
}
