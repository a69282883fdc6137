using Android.Content;

namespace PlattformSpecific.Android
{
	/// <summary>
	/// The map app on Android: an address is shown with a geo: Uri ("geo:0,0?q=<address>") and routed
	/// to with the navigation Uri ("google.navigation:q=<address>"); both open in a view intent.
	/// </summary>
	public class CMapLocationHelper_Android : IMapLocationHelper
	{
		/// <summary>
		/// Empty when the address has no street, postcode or town.
		/// </summary>
		public string GetLocationUri(CMapLocationHelperPlattform_Adress Adresse)
		{
			return Adresse.HasAddress() ? "geo:0,0?q=" + GetAdressQuery(Adresse) : "";
		}

		public string GetNavigationUri(CMapLocationHelperPlattform_Adress Adresse)
		{
			return Adresse.HasAddress() ? "google.navigation:q=" + GetAdressQuery(Adresse) : "";
		}

		/// <summary>
		/// The filled parts as one search text, e.g. "Musterstraße 1, 10115 Berlin, Deutschland",
		/// percent-encoded for the Uri.
		/// </summary>
		private static string GetAdressQuery(CMapLocationHelperPlattform_Adress Adresse)
		{
			string PlzOrt = string.Join(" ", new[] { Adresse.m_Plz, Adresse.m_Ort }.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()));
			string Text = string.Join(", ", new[] { Adresse.m_Strasse, PlzOrt, Adresse.m_Land }.Where(s => !string.IsNullOrWhiteSpace(s)).Select(s => s.Trim()));
			return System.Uri.EscapeDataString(Text);
		}

		/// <summary>
		/// Starts the app that shows the Uri; the error text when the Uri is empty, no context is
		/// known yet or no app takes it.
		/// </summary>
		public string OpenMapsUri(string strGeoUri)
		{
			if (string.IsNullOrWhiteSpace(strGeoUri))
				return "Keine Adresse für die Karte vorhanden.";
			Context ctx = CGlobalContextVerwaltung_Android.GetLastContext();
			if (ctx == null)
				return "GetLastContext nicht gesetzt.";
			Intent intent = new Intent(Intent.ActionView).SetData(global::Android.Net.Uri.Parse(strGeoUri));
			intent.AddFlags(ActivityFlags.NewTask);
			try
			{
				ctx.StartActivity(intent);
			}
			catch (ActivityNotFoundException ex)
			{
				return ex.Message;
			}
			return null;
		}
	}
}
