/*
 * Keeps multi-user login settings and the current login as app properties under "MultiUserConfig".
 * Static properties reach them through a lazily created instance that is loaded on first access.
 * NeedEnterNewPassword uses these values to decide whether a new login is required.
 */
using ObbeNex.Data;

namespace ObbeNex.Base
{
	public class CMultiUserOptions : CAppProperties
	{
		private CAppPropertyBool m_PropEnabled;
		private CAppPropertyBool m_PropLogoutTaeglich;
		private CAppPropertyInteger m_PropLogoutNachMinuten;
		private CAppPropertyBool m_PropAnmeldungNFCEnabled;

		private CAppPropertyString m_PropUserNameLoggedIn;
		private CAppPropertyString m_PropUserPwdLoggedIn;
		private CAppPropertyInt64 m_PropLoginTimeTicks;

		public static bool m_bEnabled
		{
			get
			{
				return Current.m_PropEnabled.m_Value;
			}
			set
			{
				Current.m_PropEnabled.m_Value = value;
			}
		}

		public static bool m_bAnmeldungNFCEnabled
		{
			get
			{
				return Current.m_PropAnmeldungNFCEnabled.m_Value;
			}
			set
			{
				Current.m_PropAnmeldungNFCEnabled.m_Value = value;
			}
		}


		public static bool m_bLogoutTaeglich
		{
			get
			{
				return Current.m_PropLogoutTaeglich.m_Value;
			}
			set
			{
				Current.m_PropLogoutTaeglich.m_Value = value;
			}
		}

		public static int m_LogoutNachMinuten
		{
			get
			{
				return Current.m_PropLogoutNachMinuten.m_Value;
			}
			set
			{
				Current.m_PropLogoutNachMinuten.m_Value = value;
			}
		}

		/// <summary>
		/// Held only in memory, not among the properties. While null or empty,
		/// m_RealUserNameLoggedIn falls back to the stored user name.
		/// </summary>
		static string _RealUserNameLoggedIn = null;

		public static string m_UserNameLoggedIn
		{
			get
			{
				return Current.m_PropUserNameLoggedIn.m_Value;
			}
			set
			{
				Current.m_PropUserNameLoggedIn.m_Value = value;
			}
		}

		public static string m_RealUserNameLoggedIn
		{
			get
			{
				if (string.IsNullOrEmpty(_RealUserNameLoggedIn))
				{
					return m_UserNameLoggedIn;
				}
				else
				{
					return _RealUserNameLoggedIn;
				}
			}
			set
			{
				_RealUserNameLoggedIn = value;
			}
		}


		public static string m_UserPwdLoggedIn
		{
			get
			{
				return Current.m_PropUserPwdLoggedIn.m_Value;
			}
			set
			{
				Current.m_PropUserPwdLoggedIn.m_Value = value;
			}
		}

		public static long m_LoginTicks
		{
			get
			{
				return Current.m_PropLoginTimeTicks.m_Value;
			}
			set
			{
				Current.m_PropLoginTimeTicks.m_Value = value;
			}
		}

		/// <summary>
		/// Defaults: feature off, daily logout on, minute limit 0, NFC off, no user, login time 0
		/// ticks. A limit of 0 disables the minute check.
		/// </summary>
		private CMultiUserOptions()
			: base("MultiUserConfig")
		{
			m_PropEnabled = new CAppPropertyBool(this, "Enabled", false);

			m_PropLogoutTaeglich = new CAppPropertyBool(this, "LogoutDaily", true);
			m_PropLogoutNachMinuten = new CAppPropertyInteger(this, "LogoutMinutes", 0);
			m_PropAnmeldungNFCEnabled = new CAppPropertyBool(this, "NFC", false);

			m_PropUserNameLoggedIn = new CAppPropertyString(this, "User", "");
			m_PropUserPwdLoggedIn = new CAppPropertyString(this, "Pwd", "");
			m_PropLoginTimeTicks = new CAppPropertyInt64(this, "Time", 0);
		}

		/// <summary>
		/// Lazy's default mode is thread-safe, so CreateCurrent runs once and callers only get an
		/// instance after LoadNow.
		/// </summary>
		private static Lazy<CMultiUserOptions> _Current = new Lazy<CMultiUserOptions>(CreateCurrent);

		public static CMultiUserOptions Current
		{
			get
			{
				return _Current.Value;
			}
		}

		private static CMultiUserOptions CreateCurrent()
		{
			var obj = new CMultiUserOptions();
			obj.LoadNow();
			return obj;
		}

		public static bool NeedEnterNewPassword()
		{
			if (!m_bEnabled)
			{
				return false;
			}

			// With the feature on, an empty stored user means no one is logged in.
			if (string.IsNullOrEmpty(m_UserNameLoggedIn))
			{
				return true;
			}

			DateTime datenow = DateTime.Now;
			// Ticks 0 gives DateTime.MinValue, which is earlier than any current time.
			DateTime datelogin = new DateTime(m_LoginTicks);

			// Daily logout fires once CompareDatumOnly ranks the current date after the login
			// date.
			if (m_bLogoutTaeglich && (CCompare.CompareDatumOnly(datenow, datelogin) > 0))
			{
				return true;
			}

			if (m_LogoutNachMinuten > 0)
			{
				// The limit is compared against fractional minutes. With a 30-minute limit, 30.5
				// elapsed minutes force a new login, while exactly 30 does not.
				if ((datenow.Subtract(datelogin).TotalSeconds / 60) > m_LogoutNachMinuten)
				{
					return true;
				}
			}

			return false;
		}

	}
}
