/*
 * Background form of the update assistant step, built without a parent page. Its updates come from
 * a delegate passed to the constructor, and IsForeground always reports false. StartNow starts the
 * tasks and reports whether any updates exist. Whether access-right updates are needed is read
 * from a public flag that defaults to true.
 */
using ObbeNex.AssistentBase;
using WebServerBase.Assistenten;
using WebServerBase.Datenaktualisierung;
using FenveLio.Assistenten;

namespace FenveLio.Datenaktualisierung
{
    public abstract class CAssistentSchritt_Datenaktualisierung_ImHintergrund_PelbeRenBase : CAssistentSchritt_Datenaktualisierung_PelbeRenBase
	{
		#region types
			public delegate void T_AppendAktualisierungenFct(CAssistentSchritt_DatenaktualisierungBase AssistentSchritt, List<CDatenaktualisierungBase> Array);
		#endregion // types

		#region member
			T_AppendAktualisierungenFct m_AppendAktualisierungenFct;
			public bool m_bBenoetigeZugangsdatenAktualisierung = true;
		#endregion // member

		#region constructor/destructor	
			public CAssistentSchritt_Datenaktualisierung_ImHintergrund_PelbeRenBase(T_AppendAktualisierungenFct _AppendAktualisierungenFct,string _Kurzbezeichnung) : base(null,_Kurzbezeichnung)
		{
			m_AppendAktualisierungenFct = _AppendAktualisierungenFct;
		}
		#endregion // constructor/destructor
		#region tools
			protected override void	AppendAktualisierungen(List<CDatenaktualisierungBase> Array)
			{
				// With a null delegate the list stays empty, so StartNow then returns false.
				if (m_AppendAktualisierungenFct != null)
					m_AppendAktualisierungenFct(this,Array);
			}

		#region general

			public override bool MitZugangsrecht()
			{
				return m_bBenoetigeZugangsdatenAktualisierung;
			}

			protected override bool CanCloseDatenaktualisierung()
			{
				bool CanCloseDatenaktualisierung = true;

				// Closing is allowed only when no update is running or waiting; an empty list
				// allows it.
				foreach(var a in m_Aktualisierungen)
				{
					CanHide(a);
					if (a.IstRunningOderWartestellung())
						CanCloseDatenaktualisierung = false;
				}

				return CanCloseDatenaktualisierung;
			}
		#endregion // general

		#region ImHintergrund
			public bool StartNow()
			{
				StarteTasks();
				// The count is read after StarteTasks has run, so it reflects the list that
				// StarteTasks built.
				return CountAktualisierungen > 0;
			}
			#region IsForeground
				public override bool IsForeground()
				{
					return false;
				}
			#endregion // IsForeground
		#endregion // ImHintergrund
		#endregion // tools
	};
}
