/*
 * Detects and reports a mismatch between the app's interface version and the server's. A conflict
 * exists only when server information is present and the two version numbers differ.
 * ShowVersionskonflikt builds an alert that names both sides, says which one is older and
 * recommends the matching update. The two Add methods add a warning button or shortcut image only
 * while a conflict exists, and both open that alert.
 */
using ObbeNex.Base;
using ObbeNex.Pages;
using System.Text;
using WebServerBase.Assistenten;

namespace WebServerBase.Base
{
    public static class CMainPageVersionskonfliktHelper
    {
        public static bool HabeVersionskonflikt()
        {
            // Without server information there is nothing to compare, so no conflict is reported.
            if (CServerSchnittstelleDaten.m_HabeInformationen == false)
            {
                return false;
            }
            if (CServerSchnittstelleDaten.m_VersionSchnittstelleServer == CVersionProgrammSchnittstelle.Versionsnummer)
            {
                return false;
            }
            return true;
        }

        public static void ShowVersionskonflikt(PageBaseWithProgress Parent, CAssistentMainPage_Zugangsdaten PageZugangsdaten)
        {
            if (!HabeVersionskonflikt())
            {
                return;
            }
            StringBuilder sbInfo = new StringBuilder();
            // Versions are stored as tenths, so 12 is shown as V1.2.
            sbInfo.AppendFormat("App vom {0} / V{1:0.0}", CBuildTime.Current, ((double)CVersionProgrammSchnittstelle.Versionsnummer) / 10);
            sbInfo.AppendFormat("\n{0} vom {1} / V{2:0.0}", "Datenserver", CServerSchnittstelleDaten.m_DatumServer, ((double)CServerSchnittstelleDaten.m_VersionSchnittstelleServer) / 10);
            // Replaces every comma written so far, including any in the build time and server
            // date, so the decimal separator always appears as a dot. The lines appended
            // afterwards keep their commas.
            sbInfo.Replace(',', '.');
            // For example, app 12 and server 13 give "älter" together with the store-update
            // advice, while app 13 and server 12 give "neuer" and the PC-update advice. Equal
            // versions never reach this point.
            sbInfo.AppendFormat("\nApp ist {0} als das installierte PC-Programm.", CVersionProgrammSchnittstelle.Versionsnummer < CServerSchnittstelleDaten.m_VersionSchnittstelleServer ? "älter" : "neuer");
            if (CVersionProgrammSchnittstelle.Versionsnummer < CServerSchnittstelleDaten.m_VersionSchnittstelleServer)
            {
                sbInfo.Append("\nEin Update der App über den Store wird empfohlen.");
            }
            else
            {
                sbInfo.Append("\nEin Update der PC-Version wird empfohlen.");
            }
            sbInfo.Append("\nNach dem Update der PC- bzw. Mobil-App muss erneut synchronisiert werden.");
            Parent.DisplayAlert("Achtung", sbInfo.ToString(), "OK");
        }

        public static void AddButtonMainPage(PageBaseWithProgress Parent, PageWithStartButtonsHelper StartbuttonsHelper, CAssistentMainPage_Zugangsdaten PageZugangsdaten)
        {
            if (HabeVersionskonflikt())
            {
                // The button is added only while a conflict exists and opens the same alert as
                // ShowVersionskonflikt.
                StartbuttonsHelper.AddFlatStartButton("Versionskonflikt", () => ShowVersionskonflikt(Parent, PageZugangsdaten), CShortcutImage.Converter.GetImageSource("warnung.png"));
            }
        }

        public static void AddShortcutImageButton(PageBaseWithProgress Parent, CAssistentMainPage_Zugangsdaten PageZugangsdaten)
        {
            if (HabeVersionskonflikt())
            {
                Parent.AddShortcutImageButton("warnung_weiss.png", () => ShowVersionskonflikt(Parent, PageZugangsdaten));
            }
        }
    }
}
