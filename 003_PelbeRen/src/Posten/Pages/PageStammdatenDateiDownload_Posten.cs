/*
 * Download page for Posten master data, built on a new CPostenDoc. Its factory methods create the
 * Posten file-list step and the Posten content step, and the content step receives the list step
 * passed in, the same pairing that CAktualisierungDirect_Posten.AddTo creates.
 */
using System.Windows;
using PelbeRen.Posten.DocView;
using PelbeRen.Posten.Datenaktualisierung;
using PelbeRen.Datenaktualisierung;
using WebServerBase.Datenaktualisierung;
using WebServerBase.Assistenten;
using PelbeRen.Pages;

namespace PelbeRen.Posten.Pages
{
    public class PageStammdatenDateiDownload_Posten : PageStammdatenDateiDownload
    {
        public PageStammdatenDateiDownload_Posten() : base(new CPostenDoc())
        {
        }

        public override CDatenaktualisierung_Dateiliste CreateDatenaktualisierung_Dateiliste(CAssistentSchritt_DatenaktualisierungBase _Parent)
        {
            return new CDatenaktualisierung_Dateiliste_Posten(_Parent);
        }

        public override CDatenaktualisierung_StammdatenDateiContent CreateDatenaktualisierung_DateiContent(CAssistentSchritt_DatenaktualisierungBase _Parent, CDatenaktualisierung_Dateiliste _Dateiliste)
        {
            return new CDatenaktualisierung_DateiContent_Posten(_Parent, _Dateiliste);
        }
    }
}
