using ObbeNex.DocView;
using ObbeNex.Pages;
using Microsoft.Maui.Controls;
using ObbeNex.Base;

namespace PelbeRen.Pages
{
	/// <summary>
	/// Dateiliste mit Dateien die aus den Strukturbäumen beim Nutzer gespeichert wurden.
	/// D.h. die Dateiliste verwendet dieselben Templates wie die Struturbäume.
	/// Die Dateien entstammen aus "virtuelles Laufwerk" Bereichen.
	/// </summary>
	/// <typeparam name="T_DocClass"></typeparam>
	class PageStammdatenDateiListe<T_DocClass> : PageProjektDateiListe<T_DocClass> where T_DocClass : CDocument, new()
	{
		protected override string GetTextEmptyList()
		{
			return "bisher noch keine Daten heruntergeladen";
		}

		public override string GetPageSubTitle()
		{
			// Calls GetTemplate, so it relies on the template not being null.
			return GetPageSubTitleWithDirectory(GetTemplate().GetProjektTitle() + "-Dateien");
		}
	}
}
