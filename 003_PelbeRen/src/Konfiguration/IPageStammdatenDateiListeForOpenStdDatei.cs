/*
 * Contract for opening a file-list page. The page gets the file extension and a string
 * getter/setter delegate pair for the value it edits.
 */
using ObbeNex.Pages;

namespace PelbeRen.Konfiguration
{
	internal delegate string T_Getter();
	internal delegate void T_Setter(string v);

	internal interface IPageStammdatenDateiListeForOpenStdDatei
	{
		string GetProjektFilesExtension();
		public void StartNewPage(PageBaseWithProgress Parent, T_Getter _Getter, T_Setter _Setter);
	}

}
