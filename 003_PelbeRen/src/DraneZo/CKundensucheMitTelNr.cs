using PelbeRen.Anrufmonitor.Base;
using PelbeRen.Kunden.Base;
using PlattformSpecific.Android.IPC;

namespace DraneZo
{
	/// <summary>
	/// PelbeRen's content provider "customer by phone number" for MFAnrufliste: the names of the
	/// customers in the stored Kunden data whose numbers match (CTelefonNummerComperator), and the
	/// error text when the Kunden data cannot be used (no right, not yet downloaded).
	/// </summary>
	public class CKundensucheMitTelNr : CKundensucheMitTelNrBase
	{
		protected override void SucheKundeMitTelNr(string TelNr, out string KndNamen, out string Fehlermeldung)
		{
			CKundenZuTelefonnummerData Daten = GetKundenVonTelefonnummer.GetData_CanBlock(TelNr);
			KndNamen = Daten.GetKundennamen();
			Fehlermeldung = Daten.Fehlermeldung ?? "";
		}
	}
}
