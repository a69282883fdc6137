using Android.Content;
using Microsoft.Maui.Controls;
using ObbeNex.Base;
using ObbeNex.Pages;
using PelbeRen.Base;
using PlattformSpecific;
using PlattformSpecific.Android.Widgets;

namespace DraneZo
{
	/// <summary>
	/// Start data of an action handed to PelbeRen by another app (CPlattformSpecific.DoActionPelbeRen:
	/// command, text, documents): the start page passes it to BehandleStartViaPelbeRen.
	/// </summary>
	public class CStartApplicationWithData_DoActionPelbeRen : CStartApplicationWithData_BaseAndroid
	{
		CStartApplicationWithData_ViaPelbeRen m_Daten = new CStartApplicationWithData_ViaPelbeRen("", "", "");

		public override bool GehoertZu(Intent intent)
		{
			if (intent == null || intent.Action != CPlattformSpecific.m_IntentActionPelbeRen || !intent.HasExtra(CPlattformSpecific.m_ExtraBefehl))
				return false;
			m_Daten = new CStartApplicationWithData_ViaPelbeRen(
				intent.GetStringExtra(CPlattformSpecific.m_ExtraBefehl) ?? "",
				intent.GetStringExtra(CPlattformSpecific.m_ExtraHinweistext) ?? "",
				intent.GetStringExtra(CPlattformSpecific.m_ExtraDateien) ?? "");
			return true;
		}

		public override void SaveTo(Intent intent)
		{
			intent.PutExtra(CPlattformSpecific.m_ExtraBefehl, m_Daten.m_Befehl);
			intent.PutExtra(CPlattformSpecific.m_ExtraHinweistext, m_Daten.m_Hinweistext);
			intent.PutExtra(CPlattformSpecific.m_ExtraDateien, m_Daten.m_Dateien);
		}

		public override void BehandleStart(ContentPage pg)
		{
			if (pg is PageBaseWithProgress Parent)
				m_Daten.BehandleStartViaPelbeRen(Parent);
		}
	}

	/// <summary>
	/// The commands handed to PelbeRen: "Terminnotiz" opens a new appointment note, "iMail" a new
	/// internal mail, "iMailDocChat" the chat about the one document, each with the handed text and
	/// documents, as the same actions do inside PelbeRen.
	/// </summary>
	public class CStartApplicationWithData_ViaPelbeRen : CStartApplicationWithData_ViaPelbeRenBase
	{
		public CStartApplicationWithData_ViaPelbeRen(string _Befehl, string _Hinweistext, string _Dateien)
			: base(_Befehl, _Hinweistext, _Dateien)
		{
		}

		/// <summary>
		/// The handed text already is the whole note (the sender added any time stamp); documents
		/// come joined with ";".
		/// </summary>
		CErinnerungErstellenDaten_Direkt GetErinnerungErstellenDaten(PageBaseWithProgress pg)
		{
			CErinnerungErstellenDaten_Direkt Daten = new CErinnerungErstellenDaten_Direkt(pg) { m_bShowZeitstempel = false, m_Text = m_Hinweistext };
			Daten.m_Dokumente.AddRange(m_Dateien.Split(';', StringSplitOptions.RemoveEmptyEntries));
			return Daten;
		}

		/// <summary>
		/// Without the right to the module the user gets the same notice as from its start button.
		/// </summary>
		static bool HabeZugang(PageBaseWithProgress pg, IMobilStartButtonInfo Info)
		{
			if (Info.HabeZugangsrecht())
				return true;
			pg.DisplayAlert("Information", "Kein Zugang zu " + Info.GetTitle(), "OK");
			return false;
		}

		protected override void OnTerminnotiz(PageBaseWithProgress pg)
		{
			if (HabeZugang(pg, CMobilStartButtonInfo_Termine.Current))
				GetErinnerungErstellenDaten(pg).OnNeuerTermin();
		}

		protected override void OnInterneMail(PageBaseWithProgress pg)
		{
			if (HabeZugang(pg, CMobilStartButtonInfo_InterneMail.Current))
				GetErinnerungErstellenDaten(pg).OnInterneMail();
		}

		protected override void OnInterneMailDocChat(PageBaseWithProgress pg)
		{
			if (HabeZugang(pg, CMobilStartButtonInfo_InterneMail.Current))
				GetErinnerungErstellenDaten(pg).OnInterneMailDocChat();
		}
	}
}
