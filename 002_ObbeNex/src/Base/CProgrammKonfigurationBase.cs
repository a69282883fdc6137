using ObbeNex.Data;

namespace ObbeNex.Base
{
	/// <summary>
	/// Program-wide display settings, stored in the "ProgrammKonfiguration" xini section and read
	/// once on first use. The static members read and write the values of Current; the
	/// configuration page saves Current after a change.
	/// </summary>
	public class CProgrammKonfigurationBase : CAppProperties
	{
		private static Lazy<CProgrammKonfigurationBase> _Current = new Lazy<CProgrammKonfigurationBase>(CreateCurrent);
		public static CProgrammKonfigurationBase Current { get => _Current.Value; }
		private static CProgrammKonfigurationBase CreateCurrent()
		{
			CProgrammKonfigurationBase Result = new CProgrammKonfigurationBase();
			Result.LoadNow();
			return Result;
		}

		private CAppPropertyBool m_PropZeiteingabeAlsEditFeld;
		private CAppPropertyInteger m_PropProzentFaktorAnzeigeGroesse;
		private CAppPropertyInteger m_PropBackgroundForegroundDesignMode;

		protected CProgrammKonfigurationBase() : base("ProgrammKonfiguration")
		{
			m_PropZeiteingabeAlsEditFeld = new CAppPropertyBool(this, "ZeitEdit", false);
			m_PropProzentFaktorAnzeigeGroesse = new CAppPropertyInteger(this, "AnzGroesse", 100);
			m_PropBackgroundForegroundDesignMode = new CAppPropertyInteger(this, "Design", (int)T_BackgroundForegroundDesignMode.WieOS);
		}

		/// <summary>
		/// Times are typed into a text field instead of chosen with wheels.
		/// </summary>
		public static bool m_ZeiteingabeAlsEditFeld
		{
			get { return Current.m_PropZeiteingabeAlsEditFeld.m_Value; }
			set { Current.m_PropZeiteingabeAlsEditFeld.m_Value = value; }
		}

		/// <summary>
		/// Display size in percent of the normal size (100).
		/// </summary>
		public static int m_ProzentFaktorAnzeigeGroesse
		{
			get { return Current.m_PropProzentFaktorAnzeigeGroesse.m_Value; }
			set { Current.m_PropProzentFaktorAnzeigeGroesse.m_Value = value; }
		}

		public static T_BackgroundForegroundDesignMode m_BackgroundForegroundDesignMode
		{
			get { return (T_BackgroundForegroundDesignMode)Current.m_PropBackgroundForegroundDesignMode.m_Value; }
			set { Current.m_PropBackgroundForegroundDesignMode.m_Value = (int)value; }
		}

		/// <summary>
		/// BaseSize scaled by the configured percentage, e.g. 16 at 125% gives 20.
		/// </summary>
		public static int GetAnzeigeGroesse(int BaseSize)
		{
			return GetAnzeigeGroesse(BaseSize, m_ProzentFaktorAnzeigeGroesse);
		}

		/// <summary>
		/// BaseSize scaled by ProzentFaktor percent, rounded to whole units.
		/// </summary>
		public static int GetAnzeigeGroesse(int BaseSize, int ProzentFaktor)
		{
			return (int)Math.Round(BaseSize * ProzentFaktor / 100.0);
		}
	}
}
