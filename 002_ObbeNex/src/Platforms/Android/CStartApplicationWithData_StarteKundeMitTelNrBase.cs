using Android.Content;
using Microsoft.Maui.Controls;
using PlattformSpecific.Android.Widgets;

namespace PlattformSpecific.Android.IPC
{
	/// <summary>
	/// Start data "open the customer with this phone number", sent to the companion app with the
	/// action StarteKundeMitTelNr. The receiving app derives from it to open the customer.
	/// </summary>
	public class CStartApplicationWithData_StarteKundeMitTelNrBase : CStartApplicationWithData_BaseAndroid
	{
		public const string Action = "de.belnera.PelbeRen.StarteKundeMitTelNr";
		private const string ExtraTelNr = "TelNr";

		public string m_TelNr = "";

		public override void SaveTo(Intent intent)
		{
			intent.PutExtra(ExtraTelNr, m_TelNr);
		}

		/// <summary>
		/// Takes the phone number from an intent with this action.
		/// </summary>
		public override bool GehoertZu(Intent intent)
		{
			if (intent == null || intent.Action != Action || !intent.HasExtra(ExtraTelNr))
				return false;
			m_TelNr = intent.GetStringExtra(ExtraTelNr) ?? "";
			return true;
		}

		/// <summary>
		/// The sending app does nothing with it; the receiving app overrides this.
		/// </summary>
		public override void BehandleStart(ContentPage pg)
		{
		}
	}
}
