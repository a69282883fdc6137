using Microsoft.Maui.Controls;
using ObbeNex.Pages;
using PelbeRen.Base;
using PlattformSpecific.Android.IPC;

namespace DraneZo
{
	/// <summary>
	/// Start data "open the customer with this phone number" (sent by MFAnrufliste): the customer
	/// list opens with the number as "tel:" search, which opens the customer when exactly one matches.
	/// </summary>
	public class CStartApplicationWithData_StarteKundeMitTelNr : CStartApplicationWithData_StarteKundeMitTelNrBase
	{
		public override void BehandleStart(ContentPage pg)
		{
			if (pg is PageBaseWithProgress Parent)
				new CMobilStartButtonInfo_Kunden_MitSuche("tel:" + m_TelNr).OpenDocument(Parent);
		}
	}
}
