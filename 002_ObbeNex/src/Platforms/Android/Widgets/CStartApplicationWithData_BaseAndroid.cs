using Android.Content;
using PlattformSpecific.Base;

namespace PlattformSpecific.Android.Widgets
{
	/// <summary>
	/// Start data carried in an Android intent: SaveTo writes it into an intent, GehoertZu reads it
	/// back when the intent carries this kind of start data.
	/// </summary>
	public abstract class CStartApplicationWithData_BaseAndroid : CStartApplicationWithData
	{
		public abstract bool GehoertZu(Intent intent);
		public abstract void SaveTo(Intent intent);
	}
}
