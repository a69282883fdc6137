using Android.Content;
using Android.Runtime;
using Host;
using MFAnrufliste.DocView;
using MFAnrufliste.Droid.Base;
using MFAnrufliste.XMLElement;
using PlattformSpecific.Android;
using PlattformSpecific.Android.IPC;
using PlattformSpecific.Android.Widgets;
using Xunit;

namespace Tests.MFAnrufliste
{
	/// <summary>
	/// Parts of the jobs through the app's own classes: the customer lookup for new calls without
	/// PelbeRen and with its provider, and the start from a widget row.
	/// </summary>
	public class AnruflisteAppKlassenTests
	{
		/// <summary>PelbeRen's answer for "customer by phone number" (one number known).</summary>
		class CKundensuche : CKundensucheMitTelNrBase
		{
			protected override void SucheKundeMitTelNr(string TelNr, out string KndNamen, out string Fehlermeldung)
			{
				KndNamen = TelNr == "+49301234" ? "Meier GmbH" : "";
				Fehlermeldung = "";
			}
		}

		/// <summary>The app process's state: its data folder, the Android system, its last context.</summary>
		static void AppProzess(string Ordner)
		{
			CEssentials.Einstecken(new CHostApp { m_Name = "MFAnrufliste", m_Paket = CAnruflisteGeraet.Paket }, Path.Combine(Ordner, "apps", CAnruflisteGeraet.Paket), Ordner);
			global::ObbeNex.AcrIOReplacement.MFFSFileSystem.Reset();
			_ = global::ObbeNex.AcrIOReplacement.MFFSFileSystem.Current.AppData;
			AndroidSystem.Current = new AndroidSystem();
			CGlobalContextVerwaltung_Android.AddContext(new Android.App.Application());
		}

		/// <summary>
		/// U1's customer names: the app's lookup asks PelbeRen's provider; without it the error is the
		/// warning the list shows as a toast.
		/// </summary>
		[Fact]
		public void U1_CustomerNamesComeFromPelbeRensProvider()
		{
			AppProzess(CAnruflisteGeraet.Anlegen());
			var Features = new CSpecialAnruflisteFeatures_Android();

			Features.KundensucheMitTelNr("+49301234", out string Name, out string Fehler);
			Assert.Equal("", Name);
			Assert.Equal("TelNr zu KndName nicht möglich. MF mobil nicht installiert?", Fehler);

			AndroidSystem.Current.RegisterProvider(CKundensucheMitTelNrBase.Authority, new CKundensuche());
			Features.KundensucheMitTelNr("+49301234", out Name, out Fehler);
			Assert.Equal(("Meier GmbH", ""), (Name, Fehler));
			Features.KundensucheMitTelNr("0228 1", out Name, out Fehler);
			Assert.Equal(("", ""), (Name, Fehler));
		}

		/// <summary>
		/// H6: the intent of a tapped widget row (the widget's provider and the row's reference) gives
		/// the start data, and the main page built with it opens that call's detail page.
		/// </summary>
		[Fact]
		public void H6_AWidgetRowTapOpensThatCallsDetailPage()
		{
			string Ordner = CAnruflisteGeraet.Anlegen();
			var Ui = new CUiThread();
			AppProzess(Ordner);
			var Gespeichert = new CAnruflisteHandyDoc();
			Gespeichert.OnOpenDocumentNow();
			XmlElementAnrufHandyItem Meier = Gespeichert.m_Anrufe.GetList().Single(a => a.m_XmlTeilnehmer.Value == "Meier");

			var Intent = new Intent();
			WidgetListViewProvider.PutStartExtras(Intent, typeof(global::MFAnrufliste.Android.Widget.HandyAnruflistenWidgetListViewProvider), Meier.GetItemRefData());
			Assert.Null(CStartApplicationWithData_AndroidMain_Anrufliste.Create(new Intent()));
			var StartDaten = CStartApplicationWithData_AndroidMain_Anrufliste.Create(Intent);
			Assert.NotNull(StartDaten);

			var Dienste = global::MFAnrufliste.MauiProgram.CreateMauiApp().Services;
			var Kontext = new MauiContext(Dienste);
			var App = (Application)Dienste.GetService(typeof(IApplication));
			App.Handler = new CLeerElementHandler(Kontext);
			var Seite = new global::MFAnrufliste.MainPage(StartDaten);
			var Navigation = new NavigationPage(Seite);
			App.MainPage = Navigation;
			var Fenster = (Window)((IApplication)App).CreateWindow(new ActivationState(Kontext));
			Fenster.Handler = new CLeerElementHandler(Kontext);
			Navigation.Handler = new CLeerViewHandler(Kontext);
			Seite.Handler = new CLeerViewHandler(Kontext);
			((IWindow)Fenster).Created();
			((IWindow)Fenster).Activated();
			Ui.BisRuhig(TimeSpan.FromMilliseconds(300), TimeSpan.FromSeconds(20));

			var Detail = Assert.IsType<global::MFAnrufliste.Pages.PageAnruflisteHandyContent>(Navigation.CurrentPage);
			Assert.Contains("+49301234", ((IVisualTreeElement)Detail).GetVisualTreeDescendants().OfType<Label>().Select(l => l.Text));
		}
	}
}
