using Android.Content;
using Android.Database;

namespace PlattformSpecific.Android.IPC
{
	/// <summary>
	/// Content provider of the companion app that finds the customer name for a phone number. The
	/// selection of a query is the phone number; the answer is one row with the customer name and
	/// an error text (empty when the search worked).
	/// </summary>
	public abstract class CKundensucheMitTelNrBase : ContentProvider
	{
		public const string Authority = "de.belnera.PelbeRen.KundensucheMitTelNr";
		public const string ColKndNamen = "KndNamen";
		public const string ColErrorMessage = "ErrorMessage";

		public static string GetContentUri()
		{
			return "content://" + Authority + "/kunde";
		}

		/// <summary>
		/// Finds the customer for the number; an empty name with an empty error means none found.
		/// </summary>
		protected abstract void SucheKundeMitTelNr(string TelNr, out string KndNamen, out string Fehlermeldung);

		public override ICursor Query(global::Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			string KndNamen;
			string Fehlermeldung;
			try
			{
				SucheKundeMitTelNr(selection ?? "", out KndNamen, out Fehlermeldung);
			}
			catch (Exception ex)
			{
				KndNamen = "";
				Fehlermeldung = ex.Message;
			}

			MatrixCursor Cursor = new MatrixCursor(new string[] { ColKndNamen, ColErrorMessage });
			Cursor.AddRow(new object[] { KndNamen ?? "", Fehlermeldung ?? "" });
			return Cursor;
		}
	}
}
